/*
 * Toggles a calendar layout and its overlay together. Start picks the layout once, by device type,
 * and isVisible records what was last shown so the button alternates between show and hide.
 */
using UnityEngine;

public class ActivityCalendarCanvas : MonoBehaviour
{
    public ActivityCalendar desktopCalendar;
    public ActivityCalendar mobileCalendar; 
    public GameObject overlay;

    private ActivityCalendar activityCalendar;
    private bool isVisible;

    void Start()
    {
        // Any device type other than Desktop gets the mobile layout. Show and Hide depend on Start
        // having set activityCalendar first.
        if(SystemInfo.deviceType == DeviceType.Desktop)
        {
            activityCalendar = desktopCalendar;
        }
        else
        {
            activityCalendar = mobileCalendar;
        }
        
        isVisible = false;
    }

    public void ShowActivityCalendar()
    {
        activityCalendar.gameObject.SetActive(true);
        overlay.SetActive(true);
        isVisible = true;
    }

    public void HideActivityCalendar()
    {
        activityCalendar.gameObject.SetActive(false);
        overlay.SetActive(false);
        isVisible = false;
    }

    public void onActivityCalendarButtonClick()
    {
        if(isVisible)
        {
            HideActivityCalendar();
        }
        else
        {
            ShowActivityCalendar();
        }
    }
}
