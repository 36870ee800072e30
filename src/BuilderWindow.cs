using UnityEngine;

public class BuilderWindow : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public Sprite daySprite;
    public Sprite nightSprite;
    // Start is called before the first frame update
    void Start()
    {
        // The sprite is picked once at start and does not change if day turns to night while open.
        if (DateModel.instance.isNight())
            spriteRenderer.sprite = nightSprite;
        else
            spriteRenderer.sprite = daySprite;
    }

}
