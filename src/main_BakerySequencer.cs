using System.Collections.Generic;
using UnityEngine;

// Used in CALENDAR1 Calendar P10 Bakery
// Grabs list of animated objects and set one at random to active

public class main_BakerySequencer : MonoBehaviour
{
  /// <summary>
  /// Each list holds the variants for one role; exactly one per list is left active.
  /// </summary>
  public List<GameObject> Group1, Group2, Group3;

  // Start is called before the first frame update
  void Start()
  {
    //turn em all off
    foreach (GameObject roller in Group1)
    {
      roller.SetActive(false);
    }

    foreach (GameObject piper in Group2)
    {
      piper.SetActive(false);
    }

    foreach (GameObject baker in Group3)
    {
      baker.SetActive(false);
    }

    // Range with int bounds never reaches Count, so the index is always valid; an empty list
    // throws here.
    Group1[Random.Range(0, Group1.Count)].SetActive(true); //On Random Pastry Roller
    Group2[Random.Range(0, Group2.Count)].SetActive(true); //On Random Pastry Piper
    Group3[Random.Range(0, Group3.Count)].SetActive(true); //On Random Bakery Bystander
  }
}
