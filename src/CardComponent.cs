using System.Collections.Generic;
using SolitaireEngine;
using UnityEngine;

/// <summary>
/// Sits on every card object: the game, stack and card it shows, and its recent drag positions
/// for the trailing fan.
/// </summary>
public class CardComponent : MonoBehaviour {
    /// <summary>
    /// The card a tap picked, when the game takes pointer-up selection.
    /// </summary>
    public static CardComponent SelectedInstance;

    public SolGame game;
    public SolStack stack;
    public Card card;
    public int cardIndex;

    const int trailLength = 3;
    readonly List<Vector3> positions = new List<Vector3>();

    public void Init(SolGame game, SolStack stack, Card card, int cardIndex) {
        this.game = game;
        this.stack = stack;
        this.card = card;
        this.cardIndex = cardIndex;
    }

    public void AddPosition(Vector3 position) {
        positions.Add(position);
        if (positions.Count > trailLength) {
            positions.RemoveAt(0);
        }
    }

    /// <summary>
    /// The oldest of the recent positions, or the current one before any drag.
    /// </summary>
    public Vector3 PreviousPosition() {
        return positions.Count > 0 ? positions[0] : transform.position;
    }
}
