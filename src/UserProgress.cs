using System;
using System.Collections.Generic;

/// <summary>
/// The player's progress: which game is current and each game's state.
/// </summary>
public class UserProgress {
    public static UserProgress Current { get; } = new UserProgress();

    public event Action ProgressUpdate;

    readonly Dictionary<string, object> gameStates = new Dictionary<string, object>();
    string currentGameId;

    public string CurrentGameId {
        get { return currentGameId; }
        set {
            currentGameId = value;
            ProgressUpdate?.Invoke();
        }
    }

    /// <summary>
    /// The game's state, made on first use; null for no id.
    /// </summary>
    public T GetGameState<T>(string id) where T : class, new() {
        if (string.IsNullOrEmpty(id)) {
            return null;
        }
        if (!gameStates.TryGetValue(id, out object state)) {
            state = new T();
            gameStates[id] = state;
        }
        return state as T;
    }
}
