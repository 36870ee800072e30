/*
 * Toggles a group of child sprites on or off together, fading them one after another. Awake
 * gathers the children once; playEE flips the state, plays the matching sound and returns 1 or 0,
 * and applyCurrentState restores from that value.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class hb_EasterEggToggleGroup : MonoBehaviour, IHomebaseEEToggle
{
    public float duration = 0.8f;
    public bool isActive;
    public float staggerAmount;

    /// <summary>
    /// Captured once in Awake; every entry is expected to carry a SpriteRenderer, since the fades
    /// look one up without a check.
    /// </summary>
    private List<GameObject> gameObjects;

    private AudioSource audioSource;
    public AudioClip turnOn;
    public AudioClip turnOff;

    private void Awake()
    {
        gameObjects = this.gameObject.GetChildren();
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
        float myDelay = 0;
        foreach (GameObject modObject in gameObjects)
        {
            modObject.GetComponent<SpriteRenderer>().DOFade(1, duration).SetDelay(myDelay).SetEase(EaseFactory.StopMotion(12));
            // Each child starts staggerAmount later than the one before: with staggerAmount 0.1
            // and four children the delays are 0, 0.1, 0.2 and 0.3 seconds.
            myDelay += staggerAmount;
        }
        isActive = true;
    }

    private void hideEE()
    {
        float myDelay = 0;
        foreach (GameObject modObject in gameObjects)
        {
            modObject.GetComponent<SpriteRenderer>().DOFade(0, duration).SetDelay(myDelay).SetEase(EaseFactory.StopMotion(12));
            myDelay += staggerAmount;
        }

        isActive = false;
    }

    private void OnDestroy()
    {
        // DOTween.KillAll stops every active tween, including those of other objects.
        DOTween.KillAll();
    }

    public void applyCurrentState(int apply)
    {
        if (apply == 0)
        {
            foreach (GameObject modObject in gameObjects)
            {
                // Redundant, but otherwise we get a visual delay on a subsequent screen open
                modObject.GetComponent<SpriteRenderer>().color = modObject.GetComponent<SpriteRenderer>().color.SetAlphaValue(0);
                isActive = false;
            }
        }
        else
        {
            // For a nonzero value only the flag is set; the children's current alpha is left
            // untouched.
            isActive = true;
        }
    }

    private void playSound(AudioClip audioClip)
    {
        if (audioClip != null)
        {
            audioSource.PlayOneShot(audioClip);
        }
    }
}
