/*
 * Scene builds the board inside EngineHost.Build and fills sol and states. Settle waits until the
 * camera's Physics2DRaycaster is enabled again and re-reads cam. Every tap, drag and board load
 * ends in Settle, so each assertion reads a board that accepts input again. Positions are forced
 * through states.LoadBoardStateFromTextLines in readable notation, and TriPeaks writes those lines
 * for the 28 slots. The last two tests use Card, Stack and SolGame directly, without a scene.
 */
using System;
using System.Linq;
using System.Reflection;
using SolitaireEngine;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// TriPeaks and Klondike boards built as their scenes are, played by pointer taps and drags frame by frame.
/// </summary>
public class SolitaireTests : EngineTest
{
    SolitaireComponent sol;
    TriPeaksStateManager states;
    Camera cam;

    public SolitaireTests()
    {
        // The cache is static, so a board kept by one test would otherwise reach the next; the
        // resume test expects it empty.
        SolitaireStateCache.cache.Clear();
        EngineHost.ScreenSize(1024, 768);
    }

    public override void Dispose()
    {
        // The boards leave the pre-navigation bus before the engine's reset takes it away.
        foreach (SolitaireComponent s in Object.FindObjectsOfType<SolitaireComponent>()) Object.DestroyImmediate(s.gameObject);
        base.Dispose();
    }

