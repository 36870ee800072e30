/*
 * Handles the settings panel's buttons: it shows the app version each time it is enabled, opens
 * fixed web pages in the browser, quits the app, closes the panel, and starts the tutorial
 * onboarding.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;


public class SettingsManager : MonoBehaviour
{

    public Image profilePicture;
    public GameObject settingsCanvas;
    public SettingsButton settingsButton;
    public TMP_Text VersionText;
    void OnEnable()
    {
        VersionText.text = "Version " + Application.version;
    }

    /// <summary>
    /// Each link handler hands a fixed address to Application.OpenURL, which opens it outside the
    /// app.
    /// </summary>
    public void onHelpClicked()
    {
        string url = "https://www.greetings.example/faq/advent";
        Application.OpenURL(url);
    }

    public void onJLLinkClicked()
    {
        string url = "https://www.greetings.example/";
        Application.OpenURL(url);
    }

    public void onSendAsGiftClicked()
    {
        string url = "https://www.greetings.example/advent";
        Application.OpenURL(url);
    }

    public void onTermsClicked()
    {
        string url = "https://www.greetings.example/terms.asp";
        Application.OpenURL(url);
    }

    public void onPrivacyPolicyClicked()
    {
        string url = "https://www.greetings.example/privacy.asp";
        Application.OpenURL(url);
    }

    /// <summary>
    /// Works only in the scene named MainScene and expects an object tagged CombinedOnboarding that
    /// carries a CombinedOnboardingManager. Once onboarding opens, desktop closes its settings
    /// through the DesktopSettingsManager instance and other devices through the settings button's
    /// click handler.
    /// </summary>
    public void onTutorialClicked()
    {
        if (SceneManager.GetActiveScene().name == "MainScene")
        {
            GameObject onboardingObj = GameObject.FindWithTag("CombinedOnboarding");

            // prevent player from starting another onboarding if one is already in progress
            if (!onboardingObj.GetComponent<CombinedOnboardingManager>().OnboardingInProgress())
            {
                onboardingObj.GetComponent<CombinedOnboardingManager>().OpenOnboarding();

                if (SystemInfo.deviceType == DeviceType.Desktop)
                {
                    DesktopSettingsManager.instance.HideDesktopSettings();
                }
                else
                {
                    settingsButton.onClick();
                }
            }
        }
    }

    /// <summary>
    /// Application.Quit has no effect in the Unity editor.
    /// </summary>
    public void onExitToDesktopClicked()
    {
        Application.Quit();
    }

    public void OnCloseClick()
    {
        settingsCanvas.SetActive(false);
    }

}
