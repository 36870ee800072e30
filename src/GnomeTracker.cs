/*
 * Records which day's gnome has been found and stores the result in PlayerPrefs as a string with
 * one '0' or '1' per day up to MAX_DAYS; "101" means days 1 and 3 are found. foundGnome and
 * foundGnomesOnDay read the string, set one day's flag and write it back. foundGnome also
 * dispatches showGnomeCongrats once every day is found. Start subscribes to both events; on a run
 * where the hint has not been shown, if any activity is visited and not all gnomes are found, it
 * marks the hint as shown and dispatches showGnomeHint.
 */
using UnityEngine;
using UnityEngine.UI;

public class GnomeTracker : MonoBehaviour
{

    public static string PLAYERPREF_GNOME_TRACKER_KEY = "gnomes_found";
    public static string PLAYERPREF_GNOME_MODAL_SHOWN_KEY = "gnome_modal_shown";

    public InputField gnomeDayFinder;

    public GameObject gnomeHint;

    public GameObject gnomeCongrats;

    void Start()
    {
        EventManager.instance.AddEventListener("showGnomeHint", showGnomeHint);
        EventManager.instance.AddEventListener("showGnomeCongrats", showGnomeCongrats);
        
        // The shown key is set only when the hint is dispatched, so the hint appears at most once
        // per set of saved prefs.
        if(!PlayerPrefs.HasKey(PLAYERPREF_GNOME_MODAL_SHOWN_KEY))
        {
            // Returns without setting the shown key, so this check runs again on the next Start.
            if(getAllGnomesFound()){
                return;
            }

            // if you haven't even found one nomes yet don't show message
            foreach(bool visited in DateModel.instance.VisitedActivities){
                if(visited){
                    // The key is saved before the dispatch, so the hint is marked as shown even if
                    // a listener fails.
                    PlayerPrefs.SetInt(PLAYERPREF_GNOME_MODAL_SHOWN_KEY, 1);
                    // The empty anonymous object is only a placeholder payload, and both listeners
                    // ignore it.
                    EventManager.instance.DispatchEvent("showGnomeHint", new {});
                    break;
                }
            }
            
        }
    }

    /// <summary>
    /// Unsubscribing keeps the event bus from calling into a destroyed object.
    /// </summary>
    void OnDestroy() 
    {
        EventManager.instance.RemoveEventListener("showGnomeHint", showGnomeHint);
        EventManager.instance.RemoveEventListener("showGnomeCongrats", showGnomeCongrats);
    }


    // Marks the gnome of the entered day as found, starting from an empty list if nothing is stored yet
    public void foundGnomesOnDay(){
        // int.Parse throws on text that is not a number. A day outside 1..MAX_DAYS, or one already
        // found, leaves the prefs unchanged.
        int day = int.Parse(gnomeDayFinder.text);
        bool[] gnomes = new bool[DateModelConfig.MAX_DAYS];
        if(PlayerPrefs.HasKey(PLAYERPREF_GNOME_TRACKER_KEY))
        {
            gnomes = getFoundGnomes();
        }
        

        // Days are 1-based; day 3 sets index 2.
        if(day > 0 && day <= DateModelConfig.MAX_DAYS && !gnomes[day-1]){
            gnomes[day-1] = true;
            PlayerPrefs.SetString(PLAYERPREF_GNOME_TRACKER_KEY, foundGnomesToString(gnomes));
        }

    }

    /**
    *   Called from an event structure from a button
    **/
    public static void foundGnome(int day){
        // Congratulations are dispatched only when this call newly completes the set, so repeat
        // calls for a found day do not dispatch again.
        bool[] gnomes = new bool[DateModelConfig.MAX_DAYS];
        if(PlayerPrefs.HasKey(PLAYERPREF_GNOME_TRACKER_KEY))
        {
            gnomes = getFoundGnomes();
        }
        

        if(day > 0 && day <= DateModelConfig.MAX_DAYS && !gnomes[day-1]){
            gnomes[day-1] = true;
            PlayerPrefs.SetString(PLAYERPREF_GNOME_TRACKER_KEY, foundGnomesToString(gnomes));
            
            if(getAllGnomesFound()){
                EventManager.instance.DispatchEvent("showGnomeCongrats", new {});
            }
        }

    }    
    
    /// <summary>
    /// Any character other than '0' counts as found. A missing key gives all false, and a shorter
    /// string leaves the later days false.
    /// </summary>
    public static bool[] getFoundGnomes(){
        bool[] gnomes = new bool[DateModelConfig.MAX_DAYS];
        if(PlayerPrefs.HasKey(PLAYERPREF_GNOME_TRACKER_KEY))
        {
            string playerPref = PlayerPrefs.GetString(PLAYERPREF_GNOME_TRACKER_KEY);
            for(int i = 0; i < playerPref.Length; i++){
                gnomes[i] = (playerPref[i]=='0')?false:true;
            }
        }
        return gnomes;
    }

    /// <summary>
    /// Returns false when nothing has been stored yet; a full string of MAX_DAYS '1's returns true.
    /// </summary>
    public static bool getAllGnomesFound(){
        if(PlayerPrefs.HasKey(PLAYERPREF_GNOME_TRACKER_KEY))
        {
            foreach(bool gnome in getFoundGnomes()){
               if(!gnome){
                   return false;
               } 
            }

        }else{
            return false;
        }
        return true;
    }

    /// <summary>
    /// Produces one character per entry; [true, false, true] gives "101".
    /// </summary>
    private static string foundGnomesToString(bool[] arr){
        string str = "";
        foreach(bool found in arr){
            str += (found)?'1':'0';
        }
        return str;
    }

    private void showGnomeHint(object e){
        gnomeHint.SetActive(true);
    }

    private void showGnomeCongrats(object e){
        gnomeCongrats.SetActive(true);
    }

}
