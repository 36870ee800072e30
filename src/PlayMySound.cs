/*
 * Starts playback of the AudioSource attached to this same GameObject.
 */
using UnityEngine;

public class PlayMySound : MonoBehaviour {
  public void playSound()
  {
    gameObject.GetComponent<AudioSource>().Play();
  }
}
