/// <summary>
/// Score counter that shows the state's top score instead.
/// </summary>
public class TopScoreCounter : ScoreCounter {
    protected override int Value => currentGameState.TopScore;
}
