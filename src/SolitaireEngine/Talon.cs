namespace SolitaireEngine {
/// <summary>
/// In solitaire we have a deck of resources that users can access. This deck can be reshuffled a set number of times.
/// After which no more re-shuffles are allowed.  Some games allow this re-shuffle to be performed unlimited times.
/// </summary>
  public class Talon : SolStack {
    /// <summary>
    /// stored information where each time the user asks to reshuffle.
    /// </summary>
    public int reshuffleCount;
    /// <summary>
    /// Varieties in solitaire games allow for a predetermined number of times to reshuffle.  In some cases, unlimited times are allowed.
    /// </summary>
    public int maxRedeals = -1;
    /// <summary>
    /// During a game of solitaire a deal can be requested to add new cards to the waste card for example - this is called a talon deal
    /// </summary>
    public int dealCount = 1;
    /// <summary>
    /// Some games do not allow talon deals.  In this case no talon deals are permitted.
    /// </summary>
    public bool talonDealEnabled = true;

    /// <summary>
    /// constructor
    /// </summary>
  public Talon() {
        // Talon shows one card by default.
        showCards = 1;
  }

  /// <summary>
  /// a callback during game start to re-initialise the start conditions before the driver deals the game
  /// </summary>
  /// <param name="g">each talon has a parent game</param>
  public override void Init(SolGame g) {
    base.Init(g);
    reshuffleCount = 0;

    // With no redeals allowed the talon is drawn without a placeholder.
    if (maxRedeals == 0) {
        noPlaceholder = true;
        maxRedeals = 0;
    }
  }

  /// <summary>
  /// This test is needed to determine if the game can verify that the talon can deal
  /// </summary>
  /// <returns></returns>
  public virtual bool CanDeal() {
      if (talonDealEnabled == false)
        return false;

      if (dealRule.EvaluateDeal(this) ==  false)
          return false;

      // Cards still in the talon can always be dealt, whatever the redeal count.
      if (attachments.Count > 0 && Count > 0)
        return true;


      // An empty talon can only be refilled while redeals remain; -1 means unlimited.
      return (attachments.Count > 0) && (reshuffleCount < maxRedeals || maxRedeals == -1);
  }

  /// <summary>
  /// When the game is requested to reshuffle or deal cards, this is called.  The current
  /// stack remaining is established and then these cards are returned reversed back to the stack before 
  /// redealing
  /// </summary>
  public virtual void ReshuffleAndDeal() {
    if (Count == 0) { // we are out of cards - the attached cards are turned back into the talon
      // Refill only happens with exactly one attachment; each refill still counts as a redeal
      // either way.
      if (attachments.Count == 1) {
            Stack s = attachments[0];
            while (s.Count > 0) {
          Card c = s.PopCard();
          // Popping from the top reverses the attached pile, so the talon order matches the
          // original deal again.
          c.open = false;
          AddCard(c);
        }
      }

      reshuffleCount++;

      return;
    }

    int delay = 0;

    foreach (var attached in attachments) {
      // Up to dealCount cards go to each attachment in turn, stopping when the talon runs out.
      for (int i = 0; i < dealCount && Count > 0; i++) {
        Card c = PopCard();

        c.open = true;
        c.delayAnimation = delay;

        attached.AddCard(c);

        // Each dealt card starts its animation 10 later than the one before: 0, 10, 20.
        delay += 10;
      }
    }
  }
  };

  /// <summary>
  /// the piles that are built up to win the game
  /// </summary>
  public class Foundation : SolStack {
    public Rank baseRank;
    public Foundation() : base () {
      showCards = 1;
    }
  };

  /// <summary>
  /// In klondike this is where the talon cards go after dealing 
  /// </summary>
  public class Waste : SolStack {
    public Waste() : base () {
      showCards = 3;
      orientation = StackOrientation.Horizontal;
    }
  };

  /// <summary>
  /// a stack that cards can be discarded to
  /// </summary>
  public class Discard : SolStack {
    public Discard() : base () {
      showCards = 1;
    }
  };

  /// <summary>
  /// the main playing piles
  /// </summary>
  public class Tableau : SolStack {
    public Tableau() : base () {

    }
  };

  /// <summary>
  /// A game may require to hold cards when a card is moved (like Pyramid)
  /// </summary>
  public class Reserve : SolStack {
    public Reserve() : base () {
      orientation = StackOrientation.Horizontal;
    }
  };

  /// <summary>
  /// a single card holding place
  /// </summary>
  public class Cell : SolStack {
    public Cell() : base () {
      showCards = 1;
    }
  };

  /// <summary>
  /// a free cell as in Free Cell
  /// </summary>
  public class Freecell : Cell {
    public Freecell() : base () {
    }
  };
};
