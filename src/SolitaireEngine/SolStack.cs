using System.Collections.Generic;
namespace SolitaireEngine {
/// <summary>
/// In addition to just a stack this class allows solitaire games to describe the rules for each stack
/// in a solitaire game, the foundation, reserve and Tableau are examples of this.  The rules of operation are distinct and this class describes each attribute
/// </summary>
public class SolStack : Stack {
  /// <summary>
  /// each stack can be associated with a game
  /// </summary>
  public SolGame game;
/// <summary>
/// the orientation of the cards need to be displayed - some are horizontal others are vertical.  The tableau is one example of a vertically aligned stack
/// </summary>
  public StackOrientation orientation;

  /// <summary>
  /// Each stack has an identifier that is unique within the game.
  /// </summary>
  public int id;

  /// <summary>
  /// When displaying the cards, the game can determine how many cards are to be shown in the stack.  On the Tableau we see 7 cards for example.
  /// </summary>
  public int showCards;

  /// <summary>
  /// Horizontal display stacks can be displayed with no background image
  /// </summary>
  public bool noPlaceholder;
  /// <summary>
  /// When the stack is empty we can opt to fill it with a card from an attached stack
  /// </summary>
  public bool autofill;
  /// <summary>
  /// Whether a stack is shown or hidden.  Some games have special stacks that are only for temporary holding
  /// </summary>
  public bool hidden;

  /// <summary>
  /// Each stack has a rule that describes the operating criteria
  /// </summary>
  public Ruleset buildRule, moveRule, winRule, dealRule;

  /// <summary>
  /// constructor
  /// </summary>
  public SolStack()
  {
    // Each stack gets its own rule objects so rules set on one stack never affect another.
    buildRule = new Ruleset();
    moveRule = new Ruleset();
    winRule = new Ruleset();
    dealRule = new Ruleset();
    orientation = StackOrientation.Vertical;
    // -1 for showCards means no limit is set by the stack itself.
    showCards = -1;
    noPlaceholder = false;
  }

  /// <summary>
  /// On initialisation it is assumed the stack is cleared of any cards
  /// </summary>
  /// <param name="g">All the stacks are associated with a particular game instance</param>
  public virtual void Init(SolGame g)
  {
    game = g;
    Clear();
  }

  /// <summary>
  /// Test if the index within this stack is able to be moved to another stack
  /// </summary>
  /// <param name="index"></param>
  /// <returns></returns>
  public virtual bool CanMove(int index)
  {
    // An index out of range gives an unknown card, which is treated as closed only if that card is
    // not open.
    if (CardAt(index).open == false) 
      return false;

    int count = -1;
    if (moveRule.singleCardOnly)
      count = 1;

      return moveRule.EvaluateMove(CardsAt(index, count), this);
  }

  /// <summary>
  /// Test if the stack can receive a particular card - based on the stack's receiving rule
  /// </summary>
  /// <param name="stack"></param>
  /// <returns></returns>
  public virtual bool CanBuild(Stack stack)
  {
    // An empty stack tests the start rule against a base card: a blank card normally, or a clubs
    // card of the foundation's base rank.
    if(Count == 0)
      {
        Card base_card = new Card();
        // if foundation and defined startBaseRank
        if (this is Foundation && buildRule.startBaseCard)
            base_card = new Card(Suit.Clubs, ((Foundation)this).baseRank);   
        return buildRule.EvaluateStart(stack, base_card);
      }

    Card c = TopCard();
    if (c.open == false) 
      return false;

    // The open top card is put under the incoming cards so the build rule sees the join as one
    // sequence.
    Stack s = new Stack();
    s.AddCard(c);
    s.AddStack(stack);

    return buildRule.EvaluateBuild(s, this);
  }

  /// <summary>
  /// test if the game has been won
  /// </summary>
  /// <returns></returns>
  public virtual bool CheckWin()
  {
    return winRule.EvaluateWin(this);
  }
};
};
