/*
 * Starts a scene change from the homebase: it marks a day's activity visited when one is set,
 * records the homebase as the last scene, and hands the loader one scene.
 */
using UnityEngine;

public class HomebaseSceneNav : MonoBehaviour
{
    public string sceneToNavigateTo;
    public int dayNumber;

    // Start is called before the first frame update
    void Start()
    {
    }

     public void NavigateToScene()
     {
         if (sceneToNavigateTo != null)
         {
             // Zero means no day is tied to this object.
             if (dayNumber != 0)
               DateModel.instance.visitedActivity(dayNumber);
               
              PlayerPrefs.SetString("LAST_SCENE_VISIT", "Homebase");
              // With integers, Random.Range excludes the upper bound, so the background suffix is
              // 1 to 4.
              LoaderSettings loaderSettings = new LoaderSettings{
                    backgroundImage = "Images/Loaders/introgeneral" + UnityEngine.Random.Range(1,5),
                    nextScenes = new string[]{sceneToNavigateTo},
                };
                
                LoaderManager.instance.Load(loaderSettings);
         }
     }
}
