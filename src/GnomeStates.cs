/// <summary>
/// A gnome's progress, in order: hb_Gnome and hb_GnomeSequencer compare states with >=.
/// </summary>
public enum GnomeStates { Off, Hidden, Found, Sign }
