namespace SolitaireEngine {
  /// <summary>
  /// One of the four rules of a stack (build, move, win, deal).  The public fields are the switches a game
  /// file turns on by name <see cref="Utility.ReflectObject"/>; a rule with none allows everything.  A switch
  /// is named by a word of its own, so one name inside another does not count.
  /// </summary>
  public class Ruleset {
    /// <summary>
    /// nothing moves, builds or deals
    /// </summary>
    public bool none;
    /// <summary>
    /// only one card moves at a time
    /// </summary>
    public bool singleCardOnly;
    /// <summary>
    /// an empty foundation starts with the rank the first filled foundation started with
    /// <see cref="SolGame.OnUpdate"/>
    /// </summary>
    public bool startBaseCard;
    /// <summary>
    /// the rank an empty stack starts with; 0 for any
    /// </summary>
    public int startRank;
    /// <summary>
    /// each card one rank below the one under it
    /// </summary>
    public bool descend;
    /// <summary>
    /// each card one rank above the one under it
    /// </summary>
    public bool ascend;
    /// <summary>
    /// each card one rank above or below the one under it, whatever the suit
    /// </summary>
    public bool adjacent;
    /// <summary>
    /// red and black in turn
    /// </summary>
    public bool alternate;
    /// <summary>
    /// all of one suit
    /// </summary>
    public bool sameSuit;
    /// <summary>
    /// the win rule: the stack holds this many cards; -1 for any
    /// </summary>
    public int cardCount = -1;

    /// <summary>
    /// the cards are face up and follow the order switches
    /// </summary>
    bool Follows(Stack s) {
      return s.CountOpenCards == s.Count
        && (!descend || s.IsDescendingRank())
        && (!ascend || s.IsAscendingRank())
        && (!adjacent || s.IsAscendingOrDescendingRank())
        && (!alternate || s.IsAlternatingColors())
        && (!sameSuit || s.IsSameSuit());
    }

    /// <summary>
    /// may these cards be picked up: they must end at the stack's top
    /// </summary>
    /// <param name="moving">the cards from the picked one on</param>
    /// <param name="from"></param>
    /// <returns></returns>
    public bool EvaluateMove(Stack moving, SolStack from) {
      return !none && moving.Count > 0 && moving.TopCard() == from.TopCard() && Follows(moving);
    }

    /// <summary>
    /// may these cards start an empty stack
    /// </summary>
    /// <param name="incoming"></param>
    /// <param name="baseCard">an unknown card, or one of the rank all foundations start with</param>
    /// <returns></returns>
    public bool EvaluateStart(Stack incoming, Card baseCard) {
      if (none || incoming.Count == 0)
        return false;
      if (startRank != 0 && (int)incoming[0].rank != startRank)
        return false;
      if (baseCard.rank != Rank.Unknown && incoming[0].rank != baseCard.rank)
        return false;
      return Follows(incoming);
    }

    /// <summary>
    /// may cards be built on a stack
    /// </summary>
    /// <param name="joined">the stack's top card followed by the incoming cards</param>
    /// <param name="to"></param>
    /// <returns></returns>
    public bool EvaluateBuild(Stack joined, SolStack to) { return !none && Follows(joined); }

    /// <summary>
    /// is the stack as the game wants it at the end
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public bool EvaluateWin(SolStack s) { return cardCount == -1 || s.Count == cardCount; }

    /// <summary>
    /// may the talon deal
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public bool EvaluateDeal(Talon t) { return !none; }
  };
};
