using UnityEngine;
using DG.Tweening;

// Used in CALENDAR1 Calendar P3 Pajamas
// Randomly triggers polar bears in pajamas to look away

public class main_PolarBear : MonoBehaviour
{
  /// <summary>
  /// Wait in seconds between looks, picked fresh from x to y for each loop.
  /// </summary>
  public Vector2 loopRange = new Vector2(5, 10);
  Animator myAnimator;
  
  // Start is called before the first frame update
  void Start()
  {
    myAnimator = GetComponent<Animator>();
    // Tweening Z to 0 acts as a timer; moveBear repeats the trigger and the wait indefinitely.
    transform.DOMoveZ(0f, Random.Range(loopRange.x, loopRange.y), false).OnComplete(moveBear);// Wait before first trigger
    
  }

  void moveBear()
  {
    myAnimator.SetTrigger("MoveBear"); //Animate
    transform.DOMoveZ(0f, Random.Range(loopRange.x, loopRange.y), false).OnComplete(moveBear); //Wait until next trigger
  }

  void OnDestroy()
  {
    // KillAll stops every DOTween tween in the scene, including other objects' timers.
    DOTween.KillAll();
  }



}
