namespace SolitaireEngine {
/// <summary>
/// A move is defined as a piece of information that captures a selection and destination.  On a player
/// drag and drop we will have a move definition that is then be used to animate a card move to where it 
/// was intended to land.
/// </summary>
  public class Move {
    /// <summary>
    /// describes the move - drag/drop etc
    /// </summary>
    public enum MoveType { Move, Deal, OpenTop }
  /// <summary>
  /// The stack we are moving cards from
  /// </summary>
  public SolStack fromStack;
  /// <summary>
  /// The card number for the stack
  /// </summary>
  public int cardIndex;
  /// <summary>
  /// The stack we are moving cards to
  /// </summary>
  public SolStack toStack;
  /// <summary>
  /// Defines the type of move
  /// </summary>
  public MoveType moveType;
  /// <summary>
  /// debug command
  /// </summary>
  public void Print() {
      // The text built here is never output; only the Print calls on the stacks produce anything.
      string ret = "type:" + moveType;
      if (fromStack != null) {
                  fromStack.CardsAt(cardIndex).Print();

              ret += " >from: " + fromStack.id;
      }

      if (toStack != null) {
                  toStack.Print();

              ret += " >to: " + toStack.id;
      }
  }
}

};
