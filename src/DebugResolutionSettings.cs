/*
 * Builds a list of selectable screen resolutions and keeps a TMP dropdown and the fullscreen
 * button label in step with the screen. pickAcceptableResList filters Screen.resolutions into
 * supportedResolutions, in descending order. fullscreenResUpdate or windowedResUpdate then pick
 * one entry and apply it through SelectNewResolution. updateDropdownList rebuilds the options from
 * the same list and selects the entry that matches currentPickedRes. Refresh runs this sequence
 * from OnEnable and Start, and ToggleFullScreen runs it after flipping the mode. The dropdown's
 * change event passes an option index to SelectNewResolution, and that index lines up with
 * supportedResolutions because both come from one list.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System;
using System.Linq;

public class DebugResolutionSettings : MonoBehaviour{

    public TMP_Dropdown dropdown;
    public TextMeshProUGUI fullscreenButtonText;

    /// <summary>
    /// These strings are compared with GetAspectRatio's reduced output; for example, 1920x1080
    /// reduces to "16:9" and is kept.
    /// </summary>
    private string[] supportedAspectRatios = new string[] { "4:3", "5:4", "8:5", "16:9", "16:10", "21:9" };

    /// <summary>
    /// Resolutions narrower than this are dropped before the aspect-ratio check.
    /// </summary>
    private int minWidthResolution = 800;

    /// <summary>
    /// Rebuilt on every pickAcceptableResList call, and its indices are the dropdown's option
    /// indices.
    /// </summary>
    List<Resolution> supportedResolutions;
    List<TMP_Dropdown.OptionData> dropdownData;

    /// <summary>
    /// Holds the last size applied by SelectNewResolution, and updateDropdownList highlights the
    /// option that matches it.
    /// </summary>
    Resolution currentPickedRes;
    private float currentAR;
    private bool isFullScreen;
    private bool isNewMonitor;

    /// <summary>
    /// Sets the button label to the mode a click would switch to. Refresh runs before the listener
    /// is added, so setting the dropdown value during this refresh does not reach
    /// SelectNewResolution through it.
    /// </summary>
    void Start(){
        isFullScreen = Screen.fullScreen;
        if(fullscreenButtonText != null){
            fullscreenButtonText.text = (isFullScreen)?"Windowed":"Fullscreen";
        }
        // Seeds the current screen size; if the filtered list is empty, SelectNewResolution
        // returns early and this value remains for the dropdown match.
        currentPickedRes.width = Screen.width;
        currentPickedRes.height = Screen.height;
        Refresh();
        dropdown.onValueChanged.AddListener(SelectNewResolution);
        
    }

    /// <summary>
    /// Each mode is mapped to a bare width and height, so Distinct merges entries that differ only
    /// in refresh rate (for example, 1920x1080 at 60 Hz and at 144 Hz become one entry).
    /// </summary>
    private void pickAcceptableResList(){
        supportedResolutions = new List<Resolution>();
        //becareful reworking this without testing in build (windows, macos, ipad), output_log.txt has not shown resolutions below 800 in windows 1920x1080 / 1280x720MB
        Resolution[] res = Screen.resolutions
                                    .Select(resolution => new Resolution{ width = resolution.width, height = resolution.height })
                                    .Distinct()
                                    .ToArray()
                                    .Where(resolution => resolution.width >= minWidthResolution)
                                    .ToArray();
        // Assumes Screen.resolutions is ordered ascending, so the last entry is the largest. If
        // nothing is 800 wide or more, the list stays empty.
        if(res.Length == 0){
            return;
        }
        // The last entry's own ratio is always accepted, so the largest size's ratio keeps all its
        // entries even if it is not listed; for example, 5120x1440 reduces to 32:9.
        Resolution highResolution = res[res.Length-1];
        string highResAR = GetAspectRatio(highResolution.width,highResolution.height);
        foreach(Resolution r in res){
            string resAR = GetAspectRatio(r.width, r.height);
            if(highResAR == resAR || Array.IndexOf(supportedAspectRatios, resAR) != -1){
                supportedResolutions.Add(r);
                continue;
            }
        }
        //reverse for desc order
        supportedResolutions.Reverse();
    }

    /// <summary>
    /// Labels read "WxH". The selected index stays 0 when no option matches currentPickedRes.
    /// </summary>
    private void updateDropdownList(List<Resolution> supported){
        dropdown.ClearOptions();
        int curResOptionIndex = 0;
        dropdownData = new List<TMP_Dropdown.OptionData>();
        for(int i = 0; i < supported.Count; i++){
            dropdownData.Add(new TMP_Dropdown.OptionData{
                text = string.Format("{0}x{1}", supported[i].width, supported[i].height)
            });
            if(currentPickedRes.width == supported[i].width){
                if(currentPickedRes.height == supported[i].height){
                    curResOptionIndex = i;
                }
            }
        }
        dropdown.AddOptions(dropdownData);
        dropdown.value = curResOptionIndex;
    }

    /// <summary>
    /// Applies the entry that exactly matches the current screen size. Entries are distinct, so at
    /// most one matches.
    /// </summary>
    private void fullscreenResUpdate(){
        bool isHiRes = false;
        for(int i = 0; i < supportedResolutions.Count; i++){
            if(Screen.width == supportedResolutions[i].width){
                if(Screen.height == supportedResolutions[i].height){
                    isHiRes = true;
                    SelectNewResolution(i);
                }
            }
        }
        if(!isHiRes){
            isNewMonitor = true;
            // Index 0 is the largest entry because the list is in descending order; for example, a
            // 1366x768 screen with no matching entry falls back to it.
            SelectNewResolution(0);
        }
    }

    //find closest resolution to the screen resolution when windowed
    //may need testing further with different resolutions
    private void windowedResUpdate(){
        // Starting both differences at Int32.MaxValue makes the first entry win the first
        // comparison. Trace for a 1300x700 window over 1920x1080, 1280x800 and 1280x720: the width
        // differences are 620, 20 and 20, and the tie on width is broken by height difference (100
        // versus 20), so 1280x720 is picked. An empty list leaves 0, and SelectNewResolution then
        // does nothing.
        int widthDiff = Int32.MaxValue;
        int heightDiff = Int32.MaxValue;
        int absWidthDiff, absHeightDiff;
        int newResolutionSelection = 0;
        for(int i = 0; i < supportedResolutions.Count; i++){
            absWidthDiff = Math.Abs(Screen.width - supportedResolutions[i].width );
            absHeightDiff = Math.Abs(Screen.height - supportedResolutions[i].height);
            //option one, if width difference is lower
            if(absWidthDiff < widthDiff){
                widthDiff = absWidthDiff;
                heightDiff = absHeightDiff;
                newResolutionSelection = i;
                continue;
            }else if(absWidthDiff == widthDiff){ //two, maybe not need width difference and match eactly height
                if(absHeightDiff < heightDiff){
                    widthDiff = absWidthDiff;
                    heightDiff = absHeightDiff;
                    newResolutionSelection = i;
                    continue;
                }
            }
        }
        SelectNewResolution(newResolutionSelection);
    }
    
    /*
    * Change resolution
    */
    public void SelectNewResolution(int option){
        // With an empty list nothing is applied. Otherwise option must be a valid index into
        // supportedResolutions.
        if(supportedResolutions.Count == 0){
            return;
        }
        currentPickedRes = supportedResolutions[option];
        // The current fullscreen flag goes with the size, and 60 is the preferred refresh rate.
        Screen.SetResolution(currentPickedRes.width, currentPickedRes.height,isFullScreen, 60);
    }

    /// <summary>
    /// Does the same as Refresh, but writes the flipped mode to Screen.fullScreen first, so the
    /// selection below uses the new mode.
    /// </summary>
    public void ToggleFullScreen(){
        isFullScreen = !isFullScreen;
        Screen.fullScreen = isFullScreen;

        pickAcceptableResList();
        
        if(fullscreenButtonText != null){
            fullscreenButtonText.text = (isFullScreen)?"Windowed":"Fullscreen";
        }
        if(isFullScreen)
            fullscreenResUpdate();
        else
            windowedResUpdate();
        updateDropdownList(supportedResolutions);
        
    }

    /// <summary>
    /// Divides both sides by their gcd; 1920x1080 has a gcd of 120, giving 16:9. 1280x800 (gcd 160)
    /// and 1680x1050 (gcd 210) both reduce to 8:5, which is rewritten as 16:10.
    /// </summary>
    public string GetAspectRatio(int width, int height)
    {
        int gcd = greatestCommonDenominator(width, height);
        int xAR = width / gcd;
        int yAR = height / gcd;
        //quick and dirty fix because 800x500 is 8:5 and then changes
        if(xAR == 8 && yAR == 5){
            xAR = 16;
            yAR = 10;
        }
            
        return string.Format("{0}:{1}", xAR, yAR);
    }

    /// <summary>
    /// Euclid's method by recursion; (1920,1080) steps through (1080,1920), (840,1080), (240,840),
    /// (120,240) and (0,120), then returns 120.
    /// </summary>
    private static int greatestCommonDenominator(int a, int b) {     
        if(a == 0)
            return b;
        return greatestCommonDenominator(b % a, a);
    } 

    /// <summary>
    /// Returns a*b divided by their gcd; for example, 4 and 6 give 24/2 = 12.
    /// </summary>
    private static int lowestCommonDenominator(int a, int b) {     
        return a * b / greatestCommonDenominator(a, b);
    }

    /// <summary>
    /// The order matters: the list must exist before a selection is made, and the selection sets
    /// currentPickedRes before the dropdown looks for it.
    /// </summary>
    public void Refresh(){
        
        pickAcceptableResList();
        if(isFullScreen)
            fullscreenResUpdate();
        else
            windowedResUpdate();
        updateDropdownList(supportedResolutions);
    }
    private void OnEnable(){
        // OnEnable runs before Start, so the screen's mode is read here too.
        isFullScreen = Screen.fullScreen;
        // This runs again every time the object is re-enabled, so the list is rebuilt from
        // Screen.resolutions each time.
        Refresh();
    }

}
