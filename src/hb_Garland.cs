/*
 * Cycles a garland through off, on and twinkling by enabling two objects. playEE advances the
 * state and returns it as an int, which applyCurrentState accepts to restore it.
 */
using UnityEngine;

public class hb_Garland : MonoBehaviour, IHomebaseEEToggle
{
    public enum GarlandStates { Off = 0, On = 1, Twinkle = 2 };

    public GarlandStates myState;

    public GameObject garlandStatic;
    public GameObject garlandTwinkle;

    public int playEE()
    {
        // iterate to next state in enum
        myState += 1;

        // After Twinkle (2) the increment gives 3, which wraps back to Off.
        if (myState > GarlandStates.Twinkle)
        {
            myState = GarlandStates.Off;
        }

        applyCurrentState((int)myState);

        return (int)myState;
    }

    public void applyCurrentState(int apply)
    {
        myState = (GarlandStates)apply;

        // Twinkle keeps the static garland on and adds the twinkle object; a value outside 0 to 2
        // matches no case and leaves both objects as they were.
        switch (myState)
        {
            case GarlandStates.Off:
                garlandStatic.SetActive(false);
                garlandTwinkle.SetActive(false);
                break;
            case GarlandStates.On:
                garlandStatic.SetActive(true);
                garlandTwinkle.SetActive(false);
                break;
            case GarlandStates.Twinkle:
                garlandStatic.SetActive(true);
                garlandTwinkle.SetActive(true);
                break;
        }
    }
}
