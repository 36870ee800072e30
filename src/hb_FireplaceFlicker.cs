/*
 * Animates a fireplace that can be lit or put out. Awake starts four endless yoyo tweens that
 * swing flame factors between 0.15 and 0.25; the fourth calls flameUpdate on each update, which
 * turns them into light on the background and glow. fadeFactor, tweened between 0 and 1 by showEE
 * and hideEE, scales that light so it fades with the flames, and playEE ignores clicks while this
 * fade runs.
 */
using DG.Tweening;
using UnityEngine;

public class hb_FireplaceFlicker : MonoBehaviour, IHomebaseEEToggle
{
    public SpriteRenderer flames;
    public SpriteRenderer glow;
    public SpriteRenderer litBG;
    public ParticleSystem embers;
    public float durationOne = 2f;
    public float durationTwo = 2f;
    public float durationThree = 2f;
    public float durationFour = 2f;

    private float fadeFactor = 1f;
    private float flameFactorOne = 0.15f;
    private float flameFactorTwo = 0.15f;
    private float flameFactorThree = 0.15f;
    private float flameFactorFour = 0.15f;

    public bool isActive;
    private bool isAnimating;

    public Ease EaseOne;
    public Ease EaseTwo;
    public Ease EaseThree;
    public Ease EaseFour;

    private Color tempColor;
    private float sineFrequency;

    private void Awake()
    {
        DOTween.Init();
        DOTween.To(() => flameFactorOne, x => flameFactorOne = x, 0.25f, durationOne).SetLoops(-1, LoopType.Yoyo).SetEase(EaseOne);
        DOTween.To(() => flameFactorTwo, x => flameFactorTwo = x, 0.25f, durationTwo).SetLoops(-1, LoopType.Yoyo).SetEase(EaseTwo);
        DOTween.To(() => flameFactorThree, x => flameFactorThree = x, 0.25f, durationThree).SetLoops(-1, LoopType.Yoyo).SetEase(EaseThree);
        // Only this tween carries OnUpdate, so flameUpdate runs as long as it keeps looping.
        DOTween.To(() => flameFactorFour, x => flameFactorFour = x, 0.25f, durationFour).OnUpdate(flameUpdate).SetLoops(-1, LoopType.Yoyo).SetEase(EaseFour);
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public int playEE()
    {
        // During the one-second fade a click changes nothing and only reports the current state.
        if (!isAnimating)
        {
            if (!isActive)
            {
                showEE();
                return 1;
            }

            hideEE();
            return 0;
        }
        else
        {
            if (isActive)
            {
                return 1;
            }

            return 0;
        }
    }

    private void showEE()
    {
        flames.DOFade(1f, 1f);
        DOTween.To(() => fadeFactor, x => fadeFactor = x, 1f, 1f).OnComplete(fireDoneAnimating);
        isActive = true;
        isAnimating = true;

        // Light fire pizzazz
        GetComponent<AudioSource>().Play();
        embers.emissionRate = 20f;
    }

    private void hideEE()
    {
        flames.DOFade(0f, 1f);
        DOTween.To(() => fadeFactor, x => fadeFactor = x, 0f, 1f).OnComplete(fireDoneAnimating);
        isActive = false;
        isAnimating = true;

        // Snuff fire pizzazz
        embers.emissionRate = 0f;
    }

    private void fireDoneAnimating()
    {
        isAnimating = false;
    }

    public void flameUpdate()
    {
        tempColor = litBG.color;
        // Four factors of 0.15 to 0.25 sum to 0.6 to 1.0 before scaling; at fadeFactor 0.5 the
        // alpha ranges from 0.3 to 0.5.
        tempColor.a = (flameFactorOne + flameFactorTwo + flameFactorThree + flameFactorFour) * fadeFactor;
        litBG.color = tempColor;

        // tempColor still holds the background's colour here, so the glow takes it with blue swung
        // between 0.6 and 1.0, and an alpha of 0.6 to 1.0 from a cosine at twice the phase, then
        // scaled; the phase advances 0.005 per call.
        tempColor.b = 0.2f * Mathf.Sin(sineFrequency) + 0.8f;
        sineFrequency += 0.005f;

        tempColor.a = (0.2f * Mathf.Cos(sineFrequency * 2) + 0.8f) * fadeFactor;
        glow.color = tempColor;
    }

    private void OnDestroy()
    {
        DOTween.KillAll();
    }

    public void applyCurrentState(int apply)
    {
        if (apply == 0)
        {
            // Setting fadeFactor directly darkens the background and glow on the next flameUpdate,
            // with no fade.
            fadeFactor = 0f;
            flames.color = new Color(1f, 1f, 1f, 0f);
            embers.emissionRate = 0f;
            isActive = false;
        }
        else
        {
            fadeFactor = 1f;
            flames.color = new Color(1f, 1f, 1f, 1f);
            embers.emissionRate = 20f;
            isActive = true;
        }
    }
}
