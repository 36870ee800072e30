/*
 * Debug panel that shows DateModel's calendar day, consecutive visits and day or night state. Its
 * button handlers push date overrides or changes into DateModel and then refresh the text.
 * OverrideDate builds a date from the input fields and the month dropdown, using the app end
 * date's year. Other handlers jump to the calendar end, to the morning or evening hour, reset
 * overrides, advance a day, wipe PlayerPrefs, load MainScene or quit.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeDebug : MonoBehaviour
{

    public Text status;
    public Text consecutiveVisits;
    public Text dayNightStatus;

    public InputField overrideDay;
    public InputField overrideHours;
    public InputField overrideMinutes;
    public Dropdown overrideMonth;

    // Start is called before the first frame update
    void Start()
    {
        UpdateStatusText();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The text is refreshed only in Start and after each handler, so it does not follow DateModel
    /// on its own.
    /// </summary>
    void UpdateStatusText(){
        status.text = "Todays calendar day is: "+DateModel.instance.CurrentCalendarDay;
        consecutiveVisits.text = "You have visited "+DateModel.instance.ConsecutiveDays+" consecutive days";
        dayNightStatus.text = "It is currently "+((DateModel.instance.isDay())?"Day":"Night")+" time";
    }




    public void OverrideDate(){
        int month = 12;
        // Dropdown index 1 selects November; index 2, 0 or any other index falls to December.
        switch(overrideMonth.value){
            case 1:
                month = 11;
            break;
            default:
            case 2:
                month = 12;
            break;
        }
        // int.Parse throws if any field is empty or not a number. Seconds are always 0.
        DateModel.instance.setOverrides(
            DateModelConfig.APP_END_DATE.Year,
            month,
            int.Parse(overrideDay.text),
            int.Parse(overrideHours.text),
            int.Parse(overrideMinutes.text),
            0
            );
        UpdateStatusText();
    }

    /// <summary>
    /// APP_END_DATE is built without a time, so this moves to midnight at the start of the last
    /// day.
    /// </summary>
    public void OverrideToCalendarEnd(){
        DateModel.instance.setOverrides(
            DateModelConfig.APP_END_DATE.Year,
            DateModelConfig.APP_END_DATE.Month,
            DateModelConfig.APP_END_DATE.Day,
            DateModelConfig.APP_END_DATE.Hour,
            DateModelConfig.APP_END_DATE.Minute,
            0
            );
        UpdateStatusText();
    }

    public void OverrideToDay(){
        DateModel.instance.OverrideChangeTime(DateModelConfig.DAY_NIGHT_MORNING_HOUR);
        UpdateStatusText();
    }  
    
    public void OverrideToNight(){
        DateModel.instance.OverrideChangeTime(DateModelConfig.DAY_NIGHT_EVENING_HOUR);
        UpdateStatusText();
    }    
    
    public void ResetOverride(){
        DateModel.instance.resetOverride();
        UpdateStatusText();
    }

    public void AdvanceDay(){
        DateModel.instance.advanceDay();
        UpdateStatusText();
    }

    /// <summary>
    /// Clears every PlayerPrefs key, including the gnome finds, the hint flag and the visit data.
    /// </summary>
    public void ResetPlayerPrefs(){
        PlayerPrefs.DeleteAll();
    }

    public void GoToMainScene(){
        LoaderSettings loaderSettings = new LoaderSettings();
        // Random.Range with int bounds excludes the maximum, so the image name ends in 1 to 4.
        loaderSettings.backgroundImage = "Images/Loaders/introgeneral"+UnityEngine.Random.Range(1, 5);
        loaderSettings.nextScenes = new string[] { "MainScene" };
        LoaderManager.instance.Load(loaderSettings);
    }

    public void QuitApplication(){
        Application.Quit();
    }
}
