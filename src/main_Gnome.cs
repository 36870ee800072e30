/*
 * Lets a hidden gnome be found once. The first click plays a jump tween that fades the sprite out,
 * plays two sounds, triggers a poof animation and reports GnomeDay to GnomeTracker. Start builds
 * the jump around the start position and leaves it paused. isFound blocks repeat finds, and
 * applyCurrentState reads it to hide a gnome that was already found.
 */
using UnityEngine;
using DG.Tweening;

// Used in CALENDAR1 Calendar P11 Carriage
// Handles starting the gnome animation and stopping it when clicked. Also handles triggering the Gnome animation via itemData

public class main_Gnome : MonoBehaviour, IMainsceneClickToPlay {
  public AudioClip mySound, shimmerSound;
  public AudioSource myAudioSource;
  public bool isFound; // Used for item data
  public Animator poofAnimator;
  Sequence jumpSequence;
  Vector3 startPos;
  public SpriteRenderer mySpriteRenderer;
  public int GnomeDay;
  public float jumpHeight = 0.3015f;

  //---Initialize the animation---
  void Start() {
    // Every step of the jump targets offsets from this position, so the jump follows wherever the
    // gnome sits at Start.
    startPos = transform.position;
    jumpSequence = DOTween.Sequence();

    TweenParams parms = new TweenParams().SetEase(EaseFactory.StopMotion(14)).SetAutoKill(false);
    float posX = startPos.x;
    float posY = startPos.y;
    float posZ = startPos.z;
    
    jumpSequence
    .Append(transform.DOScale(new Vector3(1f, 1f, 0f), 0.08f)) //Start
    .Join(transform.DOMove(new Vector3(posX, posY, posZ), 0.08f, false))
    .Append(transform.DOScale(new Vector3(0.956f, 1.286f, 0f), 0f)) //Ready
    .Join(transform.DOMove(new Vector3(posX, posY + jumpHeight/5f, posZ), 0f, false))
    .Append(transform.DOScale(new Vector3(1.071f, 0.944f, 0f), 0.08f)) //Squash
    .Join(transform.DOMove(new Vector3(posX, posY + jumpHeight, posZ), 0.08f, false))
    .Append(transform.DOScale(new Vector3(1.150f, 0.800f, 0f), 0.16f)) //Impact
    .Join(transform.DOMove(new Vector3(posX, posY - 0.0075f, posZ), 0.16f, false))
    .Append(mySpriteRenderer.DOFade(0f, 0.5f)) //Fade out
    .Join(transform.DOScale(new Vector3(1f, 1f, 0f), 0.166f)) //End
    .Join(transform.DOMove(new Vector3(posX, posY + 0f, posZ), 0.166f, false));

    jumpSequence.SetAs(parms);
    jumpSequence.Pause();
  }

  void OnDestroy() {
    DOTween.KillAll();
  }

  public void playEE() {
    // Both checks must pass, so clicks during the jump or after a find do nothing.
    if (!jumpSequence.IsPlaying()) {
      if (!isFound) {
        isFound = true;
        jumpSequence.Restart();
        playSound(mySound);
        playSound(shimmerSound);
        poofAnimator.SetTrigger("Poof");
        GnomeTracker.foundGnome(GnomeDay); //Track it
      }
    }
  }

  /// <summary>
  /// This only hides a found gnome; an unfound one is left as it is.
  /// </summary>
  public void applyCurrentState() {
    if (isFound) {
      gameObject.SetActive(false);
    }
  }

  void playSound(AudioClip audioClip) {
    // Null clips are skipped, so either sound can be left unassigned.
    if (audioClip != null) {
      myAudioSource.PlayOneShot(audioClip);
    }
  }
}
