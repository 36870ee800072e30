/*
 * Shows one of two buttons for a gallery slot, depending on whether its filename matches the
 * TreeOnDisplay PlayerPrefs key, and can set that key. Start syncs the buttons only when the key
 * exists; otherwise the buttons keep their scene states.
 */
using UnityEngine;

public class GalleryDisplayButton : MonoBehaviour
{
    [SerializeField] private GameObject OnDisplayButton;
    [SerializeField] private GameObject DisplayTreeButton;

    [SerializeField] private string filename;

    private void Start()
    {
        if(PlayerPrefs.HasKey("TreeOnDisplay"))
        {
            if (PlayerPrefs.GetString("TreeOnDisplay") == filename)
            {
                // False here only updates the buttons, because the key already holds this
                // filename.
                OnDisplayActive(false);
            }
            else
            {
                OnDisplayInactive();

            }
        }
    }

    /**
     * Set the value of OnDisplay.
     * @param setValue - true: set OnDisplay value, false: only update button value on-screen
     */
    public void OnDisplayActive(bool setValue)
    {
        OnDisplayButton.SetActive(true);
        DisplayTreeButton.SetActive(false);
        // BuilderManager reads this key in display mode to choose which file to load.
        if(setValue)
            PlayerPrefs.SetString("TreeOnDisplay", filename);
    }

    public void OnDisplayInactive()
    {
        OnDisplayButton.SetActive(false);
        DisplayTreeButton.SetActive(true);
    }
}
