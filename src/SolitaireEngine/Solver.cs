using System.Collections.Generic;

using Exception = System.Exception;

namespace SolitaireEngine {
/// <summary>
/// An attempt to resolve the next move given a particular game state
/// </summary>
  public class Solver {
    /// <summary>
    /// the associated game
    /// </summary>
    SolGame game;
    /// <summary>
    /// the list of moves
    /// </summary>
    List<Move> moves;

    /// <summary>
    /// constructor
    /// </summary>
    public Solver(SolGame g) {
        game = g;
        moves = new List<Move>();
    }

    /// <summary>
    /// find the first stack in the list that can receive the cards
    /// </summary>
    /// <param name="from"></param>
    /// <param name="index"></param>
    /// <param name="to"></param>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    T CanBuildAt<T>(SolStack from, int index, List<T> to) {
      foreach (T i in to) {
        // The cards are taken again for each target because CanBuild may trim the stack it is
        // given.
        Stack s = from.CardsAt(index);

        // Returns the first target in list order that accepts the cards, or default(T) when none
        // does.
        if (game.CanBuild((SolStack)(object)i, s, from))
            return i;
      }

      return default(T);
    }

    /// <summary>
    /// cash the current state and determine all the possible moves for the cards
    /// </summary>
    /// <returns></returns>
    public List<Move> FindMoves() {
        moves.Clear();

    List<Foundation> f = game.FindStacks<Foundation>();
    List<Tableau> t = game.FindStacks<Tableau>();
    List<Tableau> d = game.FindStacks<Tableau>();

    // For TriPeaks each stack's top card is tested against stack 29 and must be open to count.
    if (SolitaireComponent.solitaireName == SolitaireGame.TRIPEAKS) {
        foreach (var stack in game.stacks) {
          Stack stackOfCards = stack.CardsAt(stack.Count - 1);
          // For an empty stack index -1 gives an empty stack of cards, which the open-card check
          // rejects.
          if (game.CanBuild(game.stacks[29], stackOfCards, stack) && stackOfCards.CountOpenCards > 0) {  // look at priamide stack
            Move m = new Move();
            m.fromStack = stack;
            m.cardIndex = 0;
            m.toStack = game.stacks[29];
            m.moveType = Move.MoveType.Move;
            moves.Add(m);
          }
        }
    }

    foreach (Tableau stack in t) {
          for (int i = 0; i < stack.Count; i++) {
              // Every index in a tableau is tried, so a run starting at any card can become a
              // move.
              Foundation to = CanBuildAt(stack, i, f);
              if (to != null) {
                      Move m = new Move();
                m.fromStack = stack;
                m.cardIndex = i;
                m.toStack = to;
                m.moveType = Move.MoveType.Move;
                moves.Add(m);
              }
          }
      }

    foreach (Tableau from in t) {
          for (int i = 0; i < from.Count; i++) {
              // Tableau targets can include the source stack itself.
              Tableau to = CanBuildAt(from, i, d);
              if (to != null) {
                  Move m = new Move();
                  m.fromStack = from;
                  m.cardIndex = i;
                  m.toStack = to;
                  m.moveType = Move.MoveType.Move;
                  moves.Add(m);
              }
          }
      }

    Print();

    return moves;
  }

  private void Print() {
      foreach (Move m in moves)
        m.Print();
  }
};
};
