using UnityEngine;

// Used in CALENDAR1 P11 Winter Wonderland Lights
// Controls visibility of p11_christmasLights during day

public class main_HideDayNight : MonoBehaviour
{
  public bool hideDuringDay = true;

  void Start()
  {
    
    applyCurrentState(DateModel.instance.isNight());
  }
  /// <summary>
  /// With hideDuringDay false the flag is inverted, so the object shows by day and hides at night.
  /// </summary>
  public void applyCurrentState(bool isNight)
  {
    if (!hideDuringDay)
    {
      isNight = !isNight;
    }

    if (isNight)
    {
      gameObject.SetActive(true);
    }
    else
    {
      gameObject.SetActive(false);
    }
  }
}
