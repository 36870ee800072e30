/*
 * Decides in Awake whether to open the daily prompt modal. The modal starts hidden and opens only
 * after onboarding, for an unvisited day whose prompt has not been shown yet.
 */
using UnityEngine;

public class DailyPromptCanvas : MonoBehaviour
{
    public DailyPrompt dailyPromptModal;
    public GameObject overlay;
    private bool hasViewedToday;

    private void Awake()
    {
        HideDailyPromptModal();
        if (PlayerPrefs.HasKey("GENERAL_ONBOARDING"))
        {
            int currentDay = DateModel.instance.CurrentCalendarDay;
            // Day 0 is ruled out before VisitedActivities is indexed with currentDay - 1, which
            // would be -1. The LAST_DAY_PROMPT_SEEN check limits the prompt to one showing per day
            // value.
            if (currentDay != 0 && !DateModel.instance.isPastChristmas() && !DateModel.instance.VisitedActivities[currentDay - 1]
                && PlayerPrefs.GetInt("LAST_DAY_PROMPT_SEEN") != currentDay)
            {
                ShowDailyPromptModal();
                dailyPromptModal.showDailyPrompt(currentDay);
                PlayerPrefs.SetInt("LAST_DAY_PROMPT_SEEN", currentDay);
            }
        }
    }

    public void ShowDailyPromptModal()
    {
        dailyPromptModal.gameObject.SetActive(true);
        overlay.SetActive(true);
    }

    public void HideDailyPromptModal()
    {
        dailyPromptModal.gameObject.SetActive(false);
        overlay.SetActive(false);
    }
}
