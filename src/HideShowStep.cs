/*
 * Each time this component is enabled, hides one object and shows another, skipping any unassigned
 * reference.
 */
using UnityEngine;

public class HideShowStep : MonoBehaviour
{
    public GameObject GameObjectToShow;
    public GameObject GameObjectToHide;

    private void OnEnable()
    {
        // Hiding runs before showing, so an object assigned to both fields ends up active.
        if(GameObjectToHide != null)
        {
            GameObjectToHide.SetActive(false);
        }

        if(GameObjectToShow != null)
        {
            GameObjectToShow.SetActive(true);
        }
    }
}
