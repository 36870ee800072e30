using UnityEngine;

/// <summary>
/// This is an abstract class for special handling rules for elements of different on boarding scenes.
/// </summary>
public abstract class StepRules : MonoBehaviour
{
    /// <summary>
    /// Used by subclasses to leave the scene when onboarding ends.
    /// </summary>
    public SceneNavigation sceneNav;

    public abstract void ApplySpecialStepRule(int stepRule);

    public abstract void EndOnboarding();

    public abstract void CloseOnboarding();
}
