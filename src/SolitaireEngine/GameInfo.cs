namespace SolitaireEngine {
  /// <summary>
  /// What a game file says about the game as a whole
  /// <see cref="Interpreter.ExtractGameInfo"/>
  /// </summary>
  public class GameInfo {
    /// <summary>
    /// the variant the game file names, or null
    /// <see cref="SolGame.InstantiateGame"/>
    /// </summary>
    public string type;
    /// <summary>
    /// the layout's columns and rows
    /// </summary>
    public int width, height;
  };
};
