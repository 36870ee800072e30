using System;

/// <summary>
/// One game's score and best score; StateUpdate tells the labels when the score changes.
/// </summary>
public class GameState {
    public event Action StateUpdate;

    int score;
    public int TopScore { get; private set; }

    public int Score {
        get { return score; }
        set {
            score = value;
            TopScore = Math.Max(TopScore, score);
            StateUpdate?.Invoke();
        }
    }
}
