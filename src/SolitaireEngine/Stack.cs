using System.Collections.Generic;
using RectTransform = UnityEngine.RectTransform;
namespace SolitaireEngine {

/// <summary>
/// A game of solitaire is based on stacks and states of these stacks
/// </summary>
  public class Stack {
    /// <summary>
    /// after the game has completed the calculation of where we drag cards to, these need to be interpreted as
    /// cards with x,y coordinates and values
    /// </summary>
    public List<Card> cards;
    /// <summary>
    /// the physical object in memory
    /// </summary>
    public object gameObject;
    /// <summary>
    /// each stack can be associated with another stack
    /// </summary>
    public List<Stack> attachments;
    /// <summary>
    /// the x position - only used when displaying the actual cards.  Not used inside the game
    /// </summary>
    public float x;
    /// <summary>
    /// the y position - only used when displaying the actual cards.  Not used inside the game
    /// </summary>
    public float y;

    /// <summary>
    /// constructor
    /// </summary>
    public Stack() {
        // Each stack gets its own lists; no list is shared with another stack.
        cards = new List<Card>();
        attachments = new List<Stack>();
    }

    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="cc">A List of CardStack(s)</param>
    public Stack(List<Card> cc) {
        // The list passed in is used as is, not copied.
        cards = cc;
        attachments = new List<Stack>();
    }

    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="stack"></param>
    public Stack(Stack stack) {
          cards = new List<Card>();
        attachments = new List<Stack>();
        AddStack(stack);
    }

    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="nota">use a string representation of what this stack is - helps for testing</param>
    public Stack(string nota) {
        cards = new List<Card>();
        attachments = new List<Stack>();
        AddNotation(nota);
    }

    /// <summary>
    /// test to find out how many cards are in this stack
    /// </summary>
    public int Count { get { return cards.Count; } }
    /// <summary>
    /// count how many open cards are "displayed" within this stack.  Once a stack is displayed we can see a certain
    /// number of cards as we "peek" into them
    /// </summary>
    public int CountOpenCards {
        get {
          int count = 0;
          foreach (Card c in cards)
            if (c.open) 
                count++;
            return count;
        }
    }
    /// <summary>
    /// some games have this settings where a card can automatically open after a move is made
    /// <see cref="SolGame.OnUpdate"/>
    /// </summary>
    public void OpenTopCard() { TopCard().open = true; }

    /// <summary>
    /// add cards from their notation
    /// </summary>
    /// <param name="c"></param>
    public void AddCard(string c) { AddNotation(c); }
    /// <summary>
    /// add cards of a stack from their notation
    /// </summary>
    /// <param name="s"></param>
    public void AddStack(string s) { AddNotation(s); }
    /// <summary>
    /// converting a string of form like "1s 11c 12d" into multiple cards that can the be added to a stack
    /// </summary>
    /// <param name="nota"></param>
    public void AddNotation(string nota) {
        // Cards are separated by single spaces, as in "1s 11c 12d".
        string[] arr = nota.Split(' ');
        foreach (string c in arr)
          AddCard(new Card(c));
    }

    /// <summary>
    ///  represents the smallest unit of behaviour in a solitaire game.  cards can move from one stack to a new stack
    /// </summary>
    /// <param name="c">a card</param>
    /// <returns></returns>
    public Card AddCard(Card c) {
      cards.Add(c);
      return c;
    }

    /// <summary>
    /// Create a card by calling the constructor. 
    /// </summary>
    /// <param name="s">Suit</param>
    /// <param name="r">Rank</param>
    /// <returns></returns>
    public Card AddCard(Suit s, Rank r) {
      Card c = new Card(s, r);
      cards.Add(c);
      return c;
    }

    /// <summary>
    /// Create all the cards of one suit, one for each rank
    /// </summary>
    /// <param name="s"></param>
    public void AddSuit(Suit s) {
      // a simple for loop to iterate and create a card for each rank.
      for (int rank = 0; rank < 13; rank++)
        AddCard(s, (Rank)(rank + 1));
    }

