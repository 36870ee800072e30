using UnityEngine;
using UnityEngine.UI;

public class ItemScrollMenu : MonoBehaviour
{
    public void OnCloseButton()
    {
        gameObject.SetActive(false);
    }

    [SerializeField] private ScrollRect ScrollingContent;

    [SerializeField] private float scrollVelocity = 1000;

    /// <summary>
    /// A negative y velocity scrolls the content down, showing items further up.
    /// </summary>
    public void ArrowUp()
    {
        //Button down, move up the screen
        ScrollingContent.velocity = new Vector2(0, -scrollVelocity);
    }

    public void ArrowDown()
    {
        //Button down, move up the screen
        ScrollingContent.velocity = new Vector2(0, scrollVelocity);
    }
}
