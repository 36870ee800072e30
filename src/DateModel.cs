/*
 * Tracks calendar time and persists visit streaks and per-day activity flags in PlayerPrefs. An
 * optional offset can shift the current time. The static instance getter finds or creates a
 * DateModel and calls Init, which loads or seeds the stored data and starts a coroutine that calls
 * checkNewVisit every DATE_POLL_WAIT_TIME seconds until setRunTimeUpdate(false). Every time query
 * adds overrideTime to now only while timeOverride is set, so setOverrides, OverrideChangeTime and
 * advanceDay shift all the queries at once. Start and end bounds come from DateModelConfig.
 */
using System;
using System.Collections;
using UnityEngine;

public class DateModel : MonoBehaviour
{
    /// <summary>
    /// Holds the loaded start date, last visit, streak and visited flags; updateDateObjectStorage
    /// writes all of these back except the start date.
    /// </summary>
    private DateStorageObject currentDateStorage;

    /// <summary>
    /// Recomputed on every read: 0 before the start date, the end date's day once finished,
    /// otherwise the day of month of now, or of now plus the offset.
    /// </summary>
    public int CurrentCalendarDay
    {
        get
        {
            if (!hasCalendarStarted()) { currentCalendarDay = 0; }
            else if (hasCalendarFinished()) { currentCalendarDay = DateModelConfig.APP_END_DATE.Day; }

            else if (!timeOverride) { currentCalendarDay = System.DateTime.Now.Day; }
            else { currentCalendarDay = (System.DateTime.Now + overrideTime).Day; }
              
            return currentCalendarDay;
        }
        // Marks the time as overridden and dispatches TIME_EVENT through EventManager.
        private set
        {
            timeOverride = true;
            currentCalendarDay = value;
            EventManager.instance.DispatchEvent("TIME_EVENT", new EventManager.EventData());
        }
    }

    public int ConsecutiveDays
    {
        get { return currentDateStorage.consecutiveDays; }
        private set { currentDateStorage.consecutiveDays = value; }
    }

    public bool[] VisitedActivities
    {
        get { return currentDateStorage.visitedActivities; }
        private set { currentDateStorage.visitedActivities = value; }
    }

    /// <summary>
    /// When true, every time query uses now plus overrideTime.
    /// </summary>
    private bool timeOverride = false;
    /// <summary>
    /// Keeps its value after resetOverride; advanceDay replaces it with one day when no override is
    /// active.
    /// </summary>
    private TimeSpan overrideTime;

    private int currentCalendarDay;

    private bool runTimeUpdate;

    //singleton instance
    public static DateModel instance
    {
        get
        {
            // Resolves on first access; Init runs for both a found and a created instance, so
            // stored data loads and polling starts on first use of instance, not in Awake.
            if (dateModel == null)
            {
                // Init runs for the found and the made instance alike.
                dateModel = FindObjectOfType(typeof(DateModel)) as DateModel;

                if (!dateModel)
                {
                    var dateModelObject = new GameObject();
                    dateModel = dateModelObject.AddComponent<DateModel>();
                    dateModelObject.name = "DateModel";
                    dateModel.Init();
                }
                else
                {
                    dateModel.Init();
                }
            }
            return dateModel;
        }
    }

    private static DateModel dateModel;

