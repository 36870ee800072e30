/*
 * Fires this Animator's Drink trigger at random intervals and briefly hides the Steam sprite
 * during each drink. A DOMoveZ tween to z 0 serves as the wait, and each TriggerDrink schedules
 * the next one.
 */
using UnityEngine;
using DG.Tweening;

// Used in CALENDAR1 Calendar P11 Wallpaper
// Sets main_Glogg to "drink" randomly

public class main_Glogg : MonoBehaviour {
  public Vector2 loopPauseRange = new Vector2(5, 10);
  Animator Drinker;
  public SpriteRenderer Steam;
  
  void Start()
  {
    Drinker = GetComponent<Animator>();
    float delay = Random.Range(loopPauseRange.x, loopPauseRange.y);
    transform.DOMoveZ(0f, delay, false).OnComplete(TriggerDrink);
  }

  void Update()
  {
    
  }

  void TriggerDrink()
  {
    Drinker.SetTrigger("Drink");

    Sequence steamPoof = DOTween.Sequence();
    // Steam fades out over 0.3 s, stays hidden for 3.3 s, then fades back in over 0.3 s.
    steamPoof.Append(DOTweenModuleSprite.DOFade(Steam, 0f, 0.3f)).AppendInterval(3.3f).Append(DOTweenModuleSprite.DOFade(Steam, 1f, 0.3f));

    // With the default range, the next drink comes 9 to 14 s later.
    float delay = Random.Range(loopPauseRange.x,loopPauseRange.y)+4f; //Anim length
    transform.DOMoveZ(0f, delay, false).OnComplete(TriggerDrink);
  }
}
