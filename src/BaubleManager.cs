/*
 * Applies the saved show-baubles preference to every bauble in the list. On wake it scales each
 * bauble for handheld or other devices, hides them almost at once when the preference is off, and
 * sets the matching toggle icon. Toggling negates the stored value, fades every bauble in or out,
 * updates the icon and writes the new value back to PlayerPrefs as 1 or 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BaubleManager : MonoBehaviour
{
    public List<Bauble> baubles;
    public float mobileScale = 0.64f;
    public float desktopScale = 0.5f;

    /// <summary>
    /// PlayerPrefs key holding 1 when baubles are shown and 0 when hidden.
    /// </summary>
    private const string PLAYERPREF_BAUBLES_SHOWN = "baubles_shown";

    public Image DesktopBaubleButtonIcon;
    public Image MobileBaubleButtonIcon;

    public Sprite BaublesCurrentlyOnSprite;
    public Sprite BaublesCurrentlyOffSprite;


    void Awake()
    {
        // default it to true for when player first downloads onto new device (could be same player)
        bool showBaublesInDelivery = GetBaublesShownPreference();

        // Any device type other than Handheld, including unknown or console, takes the desktop
        // scale and icon.
        if(SystemInfo.deviceType == DeviceType.Handheld)
        {
            foreach(Bauble b in baubles)
            {
                b.transform.localScale = new Vector3(mobileScale, mobileScale, 1f);

                if(!showBaublesInDelivery)
                {
                    b.baubleInactiveInitial();
                }
            }

            if(showBaublesInDelivery)
            {
                MobileBaubleButtonIcon.sprite = BaublesCurrentlyOnSprite;
            }
            else
            {
                MobileBaubleButtonIcon.sprite = BaublesCurrentlyOffSprite;
            }
        }
        else
        {
            foreach(Bauble b in baubles)
            {
                b.transform.localScale = new Vector3(desktopScale, desktopScale, 1f);

                if(!showBaublesInDelivery)
                {
                    b.baubleInactiveInitial();
                }
            }

            if(showBaublesInDelivery)
            {
                DesktopBaubleButtonIcon.sprite = BaublesCurrentlyOnSprite;
            }
            else
            {
                DesktopBaubleButtonIcon.sprite = BaublesCurrentlyOffSprite;
            }
        }
    }

    // default it to true for when player first downloads onto new device (could be same player)
    bool GetBaublesShownPreference()
    {
        // A missing key reads as 1, so baubles start shown; any stored value other than 1 reads as
        // hidden.
        int savedPref = 1;

        if (PlayerPrefs.HasKey(PLAYERPREF_BAUBLES_SHOWN))
        {
             savedPref = PlayerPrefs.GetInt(PLAYERPREF_BAUBLES_SHOWN);
        }

        return (savedPref == 1); // translate int to bool
    }

    public void ToggleBaublesShownPreference()
    {
        // Only the first bauble's animation flag gates the toggle, so a press during its fade
        // changes neither the icon nor the preference.
        if(baubles[0].IsAnimating)
        {
            return;
        }

        // the preference after toggling
        bool nextShownPreference = !GetBaublesShownPreference();

        if(SystemInfo.deviceType == DeviceType.Handheld)
        {
            if(nextShownPreference)
            {
                MobileBaubleButtonIcon.sprite = BaublesCurrentlyOnSprite;
            }
            else
            {
                MobileBaubleButtonIcon.sprite = BaublesCurrentlyOffSprite;
            }
        }
        else
        {
            if(nextShownPreference)
            {
                DesktopBaubleButtonIcon.sprite = BaublesCurrentlyOnSprite;
            }
            else
            {
                DesktopBaubleButtonIcon.sprite = BaublesCurrentlyOffSprite;
            }
        }

        // Each bauble skips its own show or hide while it is still animating, and the preference
        // is written with the same value on every pass.
        foreach(Bauble b in baubles)
        {
            if(nextShownPreference)
            {
                b.showBauble();
                PlayerPrefs.SetInt(PLAYERPREF_BAUBLES_SHOWN, 1); // translate bool to int
            }
            else
            {
                b.hideBauble();
                PlayerPrefs.SetInt(PLAYERPREF_BAUBLES_SHOWN, 0); // translate bool to int
            }
        }
    }
}
