using System.Collections.Generic;
using System.Globalization;

namespace SolitaireEngine {
  /// <summary>
  /// Builds a game from the text of a game file.  One command a line, blank lines and lines
  /// starting with '#' skipped:
  /// <code>
  /// game width:7 height:5 [type:variant]
  /// talon 0 0 | attach 1 | set maxredeals:0 | build none | move none | win cardcount:0 | deal none
  /// deal 6-12 1 open
  /// </code>
  /// A stack line gives the stack's type, x and y, then sections split by '|': "attach" with the ids
  /// of the stacks it is attached to, "set" with the stack's own options, and "build", "move", "win"
  /// and "deal" with the switches of that rule (<see cref="Ruleset"/>).  Stacks take their ids from
  /// their order in the file.  A deal line deals that many cards of a shuffled deck, open or closed,
  /// to each stack from the first id to the last.
  /// </summary>
  public class Interpreter {
    SolGame game;
    /// <summary>
    /// the deal commands: first id, last id, count, open (1) or closed (0)
    /// </summary>
    List<int[]> deals = new List<int[]>();

    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="g"></param>
    public Interpreter(SolGame g) { game = g; }

    /// <summary>
    /// read the game info and the stacks, keeping the deal commands
    /// </summary>
    /// <param name="text"></param>
    /// <returns>false for a line that cannot be read</returns>
    public bool LoadText(string text) {
      game.stacks.Clear();
      deals.Clear();
      ExtractGameInfo(game, text);

      List<string> attached = new List<string>();
      foreach (string raw in text.Split('\n')) {
        string line = raw.Trim();
        if (line.Length == 0 || line.StartsWith("#") || line.StartsWith("game "))
          continue;

        string[] parts = line.Split('|');
        string[] words = Words(parts[0]);
        try {
          if (words[0] == "deal") {
            string[] ids = words[1].Split('-');
            if (words[3] != "open" && words[3] != "closed")
              return false;
            deals.Add(new int[] { int.Parse(ids[0]), int.Parse(ids[ids.Length - 1]), int.Parse(words[2]), words[3] == "open" ? 1 : 0 });
            continue;
          }

          System.Type t = System.Type.GetType("SolitaireEngine." + char.ToUpper(words[0][0]) + words[0].Substring(1));
          if (t == null || !typeof(SolStack).IsAssignableFrom(t))
            return false;

          SolStack s = (SolStack)System.Activator.CreateInstance(t);
          s.id = game.stacks.Count;
          s.x = float.Parse(words[1], CultureInfo.InvariantCulture);
          s.y = float.Parse(words[2], CultureInfo.InvariantCulture);
          string attach = "";

          for (int i = 1; i < parts.Length; i++) {
            string section = parts[i].Trim();
            int space = section.IndexOf(' ');
            string key = space < 0 ? section : section.Substring(0, space);
            string rest = space < 0 ? "" : section.Substring(space);

            if (key == "attach") attach = rest;
            else if (key == "set") Utility.ReflectObject(s, rest);
            else if (key == "build") Utility.ReflectObject(s.buildRule, rest);
            else if (key == "move") Utility.ReflectObject(s.moveRule, rest);
            else if (key == "win") Utility.ReflectObject(s.winRule, rest);
            else if (key == "deal") Utility.ReflectObject(s.dealRule, rest);
            else return false;
          }

          game.stacks.Add(s);
          attached.Add(attach);
        } catch (System.Exception) {
          // too few words, or a number that does not parse
          return false;
        }
      }

      // Attachments may name stacks further down the file, so they are joined once all exist.
      for (int i = 0; i < game.stacks.Count; i++) {
        foreach (string id in Words(attached[i])) {
          int n;
          if (!int.TryParse(id, out n) || n < 0 || n >= game.stacks.Count)
            return false;
          game.stacks[i].attachments.Add(game.stacks[n]);
        }
      }

      return true;
    }

    /// <summary>
    /// empty every stack and deal a shuffled deck as the deal commands say
    /// </summary>
    /// <param name="r">the game's random; null for the shared one</param>
    public void RunInitCommands(Rand r) {
      foreach (var s in game.stacks)
        s.Init(game);

      Stack deck = new Stack();
      deck.AddDeck();
      deck.Shuffle(r);

      foreach (int[] d in deals) {
        for (int id = d[0]; id <= d[1] && id < game.stacks.Count; id++) {
          for (int n = 0; n < d[2] && deck.Count > 0; n++) {
            Card c = deck.PopCard();
            c.open = d[3] == 1;
            game.stacks[id].AddCard(c);
          }
        }
      }
    }

    /// <summary>
    /// read type, width and height from the game line: "game width:7 height:5 [type:variant]"
    /// </summary>
    /// <param name="info"></param>
    /// <param name="text"></param>
    public static void ExtractGameInfo(GameInfo info, string text) {
      foreach (string raw in text.Split('\n')) {
        string[] words = Words(raw);
        if (words.Length == 0 || words[0] != "game")
          continue;

        foreach (string w in words) {
          string[] kv = w.Split(':');
          if (kv.Length != 2)
            continue;
          if (kv[0] == "type") info.type = kv[1];
          else if (kv[0] == "width") int.TryParse(kv[1], out info.width);
          else if (kv[0] == "height") int.TryParse(kv[1], out info.height);
        }
      }
    }

    static string[] Words(string s) {
      return s.Trim().Split(new char[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
    }
  };
};
