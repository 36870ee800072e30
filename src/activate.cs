using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Networking;
using UnityEngine.Analytics;

/// <summary>
/// Activation screen: checks a typed or pasted code with the service, remembers success and moves
/// to the download screen.
/// </summary>
public class Activate : MonoBehaviour
{
    // Canvas for activation screen and download screen
    public Canvas downloadDisplay;

    // Input field for code input
    public TMP_InputField codeInput;

    // Background image for code input field (changes appearance on success/error)
    public Image codeInputBackground;

    // text inside of the input field
    public TMP_Text inputText;

    // Output text to print errors or success message
    public TMP_Text output;

    // Success message
    public GameObject successText;

    // Submit button
    public Button submitButton;

    /// <summary>
    /// Optional; goActivated skips the update download when unset.
    /// </summary>
    public UpdateManager updateManager;

    // Store de default output color of the output text
    Color outputTextColor;

    // Janus API client
    JanusClient janusClient;
    string clientId;

    // Target endpoint
    const string activationPlayerPrefKey = "GAME_ACTIVATED";
    /// <summary>
    /// Update's key chords swap between these two roots.
    /// </summary>
    const string stageDomain = "https://stage.api.cardservice.example/simple";
    const string prodDomain = "https://api.cardservice.example/simple";


    // Start is called before the first frame update
    void Start()
    {
        // Pre-fills the field from the clipboard if it holds a code-shaped string.
        CheckReGex();
        // Checks if the Activation PlayerPref exists, which gets stored on the first successful Activation
        // See onSuccess()
        if (PlayerPrefs.HasKey(activationPlayerPrefKey))
        {
            // A stored key means an earlier success, so the form is skipped. The stored value is
            // the site the service returned, reported here as brand.
            goActivated();

            AnalyticsEvent.Custom("ReturnVisitDesktop", new Dictionary<string, object>
                {
                    { "brand", PlayerPrefs.GetString(activationPlayerPrefKey) }
                }
            );
        }

        // Setup the Janus client
        clientId = "YOUR_CLIENT_ID";
        // Always starts on production.
        janusClient = new JanusClient(prodDomain, clientId);

        // Captured so activate can restore the default colour after an error tint.
        outputTextColor = output.color;
    }

    /// <summary>
    /// The code is sent exactly as typed, without trimming.
    /// </summary>
    public void activate()
    {
        // Reset output
        output.text = "Attempting to activate product...";
        output.color = outputTextColor;



        string code = codeInput.text;

        // Don't allow the user to change stuff after they hit the submit button
        codeInput.interactable = false;
        // Both stay off until the reply. An error or a rejected code re-enables the field, and
        // enoughChars decides the button.
        submitButton.interactable = false;

        // Start the request Coroutine
        StartCoroutine(doRequest(code));
    }

