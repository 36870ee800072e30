namespace SolitaireEngine {
  /// <summary>
  /// the suit of a card; Open marks a card the display leaves alone when animating
  /// </summary>
  public enum Suit { Unknown, Clubs, Diamonds, Spades, Hearts, Open }

  /// <summary>
  /// the rank of a card, Ace = 1 to King = 13
  /// </summary>
  public enum Rank { Unknown, Ace, Two, Three, Four, Five, Six, Seven, Eight, Nine, Ten, Jack, Queen, King }

  /// <summary>
  /// the colour of a suit
  /// </summary>
  public enum SuitColor { Unknown, Red, Black }

  /// <summary>
  /// the direction a stack fans its cards
  /// </summary>
  public enum StackOrientation { Vertical, Horizontal }

  /// <summary>
  /// A single playing card with its face state and its place on screen
  /// </summary>
  public class Card {
    /// <summary>
    /// notation letters, indexed by rank and by suit
    /// </summary>
    const string rankLetters = "?A23456789TJQK";
    const string suitLetters = "?cdsh";

    public Suit suit;
    public Rank rank;
    /// <summary>
    /// face up
    /// </summary>
    public bool open;
    /// <summary>
    /// the screen position, set by the display
    /// </summary>
    public float x, y;
    /// <summary>
    /// the physical object in memory
    /// </summary>
    public object gameObject;
    /// <summary>
    /// frames to wait before the card starts to animate
    /// </summary>
    public int delayAnimation;

    /// <summary>
    /// an unknown card, face down
    /// </summary>
    public Card() {
    }

    /// <summary>
    /// a card face down
    /// </summary>
    public Card(Suit s, Rank r) {
      suit = s;
      rank = r;
    }

    /// <summary>
    /// a card, face up, from its notation: "As", "Td" or with a number for the rank "1s", "11c".
    /// Letters of either case are read; an unreadable part stays Unknown.
    /// </summary>
    /// <param name="nota"></param>
    public Card(string nota) {
      open = true;
      nota = nota.Trim();
      if (nota.Length < 2)
        return;

      suit = (Suit)System.Math.Max(0, suitLetters.IndexOf(char.ToLower(nota[nota.Length - 1])));

      string r = nota.Substring(0, nota.Length - 1).ToUpper();
      int n;
      if (int.TryParse(r, out n))
        rank = (n >= 1 && n <= 13) ? (Rank)n : Rank.Unknown;
      else if (r.Length == 1)
        rank = (Rank)System.Math.Max(0, rankLetters.IndexOf(r[0]));
    }

    /// <summary>
    /// a card from its hash
    /// <see cref="GetHash"/>
    /// </summary>
    /// <param name="hash"></param>
    public Card(int hash) {
      rank = (Rank)(hash & 15);
      suit = (Suit)((hash >> 4) & 7);
      open = (hash & 256) != 0;
    }

    /// <summary>
    /// the rank in the low four bits, the suit in the next three and 256 when face up
    /// </summary>
    /// <returns></returns>
    public int GetHash() { return (int)rank | ((int)suit << 4) | (open ? 256 : 0); }

    /// <summary>
    /// two characters: the rank (A 2-9 T J Q K) then the suit (c d s h); '?' for an unknown part
    /// </summary>
    /// <returns></returns>
    public string GetNotation() {
      char s = (int)suit < suitLetters.Length ? suitLetters[(int)suit] : '?';
      return "" + rankLetters[(int)rank] + s;
    }

    /// <summary>
    /// the card's place in the face sheet: 13 cards a suit, clubs first; 53 (the placeholder)
    /// for a card with no face
    /// </summary>
    /// <returns></returns>
    public int GetIndex() {
      if (suit < Suit.Clubs || suit > Suit.Hearts || rank == Rank.Unknown)
        return 53;
      return ((int)suit - 1) * 13 + (int)rank - 1;
    }

    /// <summary>
    /// red for diamonds and hearts, black for clubs and spades
    /// </summary>
    /// <returns></returns>
    public SuitColor GetColor() {
      if (suit == Suit.Diamonds || suit == Suit.Hearts)
        return SuitColor.Red;
      if (suit == Suit.Clubs || suit == Suit.Spades)
        return SuitColor.Black;
      return SuitColor.Unknown;
    }
  };
};
