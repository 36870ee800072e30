using System;
using UnityEngine;

/// <summary>
/// Static date and preference constants shared by the date model and debug tools. The end date and
/// MAX_DAYS both describe a 25 day range, so change them together.
/// </summary>
public class DateModelConfig : MonoBehaviour
{
    //app start date
    public static DateTime APP_START_DATE = new DateTime(2020, 12, 1);
    //app end date
    public static DateTime APP_END_DATE = new DateTime(2020, 12, 25);
    // for testing purports if the end date has surpassed this will show gift
    public static DateTime APP_DAY_AFTER_END_DATE = new DateTime(2020, 12, 26);

    //Player Pref key
    public static string PLAYERPREF_CONSECUTIVE_DAYS_KEY = "consecutive_days";
    //Player Pref key
    public static string PLAYERPREF_START_DATE_KEY = "start_date";
    //Player Pref key
    public static string PLAYERPREF_LAST_VISIT_KEY = "last_visit";
    //Player Pref key
    public static string PLAYERPREF_VISITED_ACTIVITIES_KEY = "visited_activities";

    //Morning day/night change over time
    public static int DAY_NIGHT_MORNING_HOUR = 6;
    //Evening day/night change over time
    public static int DAY_NIGHT_EVENING_HOUR = 18;
    //Max days in the application
    public static int MAX_DAYS = 25;
    //Timer that can be used to check every X seconds for date changes in application
    public static float DATE_POLL_WAIT_TIME = 60f;


}
