/*
 * Keeps one persistent settings menu with its overlay on non-handheld devices. Escape or the
 * public show and hide methods open and close it. The static instance property finds the object
 * the first time it is needed and caches it.
 */
using UnityEngine;

public class DesktopSettingsManager : MonoBehaviour
{
    public GameObject settingsMenu;
    public GameObject overlay;

    private static DesktopSettingsManager desktopSettingsManager;

    public static DesktopSettingsManager instance
    {
        get
        {
            if (!desktopSettingsManager)
            {
                desktopSettingsManager = FindObjectOfType(typeof(DesktopSettingsManager)) as DesktopSettingsManager;
            }

            return desktopSettingsManager;
        }
    }

    void Awake()
    {
        // A copy destroys itself if it runs on a handheld device or if the scene does not hold
        // exactly one of this type. When a persisted copy already exists, a newly loaded copy sees
        // two and is removed.
        if (FindObjectsOfType(typeof(DesktopSettingsManager)).Length != 1 || SystemInfo.deviceType == DeviceType.Handheld)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (settingsMenu.activeInHierarchy)
            {
                HideDesktopSettings();
            }
            else
            {
                ShowDesktopSettings();

            }
        }
    }

    public void ShowDesktopSettings()
    {
        overlay.SetActive(true);
        settingsMenu.SetActive(true);
    }

    public void HideDesktopSettings()
    {
        overlay.SetActive(false);
        settingsMenu.SetActive(false);
    }

}
