using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

using Card = SolitaireEngine.Card;

namespace SolitaireEngine {

/// <summary>
/// Base class for all card games.  Specifics of each derived game are implemented in this class
/// It holds the foundation, tableau, etc as well as all the rules.
/// <see cref="Interpreter"/>
/// </summary>
public class SolGame : GameInfo {

  #region Members
  /// <summary>
  /// a seed for testing
  /// </summary>
  int testSeed;
  /// <summary>
  /// a class to find solutions (hints)
  /// </summary>
  public Solver solver;
  /// <summary>
  /// a class to manage saving and undo and redo
  /// </summary>
  public History history;
  /// <summary>
  /// all the stacks in this game
  /// </summary>
  public List<SolStack> stacks;
  /// <summary>
  /// a flag to tell the game that a seed is required (a deterministic game)
  /// </summary>
  public bool seededGame = true;
  /// <summary>
  /// the length of time of this game
  /// </summary>
  public float time;
  /// <summary>
  /// the game score
  /// </summary>
  public int score;
  /// <summary>
  /// any cards added to foundation can give bonus to the score
  /// </summary>
  public int combo;
  /// <summary>
  /// any bonus for clearing the pyramid
  /// </summary>
  public int pyramidClearScore = 15;
  /// <summary>
  /// talon deals can give bonus points
  /// </summary>
  public int talonDealScore;
  /// <summary>
  /// specify which stacks are part of the pyramid - clearing these gives a bonus
  /// </summary>
  public List<int> pyramidClearStacks = new List<int>() {1, 2, 3};
  /// <summary>
  /// specify which stacks have the random bonus on the the tripeaks
  /// </summary>
  public List<int> comboBonusCardLocations = new List<int>();
  /// <summary>
  /// the bonus
  /// </summary>
  public int comboBonus = 4;
  /// <summary>
  /// some games require a mouse movement to complete
  /// </summary>
  public bool enablePointerUpCardSelection = true;
  /// <summary>
  /// has the player won
  /// </summary>
  bool isWon;
  /// <summary>
  /// has the player lost
  /// </summary>
  bool isLoss;
  /// <summary>
  /// if the solitaire game values have changed, this will be set which will trigger a Graphical update
  /// </summary>
  bool requiresGraphicsUpdate;
  /// <summary>
  /// cards are moved sequentially in queue form
  /// </summary>
  List<Move> queuedMoves;
  /// <summary>
  /// the number of moves made
  /// </summary>
  int moves;
  /// <summary>
  /// used to update the timer only when needed
  /// </summary>
  float lastUpdateTime;
  /// <summary>
  /// set when the player moves to the foundation as a reminder so the driver can start the auto play sequence
  /// </summary>
  bool didMoveToFoundation;
  /// <summary>
  /// A random object specifically for the game
  /// </summary>
  Rand gameRandom; 

  /// <summary>
  /// The seed the last NewGame used, so Restart replays the same deal.
  /// </summary>
  int currentSeed;

  /// <summary>
  /// commands from an external text file are run by the object
  /// </summary>
  Interpreter interpreter;
  #endregion Members

  #region Public
  /// <summary>
  /// constructor
  /// </summary>
  public SolGame() {
    // The interpreter, history and solver all keep this game, so they are built first and the
    // lists after them.
    interpreter = new Interpreter(this);
    history = new History(this);
    solver = new Solver(this);
    gameRandom = new Rand();
    stacks = new List<SolStack>();
    queuedMoves = new List<Move>();
  }

  /// <summary>
  /// create a specific game from a name
  /// </summary>
  /// <param name="game">this is from the file name like spider_10.txt</param>
  /// <param name="gameClass">if the game is *_* then the gameClass is supplied after the underbar to indicate variation</param>
  /// <returns></returns>
  static public SolGame InstantiateGame(string game, string gameClass) {
    // Derived game classes must sit in the same namespace as Card to be found by name.
    string ns = new Card().GetType().Namespace;

    // Appending "_" makes Split return at least one part, so "spider_10" gives "spider" and a name
    // without an underscore comes back whole.
    string gameType = (game + "_").Split('_')[0];

    if (gameClass == null) gameClass = gameType;

    // The variant class is tried first, the base game class second; for "spider_10.txt" with no
    // gameClass both names are SolGame_spider.
    string cname = ns + ".SolGame_" + gameClass.ToLower().Replace(".txt", "");
    string defcname = ns + ".SolGame_" + gameType.ToLower().Replace(".txt", "");

    System.Type t = System.Type.GetType(cname);
    if (t == null)
      t = System.Type.GetType(defcname);

    // When neither class exists a plain SolGame is returned, so an unknown name never fails here.
    if (t != null)
      return (SolGame)System.Activator.CreateInstance(t);
    else
      return new SolGame();
  }

