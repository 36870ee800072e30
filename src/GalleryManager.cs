/*
 * Handles gallery clicks by raycasting the mouse-release point into 2D colliders. A hit on an
 * object whose name contains DisplayButton marks the listed button with that exact name as on
 * display and every other listed button as not. A hit on an EditTree object stores its tree name
 * under TreeToEdit and loads the TreeBuilder scene. Awake seeds TreeOnDisplay with a default name
 * when the key is absent.
 */
using System.Collections.Generic;
using UnityEngine;

public class GalleryManager : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> DisplayButtons;

    private string defaultOnDisplayValue = "TreeBuilderData2";

    void Awake()
    {
        if (!PlayerPrefs.HasKey("TreeOnDisplay"))
            PlayerPrefs.SetString("TreeOnDisplay", defaultOnDisplayValue);
    }

    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            Vector2 touchPos = new Vector2(mousePosition.x, mousePosition.y);
            // A zero-direction ray from the world point under the cursor hits only colliders
            // containing that point.
            RaycastHit2D hit = Physics2D.Raycast(touchPos, Vector2.zero);

            if (hit.collider != null)
            {
                if (hit.collider.gameObject.name.Contains("DisplayButton"))
                {
                    foreach (GameObject button in DisplayButtons)
                    {
                        // Matching uses exact GameObject names, so each listed button needs a
                        // unique name.
                        if (hit.collider.gameObject.name == button.name)
                        {
                            button.GetComponent<GalleryDisplayButton>().OnDisplayActive(true);
                        }
                        else
                        {
                            button.GetComponent<GalleryDisplayButton>().OnDisplayInactive();                        }
                    }
                }
                else if (hit.collider.gameObject.name.Contains("EditTree"))
                {
                    // BuilderManager reads this key outside display mode to choose the file to
                    // edit.
                    PlayerPrefs.SetString("TreeToEdit", hit.collider.gameObject.GetComponent<GalleryEditTree>().treeToEdit);

                    LoaderSettings ls = new LoaderSettings()
                    {
                        backgroundImage = "Images/Loaders/introgeneral" + Random.Range(1, 5),
                        nextScenes = new string[] { "TreeBuilder" }
                    };

                    LoaderManager.instance.Load(ls);
                }
            }

        }

    }
}
