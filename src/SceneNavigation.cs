using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// This class serves to inform our loader class on which scene to load into. It calls a list of scenes via public function calls.
/// </summary>
public class SceneNavigation : MonoBehaviour
{
    //public string for navigation event listner calls
    public const string GENERIC_PRE_NAVIGATION_EVENT_NAME = "onPrenavigation";

    //playerpref key for preserving scene on index refresh
    public const string LAST_SCENE_VISIT = "LAST_SCENE_VISIT";

    //go to main scene navigation
    public void GoToMainScene()
    {
        //go to mainscene
        CallEventBeforeNavigation("navigateToMainScene");

        //save the last active scene, so some actions can return to the previous scene
        PlayerPrefs.SetString(LAST_SCENE_VISIT, SceneManager.GetActiveScene().name);

        // Random.Range with ints excludes the upper bound, so the background is one of
        // introgeneral1 to introgeneral4.
        LoaderSettings settings = new LoaderSettings
        {
            backgroundImage = "Images/Loaders/introgeneral" + UnityEngine.Random.Range(1,5).ToString(),
            nextScenes = new string[1] { "MainScene" }
        };
        LoaderManager.instance.Load(settings);
    }

    //go to homebase navigation
    public void GoToHomebase()
    {
        //go to homebase
        CallEventBeforeNavigation("navigateToHomebase");

        LoaderSettings settings = new LoaderSettings
        {
            backgroundImage = "Images/Loaders/introgeneral" + UnityEngine.Random.Range(1, 5).ToString(),
            nextScenes = new string[1] { "Homebase" }
        };
        LoaderManager.instance.Load(settings);
    }

    /// <summary>
    /// This function takes the last scene stored on player prefs, unless no value is present and then defaults to the Homebase (like in the Menu scene).
    /// A special case is the on-boarding in homebase and map which always loads the same screen, due to the multiple hops back to homebase - so this is alright.
    /// </summary>
    public void GoToLastScene()
    {
        // Used when no scene was ever recorded.
        string sceneName = "Homebase";

        //preload with the last active scene
        if (PlayerPrefs.HasKey(LAST_SCENE_VISIT))
        {
            // Only GoToMainScene records a last scene, so this returns to the scene that was open
            // before the main scene.
            sceneName = PlayerPrefs.GetString(LAST_SCENE_VISIT);
        }

        LoaderSettings settings = new LoaderSettings
        {
            backgroundImage = "Images/Loaders/introgeneral" + UnityEngine.Random.Range(1, 5).ToString(),
            nextScenes = new string[1] { sceneName }
        };
        LoaderManager.instance.Load(settings);
    }

    public void GoToTimeDebug()
    {
        //go to time debug scene
        CallEventBeforeNavigation("navigateToTimeDebug");

        LoaderSettings settings = new LoaderSettings
        {
            backgroundImage = "Images/Loaders/introgeneral" + UnityEngine.Random.Range(1, 5).ToString(),
            nextScenes = new string[1] { "TimeDebug" }
        };
        LoaderManager.instance.Load(settings);
    }

    /// <summary>
    /// game must be a scene name the loader can open.
    /// </summary>
    public void GoToGameScene(string game)
    {
        //go to game scene
        CallEventBeforeNavigation("navigateToGameScene");

        LoaderSettings settings = new LoaderSettings
        {
            backgroundImage = "Images/Loaders/introgeneral" + UnityEngine.Random.Range(1, 5).ToString(),
            nextScenes = new string[1] { game }
        };
        LoaderManager.instance.Load(settings);
    }

    public void GoToTreeGallery()
    {
        //go to tree gallery scene
        CallEventBeforeNavigation("navigateToTreeGallery");

        LoaderSettings settings = new LoaderSettings
        {
            backgroundImage = "Images/Loaders/introgeneral" + UnityEngine.Random.Range(1, 5).ToString(),
            nextScenes = new string[1] { "TreeBuilder_Gallery" }
        };
        LoaderManager.instance.Load(settings);
    }

    #region Event Service Listener Calls

    //generic event listener call from other components
    public void CallEventBeforeNavigation(string eventName)
    {
        //call all listeners for pre navigation event
        EventManager.instance.DispatchEvent(GENERIC_PRE_NAVIGATION_EVENT_NAME, new object());

        //call all listeners for event associated call
        EventManager.instance.DispatchEvent(eventName, new object());
    }

    #endregion
}