  /// <summary>
  /// using the SolGame interpreter, run the commands within the text file
  /// </summary>
  /// <param name="path"></param>
  /// <returns></returns>
  public bool LoadFile(string path) {
    string txt = "";
    try {
      StreamReader sr = new StreamReader(path);
      while (!sr.EndOfStream) {
        // Every line is trimmed and lower-cased before the interpreter sees it, so commands are
        // matched case-insensitively.
        var theLine = sr.ReadLine().Trim().ToLower();
        txt += theLine + "\n";
      }
      sr.Close();
    } catch (System.IO.IOException) {
      return false;
    };
    return LoadText(txt);
  }

  /// <summary>
  /// using the SolGame interpreter, run the commands within the text file
  /// </summary>
  /// <param name="text"></param>
  /// <returns></returns>
  public bool LoadText(string text) {
    return interpreter.LoadText(text);
  }

  /// <summary>
  /// print the current game stack in notation form
  /// </summary>
  /// <returns>string</returns>
  public string Print() {
    string ret = "";

    int idx = 0;
    foreach (var s in stacks) {
      ret += idx++ + ". " + s + "(" + s.x + "," + s.y + ")" + "\n";
      ret += s.Print();
      ret += "\n";
    }

    return ret;
  }

  /// <summary>
  /// print the rules of each stack in notation form
  /// </summary>
  public void PrintRules() {
    foreach (var s in stacks) {
      Utility.PrintObject(s.buildRule);
      Utility.PrintObject(s.moveRule);
      Utility.PrintObject(s.winRule);
    }
  }

  /// <summary>
  /// find a stack at a specified index
  /// </summary>
  /// <param name="idx">the index of a specified stack</param>
  /// <returns>SolStack - the specified stack</returns>
  public SolStack StackAt(int idx) { return (stacks.Count > idx) ? stacks[idx] : null; }

  /// <summary>
  /// find and cast a stack at a specified index
  /// </summary>
  /// <param name="idx">the index of a specified stack</param>
  /// <typeparam name="T">type  name of this stacks</typeparam>
  /// <returns>T - the specified stack</returns>
  public T StackAt<T>(int idx) {
    // An index at or past the end, or a stack of another type, gives default(T), null for class
    // types. A negative index is not checked.
    if (stacks.Count > idx) {
      object s = stacks[idx];
      if (s is T)
        return (T)s;
    }
    return default(T);
  }

  /// <summary>
  /// find a stack with a specific type
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <returns></returns>
  public T FindStack<T>() {
    // Only the first stack of type T is returned, in list order.
    foreach (var s in stacks)
      if (s is T)
        return (T)(object)s;
    return default(T);
  }

  /// <summary>
  /// find a group of stacks that are the specified type
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <returns></returns>
  public List<T> FindStacks<T>() {
    List<T> ret = new List<T>();

    foreach (var s in stacks)
      if (s is T)
        ret.Add((T)(object)s);

    return ret;
  }

  /// <summary>
  /// During the game, for some solitaire they allow the user to deal more cards to the talon which would give access to more cards.
  /// This method allows the Game to test if the dealing can happen.
  /// </summary>
  /// <returns></returns>
  public virtual bool CanDeal() {
    // A game without a talon has nothing to deal.
    Talon t = FindStack<Talon>();
    return t != null && t.CanDeal();
  }

  /// <summary>
  /// if the game has an internal state change, this is called which lets the graphical display know a redraw is needed.
  /// </summary>
  /// <returns></returns>
  public bool RequiresGraphicsUpdate() {
    // Reading the flag clears it, so each change triggers one redraw only.
    bool ret = requiresGraphicsUpdate;
    requiresGraphicsUpdate = false;

    return ret;
  }

  /// <summary>
  /// Before a card is moved, this is called to save the state of the game for an "Undo"
  /// </summary>
  public void SaveState() {
    // Queued follow-up moves belong to the move already saved, so they do not add undo steps of
    // their own.
    if (queuedMoves.Count > 0)
      return;

    history.Save();
  }

  /// <summary>
  /// Undo to the last game state saved
  /// </summary>
  /// <returns></returns>
  public bool Undo() { 
    // A combo never survives an undo.
    combo = 0;
    return history.Undo(); 
    }

