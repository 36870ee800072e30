/*
 * Plays a short push-and-settle tween on this sprite on each click and shows the next sprite from
 * stufferTexture, wrapping back to the first. Start builds one paused sequence that playEE
 * restarts. Clicks made while the sequence is still playing are ignored.
 */
using UnityEngine;
using DG.Tweening;

// Used in CALENDAR1 Calendar P3 Stocking
// Adds gifts to the stocking

public class hb_StockingStuffer : MonoBehaviour, IHomebaseClickToPlay {
  Sequence strawSequence;
  SpriteRenderer mySpriteRenderer;
  public Sprite[] stufferTexture;
  /// <summary>
  /// Index of the sprite to show on the next click, starting at 0.
  /// </summary>
  int stuffer;

  // Start is called before the first frame update
  void Start() {
    DOTween.Init();
    // This pose is repeated as the sequence's zero-length first steps, so each Restart snaps back
    // to it.
    transform.position = new Vector3(8.19f, -4.66f, 0f);
    transform.Rotate(0f, 0f, 6f, Space.Self);
    mySpriteRenderer = GetComponent<SpriteRenderer>(); 

    strawSequence = DOTween.Sequence(); 
    TweenParams parms = new TweenParams().SetEase(EaseFactory.StopMotion(12)).SetAutoKill(false);

    strawSequence
    .Append(transform.DOMove(new Vector3(8.19f, -4.66f, 0f), 0f, false)) //Start
    .Append(transform.DORotate(new Vector3(0f, 0f, 6f), 0f, RotateMode.Fast)) //Start
    .Append(transform.DOMove(new Vector3(8.1f, -4.07f, 0f), .416f, false))
    .Join(transform.DORotate(new Vector3(0f, 0f, 9.7f), .416f, RotateMode.Fast))
    .Join(transform.DOScale(new Vector3(0.97f, 1.04f, 1f), .416f)) //Impact
    .Append(transform.DOMove(new Vector3(8.1f, -4.13f, 0f), .166f, false))
    .Join(transform.DOScale(new Vector3(1f, 1f, 1f), .166f))
    .Append(transform.DOMove(new Vector3(8.19f, -4.66f, 0f), .58f, false).SetDelay(1f).SetEase(Ease.InCubic)); //Settle back
  
    // SetAutoKill(false) keeps the finished sequence alive so Restart can replay it on later
    // clicks.
    strawSequence.SetAs(parms);
    strawSequence.Pause();
  }

  public void playEE() {
    if (!strawSequence.IsPlaying()) {
      // The sprite is swapped before the index advances, so the first click shows
      // stufferTexture[0].
      mySpriteRenderer.sprite = stufferTexture[stuffer]; //Change Sprite

      strawSequence.Restart();
      GetComponent<AudioSource>().Play();
      
      stuffer++;
      // With three sprites, stuffer runs 0, 1, 2, 0, and so on.
      if (stuffer >= stufferTexture.Length) {
        stuffer = 0;
      }
    }
  }

  void OnDestroy() {
    DOTween.KillAll();
  }
}
