/*
 * Scales each listed object once in Awake: X and Y take mobileScale on handheld devices and
 * desktopScale elsewhere, while Z is set to 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdjustScalePerPlatform : MonoBehaviour
{
    public float mobileScale = 0.9f;
    public float desktopScale = 0.6f;
    public List<GameObject> goToAdjust;
    void Awake()
    {
        // Every non-handheld device type, not only desktops, takes the desktop branch.
        if(SystemInfo.deviceType == DeviceType.Handheld)
        {
            foreach (GameObject go in goToAdjust)
            {
                go.transform.localScale = new Vector3(mobileScale, mobileScale, 1.0f);
            }
        }
        else
        {
            foreach (GameObject go in goToAdjust)
            {
                go.transform.localScale = new Vector3(desktopScale, desktopScale, 1.0f);
            }
        }
    }
}
