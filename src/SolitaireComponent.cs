/*
 * Connects a SolitaireEngine game model to Unity sprites and drives it every physics step. Start
 * loads the card sprites, a background and the game definition, then Recalculate and CreateSprites
 * build one GameObject per stack placeholder and per card, each with a hidden design child and a
 * hidden shadow child. UpdateSprites works out every card's target position, sprite and sorting
 * order, and _animateSprites, called from FixedUpdate, moves the renderers toward those targets or
 * after a dragged or selected card. FixedUpdate also polls for resizes and keys, runs queued
 * autoplay, fires win or loss once per game, and updates the stats text. A static SolGame slot
 * lets one instance hand its game to the next through SaveGameState and LoadGame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using SolitaireEngine;
using UnityEngine.EventSystems;
using System.Linq;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using Stack = SolitaireEngine.Stack;



public class SolitaireComponent : MonoBehaviour {
    /// <summary>
    /// Copied from the serialized solitaireGame in Start. Because it is static, the most recently
    /// started instance decides it for every instance, and it gates the TriPeaks-only score, combo,
    /// loss popup and bonus pulse.
    /// </summary>
    public static SolitaireGame solitaireName = SolitaireGame.NOTASSIGNED;
    public static BonusCards bonusCardsStatus = BonusCards.OFF;

    public string gameFile;
    public string cardFace = "";
    public int cardNumTripeaks;
    public int cardNumKlondike;
    public SpriteRenderer background;
    public bool previewOnly = false;
    public Image previewArea;
    public Text movesText;
    public TMP_Text timeText;  
    public TMP_Text scoreText;  
    public TMP_Text comboText; 



    [SerializeField]
    private SolitaireGame solitaireGame;
    [SerializeField]
    private BonusCards bonusType;
    /// <summary>
    /// -1 means not read yet; CreateSprites then loads the "cardcolor" preference once.
    /// </summary>
    private int currentCardColor = -1;
    public delegate void SolitaireGameAction();
    public event SolitaireGameAction OnGameWin;
    public event SolitaireGameAction OnGameLoss;
    public event SolitaireGameAction OnNewGame;
    public GameObject winGamePopup = null;
    public GameObject loseGamePopup = null;
    public ConfirmModal confirmModal = null;
    /// <summary>
    /// Screen size seen by the last Recalculate; FixedUpdate rebuilds the sprites whenever
    /// Screen.width or Screen.height differs from these.
    /// </summary>
    float screenWidth = 100;
    float screenHeight = 100;
    private bool didIncrementGamePlayed = false;


    /// <summary>
    /// Recomputed by CreateSprites so the whole layout fits both the width and the height of the
    /// view.
    /// </summary>
    float cardScale = 0.5f;
    float previewScale = 0.6f;

    /// <summary>
    /// Remaining autoplay attempts. TriggerAutoPlay sets it to 4, and FixedUpdate spends one only
    /// on steps with no animation running.
    /// </summary>
    int autoPlayFrames = 0;

    float waitTimeWinModal = 1f;

    public Color pulseColor = Color.red;
    public Color pulseColorEnd = Color.white;
    public float pulseTime = .5f;
    public float hintDuration = 3f;

    public Vector3 cameraOffset = new Vector3(0f, 0.35f, 0f);
    public Color cardBackColor = new Color(1f, 1f, 1f, 0f);
    public bool fancyDragging = true;
    public bool messyCards = true;
    public bool shadows = true;

    /// <summary>
    /// One-shot slot shared by all instances: SaveGameState fills it and RestoreGameState hands it
    /// to the next LoadGame and empties it.
    /// </summary>
    private static SolGame gameState = null;

    public SolStack selectedStack = null;
    public Card selectedCard = null;
    public SolGame game = null;

    StatsComponent statsComponent;

    Sprite[] sprites;
    Cardset spriteIndices;
    GameObject hintLine;
    int hintIndex;
    float verticalSize;
    float horizontalSize;
    bool isAnimating;
    bool gameIsDone;
    bool hasKeyDown;
    /// <summary>
    /// One random value per child object, read by _getJitter through a stack id or a card index.
    /// </summary>
    float[] cardSeeds;

    /// <summary>
    /// Sorting bands: resting cards start at 100, while shadows, dragged cards, animating cards and
    /// the hint are lifted into bands above them.
    /// </summary>
    const int cardsSortingOrder = 100;
    const int shadowSortingOrder = 5000;
    const int dragSortingOrder = 6000;
    const int animateSortingOrder = 7000;
    const int hintSortingOrder = 8000;
    float pulseTimer= 0f;
    public GameObject hintPulse;
    GameObject hintInstantiate;
    Coroutine delayCall;

    public bool ShouldSaveGameState = false;

    /// <summary>
    /// Camera orthographic size divided by 5, set in Start. A size of 5 gives 1, and every card
    /// offset and snap distance is multiplied by it.
    /// </summary>
    static float _orthoScale = 1f;

    /// <summary>
    /// Uses a Camera on the parent object if there is one, otherwise Camera.main.
    /// </summary>
    private Camera _getCamera() {
        Transform t = gameObject.transform.parent;
        if (t) {
            Camera c = t.gameObject.GetComponent<Camera>();
            if (c) {
                return c;
            }
        }

        return Camera.main;
    }

    /// <summary>
    /// Does nothing until LoadGame has created a game.
    /// </summary>
    public void SetPointerUpEventsActive(bool enabled) {
        if (game != null) {
            game.enablePointerUpCardSelection = enabled;
        }
    }

    /// <summary>
    /// Setup order matters: the game type check, sprite sheets, the game model, then Recalculate,
    /// which needs both the sprites and the model.
    /// </summary>
    void Start() {
        solitaireName = solitaireGame;
        bonusCardsStatus = bonusType;

        statsComponent = gameObject.GetComponent<StatsComponent>();
        if (statsComponent == null) {
            statsComponent = gameObject.AddComponent<StatsComponent>();
        }
        // The StatsComponent has already been added when this throws for an unassigned game type.
        if (solitaireName == SolitaireGame.NOTASSIGNED) {
           throw new ArgumentException("Game type must be assigned. Game type is currently NOTASSIGNED");
        }
        Physics2D.IgnoreLayerCollision(1, 1);
       
        Camera cam = _getCamera();

        // The camera sits at z -10 facing the cards at z 0, shifted by cameraOffset.
        cam.transform.position = new Vector3(0f, 0f, -10f) + cameraOffset;
        _orthoScale = cam.orthographicSize / 5f;

        if (!previewOnly) {
            gameObject.AddComponent<DragDropCardsComponent>();
        }

        // cnum picks both the card-back sprite (reverses[cnum]) and the background file, which is
        // numbered from 1 (cnum 0 loads "bg1").
        int cnum = 0;
        if (solitaireName == SolitaireGame.TRIPEAKS) {
            cnum = cardNumTripeaks;
        } else {
            cnum = cardNumKlondike;
        }
        

        if(cardFace == "") {
            cardFace = "cardFace";
        }
        sprites = Resources.LoadAll<Sprite>("Images/TriPeaks/cardsets/" + cardFace);

        Sprite[] reverses = Resources.LoadAll<Sprite>("Images/TriPeaks/cardsets/cardReverse");
        Sprite backdrop = Resources.Load<Sprite>(string.Format("Images/TriPeaks/bg{0}", cnum + 1));
        background.sprite = backdrop;

        // Slots 53 and 54 of the loaded sheet are overwritten with the chosen reverse. In
        // Klondike, slot 53 becomes the empty-stack placement sprite instead.
        sprites[53] = reverses[cnum];
        sprites[54] = reverses[cnum];
        if (solitaireName == SolitaireGame.KLONDIKE) {
            sprites[53] = Resources.Load("Images/TriPeaks/cardsets/cardplacement", typeof(Sprite)) as Sprite;
        }

        spriteIndices = new Cardset();
        spriteIndices.LoadIndices(cardFace);

        // Fallback order for the game file: the serialized field, then the "defaultGame"
        // preference, then "klondike".
        string f = gameFile;
        if (f == null || f == "") {
          f = PlayerPrefs.GetString("defaultGame", gameFile);
        }

        if (f == null || f == "") {
            f = "klondike";
        }
        LoadGame(f);
        Recalculate();

        // The cached state is applied after the fresh game is built, then cleared so a later start
        // does not load it again.
        var stateCache = GetComponent<SolitaireStateCache>();
        if (stateCache != null && ShouldSaveGameState) {
            stateCache.LoadGameStateFromCache();

            stateCache.ClearGameStateFromCache(solitaireGame);
        }

        winGamePopup.SetActive(false);
        loseGamePopup.SetActive(false);
        // Creates the hint marker only after the popups are hidden and the sprites exist.
        setUpHint();
    }

    /// <summary>
    /// Paired with OnDisable so OnExitScene is registered only while this component is enabled.
    /// </summary>
    public void OnEnable() {
        EventManager.instance.AddEventListener(SceneNavigation.GENERIC_PRE_NAVIGATION_EVENT_NAME, OnExitScene);
    }

    void OnDisable() {
        EventManager.instance.RemoveEventListener(SceneNavigation.GENERIC_PRE_NAVIGATION_EVENT_NAME, OnExitScene);
    }

    /// <summary>
    /// Runs before a scene change. Finished games are not cached, so leaving a won or lost game
    /// starts fresh next time.
    /// </summary>
    void OnExitScene(object o) {
        if (game.IsWon() || game.IsLoss()) {
            return;
        }

        var stateCache = GetComponent<SolitaireStateCache>();
        if (stateCache != null && ShouldSaveGameState) {
            stateCache.SaveGameStateToCache();
        }
    }

    /// <summary>
    /// A game saved with SaveGameState takes precedence over the file. The resource path drops
    /// ".txt", so "klondike.txt" loads "Images/TriPeaks/games/klondike". If that asset is missing,
    /// the method returns and game keeps whatever it held before.
    /// </summary>
    public void LoadGame(string file) {
        gameFile = file;

        if (RestoreGameState()) {
            return;
        }

        TextAsset asset = Resources.Load<TextAsset>("Images/TriPeaks/games/" + file.Replace(".txt", ""));
        if (asset == null) {
            return;
        }

        var info = new GameInfo();
        Interpreter.ExtractGameInfo(info, asset.text);
        game = SolGame.InstantiateGame(file, info.type);
        game.LoadText(asset.text);
        game.NewGame();
    }

    /// <summary>
    /// Builds one card object. Its CardComponent starts with an empty stack and card, which
    /// UpdateSprites later rebinds. The main sprite is spriteIndex mapped through spriteIndices.
    /// The design and shadow children are added in that order and start disabled, and other methods
    /// find them by that order: GetComponentsInChildren gives [0] the card, [1] the design and [2]
    /// the shadow.
    /// </summary>
    GameObject _createCardGameObject(SolitaireEngine.Card card, string name, int spriteIndex) {
        GameObject go = new GameObject(name);
        CardComponent cc = go.AddComponent<CardComponent>();
        cc.Init(game, new SolStack(), new Card(), 0);
        SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
        sr.sprite = sprites[spriteIndices[spriteIndex]];
        cc.transform.parent = this.gameObject.transform;

        GameObject designObject = new GameObject(name + "_design");
        SpriteRenderer designRenderer = designObject.AddComponent<SpriteRenderer>();
        designRenderer.sprite = sprites[spriteIndices[54]];
        designRenderer.transform.parent = sr.transform;
        designRenderer.enabled = false;

        GameObject shadowObject = new GameObject(name + "_shadow");
        SpriteRenderer shadowRenderer = shadowObject.AddComponent<SpriteRenderer>();
        shadowRenderer.sprite = sprites[spriteIndices[0]];
        shadowRenderer.transform.parent = sr.transform;
        shadowRenderer.enabled = false;
        shadowRenderer.color = new Color(0, 0, 0, 0.5f);

        return go;
    }

    /// <summary>
    /// Rebuilds every card object from the current model. Undo, Redo, Restart, NewGame and
    /// Recalculate call it.
    /// </summary>
    public void CreateSprites() {
        if (currentCardColor == -1) {
            currentCardColor = PlayerPrefs.GetInt("cardcolor", 0);
        }

        // Example: an orthographic size of 5 gives verticalSize 9. On a 1920x1080 screen,
        // horizontalSize is 9 × 1.778 × 0.98 ≈ 15.68. With game.width 7, ratio is 15.68 / 7.5
        // divided by the sprite width, and the smaller of ratio and ratio2 wins.
        verticalSize = (float)(_getCamera().orthographicSize * 2.0) * 0.9f;
        horizontalSize = (verticalSize * screenWidth / screenHeight) * 0.98f;

        float ratio = horizontalSize / (game.width + 0.5f) / sprites[0].bounds.size.x;
        float ratio2 = verticalSize / (game.height + 0.25f) / sprites[0].bounds.size.y;
        cardScale = (ratio < ratio2) ? ratio : ratio2;

        // The hint marker may sit on a card, so it is taken off and hidden rather than destroyed
        // with it.
        if (hintInstantiate != null) {
            hintInstantiate.transform.SetParent(null);
            hintInstantiate.SetActive(false);
        }

        // Removes the old cards, placeholders and hint line; the hint marker was detached just
        // above, so it survives.
        for (int i = 0; i < transform.childCount; ++i) {
            UnityEngine.Object.Destroy(transform.GetChild(i).gameObject);
        }
        // The hint line was one of the destroyed children.
        hintLine = null;

        foreach (var stack in game.stacks) {

            // Each stack gets a dimmed placeholder sprite first, so it is created before the
            // stack's cards.
            GameObject placeholder = _createCardGameObject(new Card(), "placeholder", spriteIndices[53]);
            stack.gameObject = placeholder;
            SpriteRenderer sr = placeholder.GetComponent<SpriteRenderer>();
            sr.color = new Color(0.2f, 0.2f, 0.2f, 0.7f);
            if (stack.noPlaceholder) {
                sr.enabled = false;
            }

            foreach (var card in stack.cards) {
                var index = card.GetIndex();
                card.gameObject = _createCardGameObject(card, "card_" + index, index);
            }
        }

        // Resets the flags, which lets FixedUpdate report a win or loss again.
        isAnimating = false;
        gameIsDone = false;

        cardSeeds = new float[transform.childCount];
        // The fixed seed of 1 gives the same jitter angles after every rebuild, so cards do not
        // change tilt on undo or resize.
        var rand = new Rand();
        rand.Reinitialise(1);
        for (int i = 0; i < transform.childCount; ++i) {
            cardSeeds[i] = (float)rand.NextDouble();
        }

        UpdateSprites(true);
    }

    static public float orthoScale {
        get {
            return _orthoScale;
        }
    }

    /// <summary>
    /// Centres a layout column in world units. Example: width 7 and horizontalSize 14 put x 0 at -6
    /// and x 6 at 6.
    /// </summary>
    float _layoutXtoScreen(float x) {
        return (x + 0.5f) * (horizontalSize / game.width) - horizontalSize * 0.5f;
    }

    /// <summary>
    /// In portrait, two extra rows of height and a 0.25 shift push the layout down, and preview
    /// mode adds the same again. Example: landscape, height 4, verticalSize 9, y 0 gives (2 - 0.6)
    /// × 2.25 = 3.15.
    /// </summary>
    float _layoutYtoScreen(float y) {
        float h = game.height;
        if (screenHeight > screenWidth) {
            h += 2;
            y += 0.25f;
            if (previewOnly) {
                h += 2;
                y += 0.25f;
            }
        }

        return (h * 0.5f - (y + 0.6f)) * (verticalSize / h);
    }

    Vector2 _layoutToScreen(Vector2 v) {
        return new Vector2(_layoutXtoScreen(v.x), _layoutYtoScreen(v.y));
    }

    /// <summary>
    /// Negative indices use seed 0. The result is a tilt between -3 and +3 degrees.
    /// </summary>
    float _getJitter(int idx) {
        if (idx < 0) {
            idx = 0;
        }
        float MAX = 6.0f;
        return (MAX * cardSeeds[idx]) - MAX * 0.5f;
    }

    /// <summary>
    /// Sets each card's target position (card.x, card.y), sprite, scale, sorting order and
    /// visibility. Renderers are moved at once only when forcePositions is true; otherwise
    /// _animateSprites eases them toward the targets.
    /// </summary>
    public void UpdateSprites(bool forcePositions = false) {
        if (forcePositions) {
            isAnimating = false;
        }
        foreach (var stack in game.stacks) {
            float scale = 1.0f;
            float sx = _layoutXtoScreen(stack.x);
            float sy = _layoutYtoScreen(stack.y);
            // Lowest y a fanned card may reach before its stack is compressed. Example: height 4
            // and verticalSize 9 give (2 - 3.5) × 2.25 = -3.375.
            float bottomEdge = (game.height * 0.5f - ((game.height - 1.0f) + 0.5f)) * (verticalSize / game.height);

            // In preview mode the layout is scaled into the previewArea rectangle: by its width
            // ratio, or by half its height ratio when that is larger. It is then shifted toward
            // the centre of that rectangle.
            if (previewOnly && previewArea) {
                Image comp = previewArea.GetComponentInChildren<Image>();
                comp.enabled = false;

                Vector3[] v = { Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero };
                comp.rectTransform.GetWorldCorners(v);
                float w = v[2].x - v[0].x;
                float h = v[2].y - v[0].y;
                float s0 = w / screenWidth;
                float s1 = h / screenHeight;
                previewScale = s0;
                if (previewScale < s1) {
                    previewScale = s1;
                    previewScale *= 0.5f;
                }
                scale = previewScale;
                sx *= scale;
                sy *= scale;

                sx += (v[0].x + w / 2) / screenWidth * horizontalSize - horizontalSize / 2;
                sy += (v[0].y + h / 2) / screenHeight * verticalSize - verticalSize / 2;
            }

            var go = (GameObject)stack.gameObject;
            // A stack without an object means no sprites have been built yet; this stops the whole
            // pass, not just this stack.
            if (!go) {
                return;
            }
            var card = go.GetComponent<CardComponent>();

            var sr = go.GetComponent<SpriteRenderer>();
            sr.transform.position = new Vector3(sx, sy, 0);
            sr.transform.localScale = new Vector3(cardScale * scale, cardScale * scale, cardScale * scale);
            // Each layout row gets a band of width × 104 orders, so lower rows draw over upper
            // ones. Example: width 7, stack at x 2, y 1 gives 100 + 2 + 728 = 830.
            sr.sortingOrder = cardsSortingOrder + (int)(stack.x + stack.y * game.width * 104);
            if (stack.hidden) {
                sr.enabled = false;
            }

            if (messyCards) {
                sr.transform.rotation = Quaternion.AngleAxis(_getJitter(stack.id), Vector3.forward);
            } 

            // The placeholder's CardComponent holds the stack and the stack's screen origin.
            card.Init(game, stack, new Card(), 0);
            card.card.x = sx;
            card.card.y = sy;

            // cind and cind2 both count cards in the stack, and both are reset when the stack is
            // compressed. height is the accumulated fan offset in card units.
            int cind = 0;
            float height = 0.0f;
            float compressionRatio = 1.0f;
            bool isTalon = stack.GetType() == typeof(Talon);
            int sortingOrder = sr.sortingOrder + 1;
            for (int cind2 = 0; cind2 < stack.Count; cind2++) {
                Card icard = stack[cind2];
                float dx = 0;
                float dy = 0;
                bool cardVisible = true;

                // Open cards add 1.0 and closed cards 0.65 (times _orthoScale) to height. Example:
                // two open cards above, ratio 1 and _orthoScale 1 give dy = -0.9.
                dy = ((-height * 0.45f) * compressionRatio);

                // A showCards of 0 or -1 means 26. Cards at index Count - showCards or lower
                // collapse onto the origin, and only the top three of them stay visible. Example:
                // 30 cards with showCards 3 put cards 0–27 at the origin, with 25–27 visible, and
                // fan cards 28 and 29.
                int cardsToShow = stack.showCards;
                if (cardsToShow == -1 || cardsToShow == 0) {
                    cardsToShow = 26;
                }
                if (cardsToShow != -1) {
                    if (cind < stack.Count) {
                        if (cind <= stack.Count - cardsToShow) {
                            dy = 0.0f;
                            height = 0.0f;
                            cardVisible = cind > (stack.Count - cardsToShow - 3);
                        }
                    }
                }

                // Horizontal stacks fan to the right by 0.35 per unit of height instead of
                // downward.
                if (stack.orientation == StackOrientation.Horizontal) {
                    dx = (height * 0.35f);
                    dy = 0;
                }

                // When a card would cross bottomEdge, the ratio drops by 0.01 and the counters and
                // height are reset, so the following cards are laid out again tighter. This
                // repeats down to a ratio of 0.5.
                if ((sy + dy) < bottomEdge) {
                    if (compressionRatio > 0.5f) {
                        compressionRatio -= 0.01f;
                        cind2 = 0;
                        height = 0;
                        cind = 0;
                    }
                }

                // In a talon, a card is hidden once the offset before it exceeds one card unit.
                if (isTalon && height > 1.0f) {
                    cardVisible = false;
                }

                if (!icard.open) {
                    height += 0.65f * _orthoScale;
                } else {
                    height += 1.0f * _orthoScale;
                }
                go = (GameObject)icard.gameObject;
                if (!go) {
                    break;
                }
                card = go.GetComponent<CardComponent>();
                sr = card.GetComponent<SpriteRenderer>();
                icard.x = sx + dx;
                icard.y = sy + dy;
                // Without forcePositions only the targets change here; _animateSprites moves the
                // renderer toward them.
                if (forcePositions) {
                    sr.transform.position = new Vector3(icard.x, icard.y);
                }
                sr.transform.localScale = new Vector3(cardScale * scale, cardScale * scale, cardScale * scale);
                // Steps of 2 leave the odd order for the card's design child.
                sr.sortingOrder = sortingOrder;
                sortingOrder += 2;
                // Closed cards show mapped slot 52, open cards their own index.
                int index = spriteIndices[icard.open ? icard.GetIndex() : 52];
                sr.sprite = sprites[index];
                sr.enabled = cardVisible;

                if (messyCards) {
                    sr.transform.rotation = Quaternion.AngleAxis(_getJitter(icard.GetIndex()), Vector3.forward);
                } else {
                    sr.transform.rotation = Quaternion.identity;
                }

                // The back design shows only on visible closed cards. It is tinted cardBackColor
                // unless that colour's alpha is 0, the default, which gives grey.
                SpriteRenderer designRenderer = card.GetComponentsInChildren<SpriteRenderer>()[1];
                designRenderer.sortingOrder = sr.sortingOrder + 1;
                designRenderer.enabled = (cardVisible && !icard.open);
                if (cardBackColor.a != 0) {
                    designRenderer.color = cardBackColor;
                } else {
                    designRenderer.color = Color.grey;
                }

                SpriteRenderer shadowRenderer = card.GetComponentsInChildren<SpriteRenderer>()[2];
                shadowRenderer.enabled = false;

                // Rebinds the card object to its real stack, card and position, replacing the
                // empty values from creation.
                card.Init(game, stack, icard, cind2);
                ++cind;
            }
        }
    }

    /// <summary>
    /// Storing the current screen size stops FixedUpdate from triggering another rebuild until the
    /// size changes again.
    /// </summary>
    public void Recalculate() {
        screenWidth = Screen.width;
        screenHeight = Screen.height;

        CreateSprites();
    }

    /// <summary>
    /// Consumes the static slot, so a saved game is restored by at most one LoadGame.
    /// </summary>
    public bool RestoreGameState() {
        if (gameState == null) {
            return false;
        }
        game = gameState;
        gameState = null;
        return true;
    }

    /// <summary>
    /// The hint line is removed first so it is not left on screen with the saved game.
    /// </summary>
    public void SaveGameState() {
        _removeHint();
        gameState = game;
    }

    /// <summary>
    /// Per step: resize check, keys, one autoplay attempt, animation, end-of-game check, played
    /// count, stats text, bonus pulses.
    /// </summary>
    void FixedUpdate() {
        if (screenWidth != Screen.width || screenHeight != Screen.height) {
            Recalculate();
        }

        _getKeyInput();

        // Autoplay waits while cards are moving, and the sound plays only when a move was actually
        // made.
        if (autoPlayFrames > 0 && !isAnimating) {
            autoPlayFrames--;
            if (game.CanAutoPlay() && game.AutoPlay()) {
                SoundEffectsComponent.PlayEffect(SoundEffect.MoveCard);
            }
        }
        _animateSprites();

        // gameIsDone makes OnWin or OnLoss fire once per game; CreateSprites clears it.
        if (game.IsWon() && gameIsDone == false) {
            gameIsDone = true;
            OnWin();
        } else if (game.IsLoss() && gameIsDone == false) {
            gameIsDone = true;
            OnLoss();
        }


        // A game counts as played once, after the first move is in history and the cards have
        // settled. NewGame and Restart clear the flag.
        if (!isAnimating && !didIncrementGamePlayed && game.history.Count > 0) {
            didIncrementGamePlayed = true;
            statsComponent.IncrementGamesPlayed(gameFile);
        }

        _updateGameStats();

        // Every pulseTime + 0.1 seconds of fixed time, each bonus stack that has cards starts one
        // pulse on its top card. NewGame sets pulseTimer to 10000 so the first pulse starts at
        // once.
        if (game.comboBonusCardLocations.Count > 0 && solitaireName == SolitaireGame.TRIPEAKS && bonusCardsStatus == BonusCards.ON) {
            pulseTimer += Time.fixedDeltaTime;
            if (pulseTimer > (pulseTime + 0.1f)) {
                foreach (int stackIndex in game.comboBonusCardLocations) {
                    var stack2 = game.stacks[stackIndex];
                    if (stack2.Count > 0) {
                        StartCoroutine(pulseColorOfTopCardInStack(stack2, pulseTime, pulseColor, pulseColorEnd, 1));
                    }
                }
                pulseTimer = 0f;
            }
        }
    }

    /// <summary>
    /// In each iteration the colour goes from pulseColorEnd to pulseColor over the first half of
    /// pulseTime and back over the second. Example: pulseTime 0.5 at 0.125 s gives lerpTime 0.25,
    /// halfway to pulseColor. InverseLerp clamps, so the last frame ends on pulseColorEnd.
    /// </summary>
    public IEnumerator pulseColorOfTopCardInStack(SolitaireEngine.SolStack stack, float pulseTime, Color pulseColor, Color pulseColorEnd, int iterations = 1) {
        if (stack.Count > 0) {
            Card card = stack[stack.Count - 1];
            // The card and its back design pulse; the shadow ([2]) keeps its translucent black.
            SpriteRenderer[] rends = ((GameObject)card.gameObject).GetComponentsInChildren<SpriteRenderer>().Take(2).ToArray();

            if (rends.Length < 0) {
                yield break;
            }
            float timer = 0;
            while (iterations-- > 0) {
                while (timer < pulseTime) {
                    timer += Time.deltaTime;

                    float lerpTime = (timer / pulseTime);
                    foreach (SpriteRenderer rend in rends) {
                        if (rend == null) {
                            continue;
                        }
                        if (lerpTime < 0.5f) {
                            rend.color = Color.Lerp(pulseColorEnd, pulseColor, Mathf.InverseLerp(0.0f, 0.5f, lerpTime));
                        } else {
                            rend.color = Color.Lerp(pulseColor, pulseColorEnd, Mathf.InverseLerp(0.5f, 1.0f, lerpTime));
                        }
                    }
                    yield return new WaitForEndOfFrame();
                }
                timer = 0;
            }
        }
    }
    /// <summary>
    /// The marker is drawn in the animation band and stays hidden until a hint is shown.
    /// </summary>
    void setUpHint() {
        // A new game replaces the marker of the last one.
        if (hintInstantiate != null) {
            Destroy(hintInstantiate);
        }
        hintInstantiate = Instantiate<GameObject>(hintPulse);
        hintInstantiate.GetComponent<SpriteRenderer>().sortingOrder = animateSortingOrder;
        hintInstantiate.SetActive(false);
    }
    /// <summary>
    /// Parenting the marker to the hinted card keeps it on that card while the card moves. Stopping
    /// the previous timer gives each hint its full hintDuration before the marker hides.
    /// </summary>
    void playHintAnimation(SolitaireEngine.Move move) {
        Transform objTransform = ((GameObject)move.fromStack[move.cardIndex].gameObject).transform;
        if (delayCall != null) {
            StopCoroutine(delayCall);
        }

        hintInstantiate.SetActive(true);
        hintInstantiate.transform.SetParent(objTransform);
        hintInstantiate.transform.position = objTransform.position;
        hintInstantiate.transform.rotation = Quaternion.identity;
        hintInstantiate.transform.localScale = Vector3.one;

        delayCall = StartCoroutine(ExecuteAfterTime(hintDuration, () => {
            hintInstantiate.SetActive(false);
        }));
    }

    /// <summary>
    /// Waits the given seconds of scaled time, then runs the action once.
    /// </summary>
    IEnumerator ExecuteAfterTime(float time, Action task) {
        yield return new WaitForSeconds(time);
        task();
    }

    /// <summary>
    /// Text updates run every step. The clock stops updating once the game is won or lost, so it
    /// shows the final time.
    /// </summary>
    private void _updateGameStats() {
        if (movesText != null) {
            movesText.text = "" + game.Moves;
        }
        if (timeText != null && !game.IsWon() && !game.IsLoss()) {
            // convert from seconds to MM:SS

            System.TimeSpan t = System.TimeSpan.FromSeconds(game.UpdateTime(Time.time));
            // Only minutes and seconds are shown; hours are left out, so 3725 s (1 h 2 min 5 s)
            // reads "02:05".
            string timerDisplayFormat = "{1:D2}:{2:D2}";
            timeText.text = string.Format(timerDisplayFormat, t.Hours, t.Minutes, t.Seconds, t.Milliseconds);
        }

        if (scoreText != null & solitaireName == SolitaireGame.TRIPEAKS) {
            scoreText.text = "" + game.score;
        }
        if (comboText != null & solitaireName == SolitaireGame.TRIPEAKS) {
            comboText.text = "" + game.combo;
        }
    }

    /// <summary>
    /// Gives autoplay four attempts, one per idle physics step.
    /// </summary>
    public void TriggerAutoPlay() {
        autoPlayFrames = 4;
    }

    /// <summary>
    /// Takes one of four branches per step: model changed, card dragged or selected, moves queued,
    /// or easing cards toward their targets.
    /// </summary>
    void _animateSprites() {
        if (game == null) {
            return;
        }

        // Shadow offset down and to the right, scaled with the camera.
        Vector3 shadowOffset = new Vector3(0.05f * _orthoScale, -0.05f * _orthoScale, 0);

        // With nothing dragged, a model change only recomputes targets; the easing happens in
        // later steps.
        if (DragDropCardsComponent.DraggedInstance == null && game.RequiresGraphicsUpdate()) {
            isAnimating = true;
            UpdateSprites();

        } else if (DragDropCardsComponent.DraggedInstance != null || CardComponent.SelectedInstance != null) {
            _removeHint();
            isAnimating = true;
            bool isSelected = (CardComponent.SelectedInstance != null);

            CardComponent cardcomp;
            if (DragDropCardsComponent.DraggedInstance != null) {
                cardcomp = DragDropCardsComponent.DraggedInstance.GetComponent<CardComponent>();
            } else {
                cardcomp = CardComponent.SelectedInstance.GetComponent<CardComponent>();

                // A selected card eases 25% per step toward a spot 0.2 units up-left of its
                // resting target.
                float offset1 = 0.2f * _orthoScale;

                SpriteRenderer sr = CardComponent.SelectedInstance.GetComponent<SpriteRenderer>();
                Vector3 pos1 = sr.transform.position;
                sr.transform.position = Vector3.Lerp(pos1, new Vector3(cardcomp.card.x - offset1, cardcomp.card.y + offset1, 0), 0.25f);
            }

            float delta = 0.0f;
            Vector3 previousDelta = Vector2.zero;
            SolitaireEngine.Card prevcard = null;
            SolitaireEngine.SolStack stack = cardcomp.stack;
            // Moved cards are lifted above all resting cards by adding dragSortingOrder to their
            // stack's base order.
            int nextSortingOrder = ((GameObject)stack.gameObject).GetComponent<SpriteRenderer>().sortingOrder;
            nextSortingOrder += dragSortingOrder;
            for (int i = 0; i < stack.Count; i++) {
                if (i >= cardcomp.cardIndex) {
                    SolitaireEngine.Card icard = stack[i];
                    Vector3 origin = Vector3.zero;
                    // Each following card trails 0.645 units below the previous card's recorded
                    // earlier position, so the run sways as it follows.
                    if (prevcard != null) {
                        origin = ((GameObject)prevcard.gameObject).GetComponent<CardComponent>().PreviousPosition();
                    }
                    GameObject go = (GameObject)icard.gameObject;
                    SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
                    sr.sortingOrder = nextSortingOrder;
                    nextSortingOrder += 2;
                    delta++;
                    Vector3 curpos = sr.transform.position;

                    if (fancyDragging) {
                        // Staggers the return after release: each card waits 2 more easing steps
                        // than the card before it.
                        icard.delayAnimation = (i - cardcomp.cardIndex) * 2;
                        go.GetComponent<CardComponent>().AddPosition(curpos);
                    }

                    if (origin != Vector3.zero) {
                        curpos.x = origin.x;
                        curpos.y = origin.y + -0.645f * _orthoScale;

                        if (fancyDragging) {
                            sr.transform.position = Vector3.Lerp(sr.transform.position, curpos, 0.5f);
                        } else {
                            sr.transform.position = curpos;
                        }

                        // While dragging, trailing cards tilt toward the direction of movement,
                        // and the grabbed card is turned a little toward the card after it.
                        if (fancyDragging && !isSelected) {
                            Vector3 posprev = curpos;
                            posprev = Vector3.Lerp(previousDelta, curpos, 0.25f);
                            Vector3 dir = (previousDelta - posprev);
                            if (dir != Vector3.zero) {
                                float rot_z = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
                                Quaternion curRot = go.transform.localRotation;
                                go.transform.localRotation = Quaternion.Lerp(curRot, Quaternion.AngleAxis(rot_z - 90, Vector3.forward), 0.15f);

                                if (i == cardcomp.cardIndex + 1) {
                                    GameObject go2 = (GameObject)prevcard.gameObject;
                                    Quaternion curRot2 = go2.transform.localRotation;
                                    go2.transform.localRotation = Quaternion.Lerp(curRot2, go.transform.rotation, 0.15f);
                                }
                            }
                        }
                    }

                    if (i == cardcomp.cardIndex) {
                        previousDelta = go.transform.position;
                    }

                    SpriteRenderer shadowRenderer = go.GetComponentsInChildren<SpriteRenderer>()[2];
                    shadowRenderer.sortingOrder = shadowSortingOrder;
                    shadowRenderer.transform.position = sr.transform.position + shadowOffset;
                    shadowRenderer.enabled = shadows;

                    prevcard = icard;

                    // Stacks that move single cards stop after the grabbed card.
                    if (cardcomp.stack.moveRule.singleCardOnly) {
                        break;
                    }
                }
            }

        } else if (!isAnimating && !previewOnly && game.HasQueuedMoves()) {
            isAnimating = true;

        } else {
            // Pointer raycasts are turned off while cards move, so clicks are ignored
            // mid-animation.
            Physics2DRaycaster r = _getCamera().GetComponent<Physics2DRaycaster>();
            if (r != null) {
                r.enabled = !isAnimating;
            }

            if (!isAnimating) {
                return;
            }
            _removeHint();

            // isAnimating is cleared and set again by any card still travelling, so it ends true
            // only while something moves.
            bool wasAnimating = isAnimating;
            isAnimating = false;

            List<SpriteRenderer> animationActiveList = new List<SpriteRenderer>();
            foreach (var stack in game.stacks) {
                int nextSortingOrder = ((GameObject)stack.gameObject).GetComponent<SpriteRenderer>().sortingOrder + 1;
                for (int cind = 0; cind < stack.Count; cind++) {
                    Card icard = stack[cind];
                    if (icard.gameObject == null) {
                        break;
                    }
                    Transform tr = ((GameObject)icard.gameObject).transform;
                    CardComponent cc = tr.gameObject.GetComponent<CardComponent>();
                    if (cc == null) {
                        continue;
                    }
                    // Cards whose suit is Suit.Open are not moved here.
                    if (cc.card.suit == Suit.Open) {
                        continue;
                    }
                    SpriteRenderer designRenderer = cc.GetComponentsInChildren<SpriteRenderer>()[1];
                    SpriteRenderer shadowRenderer = cc.GetComponentsInChildren<SpriteRenderer>()[2];
                    shadowRenderer.enabled = false;
                    SpriteRenderer sr = cc.GetComponent<SpriteRenderer>();

                    if (sr && sr.enabled) {
                        // Skips a card for its remaining delay steps after a drag.
                        if (cc.card.delayAnimation > 0 && fancyDragging) {
                            cc.card.delayAnimation--;
                            continue;
                        }
                        if (messyCards) {
                            sr.transform.rotation = Quaternion.AngleAxis(_getJitter(cc.card.GetIndex()), Vector3.forward);
                        }
                        Vector3 origin = new Vector3(cc.card.x, cc.card.y, cc.cardIndex / cardsSortingOrder);
                        Vector3 curpos = sr.transform.position;

                        sr.sortingOrder = nextSortingOrder;
                        nextSortingOrder += 2;
                        designRenderer.sortingOrder = sr.sortingOrder + 1;

                        // A moving card draws in the animation band above resting cards until it
                        // arrives.
                        if (origin != sr.transform.position) {
                            sr.sortingOrder = sr.sortingOrder + animateSortingOrder;
                            designRenderer.sortingOrder = sr.sortingOrder + 1;
                            Vector3 delta = origin - curpos;

                            animationActiveList.Add(sr);
                            animationActiveList.Add(designRenderer);
                            // Step size: 30% of the distance when it is over 1 unit, otherwise the
                            // distance capped at 0.4. This is then scaled by 0.5 for stacks under
                            // 5 cards or by 0.95. Example: 3 units in a 10-card stack moves 0.855
                            // per step.
                            float velocity = 0.4f;
                            if (delta.magnitude > 1.0f) {
                                velocity = delta.magnitude * 0.3f;
                            } else {
                                if (velocity > delta.magnitude) {
                                    velocity = delta.magnitude;
                                }
                            }
                            velocity *= (stack.Count < 5) ? 0.5f : 0.95f;
                            Vector3 v = delta.normalized * velocity;
                            float dx = v.x;
                            float dy = v.y;
                            // Within 0.2 units (scaled) the card jumps to its target and no longer
                            // counts as animating.
                            if (delta.magnitude < 0.2f * _orthoScale) {
                                // snap
                                curpos = origin;
                            } else {
                                isAnimating = true;
                                Vector3 prevpos = curpos;
                                curpos.x += dx;
                                curpos.y += dy;
                                curpos.z = origin.z;

                                // The tilt aims at a point 2 units below the previous position, so
                                // a moving card leans only slightly.
                                if (fancyDragging) {
                                    prevpos.y -= 2.0f * _orthoScale;
                                    Vector3 cdir = curpos - prevpos;

                                    if (cdir != Vector3.zero) {
                                        float rot_z = Mathf.Atan2(cdir.y, cdir.x) * Mathf.Rad2Deg;
                                        Quaternion curRot = tr.gameObject.transform.localRotation;
                                        tr.gameObject.transform.localRotation = Quaternion.Lerp(curRot, Quaternion.AngleAxis(rot_z - 90, Vector3.forward), 0.15f);
                                    }
                                }
                            }

                            sr.transform.position = curpos;

                            SpriteRenderer shadow = cc.GetComponentsInChildren<SpriteRenderer>()[2];
                            shadow.sortingOrder = shadowSortingOrder;
                            shadow.transform.position = sr.transform.position + shadowOffset;
                            shadow.enabled = false;
                        }
                    }
                }
            }

            // Once the last card arrives, a forced layout places every renderer exactly on its
            // target.
            if (wasAnimating && !isAnimating) {
                UpdateSprites(true);
            }
        }
    }

    /// <summary>
    /// Deals a new game with the given seed and rebuilds the sprites. It also resets the autoplay
    /// and played counters, hides the popups and replaces the hint marker.
    /// </summary>
    public void NewGame(int seed = 0) {
        didIncrementGamePlayed = false;
        autoPlayFrames = 0;
        game.NewGame(seed);
        CreateSprites();
        UpdateSprites(true);
        winGamePopup.SetActive(false);
        loseGamePopup.SetActive(false);
        OnNewGame?.Invoke();
        pulseTimer = 10000f;
        setUpHint();
    }

    /// <summary>
    /// Confirming starts NewGame(0); cancelling does nothing.
    /// </summary>
    public void OnClickNeedConfirm() {
        if (loseGamePopup || winGamePopup) {
            winGamePopup.SetActive(false);
            loseGamePopup.SetActive(false);
        }
        confirmModal.SetupModal(
            new myConfirmModalFunc(delegate {
                NewGame(0);
            }),
            new myConfirmModalFunc(delegate {
            }));
        confirmModal.showModal();

    }

    /// <summary>
    /// Pending autoplay is cancelled even when the undo is refused. Undo is refused during
    /// animation, queued moves or a finished game. On success all sprites are rebuilt and both
    /// popups hidden.
    /// </summary>
    public void Undo() {
        autoPlayFrames = 0;
        if (isAnimating) {
            return;
        }
        if (game.HasQueuedMoves()) {
            return;
        }
        if (game.IsWon()) {
            return;
        }

        if (game.IsLoss()) {
            return;
        }


        if (game.Undo()) {
            CreateSprites();
            winGamePopup.SetActive(false);
            loseGamePopup.SetActive(false);
        }
    }

    /// <summary>
    /// Same refusals as Undo, but pending autoplay is left running.
    /// </summary>
    public void Redo() {
        if (isAnimating) {
            return;
        }
        if (game.HasQueuedMoves()) {
            return;
        }
        if (game.IsWon()) {
            return;
        }
        if (game.IsLoss()) {
            return;
        }
        if (game.Redo()) {
            CreateSprites();
        }
    }

    /// <summary>
    /// Destroys the hint line if there is one; the hint marker is separate and stays.
    /// </summary>
    void _removeHint() {
        if (hintLine != null) {
            Destroy(hintLine);
            hintLine = null;
        }
    }

    /// <summary>
    /// Does nothing once the game is won or while a card is dragged or selected.
    /// </summary>
    public void Hint() {
        if (game.IsWon()) {
            return;
        }
        if (DragDropCardsComponent.DraggedInstance != null || CardComponent.SelectedInstance != null) {
            return;
        }
        var moves = game.solver.FindMoves();
        if (moves.Count == 0) {
            // With no move the marker points at the stock, if it has a card.
            if (game.stacks[0].Count > 0) {
                playHintAnimation(new Move() { fromStack = game.stacks[0], cardIndex = 0, toStack = game.stacks[0] });
            }
            return;
        }

        _removeHint();

        // The line object is a child of this object, so CreateSprites also destroys it. It is kept
        // in hintLine so _removeHint can remove it.
        GameObject go = new GameObject("line");
        go.transform.SetParent(this.gameObject.transform);
        Resources.Load<Sprite>("Images/TriPeaks/hintArrow");

        // hintIndex cycles through the moves on repeated presses. Example: with 3 moves, presses
        // show moves 0, 1, 2, then 0 again.
        Move move = moves[(hintIndex++) % moves.Count];
        playHintAnimation(move);
        Card picked = move.fromStack.CardAt(move.cardIndex);
        Card target = move.toStack.TopCard();

        Vector3 from = ((GameObject)picked.gameObject).transform.position;
        // An empty target stack has no top-card object, so the stack's placeholder is used.
        GameObject other = (GameObject)target.gameObject;
        if (other == null) {
            other = (GameObject)move.toStack.gameObject;
        }

        Vector3 delta = other.transform.position - from;
        hintLine = go;
    }

    /* @return True if reshuffle and deal was possible, false if not */
    public bool ReshuffleAndDeal() {
        // The sound and the new targets come only when the engine accepted the reshuffle.
        if (!game.ReshuffleAndDeal()) {
            return false;
        }

        SoundEffectsComponent.PlayEffect(SoundEffect.Deal);

        UpdateSprites();

        return true;
    }

    /* @return True if move and build was possible, false if not */
    public bool MoveAndBuild(SolStack from, int cardIndex, SolStack to) {
        // Takes the run from cardIndex upward. Layout is refreshed on refusal too, so a rejected
        // drop eases back into place.
        Stack c = from.CardsAt(cardIndex);
        if (game.CanBuild(to, c, from)) {
            game.MoveAndBuild(from, cardIndex, to);
            UpdateSprites();
            return true;
        }
        UpdateSprites();
        return false;
    }

    /// <summary>
    /// Restarts the current deal and rebuilds the sprites. The played counter is reset so the game
    /// is counted again after its first move.
    /// </summary>
    public void Restart() {
        didIncrementGamePlayed = false;
        game.Restart();
        CreateSprites();
    }

    void _getKeyInput() {
        // A key acts only on a step where no key was held in the previous step, so holding a key
        // does not repeat it. A undoes, B redoes, and C reshuffles directly on the model.
        if (hasKeyDown) {
            if (!Input.anyKey) {
                hasKeyDown = false;
            }
        } else {
            hasKeyDown = Input.anyKey;
            // The keys go through Undo and Redo, which refuse while cards move or the game is over.
            if (Input.GetKeyDown(KeyCode.A)) {
                Undo();
            }
            if (Input.GetKeyDown(KeyCode.B)) {
                Redo();
            }
            if (Input.GetKeyDown(KeyCode.C)) {
                game.ReshuffleAndDeal();
            }
        }
    }

    public void back() {
        LoaderSettings settings = new LoaderSettings();
        // Random.Range with integers excludes the upper bound, so the loader uses images 1 to 4.
        settings.backgroundImage = "Images/Loaders/introgeneral" + UnityEngine.Random.Range(1, 5);
        settings.nextScenes = new string[] {"Homebase"};
        LoaderManager.instance.Load(settings);
    }

    /// <summary>
    /// Shows the win popup with a delayed fade-in, hides the loss popup, plays the sound, records
    /// the win and raises OnGameWin.
    /// </summary>
    public virtual void OnWin() {
        bool hasWon = game.IsWon();
        winGamePopup.SetActive(true);
        StartCoroutine(showEndGameCanvasGroup(winGamePopup.GetComponent<CanvasGroup>()));
        loseGamePopup.SetActive(false);
        SoundEffectsComponent.PlayEffect(SoundEffect.Win);
        statsComponent.IncrementGamesWon(gameFile);
        if (OnGameWin != null) OnGameWin();
    }

    /// <summary>
    /// Only TriPeaks reacts to a loss. In other games gameIsDone is still set, so this runs once
    /// and shows nothing.
    /// </summary>
    public virtual void OnLoss() {
        if (solitaireName == SolitaireGame.TRIPEAKS) {
            bool hasWon = game.IsWon();
            winGamePopup.SetActive(false);
            loseGamePopup.SetActive(true);
            StartCoroutine(showEndGameCanvasGroup(loseGamePopup.GetComponent<CanvasGroup>()));
            SoundEffectsComponent.PlayEffect(SoundEffect.Loss);
            if (OnGameLoss != null) OnGameLoss();
        }
    }

    /// <summary>
    /// The popup is active but fully transparent for waitTimeWinModal seconds, then fades in over
    /// one second through DOTween.
    /// </summary>
    IEnumerator showEndGameCanvasGroup(CanvasGroup cg) {
        cg.alpha = 0;
        yield return new WaitForSeconds(waitTimeWinModal);
        cg.DOFade(1f, 1f);
    }

    public void OnDrawGizmos() {

    }

    /// <summary>
    /// Returns the serialized instance field, not the static solitaireName.
    /// </summary>
    public SolitaireGame GetSolitaireGame() {
        return solitaireGame;
    }

    /// <summary>
    /// Returns the static value, so it reflects the most recently started instance.
    /// </summary>
    public BonusCards GetBonusCards() {
        return bonusCardsStatus;
    }
}