    /// <summary>
    /// create the entire deck of cards. This is required for Solitaire games like Klondike and Spider
    /// </summary>
    public void AddDeck() {
      AddSuit(Suit.Clubs);
      AddSuit(Suit.Diamonds);
      AddSuit(Suit.Spades);
      AddSuit(Suit.Hearts);
    }

    /// <summary>
    /// add all the cards of another stack
    /// </summary>
    /// <param name="s"></param>
    public void AddStack(Stack s) {
      foreach (Card c in s.cards)
        AddCard(c);
    }

    /// <summary>
    /// remove all the cards
    /// </summary>
    public void Clear() { cards.Clear(); }

    /// <summary>
    /// Solitaire games need a randomsiation - ideally a consistent one.
    /// </summary>
    /// <param name="r"></param>
    public void Shuffle(Rand r = null) {
        // Without a game random the shared instance is used, so the deal is not repeatable from
        // the game seed.
        if (r == null)
        r = Rand.Instance;

      int length = cards.Count;
      List<Card> remaining = new List<Card>(cards);
      cards.Clear();
            while (remaining.Count > 0 && length-- > 0) {
          // Each step picks a random remaining card, so the same seed gives the same order.
          int idx = r.Next() % remaining.Count;
          Card c = remaining[idx];
          cards.Add(c);
          remaining.Remove(c);
        }
    }

    /// <summary>
    /// the card at an index, or an unknown card when out of range
    /// </summary>
    /// <param name="idx">index of the stack we want to return cards from</param>
    /// <returns></returns>
    public Card CardAt(int idx) {
      // Out of range gives a new unknown card rather than an exception; callers stop on its
      // Unknown suit.
      if (idx < 0 || idx >= cards.Count)
        return new Card();

      return cards[idx];
    }

    /// <summary>
    /// convenience subscript to CardAt
    /// </summary>
    /// <param name="idx">index of the stack we want to return cards from</param>
    /// <returns></returns>
    public Card this[int idx] { get { return CardAt(idx); } }

    /// <summary>
    /// the cards from an index to the end
    /// </summary>
    /// <param name="idx">the index of the card we want to "get"</param>
    /// <returns></returns>
    public Stack CardsAt(int idx) { return CardsAt(idx, -1); }

    /// <summary>
    /// a number of cards from an index
    /// </summary>
    /// <param name="idx">the index of the card we want to "get"</param>
    /// <param name="count">when the solitaire game refers to cards there are ways to refer to multiple cars.  In this case we need to supply the number of cards we want to grab from</param>
    /// <returns></returns>
    public Stack CardsAt(int idx, int count) {
      // -1 means every card from idx to the end.
      if (count == -1) count = Count;

      List<Card> ret = new List<Card>();
      while (count-- > 0) {
        Card c = CardAt(idx++);
        // Stops at the end of the stack, so asking for more cards than exist returns fewer.
        if (c.suit == Suit.Unknown) break;
        ret.Add(c);
      }

      return new Stack(ret);
    }

    public int FindCard(Card c) {
      for (int i = 0; i < cards.Count; i++) {
        Card s = cards[i];
        // Matches on suit and rank only, so with duplicate cards the first one is found.
        if (s.suit == c.suit && s.rank == c.rank)
          return i;
      }
      return -1;
    }

    public Card RemoveCard(Card c) { return RemoveCardAt(FindCard(c)); }

    public Card RemoveCardAt(int idx) {
      Card c = CardAt(idx);

      // An out-of-range index removes nothing and returns an unknown card.
      if (idx >= 0 && idx < cards.Count)
        cards.RemoveAt(idx);
      return c;
    }

    public Stack RemoveCardsAt(int idx) { return RemoveCardsAt(idx, -1); }

    public Stack RemoveCardsAt(int idx, int count) {
      if (count == -1) count = Count;
      List<Card> ret = new List<Card>();

      while (count-- > 0) {
        // The same index is removed each time because later cards shift down into it.
        Card c = RemoveCardAt(idx);
        if (c.suit == Suit.Unknown) break;
        ret.Add(c);
      }

      return new Stack(ret);
    }

