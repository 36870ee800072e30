using System.Collections.Generic;
using UnityEngine;

// Used in CALENDAR1 Calendar P11 Wallpaper
// Grabs list of animated objects and set one at random to active

public class main_GloggSequencer : MonoBehaviour
{
  /// <summary>
  /// Drinkers and Steams are paired by index, so both lists must line up and be the same length.
  /// </summary>
  public List<GameObject> Drinkers, Steams;

  void Start()
  {
    // Range(0, 2) yields 0 or 1, so at most one drinker and its steam are hidden.
    for (int i = Random.Range(0, 2); i > 0; i--) // Remove 0~1 of the animating glogg people
    {
      // The same index j picks the matching steam before either list shrinks.
      int j = Random.Range(0, Drinkers.Count);
      GameObject person = Drinkers[j];
      person.SetActive(false);
      Drinkers.Remove(person);

      person = Steams[j];
      person.SetActive(false);
      Steams.Remove(person);
    }
  }
}
