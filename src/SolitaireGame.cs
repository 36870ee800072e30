/// <summary>
/// The solitaire variant a board plays.
/// </summary>
public enum SolitaireGame { NOTASSIGNED, NONE, TRIPEAKS, KLONDIKE }

/// <summary>
/// Whether TriPeaks deals bonus cards.
/// </summary>
public enum BonusCards { OFF, ON }
