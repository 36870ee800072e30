// A class to hold the properties of a placed item

using UnityEngine;

/// <summary>
/// One placed ornament as stored when saving; the field values mirror the transform and
/// SpriteRenderer state.
/// </summary>
[System.Serializable] 
public class BuilderPlaceable
{
    public float XPosition;
    public float YPosition;
    public float Rotation;
    public float Scale;
    public int SortingNumber;
    public bool flipX;
    public bool flipY;
    public string PrefabName;
}
