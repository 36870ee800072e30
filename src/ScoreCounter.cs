/*
 * Shows a number from the current game's state in a label and follows two event sources. A
 * progress update changes which GameState it listens to, and that state's updates refresh the
 * text. Subclasses choose the number by overriding Value.
 */
using TMPro;
using UnityEngine;

public class ScoreCounter : MonoBehaviour {
    [SerializeField] TMP_Text label;

    protected GameState currentGameState;
    protected virtual int Value => currentGameState.Score;

    void Start() {
        // For example, 1024x768 gives a ratio of 1.33, which is below 1.75, so the parent moves 35
        // units right; 1920x1080 gives 1.78 and does not move.
        var ratio = (float) Screen.width / Screen.height;
        var threshold = 1.75f;
        if (ratio < threshold) {
            // move score & best to the right
            transform.parent.transform.position += new Vector3(35, 0, 0);
        }

        OnProgressUpdate();
        UserProgress.Current.ProgressUpdate += OnProgressUpdate;
    }

    void OnDestroy() {
        UserProgress.Current.ProgressUpdate -= OnProgressUpdate;
        if (currentGameState != null) {
            currentGameState.StateUpdate -= OnStateUpdate;
        }
    }

    void OnProgressUpdate() {
        var newGameState = UserProgress.Current.GetGameState<GameState>(UserProgress.Current.CurrentGameId);

        // Detaching from the previous state first stops its later updates from writing to the
        // label.
        if (currentGameState != null) {
            currentGameState.StateUpdate -= OnStateUpdate;
        }

        currentGameState = newGameState;

        if (newGameState == null) {
            return;
        }

        OnStateUpdate();
        newGameState.StateUpdate += OnStateUpdate;
    }

    void OnStateUpdate() {
        label.text = Value.ToString();
    }
}
