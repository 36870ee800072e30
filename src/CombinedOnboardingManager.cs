using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This Class handles the combination of screen space and world space onboarding in an arbitrary scene. It controls the suer action flow by performing Next Step and previous Step Action, with respect non-action based stepping rules, which are applied through
/// the screen space onboarding.
/// </summary>
public class CombinedOnboardingManager : MonoBehaviour
{
    //references
    public Canvas ScreenSpaceOnboardingCanvas;
    public Canvas WorldOnboardingCanvas;
    public List<OnboardingStep> ScreenSpaceOnboardingSteps;
    public List<OnboardingStep> WorldOnboardingSteps;
    public GameObject FirstRunPanel;
    public GameObject FirstRunOverlay;
    public string PlayerPrefsFirstRunFlag;
    public StepRules StepRuleClass;
    public ScrollingSceneCamera ssCamera;

    //privates
    private int currentStep;
    private int maxStep;
    private bool inProgress;

    void Start()
    {
        // The flag is saved before the modal shows, so the modal appears only on the first run
        // even if the player leaves right away.
        if (PlayerPrefs.GetInt(PlayerPrefsFirstRunFlag,0) != 1) 
        { 
            //if prefs flag is not set (yet, default of function)
            PlayerPrefs.SetInt(PlayerPrefsFirstRunFlag, 1);

            //show begin modal
            ShowFirstRunModal();
        }

        // Only the screen-space count sets the limit; the world list must hold at least as many
        // steps or GoToStep will index past its end.
        maxStep = ScreenSpaceOnboardingSteps.Count - 1;
    }

    /// <summary>
    /// This Function navigates to a certain Step - it is called by the next and previous step actions.
    /// </summary>
    private void GoToStep(int step)
    {
        SetAllStepsInactive();
        ScreenSpaceOnboardingSteps[step].gameObject.SetActive(true);
        WorldOnboardingSteps[step].gameObject.SetActive(true);
    }

    /// <summary>
    /// This function navigates the onboarding onto the next onboarding steps. Special flow actions can be separated by using the special stepping class for defining actions while changing the active screen.
    /// We still leave the stepping itself in this class, to abstract away the limits and the base case of needing to close the onboarding.
    /// </summary>
    public void NextStep()
    {
        // On the last step, the else branch ends the onboarding instead of moving past maxStep.
        if (currentStep + 1 <= maxStep)
        {
            currentStep++;
            GoToStep(currentStep);
            StepRuleClass.ApplySpecialStepRule(currentStep);
        }
        else
        {
            // Holds whenever the step is already the last one, so each further Next call at the
            // end calls EndOnboarding again.
            if(currentStep == maxStep) //end
            {
                StepRuleClass.EndOnboarding();
            }
        }
    }

    /// <summary>
    /// This function navigates the onboarding back to the previous state, by checking for the previous step. If we arrive at zero, we will not need a check
    /// </summary>
    public void PrevStep()
    {
        // Step 0 is the floor; Prev there does nothing, and the step rule for the previous step is
        // not reapplied.
        if (currentStep - 1 >= 0)
        {
            currentStep--;
            GoToStep(currentStep);
        }
    }

    /// <summary>
    /// This function opens the onboarding at the first step - so all previously selected steps are deselected, and so the step looks like when called at least once.
    /// </summary>
    public void OpenOnboarding()
    {
        //workaround so both canvases stay on.
        ScreenSpaceOnboardingCanvas.gameObject.SetActive(true);
        WorldOnboardingCanvas.gameObject.SetActive(true);
        FirstRunPanel.SetActive(false);
        FirstRunOverlay.SetActive(false);

        //enable first step on both canvases, after turning off the step the tour was on
        SetAllStepsInactive();
        ScreenSpaceOnboardingSteps[0].gameObject.SetActive(true);
        WorldOnboardingSteps[0].gameObject.SetActive(true);

        // Resets the counter so a reopened tour starts from the beginning.
        currentStep = 0;

        //lock the camera
        ssCamera.LockCamera = true;
        StepRuleClass.ApplySpecialStepRule(0);
        inProgress = true;
    }

    /// <summary>
    /// This function deactivates both canvases and stores the finished play in player prefs.
    /// </summary>
    public void CloseOnboarding()
    {
        SetAllStepsInactive();
        FirstRunPanel.SetActive(false);
        FirstRunOverlay.SetActive(false);
        ScreenSpaceOnboardingCanvas.gameObject.SetActive(false);
        WorldOnboardingCanvas.gameObject.SetActive(false);

        // Gives camera control back, matching the lock set in ShowFirstRunModal and
        // OpenOnboarding.
        ssCamera.LockCamera = false;
        inProgress = false;
        StepRuleClass.CloseOnboarding();


    }

    #region helper functions

    /// <summary>
    /// This function makes sure all steps are deactivated for certain edge cases
    /// </summary>
    private void SetAllStepsInactive()
    {
        foreach (OnboardingStep onboardingStep in ScreenSpaceOnboardingSteps)
        {
            onboardingStep.gameObject.SetActive(false);
        }  
        
        foreach (OnboardingStep onboardingStep in WorldOnboardingSteps)
        {
            onboardingStep.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// This function is used as an extra entry step on start with the user to explore the features before entering the world.
    /// </summary>
    private void ShowFirstRunModal()
    {
        //workaround so both canvases stay on.
        ScreenSpaceOnboardingCanvas.gameObject.SetActive(true);
        WorldOnboardingCanvas.gameObject.SetActive(true);
        SetAllStepsInactive();
        FirstRunPanel.SetActive(true);
        FirstRunOverlay.SetActive(true);
        ssCamera.LockCamera = true;
    }

    #endregion

    #region public functions

    public bool OnboardingInProgress()
    {
        return inProgress;
    }
    #endregion
}
