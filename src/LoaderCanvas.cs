/*
 * Holds the loading screen's background image and shows or hides the whole canvas object.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoaderCanvas : MonoBehaviour 
{
    public Image backgroundImage;

    public void setBackgroundImage(string path)
    {
        // An unknown path gives a null sprite.
        backgroundImage.sprite = Resources.Load<Sprite>(path);
    }

    // Show and Hide Loader Canvas
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
