/*
 * Drives one calendar bauble: on start it picks a sprite and clickability by comparing its day
 * with the current calendar day, and when clicked it records the visit and loads the linked scene.
 * Its show and hide methods fade the background sprite and day text together in one tween
 * sequence. The isAnimating flag is set when a fade starts and cleared only by a sequence's
 * closing callback, so a show or hide call made during a fade does nothing.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class Bauble : MonoBehaviour
{

    private float desktopScale = 1.5f;
    private float mobileScale = 0.64f;

    public int day;
    public string sceneToNavigateTo;

    public SpriteRenderer baubleBG;
    public TextMeshPro dayText;

    /// <summary>
    /// Set only by UpdateBasedOnDay; NavigateToDay does nothing while it is false.
    /// </summary>
    private bool dayEnabled;
    public Sprite activeSprite;
    public Sprite currentSprite;
    public Sprite disabledSprite;
    public Sprite homebaseSprite;

    private bool isAnimating = false;
    public bool IsAnimating
    {
        get { return isAnimating; }
    }

    private float fadeDuration = 1.5f;

    // Start is called before the first frame update
    void Start()
    {
        // used for animations
        dayText.renderer.sortingLayerID = baubleBG.sortingLayerID;

        UpdateBasedOnDay();
    }

    public void NavigateToDay()
    {
        if(dayEnabled)
        {
            DateModel.instance.visitedActivity(day);

            // Random.Range with int arguments excludes the upper bound, so the loader background
            // suffix is 1, 2, 3 or 4.
            var loader = LoaderManager.instance;
            var settings = new LoaderSettings{ 
                backgroundImage = "Images/Loaders/introgeneral"+Random.Range(1,5),
                nextScenes = new string[]{sceneToNavigateTo}};
            loader.Load(settings);
        }
    }

    /// <summary>
    /// Day 0 is the home base: it hides the number and is always clickable. Otherwise, with current
    /// day 5, a bauble for day 5 gets the current sprite and a bauble for day 3 the active sprite,
    /// and both can be clicked; a bauble for day 7 gets the disabled sprite and cannot be clicked.
    /// </summary>
    void UpdateBasedOnDay()
    {
        if(day == 0)
        {
            baubleBG.sprite = homebaseSprite;
            dayText.enabled = false;
            dayEnabled = true;
        }   
        else
        {
            dayText.text = day.ToString();

            int currentDay = DateModel.instance.CurrentCalendarDay;

            if (currentDay == day)
            {
                baubleBG.sprite = currentSprite;
                dayEnabled = true;
            }
            else if(currentDay > day)
            {
                baubleBG.sprite = activeSprite;
                dayEnabled = true;
            }
            else
            {
                baubleBG.sprite = disabledSprite;
                dayEnabled = false;
            }
        }
    }

    public void showBauble()
    {
        if(!isAnimating)
        {
            isAnimating = true;

            // Activated before fading in so the tween can be seen; hideBauble deactivates the
            // object only after its fade ends.
            gameObject.SetActive(true);

            Sequence sequence = DOTween.Sequence();
            sequence.SetAutoKill(true);
            sequence.SetEase(Ease.Linear);

            // dayText is in world space on main scene, but in screen space on other scenes
            sequence.Append(baubleBG.DOFade(1f, fadeDuration))
                    .Join(dayText.DOFade(1f, fadeDuration))
                    .AppendCallback(baubleActive);
        }
    }

    public void hideBauble() 
    {
        if(!isAnimating)
        {
            isAnimating = true;

            Sequence sequence = DOTween.Sequence();
            sequence.SetAutoKill(true);
            sequence.SetEase(Ease.Linear);

            // dayText is in world space on main scene, but in screen space on other scenes
            sequence.Append(baubleBG.DOFade(0f, fadeDuration))
                    .Join(dayText.DOFade(0f, fadeDuration))
                    .AppendCallback(baubleInactive);
                    
        }
    }

    void baubleInactive()
    {
        gameObject.SetActive(false);
        isAnimating = false;
    }

    void baubleActive()
    {
        gameObject.SetActive(true);
        isAnimating = false;
    }

    /// <summary>
    /// Hides almost instantly without checking or setting isAnimating, though its closing callback
    /// still clears the flag.
    /// </summary>
    public void baubleInactiveInitial()
    {
        // set up for quick fade out
        Sequence sequence = DOTween.Sequence();
        sequence.SetAutoKill(true);
        sequence.SetEase(Ease.Linear);

        // dayText is in world space on main scene, but in screen space on other scenes
        sequence.Append(baubleBG.DOFade(0f, 0.01f))
                .Join(dayText.DOFade(0f, 0.01f))
                .AppendCallback(baubleInactive);
    }
}
