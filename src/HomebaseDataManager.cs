using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Persists the on/off or cycle state of each home decoration by GameObject name, in a JSON file
/// under persistentDataPath.
/// </summary>
public class HomebaseDataManager : MonoBehaviour
{
    public List<GameObject> HomebaseToggles;
    public List<GameObject> HomebaseCycles;
    private Dictionary<string, int> HomebaseDataItems;

    void Start()
    {
        //get file contents and update table
        ApplyFromFile();
    }

    public void ApplyFromFile() 
    {
        bool loadFailed = false;
        string contents = "";
        
        //if no file exists then there is no data to load
        //else grab the file contents and veryify they have something.
        if(!File.Exists(Application.persistentDataPath+"/HomebaseData.json")){
            // A missing or empty file leaves all objects at state 0.
            loadFailed = true;
        }else{
            contents = File.ReadAllText(Application.persistentDataPath+"/HomebaseData.json");
            if(string.IsNullOrWhiteSpace(contents))
                loadFailed = true;
        }
        
        //if there were no contents at all set the dictionary to empty
        //otherwise load what was in there
        if(loadFailed){
            HomebaseDataItems = new Dictionary<string, int>();
        }
        else 
        {
            // FromJson fails on malformed text, and a duplicate key makes Dictionary.Add throw.
            HomebaseDataItems = HomebaseFromJson(contents);
        }

        //foreach interation over all the toggles 
        //find the key with the gameobject name
        //else just set back to zero
        //the interface allows us easy and relativly safe access to update the script on load
        foreach(GameObject hbToggle in HomebaseToggles){
            int hbObjectValue;
            // Keys are GameObject names, so renaming an object loses its saved state. Each listed
            // object must carry the matching interface, or GetComponent returns null.
            if(HomebaseDataItems.TryGetValue(hbToggle.name, out hbObjectValue)){
                hbToggle.GetComponent<IHomebaseEEToggle>().applyCurrentState(hbObjectValue);
            }else{
                hbToggle.GetComponent<IHomebaseEEToggle>().applyCurrentState(0);
            }
        }

        //same as above except with cycles, which can only be updated by clicking and not toggling
        foreach(GameObject hbObject in HomebaseCycles){
            int hbObjectValue;
            if(HomebaseDataItems.TryGetValue(hbObject.name, out hbObjectValue)){
                hbObject.GetComponent<IHomebaseEECycle>().applyCurrentState(hbObjectValue);
            }else{
                hbObject.GetComponent<IHomebaseEECycle>().applyCurrentState(0);
            }
        }
    }

    //used as a callback method to the gameobject calls it to update its state!
    public void StateUpdate(string hbObject, int value){
        
        // Every change rewrites the whole file straight away. This assumes ApplyFromFile has
        // already created the dictionary.
        HomebaseDataItems[hbObject] = value;
        SaveToFile();
    }

    //packs the dictionary into a json string and writes it to a file
    public void SaveToFile(){
        string serializedDataObjects = HomebaseToJson(HomebaseDataItems);
        File.WriteAllText(Application.persistentDataPath+"/HomebaseData.json", serializedDataObjects);
    }

    //handles packing the dicitonaries types into a list, then creates a class and uses
    // json utility to serialze the list into a json format
    private static string HomebaseToJson(Dictionary<string, int> dictionary)
    {
        var objects = new List<HomebaseDataObject>();
        foreach (var kvp in dictionary)
        {
            objects.Add(new HomebaseDataObject { key = kvp.Key, value = kvp.Value });
        }

        // JsonUtility cannot serialize a dictionary, so entries are wrapped as an array under an
        // "items" root.
        return JsonUtility.ToJson(new HomebaseDataObjectDictionaryArray { items = objects.ToArray() });
    }

    //handles packing the json string into a simular data type as the dictionary
    //from the HomedataObjectDictionaryArray class
    //then looping over the array of type HomedataObject adding those to a new dictionary
    private static Dictionary<string, int> HomebaseFromJson(string json)
    {
        var objects = JsonUtility.FromJson<HomebaseDataObjectDictionaryArray>(json);
        var dictionary = new Dictionary<string, int>();
        for (int i = 0; i < objects.items.Length; i++)
        {
            dictionary.Add(objects.items[i].key, objects.items[i].value);
        }

        return dictionary;
    }
}

//Data Types

//this is the data we want to store in our file
[System.Serializable]
public class HomebaseDataObject {
    public string key;
    public int value;
}

// this is a type such that we can serialize our list of homedata objects into json
// json utilities can't serialize dictionaries well at all and require a list
// of objects atleast at the root level
[System.Serializable]
public class HomebaseDataObjectDictionaryArray {
    public HomebaseDataObject[] items;
}