    /// <summary>
    /// Runs both from Start and from a delayed Invoke after success.
    /// </summary>
    public void goActivated()
    {
        gameObject.SetActive(false);
        downloadDisplay.gameObject.SetActive(true);

        // Start the app AutoUpdate
        if (updateManager != null)
        {        
            updateManager.startUpdateDownload();
        }

        submitButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Do an HTTP request to the Activation endpoint and handle the results
    /// </summary>
    /// <param name="code">The code to activate against</param>
    IEnumerator doRequest(string code)
    {
        // Set the form data
        Dictionary<string, string> requestData = new Dictionary<string, string>
        {
            { "code", code }
        };

        // Start the call
        UnityWebRequest www = janusClient.makePost("/digital-gift/activate", requestData);

        // Wait on it to Finish
        yield return www.SendWebRequest();

        // Handle the result
        if (www.isNetworkError || www.isHttpError)
        {
            // Network failures and HTTP error statuses both end here.
            onError(www);
        }
        else
        {
            onSuccess(www);
        }

        // The reply has been read; free the request.
        www.Dispose();
    }

    void onSuccess(UnityWebRequest www)
    {
        Item result = JsonUtility.FromJson<ActivateResponse>(www.downloadHandler.text).item;

        // An OK status alone isn't enough; the body's activated flag decides.
        if (result.activated)
        {
            codeInput.gameObject.SetActive(false);
            output.gameObject.SetActive(false);

            // The site is then stored under the activation key and goActivated is invoked by name
            // after 2 seconds, so renaming that method breaks the delayed switch.
            successText.SetActive(true);

            // Store preference for the Activation
            PlayerPrefs.SetString(activationPlayerPrefKey, result.site);

            // Show the download screen in 2 seconds
            Invoke("goActivated", 2.0f);

            AnalyticsEvent.Custom("Activated", new Dictionary<string, object>
                {
                    { "brand", result.site }
                }
            );
        }
        else
        {
            // Invalid activation
            output.text = "Invalid Activation code";
            output.color = new Color(204.0f, 0.0f, 0.0f, 1);
            codeInputBackground.color = new Color(204.0f, 0.0f, 0.0f, 0.4f);
            // Button state follows the current code length.
            enoughChars();
            codeInput.interactable = true;
        }
    }

    void onError(UnityWebRequest www)
    {
        // The submit button comes back only if the code is long enough.
        enoughChars();
        
        // Only bodies containing "error_id" are parsed as service errors.
        if (looksLikeJanusResponse(www))
        {
            string errorType = JsonUtility.FromJson<ActivateValidationError>(www.downloadHandler.text).error.type;
            // Error type compared without regard to case.
            if (errorType.ToUpper() == "INVALID")
            {
                output.text = "Invalid Activation code format";
                output.color = new Color(204.0f, 0.0f, 0.0f, 1);
                codeInputBackground.color = new Color(204.0f, 0.0f, 0.0f, 0.4f);
            }
            else
            {
                output.text = "Unknown Janus Error";
               
            }
        }
        else
        {
            output.text = "Unknown backend error";
           
        }

        // Enable the form
        codeInput.interactable = true;
    }

    bool looksLikeJanusResponse(UnityWebRequest www)
    {
        // Plain substring test on the body, not a JSON parse.
        return www.downloadHandler.text.Contains("error_id");
    }

    void switchToStage()
    {
        janusClient = new JanusClient(stageDomain, clientId);
        output.text = "Switched to Stage";
    }

    void switchToProd()
    {
        janusClient = new JanusClient(prodDomain, clientId);
        output.text = "Switched to Production";
    }

    public void enoughChars()
    {
        int activationCodeLength = codeInput.text.Length;

        // Needs more than 10 characters; exactly 10 keeps submit disabled.
        if (activationCodeLength > 10)
        {
            submitButton.interactable = true;
        }
        else
        {
            submitButton.interactable = false;
        }
    }

    public void onSelect()
    {
        codeInputBackground.color = Color.white;
    }

    /// <summary>
    /// Left Ctrl+Left Shift+D picks stage, and the same with G picks production.
    /// </summary>
    void Update()
    {
        // Set proper Debug env
        if(Input.GetKey(KeyCode.LeftControl) && 
            Input.GetKey(KeyCode.D) &&
            Input.GetKey(KeyCode.LeftShift))
        {
            // GetKey is true while held, so the client is rebuilt every frame the chord stays
            // down.
            switchToStage();
        }
        else if(Input.GetKey(KeyCode.LeftControl) && 
            Input.GetKey(KeyCode.G) &&
            Input.GetKey(KeyCode.LeftShift))
        {
            switchToProd();
        }

        // A right click re-reads the clipboard.
        if (Input.GetMouseButtonDown(1))
        {
            CheckReGex();
        }


    }

    public void ActivationQuit()
    {
        Application.Quit();
    }
     public void CheckReGex()
    {
            // Asterisks, spaces and single quotes are stripped from both ends before matching and
            // before filling the field.
            char[] charsToTrim = { '*', ' ', '\'' };
            // Clipboard text longer than 45 characters is ignored.
            string result = GUIUtility.systemCopyBuffer;

            if (result.Length > 45)
            {
                return;
            }
            // Groups of 5, 4 and 4 letters, with an optional space or hyphen between, e.g.
            // "ABCDE-FGHI-JKLM"; case ignored through the options.
            string regexToEnter = @"^[A-Z]{5}\s?-?\s?[A-Z]{4}\s?-?\s?[A-Z]{4}$";
            // "DG" then an 8-4-4-4-12 hex pattern. It is anchored only at the start, so trailing
            // text still matches.
            string regexAutoEnter = @"^DG[a-fA-F\d]{8}-[a-fA-F\d]{4}-[a-fA-F\d]{4}-[a-fA-F\d]{4}-[a-fA-F\d]{12}";

            System.Text.RegularExpressions.RegexOptions options = System.Text.RegularExpressions.RegexOptions.IgnoreCase;
            System.Text.RegularExpressions.Regex rgEnter = new System.Text.RegularExpressions.Regex(regexToEnter, options);
            System.Text.RegularExpressions.Regex rgAuto = new System.Text.RegularExpressions.Regex(regexAutoEnter, options);

            System.Text.RegularExpressions.MatchCollection matchedResults = rgEnter.Matches(result.Trim(charsToTrim));

            System.Text.RegularExpressions.MatchCollection matchedClipboardResults = rgAuto.Matches(result.Trim(charsToTrim));

            if (matchedResults.Count > 0 || matchedClipboardResults.Count > 0)
            {
                // The field gets the whole trimmed clipboard text, not just the matched part.
                codeInput.text = result.Trim(charsToTrim);
            }

                           
    }

    
}
