using System.Collections.Generic;
using UnityEngine;

// Used in CALENDAR1 P11 Winter Wonderland (Pixel Package)
// Swaps the window textures for the pixel package

public class main_EasterEggCycle : MonoBehaviour, IMainsceneEECycle{
  SpriteRenderer mySpriteRenderer;
  public List<Sprite> decorOptions;
  int currentSelectedOption; //Store selection

  void Awake() {
    mySpriteRenderer = GetComponent<SpriteRenderer>(); 
  }

  public int cycleDecor()
  {
    currentSelectedOption++; //Cycle texture

    // Wraps past the last sprite back to the first; with three options it goes 1, 2, 0.
    if (currentSelectedOption > decorOptions.Count - 1) 
    { //Repeat Cycle
      currentSelectedOption = 0; //Reset to start
    }
    mySpriteRenderer.sprite = decorOptions[currentSelectedOption]; //Apply selection
    return currentSelectedOption;
  }

  /// <summary>
  /// apply must be a valid index into decorOptions, or the sprite lookup throws.
  /// </summary>
  public void applyCurrentState(int apply)
  {
    currentSelectedOption = apply; //Store selection
    mySpriteRenderer.sprite = decorOptions[apply]; //Apply selection
  }

}
