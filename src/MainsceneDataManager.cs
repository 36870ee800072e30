using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.SceneManagement;

[System.Serializable]
public class MainsceneDataObject
{
    public string key;
    public int value;   //0 and 1 are the two values allowed. They're set up a bit redundantly in anticipation for needing expansion at some point.
}

[System.Serializable]
public class MainsceneDataObjectDictionaryArray //json doesn't support serializing dictionaries, so we convert it to an array config
{
    /// <summary>
    /// File shape: {"items":[{"key":name,"value":n}, ...]}.
    /// </summary>
    public MainsceneDataObject[] items;
}
/// <summary>
/// Keeps name-to-state pairs for the scene's toggles and cycles and mirrors them to
/// MainsceneData.json.
/// </summary>
public class MainsceneDataManager : MonoBehaviour
{

    //toggle and cycle must be set up here in order for the ui to handle it (plus cycle & toggle require different interfaces)
    public List<GameObject> MainsceneToggles;
    public List<GameObject> MainsceneCycles;

    private Dictionary<string, int> MainsceneDataItems; //key is the gameobject name for reference, value is the 0 or 1 value of the state

    // Start is called before the first frame update
    void Start()
    {
        ApplyFromFile();
    }

    /// <summary>
    /// Rebuilds the dictionary from disk and applies a state to every listed object. An object with
    /// no saved entry gets 0.
    /// </summary>
    public void ApplyFromFile()
    {
        bool noData = false;
        string MainSceneDataJson = "";

        if (!File.Exists(Application.persistentDataPath + "/MainsceneData.json"))
        {
            noData = true;
        }
        else
        {
            MainSceneDataJson = File.ReadAllText(Application.persistentDataPath + "/MainsceneData.json");
            if (string.IsNullOrWhiteSpace(MainSceneDataJson))
            {
                noData = true;
            }
        }

        if (noData)
        {
            MainsceneDataItems = new Dictionary<string, int>();
        }
        else
        {
            //set up the dictionary from the file text
            MainsceneDataItems = MainsceneFromJson(MainSceneDataJson);
        }


        //go through the lists of toggles and cycles and set them to their states
        int savedValue;
        foreach (GameObject toggle in MainsceneToggles)
        {
            // Lookup is by GameObject name, so two listed objects with the same name share one
            // entry.
            if(MainsceneDataItems.TryGetValue(toggle.name, out savedValue))
            {
                toggle.GetComponent<IMainsceneEEToggle>().applyCurrentState(savedValue);
            }
            else
            {
                toggle.GetComponent<IMainsceneEEToggle>().applyCurrentState(0);
            }
        }
        foreach (GameObject cycle in MainsceneCycles)
        {
            if (MainsceneDataItems.TryGetValue(cycle.name, out savedValue))
            {
                cycle.GetComponent<IMainsceneEECycle>().applyCurrentState(savedValue);
            }
            else
            {
                cycle.GetComponent<IMainsceneEECycle>().applyCurrentState(0);
            }
        }
    }



    /// <summary>
    /// Every change rewrites the whole file immediately.
    /// </summary>
    public void StateUpdate(string hbObject, int value)    //called everytime we update a visible state so we can save as we go
    {
        // The indexer adds a new key or overwrites an existing one.
        MainsceneDataItems[hbObject] = value;
        SaveToFile();
    }

    public void SaveToFile()
    {
        string json = MainsceneToJson(MainsceneDataItems);
        // Overwrites any previous file completely.
        File.WriteAllText(Application.persistentDataPath + "/MainsceneData.json", json);
    }

    private static string MainsceneToJson(Dictionary<string, int> dictionary) //a mess because dictionaries don't jsonUtility
    {
        List<MainsceneDataObject> tempList = new List<MainsceneDataObject>();

        foreach(KeyValuePair<string, int> entry in dictionary)
        {
            tempList.Add(new MainsceneDataObject() {key = entry.Key, value = entry.Value});
        }
        
        return JsonUtility.ToJson(new MainsceneDataObjectDictionaryArray() { items = tempList.ToArray() });     
    }

    private static Dictionary<string,int> MainsceneFromJson(string json)
    { 
        MainsceneDataObjectDictionaryArray dictionaryArray = JsonUtility.FromJson<MainsceneDataObjectDictionaryArray>(json);

        Dictionary<string, int> newDictionary = new Dictionary<string, int>();

        for(int i = 0; i < dictionaryArray.items.Length; i++)
        {
            // Add throws if the file holds the same key twice.
            newDictionary.Add(dictionaryArray.items[i].key, dictionaryArray.items[i].value);
        }

        return newDictionary;
    }

}
