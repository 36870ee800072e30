/*
 * On Awake, sets each child hb_Gnome's state from the calendar day and the saved finds. Gnomes for
 * days already reached show Sign if every gnome is found, and Found or Hidden otherwise; gnomes
 * for later days are Off. On calendar day 3, gnomes 0 to 2 get a visible state and the rest are
 * Off.
 */
using UnityEngine;

public class HomebaseGnomeManager : MonoBehaviour
{
    private void Awake() {
        hb_Gnome[] gnomes = gameObject.GetComponentsInChildren<hb_Gnome>();
        int calendarDay = DateModel.instance.CurrentCalendarDay;
        bool[] foundGnomes = GnomeTracker.getFoundGnomes();
        bool hasAllGnomes = GnomeTracker.getAllGnomesFound();
        for(int i = 0; i < gnomes.Length; i++){
            if(i < calendarDay){
                if(hasAllGnomes){
                    gnomes[i].applyCurrentState(GnomeStates.Sign);
                }
                else if(foundGnomes[i]){
                    gnomes[i].applyCurrentState(GnomeStates.Found);
                }else{
                    gnomes[i].applyCurrentState(GnomeStates.Hidden);
                }
            }else{
                gnomes[i].applyCurrentState(GnomeStates.Off);
            }
        }
    }

}