    /// <summary>
    /// Generally used when testing if a card can be built
    /// </summary>
    /// <returns></returns>
    public Card TopCard() { return CardAt(Count - 1); }

    /// <summary>
    /// remove and return the top card
    /// </summary>
    /// <returns></returns>
    public Card PopCard() {
      // On an empty stack idx is -1, so nothing is removed and an unknown card is returned.
      int idx = Count - 1;
      Card c = CardAt(idx);
      RemoveCardAt(idx);
      return c;
    }

    /// <summary>
    /// rearranging cards within a stack
    /// </summary>
    /// <param name="idx"></param>
    /// <param name="toStack"></param>
    public void MoveCards(int idx, Stack toStack) {
      toStack.AddStack(RemoveCardsAt(idx, Count));
    }

    /// <summary>
    /// Count the number of closed cards
    /// </summary>
    /// <returns></returns>
    public int CountCloseCards() {
      int ret = 0;
      foreach (Card c in cards)
        if (!c.open)
          ret++;
      return ret;
    }
    /// <summary>
    /// Rule checking for Rank order
    /// </summary>
    /// <returns></returns>
    public bool IsAscendingRank() {
      Rank lastRank = Rank.Unknown;

      foreach (Card c in cards) {
        // Each rank must be exactly one more than the previous; an empty or single-card stack
        // passes.
        if (lastRank != Rank.Unknown)
          if ((((int)lastRank) + 1) != ((int)c.rank))
            return false;

        lastRank = c.rank;
      }

      return true;
    }

    /// <summary>
    /// Rule checking for Rank order
    /// </summary>
    /// <returns></returns>
    public bool IsDescendingRank() {
      Rank lastRank = Rank.Unknown;

      foreach (Card c in cards) {
        if (lastRank != Rank.Unknown)
          if ((((int)lastRank) - 1) != ((int)c.rank))
            return false;

        lastRank = c.rank;
      }

      return true;
    }

    public bool IsAscendingOrDescendingRank() {
      Rank lastRank = Rank.Unknown;

      foreach (Card c in cards) {
        if (lastRank != Rank.Unknown)
          if ((((int)lastRank) - 1) != ((int)c.rank) && (((int)lastRank) + 1) != ((int)c.rank))
            return false;

        lastRank = c.rank;
      }

      return true;
    }

  /// <summary>
  /// Test for the Card suit
  /// </summary>
  /// <returns></returns>
    public bool IsSameSuit() {
      Suit lastSuit = Suit.Unknown;

      foreach (Card c in cards) {
        if (lastSuit != Suit.Unknown)
          if (lastSuit != c.suit)
            return false;

        lastSuit = c.suit;
      }

      return true;
    }

    public bool IsSameRank() {
      Rank lastRank = Rank.Unknown;

      foreach (Card c in cards) {
        if (lastRank != Rank.Unknown)
          if (lastRank != c.rank)
            return false;

        lastRank = c.rank;
      }

      return true;
    }

  /// <summary>
  /// Test for the colour one of red or black
  /// </summary>
  /// <returns></returns>
    public bool IsSameColor() {
      SuitColor lastColor = SuitColor.Unknown;

      foreach (Card c in cards) {
        if (lastColor != SuitColor.Unknown)
          if (lastColor != c.GetColor())
            return false;

        lastColor = c.GetColor();
      }

      return true;
    }

    public bool IsAlternatingColors() {
      SuitColor lastColor = SuitColor.Unknown;

      foreach (Card c in cards) {
        if (lastColor != SuitColor.Unknown)
          if (lastColor == c.GetColor())
            return false;

        lastColor = c.GetColor();
      }

      return true;
    }

    public string Print() {
      string ret = "";
      foreach (Card c in cards) {
        if (ret.Length > 0)
          ret += " ";

        // Closed cards print as "??" so hidden ranks are not shown.
        if (c.open == false)
          ret += "??";
        else
          ret += c.GetNotation();
      }

      return ret;
    }
  };
};
