using System.Collections.Generic;

namespace SolitaireEngine {
  /// <summary>
  /// Saved game states for undo and redo: every stack's cards with their face state, and the score
  /// </summary>
  public class History {
    /// <summary>
    /// one saved state: the card hashes of each stack
    /// <see cref="Card.GetHash"/>
    /// </summary>
    class Record {
      public List<int[]> stacks = new List<int[]>();
      public int score;
    }

    SolGame game;
    List<Record> undo = new List<Record>();
    List<Record> redo = new List<Record>();

    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="g"></param>
    public History(SolGame g) { game = g; }

    /// <summary>
    /// the number of states that can be undone
    /// </summary>
    public int Count { get { return undo.Count; } }

    /// <summary>
    /// record the current state; the undone states can no longer be redone
    /// </summary>
    public void Save() {
      undo.Add(Take());
      redo.Clear();
    }

    /// <summary>
    /// go back to the last saved state
    /// </summary>
    /// <returns>false when there is none</returns>
    public bool Undo() { return Step(undo, redo); }

    /// <summary>
    /// go forward to the last undone state
    /// </summary>
    /// <returns>false when there is none</returns>
    public bool Redo() { return Step(redo, undo); }

    /// <summary>
    /// forget every state
    /// </summary>
    public void Clear() {
      undo.Clear();
      redo.Clear();
    }

    /// <summary>
    /// restore the last state of one list, keeping the current one in the other
    /// </summary>
    bool Step(List<Record> from, List<Record> to) {
      if (from.Count == 0)
        return false;

      to.Add(Take());
      Record r = from[from.Count - 1];
      from.RemoveAt(from.Count - 1);

      for (int i = 0; i < r.stacks.Count && i < game.stacks.Count; i++) {
        SolStack s = game.stacks[i];
        s.Clear();
        foreach (int h in r.stacks[i])
          s.AddCard(new Card(h));
      }
      game.score = r.score;

      return true;
    }

    Record Take() {
      Record r = new Record();
      foreach (var s in game.stacks) {
        int[] hashes = new int[s.Count];
        for (int i = 0; i < s.Count; i++)
          hashes[i] = s[i].GetHash();
        r.stacks.Add(hashes);
      }
      r.score = game.score;
      return r;
    }
  };
};
