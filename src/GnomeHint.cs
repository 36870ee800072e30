using UnityEngine;

public class GnomeHint : MonoBehaviour
{
    public GameObject hintPrompt;
    public Animator gnomeAnimator;
    /// <summary>
    /// When false, the gnome neither waves at start nor opens the hint on click.
    /// </summary>
    public bool hintActive;

    // Start is called before the first frame update
    void Start()
    {
        if(hintActive)
        {
            gnomeAnimator.SetTrigger("Wave");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // show hint balloon
        if(hintActive && Input.GetMouseButtonUp(0))
        {
            Vector3 mousePos = Input.mousePosition;
            mousePos = Camera.main.ScreenToWorldPoint(mousePos);

            // check if a collider was clicked
            Vector2 mousePos2D = new Vector2(mousePos.x, mousePos.y);
            // A zero-length ray only finds colliders overlapping the clicked point. Only this
            // object's collider opens the hint.
            RaycastHit2D hit = Physics2D.Raycast (mousePos2D, Vector2.zero);

            if(hit.collider != null && hit.collider.gameObject == gameObject)
            {
                hintPrompt.SetActive(true);
            }
        }
    }
}
