/*
 * Sets each calendar slot's look from the shared DateModel whenever the calendar is enabled. Days
 * already reached show as visited, current or unlocked, and later days stay locked.
 */
using UnityEngine;

public class ActivityCalendar : MonoBehaviour
{
    public ActivityCalendarItem[] calendarItems;

    private void OnEnable()
    {
        updateCalendar();
    }

    public void updateCalendar()
    {
        // calendarItems must hold at least MAX_DAYS slots. For example, with CurrentCalendarDay 3,
        // nothing visited and the calendar unfinished, index 2 is current, indices 0 and 1 are
        // unlocked, and 3 onward are locked.
        for(int dayIndex = 0; dayIndex < DateModelConfig.MAX_DAYS; dayIndex++)
        {
            if(dayIndex < DateModel.instance.CurrentCalendarDay)
            {
                if(DateModel.instance.VisitedActivities[dayIndex] == true)
                {
                    calendarItems[dayIndex].Visited();
                }
                else if(dayIndex == DateModel.instance.CurrentCalendarDay - 1 && !DateModel.instance.hasCalendarFinished())
                {
                    calendarItems[dayIndex].Current();
                }
                else
                {
                    calendarItems[dayIndex].Unlock();
                }
            }
            else
            {
                calendarItems[dayIndex].Lock();
            }
        }
    }
}
