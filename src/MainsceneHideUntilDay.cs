/*
 * Sets its object active or inactive once, in Start, depending on whether day hideUntilDay is
 * reached: either the current day is later, or that day's activity (index hideUntilDay - 1) was
 * visited. showUntilDayReached inverts the result.
 */
using UnityEngine;

public class MainsceneHideUntilDay : MonoBehaviour
{
    public int hideUntilDay;
	public bool showUntilDayReached;

	// Start is called before the first frame update
	void Start()
    {
		bool activeWhenReached = true;
		if (showUntilDayReached)
		{
			activeWhenReached = false;
		}

		if (DateModel.instance.CurrentCalendarDay > hideUntilDay || DateModel.instance.VisitedActivities[hideUntilDay - 1])
		{
			gameObject.SetActive(activeWhenReached);
		}
		else
		{
			gameObject.SetActive(!activeWhenReached);
		}
	}

}