  /// <summary>
  /// Redo to the game item saved after the undo was executed
  /// </summary>
  /// <returns></returns>
  public bool Redo() { return history.Redo(); }

  /// <summary>
  /// After the user drags a stack, this method is called to see if the stack is to be queued for 
  /// another animation.
  /// </summary>
  public bool HasQueuedMoves() {
    // Runs one queued move per call; the caller keeps calling until this returns false.
    if (queuedMoves.Count == 0)
      return false;

    Move m = queuedMoves[0];
    queuedMoves.RemoveAt(0);

    if (m.moveType == Move.MoveType.Move)
      if (MoveAndBuild(m.fromStack, m.cardIndex, m.toStack) == false) {
        queuedMoves.Clear();
        return false;
      }

    if (m.moveType == Move.MoveType.OpenTop)
      m.fromStack.OpenTopCard();

    OnUpdate();

    // Scoring: with combo 2 and no bonus card, the move scores 3 and combo becomes 3. Leaving a
    // bonus card location adds comboBonus (4) to combo first, so the same move scores 7.
    if (comboBonusCardLocations.Contains(m.fromStack.id) && SolitaireComponent.bonusCardsStatus == BonusCards.ON) {
      combo += comboBonus;
    }

    score += 1 + combo;
    combo += 1;

    // Pyramid bonus is added each time a card leaves one of these stack ids, not once per cleared
    // pyramid.
    if (pyramidClearStacks.Contains(m.fromStack.id))
      score += pyramidClearScore;

    CheckWin();
    checkGameOver();

    requiresGraphicsUpdate = true;
    return true;
  }

  /// <summary>
  /// returns true when the player drags a card on to the foundation
  /// </summary>
  /// <returns></returns>
  public bool CanAutoPlay() {
    // Reading the flag clears it, so auto play starts once per foundation move.
    bool ret = didMoveToFoundation;
    didMoveToFoundation = false;

    return ret;
  }

  /// <summary>
  /// After the user does something with the game like deal cards, or auto play a stack, this is called to begin the 
  /// auto play sequence.
  /// </summary>
  /// <returns></returns>
  public bool AutoPlay() {
    foreach (var stack in stacks) {
      if (stack is Foundation) continue;
      // TopCard of an empty stack is an unknown card; the check relies on that card not being
      // open.
      if (stack.TopCard().open == false) continue;

      // Stops after the first successful move; the caller repeats for more.
      if (AutoPlayToFoundation(stack))
        return true;
    }
    return false;
  }

  /// <summary>
  /// Create a new game and reset all the game state
  /// </summary>
  /// <param name="seed">The seed is used to randomise the deal</param>
  /// <returns></returns>
  public virtual bool NewGame(int seed = 0) {
    // A non-zero test seed overrides any seed passed in.
    if (testSeed != 0)
      seed = testSeed;

    // Zero means "pick one"; a non-seeded game keeps 0 and gets no game random below.
    if (seed == 0 && seededGame)
      seed = Rand.Instance.Next();

    gameRandom.Reinitialise(seed);
    currentSeed = seed;

    moves = 0;
    time = 0;
    score = 0;
    combo = 0;
    didMoveToFoundation = false;
    queuedMoves.Clear();
    history.Clear();
    isWon = false;
    isLoss = false;

    requiresGraphicsUpdate = true;

    // Reset happens before the init commands run so the deal starts from a clean state.
    interpreter.RunInitCommands(seededGame ? gameRandom : null);

    Talon t = FindStack<Talon>();

    // An empty talon after the deal is hidden rather than drawn.
    if (t != null && t.Count == 0)
      t.hidden = true;

    if (SolitaireComponent.solitaireName == SolitaireGame.TRIPEAKS && SolitaireComponent.bonusCardsStatus == BonusCards.ON) {
      comboBonusCardLocations.Clear();
      // Range with ints excludes the upper bound, so the bonus location is a stack id from 1 to
      // 18.
      comboBonusCardLocations.Add(UnityEngine.Random.Range(1, 19));
    }
    return true;
  }

  /// <summary>
  /// Create a new game
  /// <see cref="SolGame.NewGame"/>
  /// </summary>
  public virtual void Restart() { NewGame(currentSeed); }

