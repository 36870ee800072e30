/*
 * Toggles a debug button. On desktops, holding Left Ctrl and Left Shift with D shows it and with G
 * hides it, checked every frame. On handheld devices, a repeated four-finger touch toggles it.
 */
using UnityEngine;

public class DebugButtonTrigger : MonoBehaviour
{
    public GameObject DebugButton;
    int mobileTouchThreshold = 7;
    int mobileTouches = 0;
    private bool touchRegistered = false;
    // Update is called once per frame
    void Update()
    {
        if (SystemInfo.deviceType == DeviceType.Desktop)
        {
            if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.D) && Input.GetKey(KeyCode.LeftShift)) {
                DebugButton.SetActive(true);
            }
            else if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.G) && Input.GetKey(KeyCode.LeftShift))
            {
                DebugButton.SetActive(false);
            }

        }
        else if (SystemInfo.deviceType == DeviceType.Handheld)
        {
            // One press counts per gesture, because touchRegistered stays set while four or more
            // fingers are down. It clears only when exactly two touches remain, so seven separated
            // presses toggle the button and reset the count.
            if (Input.touchCount >= 4)
            {
                if (!touchRegistered)
                {
                    mobileTouches++;
                    if (mobileTouches >= mobileTouchThreshold)
                    {
                        DebugButton.SetActive(!DebugButton.activeInHierarchy);
                        mobileTouches = 0;
                    }
                }
                touchRegistered = true;
            }
            else if (Input.touchCount == 2)
            {
                touchRegistered = false;
            }
        }
    }
}
