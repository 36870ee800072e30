/*
 * Handles a settings button press by device type. Handheld devices toggle a local mobile settings
 * canvas with its overlay, and desktops open the persistent desktop settings manager.
 */
using UnityEngine;

public class SettingsButton : MonoBehaviour
{
    public GameObject settingsCanvas;
    public GameObject mobileSettingsCanvas;
    public GameObject mobileSettingsOverlay;
    private bool isShowing = false;

    public void onClick()
    {
        if (SystemInfo.deviceType == DeviceType.Handheld)
        {
            changeCanvasState(mobileSettingsCanvas);
        }
        else if (SystemInfo.deviceType == DeviceType.Desktop)
        {
            // This branch only opens the menu; on desktop it is closed by hideDesktopSettings or
            // the manager's Escape handling. Other device types do nothing.
            DesktopSettingsManager.instance.ShowDesktopSettings();
        }
    }

    public void hideDesktopSettings()
    {
        DesktopSettingsManager.instance.HideDesktopSettings();
    }

    private void changeCanvasState(GameObject goCanvas)
    {
        if (goCanvas.activeInHierarchy)
        {
            goCanvas.SetActive(false);
            mobileSettingsOverlay.SetActive(false);
        }
        else
        {
            goCanvas.SetActive(true);
            mobileSettingsOverlay.SetActive(true);
        }
    }

}
