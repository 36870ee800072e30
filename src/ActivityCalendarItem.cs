using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// One calendar day cell. The calendar sets its display mode, and a click opens its scene.
/// </summary>
public class ActivityCalendarItem : MonoBehaviour
{
    public int day;

    // UI
    public Button button;
    public GameObject dayGameObject;
    public GameObject ornamentGameObject;
    public GameObject glow;

    public Image ornamentRenderer;
    public TextMeshProUGUI dayDateTMP;
    public TextMeshProUGUI ornamentDateTMP;
    public TextMeshProUGUI descriptionTMP;
    public Sprite lockedOrnament;
    public Sprite unlockedOrnament;
    public Sprite currentDayOrnament;

    public string sceneToNavigateTo;

    private ActivityCalendarItemStatus status;

    void Start()
    {
        // day is what gets reported on navigation. The calendar addresses items by array position,
        // not by this value.
        dayDateTMP.text = day.ToString();
        ornamentDateTMP.text = day.ToString();
    }

    /**
    Display mode for current item
        it's locked and shows an ornament with a lock
    */
    public void Lock()
    {
        SetOrnamentMode();

        status = ActivityCalendarItemStatus.LOCKED;
        ornamentRenderer.sprite = lockedOrnament;
        // Locked is the only mode that blocks clicks.
        this.button.interactable = false;
    }

     /**
    Display mode for current item
        it's unlocked and shows an ornament without a lock
    */
    public void Unlock()
    {
        SetOrnamentMode();

        status = ActivityCalendarItemStatus.UNLOCKED;
        ornamentRenderer.sprite = unlockedOrnament;
        this.button.interactable = true;
    }

    /**
    Display mode for current item
        it's visited and shows the unwrapped ornament
    */
    public void Visited()
    {
        // The ornament sprite is left as is, since the ornament is hidden in this mode.
        SetVisitedMode();

        status = ActivityCalendarItemStatus.VISITED;
        this.button.interactable = true;
    }

    /**
    Display mode for current item
        it's the current day and shows an ornament with the current date
    */
    public void Current()
    {
        SetOrnamentMode();

        status = ActivityCalendarItemStatus.CURRENT;
        ornamentRenderer.sprite = currentDayOrnament;
        this.button.interactable = true;
    }

    public void NavigateToDay()
    {
        // Only a first visit is recorded; revisits just load the scene.
        if(status != ActivityCalendarItemStatus.VISITED)
        {
            DateModel.instance.visitedActivity(day);
        }
        
        // Integer Random.Range excludes the max, so the loader image suffix is 1 to 4.
        LoaderSettings loaderSettings = new LoaderSettings
            {
                backgroundImage = "Images/Loaders/introgeneral" + Random.Range(1,5),
                nextScenes = new string[]{
                    sceneToNavigateTo
                }
            };
        // Loads after the visit is recorded.
        LoaderManager.instance.Load(loaderSettings);
    }

    /// <summary>
    /// Ornament modes hide the day face and glow.
    /// </summary>
    public void SetOrnamentMode()
    {
        ornamentGameObject.SetActive(true);
        dayGameObject.SetActive(false);
        glow.SetActive(false);
    }

    /// <summary>
    /// Visited shows the day face and glow instead of the ornament.
    /// </summary>
    public void SetVisitedMode()
    {
        ornamentGameObject.SetActive(false);
        dayGameObject.SetActive(true);
        glow.SetActive(true);
    }
}
