using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class contains step rule-specifics for the mainmap onboarding - basically just making the on-boarding and activation. Also if on boarding is closed, then it stores the state in player prefs, to update 
/// the indicators of on boarding state in our application.
/// </summary>
public class MainsceneStepRules : StepRules
{
    //player prefs key string
    string HomebaseOnboardingString = "GENERAL_ONBOARDING_INPROGRESS";

    [Header("References for special Rules")]
    public ScrollingSceneCamera ssCamera;
    public CanvasGroup Step4CanvasGroup;
    public Button DesktopActivityCalendarButton;
    public Button MobileActivityCalendarButton;

    public override void ApplySpecialStepRule(int stepRule)
    {
        switch (stepRule)
        {
            //step2 scrolls to the middle of the game to prepare for the melting snow game
            case 0:
                // Step 0 also hides the step-4 panel, so that panel's later fade always starts
                // from fully transparent.
                ssCamera.ScrollTo(new Vector3(25.65f, -8.1f, -10f), 1f);
                Step4CanvasGroup.alpha = 0;
                DesktopActivityCalendarButton.interactable = false;
                MobileActivityCalendarButton.interactable = false;
                break;

            //step4 scrolls to the activity calendar, and fades the onboarding panel increasing readability
            case 3:
                ssCamera.ScrollTo(new Vector3(21.83f, -0.059f, -10f), 1f);
                // The one-second delay matches the one-second scroll, so the panel appears once
                // the camera has arrived.
                Step4CanvasGroup.DOFade(1, 0.5f).SetDelay(1f);
                break;
            default:
                break;
        }
    }

    public override void EndOnboarding()
    {
        // Unlike closing, finishing here stores 0 under the shared key before moving on to the
        // homebase.
        PlayerPrefs.SetInt(HomebaseOnboardingString, 0);
        sceneNav.GoToHomebase();
    }

    public override void CloseOnboarding()
    {
        PlayerPrefs.SetInt(HomebaseOnboardingString, 1);
    }
}
