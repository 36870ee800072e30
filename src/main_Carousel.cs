/*
 * Toggles a set of animators between full and zero speed as an easter egg that stays locked until
 * a given calendar day. Start chooses the state from DateModel. When the egg is unlocked, playEE
 * flips the state, easing each animator's speed over two seconds, and returns 1 for on or 0 for
 * off. applyCurrentState sets the state at once with no tween.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

// Used in CALENDAR1 P11 Winter Wonderland
public class main_Carousel : MonoBehaviour, IMainsceneEEToggle {
  public List<Animator> carouselAnimators;
  public int hideUntilDay = 14;
  //Event Bools--------------
  public bool isActive;
  bool isTweening;
  /// <summary>
  /// Tween target used only to time the end of the two-second change, through tweenDone.
  /// </summary>
  float dummy;
  bool unlocked;

  void Start() {
    // Unlocked once today is past hideUntilDay or that day's activity was visited; with 14, the
    // flag at index 13 is read.
    if (DateModel.instance.CurrentCalendarDay > hideUntilDay || DateModel.instance.VisitedActivities[hideUntilDay-1]) {
      isActive = true;
      unlocked = true;
      foreach (Animator animator in carouselAnimators) {
        animator.speed = 1f;
      }

    } else {
      isActive = false;
      unlocked = false;
      foreach (Animator animator in carouselAnimators) {
        animator.speed = 0f;
      }
    }
  }

  public int playEE() {
    if (unlocked) {
      if (!isActive) {
        showEE();
      } else {
        hideEE();
      }
    }
    // While locked, or while a tween is running, this returns the unchanged state.
    return isActive ? 1 : 0;
  }

  void showEE() {
    // isTweening blocks a new toggle until tweenDone clears it two seconds later.
    if (!isTweening) {
      if (!isActive) { // if closed
        isActive = true;
        isTweening = true; // begin animation
        foreach (Animator animator in carouselAnimators) {
          DOTween.To(()=> animator.speed, x=> animator.speed = x, 1f, 2f); //play active sequence
        }

        DOTween.To(()=> dummy, x=> dummy = x, 1f, 2f).OnComplete(tweenDone);
      }
    }
  }

  void hideEE() {
    if (!isTweening) {
      if (isActive) { // if open
        isActive = false;
        isTweening = true; //begin animation
        foreach (Animator animator in carouselAnimators) {
          DOTween.To(()=> animator.speed, x=> animator.speed = x, 0f, 2f); //Return to idle pose
        }
        DOTween.To(()=> dummy, x=> dummy = x, 0f, 2f).OnComplete(tweenDone);
      }
    }
  }

  void tweenDone() {
    isTweening = false; // animation complete
  }

  void OnDestroy() {
    DOTween.KillAll();
  }

  public void applyCurrentState(int apply)
  {
    // 0 means off and any other value means on; unlocked and isTweening are left untouched.
    if (apply == 0)
    {
      foreach (Animator animator in carouselAnimators)
      {
          animator.speed = 0f;
      } 
      isActive = false;

      return;
    }
    
    foreach (Animator animator in carouselAnimators)
    {
        animator.speed = 1f;
    } 
    isActive = true;
  }
}
