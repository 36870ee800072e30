using UnityEngine;

/// <summary>
/// this component handles the positioning (which if adjusted should be refactored out of there for mobile) or changing background to entirely cut out the mask. This is used in world space onboarding
/// </summary>
public class OnboardingStep : MonoBehaviour
{
    
    [SerializeField]
    private Vector2 mobileAnchoredPosition;
    public bool AdjustPositionForMobile;
    public bool UseInvisibleOverlay;

    //based on https://docs.unity3d.com/ScriptReference/SystemInfo-deviceType.html - https://forum.unity.com/threads/what-is-deviceuniqueidentifier.26975/#post-1095785 - does not consider small desktop browser windows. 
    private void OnEnable()
    {
        // Only the device type is checked, so a small desktop browser window keeps the original
        // position.
        if(SystemInfo.deviceType == DeviceType.Handheld && AdjustPositionForMobile)
        {
            // Runs on every enable, so the mobile position is applied each time the step becomes
            // active.
            gameObject.GetComponent<RectTransform>().anchoredPosition = mobileAnchoredPosition;

        }
    }
}
