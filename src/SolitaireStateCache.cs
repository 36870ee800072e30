using System.Collections.Generic;
using UnityEngine;

public class SolitaireStateCache : MonoBehaviour
{
    /// <summary>
    /// Static, so saved boards outlive scene reloads but are lost when the app exits; it holds at
    /// most one board per game type.
    /// </summary>
    public static Dictionary<SolitaireGame, string> cache = new Dictionary<SolitaireGame, string>();

    public TriPeaksStateManager stateManager;

    // Saves the current game state to the state cache in RAM.
    public void SaveGameStateToCache()
    {
        if (stateManager.solitairegame == null) { return; }
        // NONE has no slot, so nothing is saved or loaded without an active game.
        if(SolitaireComponent.solitaireName == SolitaireGame.NONE ) { return; }

        string state = stateManager.SaveBoardStateToText();
        cache[SolitaireComponent.solitaireName] = state;
    }

    // Loads the game state from the state cache in RAM, if present.
    public void LoadGameStateFromCache()
    {
        if (stateManager.solitairegame == null) { return; }
        if(SolitaireComponent.solitaireName == SolitaireGame.NONE ) { return; }

        // If nothing is cached for this game, the board stays unchanged.
        if (cache.ContainsKey(SolitaireComponent.solitaireName))
        {
            stateManager.LoadBoardStateFromText(cache[SolitaireComponent.solitaireName]);
        }
    }

    public void ClearGameStateFromCache(SolitaireGame gameType)
    {
        if (cache.ContainsKey(gameType))
        {
            cache.Remove(gameType);
        }
    }
}
