using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// This class handles the world space onboarding in an arbitrary scene. It utilizes the onboardingstep component.
/// It controls the user action flow by performing Next Step and previous Step Action. This approach is useful for onboarding in items - however for the off-canvas navigation the screenspace based version was adopted.
/// </summary>
public class OnboardingManager : MonoBehaviour
{
    //references
    public Canvas OnboardingCanvas;
    public GameObject Overlay;
    public GameObject EllipsesOverlay;
    public bool UseEllipsesOverlay;
    public List<OnboardingStep> OnboardingSteps;
    public GameObject FirstRunPanel;
    public string PlayerPrefsFirstRunFlag;

    //privates
    private int currentStep;
    private int maxStep;

    void Start()
    {
        // Any stored value counts as seen, unlike the combined manager, which checks for exactly
        // 1.
        if (!PlayerPrefs.HasKey(PlayerPrefsFirstRunFlag)) 
        {
            //if prefs flag is not set
            PlayerPrefs.SetInt(PlayerPrefsFirstRunFlag, 1);

            //show begin modal
            ShowFirstRunModal();
        }


        maxStep = OnboardingSteps.Count - 1;
    }

    /// <summary>
    /// This Function navigates to a certain Step - it is called by the next and previous step actions.
    /// </summary>
    private void GoToStep(int step)
    {
        SetAllStepsInactive();
        OnboardingSteps[step].gameObject.SetActive(true);
    }

    /// <summary>
    /// This function navigates the onboarding onto the next onboarding steps.
    /// </summary>
    public void NextStep()
    {
        if (currentStep + 1 <= maxStep)
        {
            currentStep++;
            GoToStep(currentStep);

            // Steps that use the invisible overlay get the ellipses overlay instead; the early
            // return skips the plain overlay below.
            if (OnboardingSteps[currentStep].UseInvisibleOverlay)
            {
                Overlay.SetActive(false);
                EllipsesOverlay.SetActive(true);
                return;
            }

            Overlay.SetActive(true);
            EllipsesOverlay.SetActive(false);
        }
    }

    /// <summary>
    /// This function navigates the onboarding back to the previous state, by checking for the previous step.
    /// </summary>
    public void PrevStep()
    {
        if (currentStep - 1 >= 0)
        {
            currentStep--;
            GoToStep(currentStep);

            // The overlays follow the step gone back to, as in NextStep.
            Overlay.SetActive(!OnboardingSteps[currentStep].UseInvisibleOverlay);
            EllipsesOverlay.SetActive(OnboardingSteps[currentStep].UseInvisibleOverlay);
        }
    }

    /// <summary>
    /// This function opens the onboarding at the first step - so all previously selected steps are deselected, and so the step looks like when called at least once.
    /// </summary>
    public void OpenOnboarding()
    {
        OnboardingCanvas.gameObject.SetActive(true);
        FirstRunPanel.SetActive(false);
        SetAllStepsInactive();
        OnboardingSteps[0].gameObject.SetActive(true);

        //update (on-call step)
        if (OnboardingSteps[0].UseInvisibleOverlay)
        {
            Overlay.SetActive(false);
            EllipsesOverlay.SetActive(true);
        }
        else
        {
            Overlay.SetActive(true);
            EllipsesOverlay.SetActive(false);
        }
        currentStep = 0;
    }

    /// <summary>
    /// The first-run flag is written in Start, so closing here saves nothing more.
    /// </summary>
    public void CloseOnboarding()
    {
        SetAllStepsInactive();
        FirstRunPanel.SetActive(false);
        OnboardingCanvas.gameObject.SetActive(false);


    }

    #region helper functions

    /// <summary>
    /// helper function to inactivate all steps
    /// </summary>
    private void SetAllStepsInactive()
    {
        foreach (OnboardingStep onboardingStep in OnboardingSteps)
        {
            onboardingStep.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// workaround to show the first run panel
    /// </summary>
    private void ShowFirstRunModal()
    {
        OnboardingCanvas.gameObject.SetActive(true);
        SetAllStepsInactive();
        FirstRunPanel.SetActive(true);
    }

    #endregion
}
