/*
 * Toggles a sprite between visible and hidden with a stepped fade and on or off sounds. playEE
 * flips the state and returns 1 for on and 0 for off, and applyCurrentState takes that same value
 * to set the alpha at once, with no tween or sound.
 */
using DG.Tweening;
using UnityEngine;

public class hb_EasterEggToggle : MonoBehaviour, IHomebaseEEToggle
{
    private SpriteRenderer mySpriteRenderer;
    public float duration = 0.8f;
    public bool isActive;

    private AudioSource audioSource;
    public AudioClip turnOn;
    public AudioClip turnOff;

    private void Awake()
    {
        mySpriteRenderer = GetComponent<SpriteRenderer>();
        audioSource = GetComponent<AudioSource>();
    }

    public int playEE()
    {
        if (!isActive)
        {
            showEE();
            playSound(turnOn);
            return 1;
        }
        hideEE();
        playSound(turnOff);
        return 0;
    }

    private void showEE()
    {
        mySpriteRenderer.DOFade(1, duration).SetEase(EaseFactory.StopMotion(12));
        isActive = true;
    }

    private void hideEE()
    {
        mySpriteRenderer.DOFade(0, duration).SetEase(EaseFactory.StopMotion(12));
        isActive = false;
    }

    private void playSound(AudioClip audioClip)
    {
        if (audioClip != null)
        {
            audioSource.PlayOneShot(audioClip);
        }
    }

    private void OnDestroy()
    {
        // DOTween.KillAll stops every active tween, not only this object's, whenever this object
        // is destroyed.
        DOTween.KillAll();
    }

    public void applyCurrentState(int apply)
    {
        // Only 0 means off; any other value is treated as on.
        if (apply == 0)
        {
            mySpriteRenderer.color = mySpriteRenderer.color.SetAlphaValue(0);
            isActive = false;
        }
        else
        {
            mySpriteRenderer.color = mySpriteRenderer.color.SetAlphaValue(1);
            isActive = true;
        }
    }
}
