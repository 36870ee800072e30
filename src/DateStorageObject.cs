using System;

/// <summary>
/// What DateModel keeps between visits. A struct, since DateModel writes the fields of its
/// field in place.
/// </summary>
public struct DateStorageObject
{
    public DateTime startDate;
    public DateTime lastVisit;
    public int consecutiveDays;
    public bool[] visitedActivities;
}
