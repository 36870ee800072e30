/*
 * Builds, edits and saves a decorated scene made of freely placed sprites ("placeables") and
 * toggled objects, with at most one toggled object per category. Awake picks a JSON file name from
 * the inspector or PlayerPrefs and calls BuildFromFile, which replays the saved records through
 * AddPlaceable and ToggleOn. SaveToFile reads the live objects back into records under the same
 * name. The placeable list is kept so that each object's index equals its SpriteRenderer
 * sortingOrder minus sortingStartNumber. AddPlaceable, RemovePlaceable, LayerModify and
 * SwapPositionsinPlaceableList all maintain that pairing.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class BuilderManager : MonoBehaviour
{
    public List<GameObject> PlaceablesOptions;
    public List<GameObject> TogglesOptions;
    public GameObject PlaceablesParent;
    public GameObject TogglesParent;

    /// <summary>
    /// Keyed by category, so a second ToggleOn for the same category replaces or removes the entry
    /// rather than adding another.
    /// </summary>
    private Dictionary<string, GameObject> CurrentActiveToggles = new Dictionary<string, GameObject>();
    /// <summary>
    /// Index i holds the object whose sortingOrder is i + sortingStartNumber.
    /// </summary>
    private List<GameObject> CurrentActivePlaceables = new List<GameObject>();
    /// <summary>
    /// Next sortingOrder handed out when AddPlaceable gets no explicit number; three auto-added
    /// objects get 5, 6 and 7, and this then holds 8.
    /// </summary>
    private int currentSortingNumber = sortingStartNumber;

    private const int sortingStartNumber = 5;

    /// <summary>
    /// When non-empty, this name takes priority over both PlayerPrefs keys in Awake.
    /// </summary>
    [SerializeField] private string ForceOpenThisFile;

    /// <summary>
    /// Chooses which PlayerPrefs key Awake reads: TreeOnDisplay when true, TreeToEdit otherwise.
    /// </summary>
    [SerializeField] private bool DisplayMode;

    private string jsonFilename;

    void Awake()
    {
        // Fallback name, used when neither the forced name nor the relevant PlayerPrefs key is
        // set.
        jsonFilename = "TreeBuilderDataX";

        if (ForceOpenThisFile != null && ForceOpenThisFile != "")
            jsonFilename = ForceOpenThisFile;
        else if (DisplayMode)
        {
            // Load tree on display
            if (PlayerPrefs.HasKey("TreeOnDisplay"))
            {
                jsonFilename = PlayerPrefs.GetString("TreeOnDisplay");

            }
        }
        else
        {
            // Load tree saved to be edited
            if (PlayerPrefs.HasKey("TreeToEdit"))
            {
                jsonFilename = PlayerPrefs.GetString("TreeToEdit");

            }
        }

        // Uses the name chosen above; if that file does not exist, the scene stays empty.
        BuildFromFile();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void BuildFromFile()
    {

        // The full path is persistentDataPath/name.json; with no such file nothing is built and
        // existing objects are left alone.
        if (!System.IO.File.Exists(Application.persistentDataPath + "/" + jsonFilename + ".json"))
            return;

        string data = System.IO.File.ReadAllText((Application.persistentDataPath + "/" + jsonFilename + ".json"));

        if (data == null)
            return;


        // JsonUtility fills BuilderDataObject by matching field names.
        var loadedData = JsonUtility.FromJson<BuilderDataObject>(data);

        // SaveToFile writes records in list order with sorting numbers 5, 6, 7 and so on, so
        // replaying them in this order inserts each one at the end of the list at its own index.
        for (int i = 0; i < loadedData.placeables.Length; i++)
        {
            AddPlaceable(loadedData.placeables[i].PrefabName, loadedData.placeables[i].XPosition, loadedData.placeables[i].YPosition, loadedData.placeables[i].Rotation, loadedData.placeables[i].Scale, loadedData.placeables[i].SortingNumber, loadedData.placeables[i].flipX, loadedData.placeables[i].flipY);
        }

        // ToggleOn switches a category off when its current item matches, so this relies on the
        // toggles being empty, as they are after ClearDesign.
        for (int i = 0; i < loadedData.toggles.Length; i++)
        {
            ToggleOn(loadedData.toggles[i].category, loadedData.toggles[i].item);
        }
    }

    public void SaveToFile()
    {
        // Add details to save file
        BuilderDataObject dataToSave = new BuilderDataObject();
        // The arrays are sized from the live collections, so each slot below is filled exactly
        // once.
        dataToSave.placeables = new BuilderPlaceable[CurrentActivePlaceables.Count];
        dataToSave.toggles = new BuilderToggle[CurrentActiveToggles.Count];

        // When adding more paramerters to either temporary data objects, also add it here
        for (int i = 0; i < CurrentActivePlaceables.Count; i++)
        {
            BuilderPlaceable temporaryPlaceableData = new BuilderPlaceable();
            // AddPlaceable sets the object name to the asset name, which is what lets the load
            // path find the asset again.
            temporaryPlaceableData.PrefabName = CurrentActivePlaceables[i].name;
            temporaryPlaceableData.XPosition = CurrentActivePlaceables[i].transform.localPosition.x;
            temporaryPlaceableData.YPosition = CurrentActivePlaceables[i].transform.localPosition.y;
            // Stores the world Z angle; on load, AddPlaceable applies it with Rotate about Z.
            temporaryPlaceableData.Rotation = CurrentActivePlaceables[i].transform.eulerAngles.z;
            // Only X is stored, because AddPlaceable always sets X and Y scale to the same value.
            temporaryPlaceableData.Scale = CurrentActivePlaceables[i].transform.localScale.x;
            SpriteRenderer sr = CurrentActivePlaceables[i].GetComponent<SpriteRenderer>();
            // Stores the absolute sortingOrder rather than the list index; AddPlaceable converts
            // it back by subtracting sortingStartNumber.
            temporaryPlaceableData.SortingNumber = sr.sortingOrder;
            temporaryPlaceableData.flipX = sr.flipX;
            temporaryPlaceableData.flipY = sr.flipY;

            dataToSave.placeables[i] = temporaryPlaceableData;
        }

        // A dictionary has no index, so a manual counter fills the toggle array.
        int x = 0;
        foreach (KeyValuePair<string, GameObject> toggle in CurrentActiveToggles)
        {
            BuilderToggle temporaryToggleData = new BuilderToggle();
            temporaryToggleData.category = toggle.Key;
            temporaryToggleData.item = toggle.Value.name;
            dataToSave.toggles[x] = temporaryToggleData;
            x++;
        }

        // Turn into json, save
        string json = JsonUtility.ToJson(dataToSave);
        // Overwrites the file chosen in Awake.
        System.IO.File.WriteAllText((Application.persistentDataPath + "/" + jsonFilename + ".json"), json);
    }

    /// <summary>
    /// Returns item names, not categories, in dictionary enumeration order.
    /// </summary>
    public List<string> GetToggleNamesForUI()
    {
        List<string> activeToggles = new List<string>();
        foreach (KeyValuePair<string, GameObject> toggle in CurrentActiveToggles)
        {
            activeToggles.Add(toggle.Value.name);
        }

        return activeToggles;
    }

    /// <summary>
    /// Destroys every placeable and toggle and resets the order counter; passing false empties the
    /// scene without overwriting the stored design.
    /// </summary>
    public void ClearDesign(bool savefile = true)
    {
        for (int i = 0; i < CurrentActivePlaceables.Count; i++)
        {
            Destroy(CurrentActivePlaceables[i]);
        }
        // Restarting at sortingStartNumber makes the next auto-added object land at list index 0.
        currentSortingNumber = sortingStartNumber;

        foreach (KeyValuePair<string, GameObject> toggle in CurrentActiveToggles)
        {
            Destroy(toggle.Value);
        }

        // The collections are cleared only after the loops, so they are not modified while being
        // enumerated.
        CurrentActiveToggles.Clear();
        CurrentActivePlaceables.Clear();

        if (savefile)
            SaveToFile();
    }

    /// <summary>
    /// A sortingNumber of -1 means append at the next free order; any other value is an absolute
    /// sortingOrder, giving list index sortingNumber - 5. For example, 7 inserts at index 2 and
    /// raises currentSortingNumber to 8 if it was 7 or lower.
    /// </summary>
    public void AddPlaceable(string prefabName, float xPos, float yPos, float rotation, float scale = 0.65f, int sortingNumber = -1, bool flipX = false, bool flipY = false)
    {
        //First find the prefab for doing the work to add it to the tree
        GameObject workingObject;

        // This one name gets a separate base prefab and keeps that prefab's own sprite; every
        // other name shares PlaceableBase with a sprite loaded from Resources by name.
        if (prefabName == "ornament2-21") // Only candle needs different prefab
        {
            workingObject = Instantiate(PlaceablesOptions.Find(x => x.name == "PlaceableBase_Candle"), PlaceablesParent.transform);
        }
        else
        {
            workingObject = Instantiate(PlaceablesOptions.Find(x => x.name == "PlaceableBase"), PlaceablesParent.transform);

            // setup sprite from resources
            workingObject.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(("Images/Builders/Tree/Ornaments/" + prefabName));

        }

        // Once set up with correct parent, finish setting it up
        workingObject.name = prefabName;

        // Set prefab appropriately
        workingObject.transform.localPosition = new Vector3(xPos, yPos, 0);
        // Rotate adds to the instance's starting rotation rather than replacing it.
        workingObject.transform.Rotate(0, 0, rotation);
        workingObject.transform.localScale = new Vector3(scale, scale, 1);
        workingObject.gameObject.GetComponent<SpriteRenderer>().flipX = flipX;
        workingObject.gameObject.GetComponent<SpriteRenderer>().flipY = flipY;

        // Form list of items, with order
        int tempSortingNumber = 0;
        if (sortingNumber == -1)
        {
            // On the auto path, the index is the counter minus the offset; for example,
            // currentSortingNumber 9 gives index 4 and sortingOrder 9.
            tempSortingNumber = currentSortingNumber - sortingStartNumber;
            workingObject.gameObject.GetComponent<SpriteRenderer>().sortingOrder = currentSortingNumber;

            // Increase sorting order by 1
            currentSortingNumber += 1;
        }
        else
        {
            tempSortingNumber = sortingNumber - sortingStartNumber;
            workingObject.gameObject.GetComponent<SpriteRenderer>().sortingOrder = sortingNumber;


            // make sure you are not crossing over old sorting numbers
            if (currentSortingNumber <= sortingNumber)
            {
                // Keeps the auto counter above every explicit order seen so far, so later
                // auto-added objects go on top.
                currentSortingNumber = sortingNumber + 1; ;
            }
        }

        // Add Collider
        workingObject.AddComponent<BoxCollider2D>();
        // Sizes the first object returned by HelperChildren.GetChildren to twice the parent
        // sprite's world bounds, measured after the scale above is applied.
        HelperChildren.GetChildren(workingObject)[0].GetComponent<SpriteRenderer>().size = workingObject.GetComponent<SpriteRenderer>().bounds.size * 2;

        // Insert throws if the index exceeds the list count, so explicit sorting numbers must
        // arrive contiguous from sortingStartNumber.
        CurrentActivePlaceables.Insert(tempSortingNumber, workingObject);
    }

    /// <summary>
    /// Moves the object to the end of the list by adjacent swaps, renumbering every later object
    /// down by one, then removes it. For example, removing index 1 of 4 swaps 1 with 2 and then 2
    /// with 3, leaving the other three objects at orders 5, 6 and 7.
    /// </summary>
    public void RemovePlaceable(GameObject objectToRemove)
    {
        //Update sorting list before deleting
        for (int i = CurrentActivePlaceables.IndexOf(objectToRemove); i + 1 < CurrentActivePlaceables.Count; i++) //start at index of item being deleted
        {
            SwapPositionsinPlaceableList(i, i + 1);
        }

        CurrentActivePlaceables.Remove(objectToRemove);
        Destroy(objectToRemove);

        CurrentActivePlaceables.TrimExcess();
        // Steps the auto counter back by one to match the shortened list.
        currentSortingNumber -= 1;
    }

    /// <summary>
    /// Moves an object one layer up or down by swapping it with its neighbour, reading its list
    /// index back from its sortingOrder, so the index-order pairing must hold. Moves past either
    /// end are ignored; for example, the object at index 3 of 4 cannot increase.
    /// </summary>
    public void LayerModify(bool increase, GameObject editedObject)
    {
        int currentSortingOrder = editedObject.GetComponent<SpriteRenderer>().sortingOrder - sortingStartNumber;
        int desiredSortingOrder = -1;
        if (increase)
        {
            desiredSortingOrder = currentSortingOrder + 1;
        }
        else
        {
            desiredSortingOrder = currentSortingOrder - 1;
        }

        if (desiredSortingOrder < 0 || desiredSortingOrder >= CurrentActivePlaceables.Count)
        {
            return;
        }

        SwapPositionsinPlaceableList(currentSortingOrder, desiredSortingOrder);
    }

    /// <summary>
    /// Swaps two list slots and rewrites both sortingOrders from their new indices, so the pairing
    /// still holds; the two indices need not be adjacent.
    /// </summary>
    private void SwapPositionsinPlaceableList(int currentSortingOrder, int desiredSortingOrder)
    {
        GameObject tempObject = CurrentActivePlaceables[currentSortingOrder];
        CurrentActivePlaceables[currentSortingOrder] = CurrentActivePlaceables[desiredSortingOrder];
        CurrentActivePlaceables[desiredSortingOrder] = tempObject;

        CurrentActivePlaceables[currentSortingOrder].GetComponent<SpriteRenderer>().sortingOrder = currentSortingOrder + sortingStartNumber;
        CurrentActivePlaceables[desiredSortingOrder].GetComponent<SpriteRenderer>().sortingOrder = desiredSortingOrder + sortingStartNumber;

    }

    /**
     * Returns false when you are turning an active item off, true when you have activated an item.
     */
    public bool ToggleOn(string category, string item)
    {
        // Check to see if you have an active toggle
        if (CurrentActiveToggles.ContainsKey(category))
        {
            // The comparison uses the object name, which is set to the item name when the toggle
            // is created.
            bool isSameToggle = false;
            //First turn off what is in the category by destroying it
            if (CurrentActiveToggles[category].name == item)
                isSameToggle = true;

            Destroy(CurrentActiveToggles[category]);
            CurrentActiveToggles.Remove(category);

            if (isSameToggle)
                return false;
        }

        // Only Garland and Lights create objects; any other category just clears what was there
        // and still returns true.
        switch (category)
        {
            case "Garland":
                // Garland uses one shared base prefab and swaps in a sprite loaded from Resources
                // by item name.
                GameObject newObjectToAdd = Instantiate(TogglesOptions.Find(x => x.name == "GarlandBase"), TogglesParent.transform);
                newObjectToAdd.name = item;
                newObjectToAdd.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Images/Builders/Tree/Garland/" + item);

                CurrentActiveToggles.Add(category, newObjectToAdd);

                break;

            case "Lights":
                // Lights instantiate the prefab whose own name equals the item, so the item must
                // match a TogglesOptions entry.
                GameObject newLightObject = Instantiate(TogglesOptions.Find(x => x.name == item), TogglesParent.transform);
                newLightObject.name = item;

                CurrentActiveToggles.Add(category, newLightObject);
                break;

            default:
                break;
        }


        return true;
    }
}
