/*
 * Scales and positions the builder menus once at startup, using mobileScale on handheld devices
 * and desktopScale on all others. Each popup in MenusToAdjust is scaled, placed at a fixed
 * anchored X and then deactivated, so it opens later already sized; the category and edit menus
 * are only scaled.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuilderMenuScalePerPlatform : MonoBehaviour
{
    public List<GameObject> MenusToAdjust;

    public GameObject CategoryMenu;
    public GameObject EditMenu;

    public float mobileScale = 0.9f;
    public float desktopScale = 0.6f;

    private void Awake()
    {
        // Only Handheld gets the mobile layout; every other device type falls to the else branch.
        if(SystemInfo.deviceType == DeviceType.Handheld)
        {
            //Special case where popup windows are mobilescaled
            foreach (GameObject menu in MenusToAdjust)
            {
                menu.transform.localScale = new Vector3(mobileScale, mobileScale, 1);
                // Handheld popups sit at X 257, while the else branch uses 183.
                menu.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(257, 0, 0);
                menu.SetActive(false); //so that it has scale ready for popups when opened
            }                                                                                                                      //x = 183 is default
            
            CategoryMenu.transform.localScale = new Vector3(mobileScale, mobileScale, 1);

            EditMenu.transform.localScale = new Vector3(mobileScale, mobileScale, 1);
            // This is additive, so it shifts the edit menu 45 units down from wherever the scene
            // placed it.
            EditMenu.transform.GetComponent<RectTransform>().anchoredPosition += new Vector2(0,-45);
        }
        else
        {
            foreach (GameObject menu in MenusToAdjust)
            {
                menu.transform.localScale = new Vector3(desktopScale, desktopScale, 1);
                menu.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(183, 0, 0);

                menu.SetActive(false); //so that it has scale ready for popups when opened
            }
            
            CategoryMenu.transform.localScale = new Vector3(desktopScale, desktopScale, 1);

            EditMenu.transform.localScale = new Vector3(desktopScale, desktopScale, 1);
        }

 
    }



}