    /// <summary>The board's objects as the TriPeaks or Klondike scene holds them.</summary>
    void Scene(SolitaireGame type, string file, BonusCards bonus = BonusCards.OFF)
    {
        // The board is a child of the camera, and the hint marker and confirm modal start
        // inactive. states and the cache on the board both point back to this board.
        EngineHost.Build(() =>
        {
            var camera = new GameObject("Main Camera", typeof(Camera), typeof(Physics2DRaycaster)) { tag = "MainCamera" };
            var board = new GameObject("Solitaire");
            board.transform.SetParent(camera.transform);
            var hint = new GameObject("hintPulse", typeof(SpriteRenderer));
            hint.SetActive(false);
            var modal = new GameObject("ConfirmModal", typeof(ConfirmModal));
            modal.SetActive(false);
            sol = board.AddComponent<SolitaireComponent>();
            typeof(SolitaireComponent).GetField("solitaireGame", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sol, type);
            typeof(SolitaireComponent).GetField("bonusType", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sol, bonus);
            sol.gameFile = file;
            sol.ShouldSaveGameState = true;
            sol.background = new GameObject("Background", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            sol.winGamePopup = new GameObject("Win", typeof(CanvasGroup));
            sol.loseGamePopup = new GameObject("Loss", typeof(CanvasGroup));
            sol.confirmModal = modal.GetComponent<ConfirmModal>();
            sol.hintPulse = hint;
            sol.scoreText = new GameObject("Score", typeof(TextMeshProUGUI)).GetComponent<TMP_Text>();
            sol.comboText = new GameObject("Combo", typeof(TextMeshProUGUI)).GetComponent<TMP_Text>();
            states = new GameObject("State", typeof(TriPeaksStateManager)).GetComponent<TriPeaksStateManager>();
            states.solitairegame = sol;
            board.AddComponent<SolitaireStateCache>().stateManager = states;
        });
    }

    void Open(SolitaireGame type, string file, BonusCards bonus = BonusCards.OFF)
    {
        Scene(type, file, bonus);
        Settle();
    }

    void Settle()
    {
        // Three frames pass, then the wait for the camera's raycaster, which fails the test if the
        // limit of 600 passes. cam is re-read each time because a scene reload replaces the
        // camera.
        EngineHost.Frames(3);
        cam = Camera.main;
        Assert.True(EngineHost.RunUntil(() => cam.GetComponent<Physics2DRaycaster>().enabled, 600));
        EngineHost.Frame();
    }

    SolStack S(int i) { return sol.game.stacks[i]; }
    string Top(int i) { return S(i).TopCard().GetNotation(); }

    /// <summary>Where the player sees a card (or an empty stack's place): its centre, or high on it in a fan.</summary>
    Vector3 At(int stack, bool high = false)
    {
        SolStack s = S(stack);
        var go = (GameObject)(s.Count > 0 ? s.TopCard().gameObject : s.gameObject);
        return At(go, high);
    }
    Vector3 At(GameObject go, bool high)
    {
        Bounds b = go.GetComponent<SpriteRenderer>().bounds;
        // high aims 0.1 world units below the sprite's top edge: for a card 2 units tall,
        // extents.y is 1 and the offset 0.9. In a fan that strip of a lower card is the part the
        // player sees.
        return cam.WorldToScreenPoint(b.center + (high ? new Vector3(0f, b.extents.y - 0.1f, 0f) : Vector3.zero));
    }

    void Tap(int stack) { Tap(At(stack)); }
    void Tap(Vector3 p)
    {
        EngineHost.Click(p.x, p.y);
        Settle();
    }

    void Drag(int stack, int index, int to)
    {
        // The press is on the high point of the card at index, so a drag from a lower card takes
        // the cards above it along, as Kc with Qh below. The target is the top card or empty place
        // of the destination.
        Vector3 from = At((GameObject)S(stack)[index].gameObject, true), target = At(to);
        EngineHost.MouseAt(from.x, from.y);
        EngineHost.MouseButton(0, true);
        EngineHost.Frame();
        // Five moves at 20%, 40% … 100% of the way, one frame each, so the pointer is on the
        // target before the release.
        for (int i = 1; i <= 5; i++)
        {
            Vector3 p = Vector3.Lerp(from, target, i / 5f);
            EngineHost.MouseAt(p.x, p.y);
            EngineHost.Frame();
        }
        EngineHost.MouseButton(0, false);
        EngineHost.Frame();
        Settle();
    }

    void Board(params string[] lines)
    {
        states.LoadBoardStateFromTextLines(lines);
        Settle();
    }

    /// <summary>
    /// Writes a Talon line, one Tableau line for each of the 28 slots in order, then a Discard
    /// line. A peak given as "19=2c" fills slot 19, and each slot not named is EMPTY. The tests
    /// address slot n as stack n, with the talon at 0 and the discard at 29, so ("?5s,?9h", "Ac",
    /// "19=2c") gives 18 EMPTY lines, then "Tableau: 2c", then 9 more.
    /// </summary>
    static string[] TriPeaks(string talon, string pile, params string[] peaks)
    {
        var lines = new[] { "###Notation readable", "Talon: " + talon }.ToList();
        for (int i = 1; i <= 28; i++)
        {
            string card = peaks.FirstOrDefault(p => p.StartsWith(i + "=")) ?? i + "=EMPTY";
            lines.Add("Tableau: " + card.Split('=')[1]);
        }
        lines.Add("Discard: " + pile);
        return lines.ToArray();
    }

    static string Run(char suit, int from, int to)
    {
        // Index 0 of the rank string is filler, so rank r maps straight to its letter: Run('c', 1,
        // 3) gives "Ac,2c,3c", and Run('h', 1, 10) ends at Th.
        return string.Join(",", Enumerable.Range(from, to - from + 1).Select(r => "?A23456789TJQK"[r] + "" + suit));
    }

    /// <summary>Hint, Undo and Hint again: the marker stands on a card of the rebuilt board.</summary>
    void HintUndoHint()
    {
        sol.Hint();
        sol.Undo();
        // Settle runs before the second Hint so that Hint reads the board rebuilt by Undo;
        // FindObjectsOfType with true also finds the inactive marker.
        Settle();
        sol.Hint();
        var marker = Object.FindObjectsOfType<SpriteRenderer>(true).Last(r => r.name.StartsWith("hintPulse")).gameObject;
        Assert.True(marker.activeSelf);
        Assert.NotNull(marker.transform.parent.GetComponent<CardComponent>());
    }

    [Fact]
    public void TriPeaksIsPlayedByTapsToAWin()
    {
        Open(SolitaireGame.TRIPEAKS, "tripeaks");
        Assert.Equal(23, S(0).Count);
        Assert.All(Enumerable.Range(19, 10), i => Assert.True(S(i).TopCard().open));
        Assert.False(S(1).TopCard().open);

        Board(TriPeaks("?5s,?9h", "Ac", "19=2c", "20=3d", "28=8s"));
        Func<Card, string> sprite = c => ((GameObject)c.gameObject).GetComponent<SpriteRenderer>().sprite.name;
        Assert.Equal(new[] { "cardFace_15", "cardFace_52" }, new[] { sprite(S(20).TopCard()), sprite(S(0).TopCard()) });
        // 2c goes on the Ac discard and 3d on the 2c, giving score 3 and combo 2; the 8s at slot
        // 28 is then refused, since it is not next to 3d.
        Tap(19);
        Tap(20);
        Assert.Equal("3d", Top(29));
        Assert.Equal(new[] { "3", "2" }, new[] { sol.scoreText.text, sol.comboText.text });

        Tap(28);
        Assert.Equal("3d", Top(29));
        // The refused card is not picked, so one Undo acts.
        sol.Undo();
        Assert.Equal("2c", Top(29));
        sol.Redo();
        Settle();
        // Drawing 9h from the talon leaves one card there and resets the combo to 0; the 8s then
        // plays on 9h and clears the last slot, which wins.
        Tap(0);
        Assert.Equal("9h", Top(29));
        Assert.Equal(1, S(0).Count);
        Assert.Equal("0", sol.comboText.text);

        Tap(28);
        Assert.True(sol.game.IsWon());
        Assert.True(sol.winGamePopup.activeSelf);
        Assert.False(sol.loseGamePopup.activeSelf);
        EngineHost.RunFor(2.5f);
        Assert.Equal(1f, sol.winGamePopup.GetComponent<CanvasGroup>().alpha);
        var stats = sol.GetComponent<StatsComponent>();
        Assert.Equal(new[] { 1, 1 }, new[] { stats.GetGamesPlayed("tripeaks"), stats.GetGamesWon("tripeaks") });
    }

    [Fact]
    public void TriPeaksBonusCardAndALossWithAnEmptyStockAndNoMove()
    {
        Open(SolitaireGame.TRIPEAKS, "tripeaks", BonusCards.ON);
        Assert.Single(sol.game.comboBonusCardLocations);
        Board(TriPeaks("?Kd", "Ac", "19=5c", "20=2h"));
        // The bonus location is moved to slot 20 so the 2h played next is the bonus card.
        sol.game.comboBonusCardLocations[0] = 20;
        Tap(20);
        Assert.Equal(new[] { "5", "5" }, new[] { sol.scoreText.text, sol.comboText.text });
        Assert.False(sol.game.IsLoss());
        // Drawing Kd empties the talon, and the 5c at slot 19 is not next to K, so the game is
        // lost. A further tap on the empty talon leaves the discard at Ac, 2h, Kd.
        Tap(0);
        Assert.Equal("Kd", Top(29));
        Assert.True(sol.game.IsLoss());
        Assert.True(sol.loseGamePopup.activeSelf);
        Assert.False(sol.winGamePopup.activeSelf);
        Tap(0);
        Assert.Equal(3, S(29).Count);
    }

    [Fact]
    public void KlondikeIsPlayedByDragsToAWin()
    {
        Open(SolitaireGame.KLONDIKE, "klondike");
        // Stacks follow the order of the board text: talon 0, waste 1, foundations 2 to 5 and
        // tableau 6 to 12.
        Assert.Equal(24, S(0).Count);
        for (int i = 0; i < 7; i++)
            Assert.Equal(Enumerable.Range(0, i + 1).Select(n => n == i), S(6 + i).cards.Select(c => c.open));

        // Clubs are built to J, diamonds and spades are complete and hearts reach T. Tableau 6
        // holds Jh under Kc and Qh, and the talon holds Kh and Qc.
        Board("###Notation readable", "Talon: ?Kh,?Qc", "Waste: EMPTY", "Foundation: " + Run('c', 1, 11),
            "Foundation: " + Run('d', 1, 13), "Foundation: " + Run('s', 1, 13),
            "Foundation: " + Run('h', 1, 10), "Tableau: ?Jh,Kc,Qh", "Tableau: EMPTY", "Tableau: EMPTY",
            "Tableau: EMPTY", "Tableau: EMPTY", "Tableau: EMPTY", "Tableau: EMPTY");
        // Kc with Qh is refused by the hearts foundation, then goes to the empty tableau 7 and
        // turns Jh up. After HintUndoHint the move is made again, and Jh and Qh take hearts to Q,
        // twelve cards.
        Drag(6, 1, 5);
        Assert.Equal(3, S(6).Count);
        Drag(6, 1, 7);
        Assert.Equal(new[] { "Kc", "Qh" }, S(7).cards.Select(c => c.GetNotation()));
        Assert.True(S(6).TopCard().open);
        HintUndoHint();
        Assert.Equal(3, S(6).Count);
        Drag(6, 1, 7);
        Drag(6, 0, 5);
        Drag(7, 1, 5);
        Assert.Equal(12, S(5).Count);

        // Two draws put Qc, then Kh, on the waste; a third tap on the empty talon turns the waste
        // back into it. The next draw brings Qc, which with Kc completes clubs, and the last
        // brings Kh to finish hearts.
        Tap(0);
        Tap(0);
        Assert.Equal(new[] { "Qc", "Kh" }, S(1).cards.Select(c => c.GetNotation()));
        Tap(0);
        Assert.Equal(new[] { 2, 0 }, new[] { S(0).Count, S(1).Count });
        Tap(0);
        Drag(1, 0, 2);
        Drag(7, 0, 2);
        Assert.False(sol.game.IsWon());
        Tap(0);
        Drag(1, 0, 5);
        Assert.True(sol.game.IsWon());
        Assert.True(sol.winGamePopup.activeSelf);
        Assert.Equal(1, sol.GetComponent<StatsComponent>().GetGamesWon("klondike"));
    }

    [Fact]
    public void KlondikeTapPicksACardAndATapOnAStackMovesIt()
    {
        Open(SolitaireGame.KLONDIKE, "klondike");
        Board("###Notation readable", "Talon: EMPTY", "Waste: EMPTY", "Foundation: EMPTY", "Foundation: EMPTY", "Foundation: EMPTY",
            "Foundation: EMPTY", "Tableau: ?2c,Ah", "Tableau: 3s", "Tableau: 2d", "Tableau: EMPTY", "Tableau: EMPTY", "Tableau: EMPTY", "Tableau: EMPTY");
        // Ah cannot go on 2d, red on red, so the tap on stack 8 selects 2d instead and stack 8
        // keeps its card. The 2d then moves onto 3s, and Ah goes to an empty foundation, which
        // turns 2c up.
        Tap(6);
        Assert.Equal("Ah", CardComponent.SelectedInstance.card.GetNotation());
        Tap(8);
        Assert.Equal("2d", CardComponent.SelectedInstance.card.GetNotation());
        Assert.Single(S(8).cards);
        Tap(7);
        Assert.Equal("2d", Top(7));
        Tap(6);
        Tap(2);
        Assert.Equal("Ah", Top(2));
        Assert.True(S(6).TopCard().open);
    }

    [Fact]
    public void HintUndoRedoRestartAndKeys()
    {
        Open(SolitaireGame.TRIPEAKS, "tripeaks");
        string deal = states.SaveBoardStateToText();
        var marker = Object.FindObjectsOfType<SpriteRenderer>(true).Last(r => r.name.StartsWith("hintPulse")).gameObject;
        sol.Hint();
        Assert.True(marker.activeSelf);
        EngineHost.RunFor(3.1f);
        Assert.False(marker.activeSelf);

        EngineHost.PressKey(KeyCode.C);
        Settle();
        Assert.Equal(22, S(0).Count);
        sol.Undo();
        Assert.Equal(23, S(0).Count);
        sol.Redo();
        Assert.Equal(22, S(0).Count);
        HintUndoHint();
        Assert.Equal(23, S(0).Count);
        EngineHost.PressKey(KeyCode.A);
        Assert.Equal(deal, states.SaveBoardStateToText());
        EngineHost.PressKey(KeyCode.B);
        Assert.Equal(22, S(0).Count);
        Assert.Equal(1, sol.GetComponent<StatsComponent>().GetGamesPlayed("tripeaks"));

        sol.Restart();
        Settle();
        Assert.Equal(deal, states.SaveBoardStateToText());
        sol.OnClickNeedConfirm();
        Assert.True(sol.confirmModal.gameObject.activeSelf);
        sol.confirmModal.onConfirm();
        Settle();
        Assert.NotEqual(deal, states.SaveBoardStateToText());
    }

    [Fact]
    public void BoardsAreSavedAndLoadedInBothNotationsAndBadLinesAreRefused()
    {
        Open(SolitaireGame.TRIPEAKS, "tripeaks");
        Tap(0);
        string hashed = states.SaveBoardStateToText(), readable = states.SaveBoardStateToText(true);
        Assert.StartsWith("Talon: ", hashed);
        Assert.StartsWith("###Notation readable", readable);
        Assert.Contains("Discard: ", readable);

        string path = System.IO.Path.Combine(dataPath, "board.txt");
        // The file is written in readable notation and read back, then the hashed text is loaded
        // and written readable, so both notations must carry the same board.
        states.SaveBoardStateToFile(path, true);
        sol.NewGame();
        Settle();
        states.LoadBoardStateFromFile(path);
        Assert.Equal(hashed, states.SaveBoardStateToText());
        sol.NewGame();
        Settle();
        states.LoadBoardStateFromText(hashed);
        Assert.Equal(readable, states.SaveBoardStateToText(true));

        // A line without the colon is refused for its entry count, the first line must be Talon,
        // and "?10s" is four characters, while readable ranks are single letters.
        Assert.Contains("Expected 2 entries", Assert.Throws<Exception>(() => states.LoadBoardStateFromText("Talon 1,2")).Message);
        Assert.Contains("Expected Talon, but got Tableau", Assert.Throws<Exception>(() => states.LoadBoardStateFromText("Tableau: EMPTY")).Message);
        Assert.Contains("got 4 chars", Assert.Throws<Exception>(() => states.LoadBoardStateFromText("###Notation readable\nTalon: ?10s")).Message);
    }

    [Fact]
    public void TheBoardResumesAfterLeavingAndAfterACardSetReload()
    {
        Dropdown cardsets = null;
        SolitaireBackgroundSelector backgrounds = null;
        // The builder is registered under the scene name, so each LoadScene of TriPeaks builds a
        // fresh board. One dropdown drives both the card-set and background selectors.
        EngineHost.Scenes["TriPeaks"] = () =>
        {
            Scene(SolitaireGame.TRIPEAKS, "tripeaks");
            cardsets = new GameObject("Cardsets", typeof(Dropdown)).GetComponent<Dropdown>();
            cardsets.AddOptions(new System.Collections.Generic.List<string> { "one", "two", "three" });
            var picker = cardsets.gameObject.AddComponent<SolitaireCardsetSelector>();
            picker.dropDown = cardsets;
            picker.solitairegame = sol;
            backgrounds = new GameObject("Backgrounds").AddComponent<SolitaireBackgroundSelector>();
            backgrounds.background = sol.background;
            backgrounds.dropDown = cardsets;
        };
        SceneManager.LoadScene("TriPeaks");
        EngineHost.Frame();
        Settle();
        Tap(0);
        string board = states.SaveBoardStateToText();

        // The navigation event before leaving lets the board be kept; after the return the same
        // board is shown and the cache is empty again.
        new GameObject("Nav").AddComponent<SceneNavigation>().CallEventBeforeNavigation("navigateToHomebase");
        SceneManager.LoadScene("Homebase");
        EngineHost.Frame();
        SceneManager.LoadScene("TriPeaks");
        EngineHost.Frame();
        Settle();
        Assert.Equal(board, states.SaveBoardStateToText());
        Assert.Empty(SolitaireStateCache.cache);

        SolGame game = sol.game;
        // Picking the third card set keeps the same SolGame and board, and the shared dropdown
        // also sets the background to bg3.
        cardsets.value = 2;
        EngineHost.Frame();
        Settle();
        Assert.Same(game, sol.game);
        Assert.Equal(board, states.SaveBoardStateToText());
        Assert.Equal("bg3", sol.background.sprite.name);
    }

    [Fact]
    public void TheTutorialIsSteppedToItsEnd()
    {
        Open(SolitaireGame.TRIPEAKS, "tripeaks");
        TripeaksTutorial tutorial = null;
        EngineHost.Build(() =>
        {
            var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
            var ui = new GameObject("TutorialUI", typeof(RectTransform));
            ui.transform.SetParent(canvas.transform);
            ui.SetActive(false);
            tutorial = canvas.AddComponent<TripeaksTutorial>();
            tutorial.canvas = canvas.GetComponent<Canvas>();
            tutorial.solitaire = sol;
            tutorial.stateManager = states;
            tutorial.tutorialUIParent = ui;
            tutorial.tutorialTexts = Enumerable.Range(0, 7).Select(i => new GameObject("Step" + i, typeof(Text)).GetComponent<Text>()).ToArray();
        });
        tutorial.StartTutorial();
        Settle();
        Assert.True(tutorial.tutorialUIParent.activeSelf);

        // Steps 0 to 3 each begin with a talon draw, after which the talon holds 3 cards. The
        // stacks listed for each step are then tapped in order, and after the sixth step the
        // counter stands at 6 with the game won.
        int[][] plays = { new[] { 22 }, new[] { 24, 25 }, new[] { 15, 23, 14 }, new[] { 13, 7, 6 }, new[] { 0 }, new[] { 2 } };
        for (int step = 0; step < plays.Length; step++)
        {
            Assert.Equal(step, tutorial.curTutorialStep);
            Assert.True(tutorial.tutorialTexts[step].enabled);
            if (step < 4) { Tap(0); Assert.Equal(3, S(0).Count); }
            foreach (int stack in plays[step]) Tap(stack);
        }
        Assert.Equal(6, tutorial.curTutorialStep);
        Assert.True(sol.game.IsWon());
    }

    [Fact]
    public void CardNotationAndHashRoundTrip()
    {
        for (int h = 0; h < 52; h++)
        {
            // h covers each suit and rank once: suit h/13+1 and rank h%13+1, so h 14 is suit 2,
            // rank 2, and GetIndex must return 14. open alternates, so the hash must carry it too.
            var card = new Card((Suit)(h / 13 + 1), (Rank)(h % 13 + 1)) { open = h % 2 == 0 };
            Assert.Equal(h, card.GetIndex());
            var back = new Card(card.GetHash());
            Assert.Equal(new object[] { card.suit, card.rank, card.open }, new object[] { back.suit, back.rank, back.open });
            Assert.Equal(card.GetNotation(), new Card(card.GetNotation()).GetNotation());
            Assert.Equal(2, card.GetNotation().Length);
        }
        Assert.Equal("Td Kc As", string.Join(" ", new Stack("10d 13c 1s").cards.Select(c => c.GetNotation())));
        Assert.Equal(new[] { SuitColor.Red, SuitColor.Black, SuitColor.Unknown }, new[] { new Card("Qh").GetColor(), new Card("2s").GetColor(), new Card().GetColor() });
        Assert.Equal(53, new Card().GetIndex());
    }

    [Fact]
    public void KlondikeRulesForBuildStartMoveAndWin()
    {
        SolitaireComponent.solitaireName = SolitaireGame.KLONDIKE;
        SolGame game = SolGame.InstantiateGame("klondike", null);
        Assert.True(game.LoadText(Resources.Load<TextAsset>("Images/TriPeaks/games/klondike").text));
        game.NewGame(7);
        Assert.Equal(new[] { 7, 5 }, new[] { game.width, game.height });
        SolStack tableau = game.stacks[6], foundation = game.stacks[2];
        Func<SolStack, string, bool> canBuild = (to, cards) => game.CanBuild(to, new Stack(cards), game.stacks[7]);

        tableau.Clear();
        // An empty tableau takes a run led by K, and a tableau card takes one rank lower in the
        // other colour. A foundation starts with A and then rises in its suit, and the waste
        // refuses Kd.
        Assert.True(canBuild(tableau, "Kh Qs"));
        Assert.False(canBuild(tableau, "Qh"));
        tableau.AddStack(new Stack("9d"));
        Assert.True(canBuild(tableau, "8c"));
        Assert.False(canBuild(tableau, "8h"));
        Assert.False(canBuild(tableau, "7s"));
        Assert.True(canBuild(foundation, "As"));
        Assert.False(canBuild(foundation, "2s"));
        foundation.AddCard("As");
        Assert.True(canBuild(foundation, "2s"));
        Assert.False(canBuild(foundation, "2c"));
        Assert.False(canBuild(game.stacks[1], "Kd"));

        tableau.Clear();
        tableau.AddStack(new Stack("Kh Qs Jd"));
        // A run moves from index 0 only while its cards are open and alternate colour, and Th on
        // Jd breaks that from index 1. On a foundation holding As and 2s, only the top card, index
        // 1, can move.
        Assert.True(game.CanMove(tableau, 0));
        tableau.cards[0].open = false;
        Assert.False(game.CanMove(tableau, 0));
        Assert.True(game.CanMove(tableau, 1));
        tableau.AddCard("Th");
        Assert.False(game.CanMove(tableau, 1));
        foundation.AddCard("2s");
        Assert.False(game.stacks[1].CanMove(0));
        Assert.True(foundation.CanMove(1));
        Assert.False(foundation.CanMove(0));

        Assert.False(game.CheckWin());
        for (int f = 2; f < 6; f++) { game.stacks[f].Clear(); game.stacks[f].AddSuit((Suit)(f - 1)); }
        Assert.True(game.CheckWin());

        // A variant without a talon deals nothing; an int switch without its value keeps its default.
        Assert.True(game.LoadText("game width:2 height:1\nfoundation 0 0 | build ascend startrank | win cardcount:13\ntableau 1 0\ndeal 1 52 open"));
        game.NewGame(7);
        // In this layout stack 0 is the foundation and stack 1 the tableau, which holds all 52
        // dealt cards.
        Assert.Equal(new[] { 0, 52 }, new[] { game.stacks[0].buildRule.startRank, game.stacks[1].Count });
        Assert.False(game.ReshuffleAndDeal());
    }
}