    private void Awake()
    {
        // Destroys this GameObject whenever the count of DateModels at Awake is anything other
        // than one; a lone instance is kept across scene loads.
        if (FindObjectsOfType<DateModel>().Length != 1)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    private void Init()
    {
        getStoredDataObject();

        runTimeUpdate = true;
        StartCoroutine(timeUpdate());
    }
    private IEnumerator timeUpdate()
    {
        while (runTimeUpdate)
        {
            checkNewVisit();
            yield return new WaitForSeconds(DateModelConfig.DATE_POLL_WAIT_TIME);
        }
    }

    /// <summary>
    /// With all four keys present the values are parsed back; if any key is missing, everything
    /// resets to now with a zero streak and no visited days.
    /// </summary>
    private void getStoredDataObject()
    {
        if (hasAllStoredDataKeys())
        {
            currentDateStorage.startDate = DateTime.Parse(PlayerPrefs.GetString(DateModelConfig.PLAYERPREF_START_DATE_KEY));
            currentDateStorage.lastVisit = DateTime.Parse(PlayerPrefs.GetString(DateModelConfig.PLAYERPREF_LAST_VISIT_KEY));
            currentDateStorage.consecutiveDays = PlayerPrefs.GetInt(DateModelConfig.PLAYERPREF_CONSECUTIVE_DAYS_KEY);
            currentDateStorage.visitedActivities = visitedActivitiesFromString(PlayerPrefs.GetString(DateModelConfig.PLAYERPREF_VISITED_ACTIVITIES_KEY));
        }
        else
        {
            currentDateStorage.startDate = System.DateTime.Now;
            currentDateStorage.lastVisit = System.DateTime.Now;
            currentDateStorage.consecutiveDays = 0;
            currentDateStorage.visitedActivities = new bool[DateModelConfig.MAX_DAYS];

            // The start date is written only in this branch; updateDateObjectStorage never
            // rewrites it.
            PlayerPrefs.SetString(DateModelConfig.PLAYERPREF_START_DATE_KEY, currentDateStorage.startDate.ToShortDateString());
            updateDateObjectStorage();
        }
    }

    private bool hasAllStoredDataKeys()
    {
        return PlayerPrefs.HasKey(DateModelConfig.PLAYERPREF_CONSECUTIVE_DAYS_KEY) &&
            PlayerPrefs.HasKey(DateModelConfig.PLAYERPREF_LAST_VISIT_KEY) &&
            PlayerPrefs.HasKey(DateModelConfig.PLAYERPREF_START_DATE_KEY) &&
            PlayerPrefs.HasKey(DateModelConfig.PLAYERPREF_VISITED_ACTIVITIES_KEY);
    }

    /// <summary>
    /// A gap of exactly one day extends the streak; any other gap, such as two days, resets it to
    /// 0.
    /// </summary>
    private void updateConsecutiveDays(int dayDifference)
    {
        if (dayDifference == 1)
        {
            currentDateStorage.consecutiveDays += 1;
        }
        else
        {
            currentDateStorage.consecutiveDays = 0;
        }
    }

    public void updateDateObjectStorage()
    {
        // Dates are stored as short date strings and read back with DateTime.Parse, so the time of
        // day is dropped and both steps follow the current culture.
        PlayerPrefs.SetString(DateModelConfig.PLAYERPREF_LAST_VISIT_KEY, currentDateStorage.lastVisit.ToShortDateString());
        PlayerPrefs.SetInt(DateModelConfig.PLAYERPREF_CONSECUTIVE_DAYS_KEY, currentDateStorage.consecutiveDays);
        PlayerPrefs.SetString(DateModelConfig.PLAYERPREF_VISITED_ACTIVITIES_KEY, visitedActivitiesToString());
    }

    public bool hasCalendarStarted()
    {
        if (!timeOverride)
            return System.DateTime.Now >= DateModelConfig.APP_START_DATE;

        return (System.DateTime.Now + overrideTime) >= DateModelConfig.APP_START_DATE;
    }

    public bool hasCalendarFinished()
    {
        if (!timeOverride)
            return System.DateTime.Now >= DateModelConfig.APP_END_DATE;
       
        return (System.DateTime.Now + overrideTime) >= DateModelConfig.APP_END_DATE;
    }

    /// <summary>
    /// Uses a strict greater-than, unlike the &gt;= tests above.
    /// </summary>
    public bool isPastChristmas()
    {
        if (!timeOverride)
            return DateTime.Compare(System.DateTime.Now, DateModelConfig.APP_DAY_AFTER_END_DATE) > 0;

        return DateTime.Compare((System.DateTime.Now + overrideTime), DateModelConfig.APP_DAY_AFTER_END_DATE) > 0;
    }

    /// <summary>
    /// Uses the real clock, not the override. For example, a last visit stored at midnight
    /// yesterday and a time of 10:00 today give Days 1, so the streak grows and lastVisit moves to
    /// today's midnight.
    /// </summary>
    public void checkNewVisit()
    {
        System.TimeSpan timeSinceLastVisit = System.DateTime.Now - currentDateStorage.lastVisit;
        if (timeSinceLastVisit.Days >= 1)
        {
            // Stored at midnight, so whole-day differences are measured from the start of the
            // visit day.
            currentDateStorage.lastVisit = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);

            updateConsecutiveDays(timeSinceLastVisit.Days);
            updateDateObjectStorage();
        }
    }

