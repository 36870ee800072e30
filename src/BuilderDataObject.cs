/// <summary>
/// Serializable record grouping placed items and toggle selections into arrays.
/// </summary>
[System.Serializable] 
public class BuilderDataObject
{
    public BuilderPlaceable[]   placeables;
    public BuilderToggle[]      toggles;
}
