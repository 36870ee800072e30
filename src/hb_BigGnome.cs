/*
 * Drives a large gnome animation that waves when clicked until every gnome is found, then switches
 * to a repeating "conduct" clip and sends clicks to a reward scene instead. Start caches the clip
 * controller and calls applyCurrentState, which reads the found state and, when it is complete,
 * starts the conduct loop that ConductLoop then keeps rescheduling.
 */
using DG.Tweening;
using FTRuntime;
using UnityEngine;

public class hb_BigGnome : MonoBehaviour, IHomebaseClickToPlay
{
    private bool found25;
    public Vector2 loopPauseRange = new Vector2(3f, 7f);
    private SwfClipController mySwfController;

    public void Start()
    {
        mySwfController = GetComponent<SwfClipController>();
        applyCurrentState();
    }

    public void applyCurrentState()
    {
        if (GnomeTracker.getAllGnomesFound())
        {
            found25 = true;
            mySwfController.Play("conduct");
            // The tween's duration sets the loop interval: 3.7 plus a random value from
            // loopPauseRange, so 6.7 to 10.7 seconds with the defaults, after which ConductLoop
            // plays the clip again.
            transform.DOMoveZ(0, Random.Range(3.7f + loopPauseRange.x, 3.7f + loopPauseRange.y)).OnComplete(ConductLoop);
        }
        else
        {
            found25 = false;
        }
    }

    public void playEE()
    {
        if (!found25)
        {
            // Clicks while a clip is still playing are ignored, so the wave is never restarted
            // mid-way.
            if (!mySwfController.isPlaying)
            {
                // Wave
                mySwfController.Play("wave");

                AudioSource playSound = GetComponent<AudioSource>();
                if (playSound != null)
                {
                    playSound.Play();
                }
            }
        }
        else
        {
            LoaderSettings loaderSettings = new LoaderSettings();

            // And then send them to the GnomeReward scene where all the confetti (etc.) is!
            loaderSettings.nextScenes = new string[] { "GnomeReward" };

            LoaderManager.instance.Load(loaderSettings);
        }
    }

    public void ConductLoop()
    {
        mySwfController.Play("conduct");
        transform.DOMoveZ(0, Random.Range(3.7f + loopPauseRange.x, 3.7f + loopPauseRange.y)).OnComplete(ConductLoop);
    }
}
