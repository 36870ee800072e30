/// <summary>
/// The effects SolitaireComponent plays: indices into SoundEffectsComponent's clips.
/// </summary>
public enum SoundEffect { MoveCard, Deal, Win, Loss }