  /// <summary>
  /// an overridable function that when overriden can reshuffle the cards in the talon and deal them 
  /// </summary>
  /// <returns></returns>
  public virtual bool ReshuffleAndDeal() {
    // No dealing while queued moves are still running.
    if (queuedMoves.Count > 0)
      return false;
    if (!CanDeal())
      return false;
    // Saved before the talon changes so undo restores the cards before the deal.
    SaveState();

    Talon t = FindStack<Talon>();
    if (t != null) 
      { 
        t.ReshuffleAndDeal();
    score += talonDealScore;
    // A deal breaks any running combo.
    combo = 0;

      }

    OnUpdate();
    requiresGraphicsUpdate = true;
    moves++;
    CheckWin();
    checkGameOver();
    return true;
  }

  /// <summary>
  /// an overridable function to test if this game can move a specific stack
  /// </summary>
  /// <param name="from"></param>
  /// <param name="index"></param>
  /// <returns></returns>
  public virtual bool CanMove(SolStack from, int index) { return from.CanMove(index); }

  /// <summary>
  /// When a player is dragging a card and dropping onto a stack, this function tests if the two stacks respect each other's rules for movement.
  /// For example we cannot allow cards to be moved to the Waste pile in general.  Or in Free Cell we cannot move a King onto another King etc.
  /// </summary>
  /// <param name="to"></param>
  /// <param name="stack"></param>
  /// <param name="from"></param>
  /// <returns></returns>
  public virtual bool CanBuild(SolStack to, Stack stack, SolStack from) {
    // This trims the stack passed in, so the caller's stack is changed as well as tested.
    if (from.moveRule.singleCardOnly) {
      while (stack.Count > 1)
        stack.PopCard();
    }

    return to.CanBuild(stack);
  }

  /// <summary>
  /// determine if the player has run out of moves
  /// </summary>
  public bool checkGameOver()
  {
    bool gameEnd = false;

    // A loss is only ever set for TriPeaks: the deal stack at index 0 must be empty and the solver
    // must find no move.
    if (stacks[0].Count <= 0 // deck has no more cards
        && solver.FindMoves().Count == 0
        && SolitaireComponent.solitaireName == SolitaireGame.TRIPEAKS)
    {
        gameEnd = true;
        isLoss = true;
    }

    return gameEnd;
  }

  /// <summary>
  /// Queue a move if animations are required
  /// </summary>
  /// <param name="from"></param>
  /// <param name="index"></param>
  /// <param name="to"></param>
  /// <returns></returns>
  public Move EnqueueMoveAndBuild(SolStack from, int index, SolStack to) {
    Move m = new Move();
    m.fromStack = from;
    m.cardIndex = index;
    m.toStack = to;
    queuedMoves.Add(m);

    return m;
  }

  /// <summary>
  /// Move a stack from one location to another
  /// </summary>
  /// <param name="from"></param>
  /// <param name="index"></param>
  /// <param name="to"></param>
  /// <returns></returns>
  public virtual bool MoveAndBuild(SolStack from, int index, SolStack to) {
    // Saved before any card leaves, so undo returns the whole move.
    SaveState();

    int count = -1;
    // -1 means all cards from index to the end.
    if (from.moveRule.singleCardOnly)
      count = 1;

    to.AddStack(from.RemoveCardsAt(index, count));
    didMoveToFoundation = to is Foundation;
    moves++;
    // The open-top step is queued, not run now, so it plays after the move animates;
    // HasQueuedMoves then applies it.
    EnqueueMoveAndBuild(from, 0, null).moveType = Move.MoveType.OpenTop;

    return true;
}

/// <summary>
/// Some games have a specific win condition only for specific stacks.  If this referrral is designed then this method
/// will perform additional checks to verify the winner.
/// </summary>
/// <returns></returns>
public virtual bool CheckWin() {
    // Every stack's win rule must pass; one failing stack ends the test.
    foreach (var stack in stacks)
      if (stack.CheckWin() == false)
        return false;
    isWon = true;
    return true;
  }

  /// <summary>
  /// deduce if the game has been won.  There are cases that when all cards are released and the cards animate from place
  /// to place we can potentially detect win before it has occurred (as the animations have not completed)
  /// so we need to peg win to a completion of animations rather than a specific move
  /// </summary>
  /// <returns></returns>
  public virtual bool IsWon() { return isWon; }

  /// <summary>
  /// codify if the game has been lost
  /// </summary>
  /// <returns></returns>
  public virtual bool IsLoss() { return isLoss; }

  /// <summary>
  /// if the game specifies a score this is the call back.  Build an override.
  /// </summary>
  /// <returns></returns>
  public virtual int Score() { return 0; }

