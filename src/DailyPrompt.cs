/*
 * Shows one prompt object per calendar day. On continue, it marks that day visited and loads that
 * day's scene through the loader with a random intro background.
 */
using UnityEngine;

public class DailyPrompt : MonoBehaviour
{
    public GameObject[] dailyPrompts;
    public string[] scenesToGoTo;

    private int currentDay;

    public void showDailyPrompt(int day)
    {
        hideAllPrompts();
        // Day is 1-based, so day 1 shows dailyPrompts[0], and scenesToGoTo uses the same offset.
        dailyPrompts[day - 1].SetActive(true);
        currentDay = day;
    }

    private void hideAllPrompts()
    {
        foreach (GameObject go in dailyPrompts)
        {
            go.SetActive(false);
        }
    }

    public void onContinueButtonClicked()
    {
        DateModel.instance.visitedActivity(currentDay);
        // Integer Random.Range excludes its upper bound, so the background suffix is 1 to 4.
        LoaderSettings loaderSettings = new LoaderSettings()
        {
            backgroundImage = "Images/Loaders/introgeneral" + Random.Range(1, 5),
            nextScenes = new[] { scenesToGoTo[currentDay - 1] }
        };

        LoaderManager.instance.Load(loaderSettings);
    }
}
