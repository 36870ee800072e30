using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// This class contains step rule-specifics for the homebase onboarding - basically just making the on-boarding and activation. Also if on boarding is closed, then it stores the state in player prefs, to update 
/// the indicators of on boarding state in our application.
/// </summary>
public class HomebaseStepRules : StepRules
{
    string HomebaseOnboardingString = "GENERAL_ONBOARDING_INPROGRESS";

    [Header("References for special Rules")]
    public Button DesktopReturnButton;
    public Button MobileReturnButton;

    public override void ApplySpecialStepRule(int stepRule)
    {
        switch (stepRule)
        {
            // Only step 0 has a rule here, so the buttons stay disabled for the rest of the tour.
            case 0: // at the beginning of the onboarding disable the return buttons, so the user cant click accidetnally before onboarding has ended
                DesktopReturnButton.interactable = false;
                MobileReturnButton.interactable = false;
                break;
            default:
                break;
        }
    }

    public override void EndOnboarding()
    {
        // Finishing and closing both store 1 under the same key.
        PlayerPrefs.SetInt(HomebaseOnboardingString, 1);
        sceneNav.GoToMainScene();
    }

    public override void CloseOnboarding()
    {
        PlayerPrefs.SetInt(HomebaseOnboardingString, 1);
    }
}