  /// <summary>
  /// ate a Free cell game, this allows us to test the rules of the cell stacks if they also are involved in the move
  /// </summary>
  /// <param name="to"></param>
  /// <param name="stack"></param>
  /// <param name="from"></param>
  /// <returns></returns>
  public virtual bool CanBuildWithFreecells(SolStack to, Stack stack, SolStack from) { return false; }

  /// <summary>
  /// In a Free cell game, this allows us to move a card and build using a cell or tableau to reach the target.
  /// </summary>
  /// <param name="from"></param>
  /// <param name="index"></param>
  /// <param name="to"></param>
  /// <returns></returns>
  public virtual bool MoveAndBuildWithFreecells(SolStack from, int index, SolStack to) { return false; }


  /// <summary>
  /// when the auto play feature plays the game, this is the api to test each card against the different stacks
  /// </summary>
  /// <param name="s"></param>
  /// <returns></returns>
  public bool AutoPlayToFoundation(SolStack s) {
    if (IsWon())
      return false;

    if (s.Count == 0)
      return false;

    // Only TriPeaks auto plays here; stack 29 is the target for its top card. Other games always
    // get false.
    if (SolitaireComponent.solitaireName == SolitaireGame.TRIPEAKS) {
        Stack stackOfCards = s.CardsAt(s.Count - 1);
        if (CanBuild(stacks[29], stackOfCards, s)) {  // look at priamide stack
            if (MoveAndBuild(s, s.Count - 1, stacks[29]))
                return true;
        }
    }
    return false;
  }

  /// <summary>
  /// When the player clicks on a card, we may just want to test auto play
  /// </summary>
  /// <param name="s"></param>
  /// <returns></returns>
  public virtual bool OnClickCard(SolStack s) { return AutoPlayToFoundation(s); }

  /// <summary>
  /// this is called after every card movement is completed.  It checks if stacks need auto filling.
  /// this allows games to automatic change behaviour without the user affecting it.  As in klondike spider
  /// when the tableau is completely filled, we need to open the next card - so we have a flag "autofill" for
  /// the auto open function.
  /// </summary>
  public virtual void OnUpdate() {
    foreach (var stack in stacks) {
      // A stack with more than one attachment opens its top card once all those attachments are
      // empty; stack id 0 is excluded.
      if (stack.attachments.Count > 1) {
        bool update = true;

                  if (stack.id == 0)
                      update = false; // we don't want the deal stack to update its attachments

        for (int i = 0; i < stack.attachments.Count; i++)
          if (stack.attachments[i].Count > 0)
            update = false;

        if (update)
          stack.OpenTopCard();
      }

      // An empty autofill stack takes the top card of the first attachment that has cards; the
      // move is queued, not run.
      if (stack.Count == 0 && stack.autofill && stack.attachments.Count > 0) {
        foreach (SolStack s in stack.attachments) {
          if (s.Count > 0) {
            EnqueueMoveAndBuild(s, s.Count - 1, stack);
            break;
          }
        }
      }
    }

    // Some games like Puzzle and Yukon require a fixed base card when a stack
    // is empty and must be filled with the same value as the 
    // first foundation pile
    var soli_found = FindStacks<Foundation>();

    // The first non-empty foundation's bottom rank becomes the base rank of every foundation; with
    // all of them empty it resets to Unknown.
    if (soli_found.Count > 0 && soli_found[0].buildRule.startBaseCard) {
      Rank rank = Rank.Unknown;
      foreach (Foundation found in soli_found) {
        if (found.Count > 0) {
          rank = found[0].rank;
          break;
        }
      }

      foreach (Foundation found in soli_found) {
        found.baseRank = rank;
      }
    }
  }

  /// <summary>
  /// update the current state of the game.
  /// Once the game is over (win or loss), the game state must resume with no further updates to the time
  /// counter
  /// </summary>
  /// <param name="currentTime"></param>
  /// <returns></returns>
  public float UpdateTime(float currentTime) {
    // unpause the score, but set a threashold of 2s before the game is paused again
    if (moves > 0) {
      float delta = currentTime - lastUpdateTime;
      lastUpdateTime = currentTime;

      if (delta > 2)
        delta = 0;

      time += delta;
    }

    return time;
  }

  /// <summary>
  /// API call to show the game state in time
  /// </summary>
  public float Time { get { return time; } }

  /// <summary>
  /// API call to show the game number of moves
  /// </summary>
  public int Moves { get { return moves; } }

#endregion Public

  /// <summary>
  /// Adds up the card count but does not use the result or the marker.
  /// </summary>
  public void VerifyGame(string marker) {
      int count = 0;
      foreach (var stack in stacks)
          count += stack.Count;
  }
};
};
