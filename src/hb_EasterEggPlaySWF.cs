/*
 * On click, plays the attached SWF clip and, if present, its audio source, ignoring clicks while
 * the clip is still playing.
 */
using FTRuntime;
using UnityEngine;

public class hb_EasterEggPlaySWF : MonoBehaviour, IHomebaseClickToPlay
{
    public void playEE()
    {
        SwfClipController mySwfController = GetComponent<SwfClipController>();

        if (!mySwfController.isPlaying)
        {
            mySwfController.Play(true);


            AudioSource playSound = GetComponent<AudioSource>();
            if (playSound != null)
            {
                playSound.Play();
            }
        }
    }
}
