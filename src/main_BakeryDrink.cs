using UnityEngine;
using DG.Tweening;

// Used in CALENDAR1 Calendar P10 Bakery
// Sets the drinker to "drink" randomly

public class main_BakeryDrink : MonoBehaviour {
  /// <summary>
  /// Wait in seconds between drinks, picked fresh from x to y for each loop.
  /// </summary>
  public Vector2 loopPauseRange = new Vector2(5, 10);
  Animator Drinker;

  // Start is called before the first frame update
  void Start()
  {
    Drinker = GetComponent<Animator>();

    float delay = Random.Range(loopPauseRange.x, loopPauseRange.y);
    // Tweening Z to 0 serves as a timer; OnComplete starts the first drink.
    transform.DOMoveZ(0f, delay, false).OnComplete(TriggerDrink);
  }

  void TriggerDrink()
  {
    Drinker.SetTrigger("Drink");
    // Four seconds are added so the next wait starts after the drink animation has played.
    float delay = Random.Range(loopPauseRange.x,loopPauseRange.y)+4f; //Anim length
    transform.DOMoveZ(0f, delay, false).OnComplete(TriggerDrink);
  }
}
