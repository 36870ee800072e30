using System.Collections.Generic;
using UnityEngine;

// Used in CALENDAR1 P24 Greenway Trail
// Sets the initial texture of the moon

public class main_MoonPhases : MonoBehaviour
{
  public List<Sprite> MoonSprites;
  SpriteRenderer mySpriteRenderer;

  // Start is called before the first frame update
  void Start()
  {
    mySpriteRenderer = GetComponent<SpriteRenderer>();
    int p_runDay = DateModel.instance.CurrentCalendarDay;
    // Day 0 reuses the first sprite; other days use sprite day-1, so the list needs one sprite per
    // calendar day.
    if (p_runDay == 0)
    {
      mySpriteRenderer.sprite = MoonSprites[0];
    }
    else
    {
      mySpriteRenderer.sprite = MoonSprites[p_runDay - 1];
    }
  }
}
