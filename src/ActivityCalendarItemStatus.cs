/// <summary>
/// How a calendar day shows: not reached yet, open, already visited, or today.
/// </summary>
public enum ActivityCalendarItemStatus { LOCKED, UNLOCKED, VISITED, CURRENT }