    public void setOverrides(int year, int month, int day, int hours, int minutes, int seconds)
    {
        System.DateTime dt = new System.DateTime(year, month, day, hours, minutes, seconds );
        // Stored as an offset from now, so the overridden clock keeps running forward.
        overrideTime = dt - System.DateTime.Now;
        timeOverride = true;
    }

    public void OverrideChangeTime(int hour)
    {
        // Keeps the overridden month and day, takes the year from APP_END_DATE and sets the given
        // hour with minutes and seconds at zero; with no override active, the offset is whatever
        // overrideTime last held.
        System.DateTime dt = new System.DateTime(DateModelConfig.APP_END_DATE.Year, (System.DateTime.Now + overrideTime).Month, (System.DateTime.Now + overrideTime).Day, hour, 0, 0);
        overrideTime = dt - System.DateTime.Now;
        timeOverride = true;
    }

    public bool isDay()
    {
        int currentHour = 0;

        if (!timeOverride)
            currentHour = System.DateTime.Now.Hour;
        else
            currentHour = (System.DateTime.Now + overrideTime).Hour;

        // Day covers hours in [MORNING, EVENING); isNight tests exactly the complement.
        if (currentHour >= DateModelConfig.DAY_NIGHT_MORNING_HOUR && currentHour < DateModelConfig.DAY_NIGHT_EVENING_HOUR)
            return true;
        
        return false;
        
    }

    public bool isNight()
    {
        int currentHour = 0;

        if (!timeOverride)
            currentHour = System.DateTime.Now.Hour;
        else
            currentHour = (System.DateTime.Now + overrideTime).Hour;

        if (currentHour >= DateModelConfig.DAY_NIGHT_EVENING_HOUR || currentHour < DateModelConfig.DAY_NIGHT_MORNING_HOUR)
            return true;
  
        return false;
        
    }

    public void resetOverride()
    {
        timeOverride = false;
    }

    public void advanceDay()
    {
        if (!timeOverride)
        { 
            timeOverride = true;
            // Starting from no override, the first advance puts the clock one day ahead of real
            // time.
            overrideTime = new System.TimeSpan(1, 0, 0, 0);
        }
        else
            overrideTime += new System.TimeSpan(1, 0, 0, 0);
    }


    public System.DateTime convertToDateTime(int year, int month, int day, int hour = 0, int minutes = 0)
    {
        return new System.DateTime(year, month, day, hour, minutes, 0);
    }

    public void setRunTimeUpdate(bool status)
    {
        runTimeUpdate = status;
    }

    public void visitedActivity(int day)
    {
        // Days are 1-based; out-of-range or already-visited days are ignored and nothing is
        // written.
        if(day > 0 && day <= DateModelConfig.MAX_DAYS && !currentDateStorage.visitedActivities[day - 1])
        {
            currentDateStorage.visitedActivities[day - 1] = true;
            updateDateObjectStorage();
        }
    }

    private string visitedActivitiesToString()
    {
        string returnString = "";

        foreach(bool visited in currentDateStorage.visitedActivities)
        {
            // One character per day, '1' for visited and '0' for not; days 1 and 3 of 4 visited
            // gives 1010.
            returnString += (visited ? '1' : '0');
        }

        return returnString;
    }

    private bool[] visitedActivitiesFromString(string s)
    {
        // Any character other than '0' counts as visited, and a stored string shorter than
        // MAX_DAYS leaves the later days false.
        bool[] returnArray = new bool[DateModelConfig.MAX_DAYS];

        for(int i = 0;i < s.Length;i ++)
        {
            returnArray[i] = ((s[i] == '0') ? false : true);
        }

        return returnArray;
    }


}
