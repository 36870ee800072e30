/*
 * In Awake, turns on the mobile canvas and turns off the desktop canvas on handheld devices, and
 * does the reverse on every other device type.
 */
using UnityEngine;


public class CanvasPickerPerPlatform : MonoBehaviour
{
    public Canvas DesktopCanvas;
    public Canvas MobileCanvas;

    void Awake()
    {
        if (SystemInfo.deviceType == DeviceType.Handheld)
        {
            DesktopCanvas.gameObject.SetActive(false);
            MobileCanvas.gameObject.SetActive(true);
        }
        else
        {
            DesktopCanvas.gameObject.SetActive(true);
            MobileCanvas.gameObject.SetActive(false);
        }
    }
}
