/*
 * Sets the Leap trigger only while layer 0 is in kitten_rest or kitten_gone, so clicks in any
 * other state do nothing.
 */
using UnityEngine;

// Used in CALENDAR1 P11 Winter Wonderland
public class main_KittenLeap : MonoBehaviour, IMainsceneClickToPlay {
  public Animator myAnimator;
  public void playEE() {
    if (myAnimator.GetCurrentAnimatorStateInfo(0).IsName("kitten_rest") || myAnimator.GetCurrentAnimatorStateInfo(0).IsName("kitten_gone")) {
      myAnimator.SetTrigger("Leap");
    }
  }
}
