/*
 * Runs a scripted TriPeaks tutorial. StartTutorial deals a game, loads a fixed board from a text
 * resource and shows the tutorial UI. Update then moves curTutorialStep forward as particular
 * stack indices empty or as the top card of stack 29 changes, and shows only the matching text.
 * Talon dealing stays locked unless CanDealFromTalon holds, and StopTutorial restores it.
 */
using SolitaireEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TripeaksTutorial : MonoBehaviour
{
    public Canvas canvas;
    public SolitaireComponent solitaire;

    private RectTransform canvasRectTransform;

    public Text[] tutorialTexts;
    /// <summary>
    /// Indexes tutorialTexts, so a step past the last text disables them all.
    /// </summary>
    public int curTutorialStep;

    public GameObject tutorialUIParent;

    public bool tutorialActive;

    /// <summary>
    /// Subscribes only for TriPeaks, and OnDisable applies the same test before unsubscribing.
    /// </summary>
    private void OnEnable()
    {
        if (SolitaireComponent.solitaireName != SolitaireGame.TRIPEAKS)
            return;
        solitaire.OnNewGame += StopTutorial;
    }

    private void OnDisable()
    {
        if (SolitaireComponent.solitaireName != SolitaireGame.TRIPEAKS)
            return;
        solitaire.OnNewGame -= StopTutorial;
    }

    void Start()
    {
        canvasRectTransform = canvas.GetComponent<RectTransform>();
    }

    public void StopTutorial()
    {
        curTutorialStep = 0;
        tutorialUIParent.SetActive(false);
        solitaire.game.FindStack<Talon>().talonDealEnabled = true;
        tutorialActive = false;
    }

    public void StartTutorial()
    {
        // If NewGame raises OnNewGame, the StopTutorial it triggers runs before the flags below
        // are set, so they override it.
        solitaire.NewGame(0);
        if (SolitaireComponent.bonusCardsStatus == BonusCards.ON)
        {
            solitaire.game.comboBonusCardLocations.Clear();
        }

        solitaire.game.FindStack<Talon>().talonDealEnabled = false;

        var tutorialBoardState = Resources.Load<TextAsset>(String.Concat("Images/TriPeaks/", "tutorial")).text;

        // Read the lines of the string.
        String[] textLines = Regex.Split( tutorialBoardState, "\r\n|\r|\n"  );

        stateManager.LoadBoardStateFromTextLines(textLines);
   
        curTutorialStep = 0;
        tutorialUIParent.SetActive(true);
        tutorialActive = true;
    }

    public TriPeaksStateManager stateManager;

    // Update is called once per frame
    void Update()
    {
        if (!tutorialActive || !tutorialUIParent.activeSelf)
            return;

        // Set every frame, so the talon unlocks only while CanDealFromTalon holds and locks again
        // afterwards.
        solitaire.game.FindStack<Talon>().talonDealEnabled = CanDealFromTalon();

        // Each DetectStep method is the exit test for the step before it; for example,
        // DetectStepTwo moves step 0 to 1. The checks run in order within one frame, so a board
        // that meets several can advance several steps at once.
        if (curTutorialStep == 0 && DetectStepTwo())
        {
            curTutorialStep = 1;
        }
        if(curTutorialStep == 1 && DetectStepThree())
        {
            curTutorialStep = 2;
        }
        if(curTutorialStep == 2 && DetectStepFive())
        {
            curTutorialStep = 3;
        }
        if (curTutorialStep == 3 && DetectStepSix())
        {
            curTutorialStep = 4;
        }
        if (curTutorialStep == 4 && DetectStepSeven())
        {
            curTutorialStep = 5;
        }
        if(curTutorialStep == 5 && DetectStepCompleted())
        {
            curTutorialStep = 6;
            tutorialCompleteCheck();
        }

        for (int i = 0; i < tutorialTexts.Length; i++)
        {
            tutorialTexts[i].enabled = (i == curTutorialStep) ? true : false;
        }
    }

    /// <summary>
    /// Checks if the list of stacks are occupied. Returns false if one is not.
    /// </summary>
    private bool checkIfStacksOccupied(List<SolStack> stacks, params int[] indices)
    {
        foreach (var index in indices)
        {
            // Returns true when no indices are given.
            if (stacks[index].Count == 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Checks if the list of stacks are empty. Returns false if one is not.
    /// </summary>
    private bool checkIfStacksEmpty(List<SolStack> stacks, params int[] indices)
    {
        foreach (var index in indices)
        {
            if (stacks[index].Count > 0)
            {
                return false;
            }
        }
        return true;
    }


    private bool DetectStepOne()
    {
        return checkIfStacksOccupied( solitaire.game.stacks ,2, 6, 7, 13, 14, 15, 22, 23, 24, 25 );
    }

    private bool DetectStepTwo()
    {
        // Stack 22 must be empty, and the other nine tracked stacks must still hold cards.
        return checkIfStacksOccupied(solitaire.game.stacks, 2, 6, 7, 13, 14, 15, 23, 24, 25) &&
               checkIfStacksEmpty(solitaire.game.stacks, 22);
    }

    private bool DetectStepThree()
    {
        return checkIfStacksOccupied(solitaire.game.stacks, 2, 6, 7, 13, 14, 15, 23) &&
               checkIfStacksEmpty(solitaire.game.stacks, 22, 24, 25);
    }

    private bool DetectStepFour()
    {
        return checkIfStacksOccupied(solitaire.game.stacks, 2, 6, 7, 13, 14, 23) &&
               checkIfStacksEmpty(solitaire.game.stacks, 22, 24, 25, 15);
    }

    private bool DetectStepFive()
    {
        return checkIfStacksOccupied(solitaire.game.stacks, 2, 6, 7, 13) &&
               checkIfStacksEmpty(solitaire.game.stacks, 22, 24, 25, 15, 14, 23);
    }

    private bool DetectStepSix()
    {
        return checkIfStacksOccupied(solitaire.game.stacks, 2) &&
               checkIfStacksEmpty(solitaire.game.stacks, 22, 24, 25, 15, 14, 23, 6, 7, 13);
    }

    private bool CanDealFromTalon()
    {
        // Uses the same layout as DetectStepSix and adds an Ace on top of stack 29. Thanks to
        // short-circuiting, stack 29 is read at Count - 1 only when the first two checks pass.
        return checkIfStacksOccupied(solitaire.game.stacks, 2) &&
            checkIfStacksEmpty(solitaire.game.stacks, 22, 24, 25, 15, 14, 23, 6, 7, 13)
            && solitaire.game.stacks[29][solitaire.game.stacks[29].Count-1].rank == Rank.Ace;
    }

    private bool DetectStepSeven()
    {
        // Step 4 ends once the top of stack 29 has changed from the Ace to a Two.
        return checkIfStacksOccupied(solitaire.game.stacks, 2) &&
            checkIfStacksEmpty(solitaire.game.stacks, 22, 24, 25, 15, 14, 23, 6, 7, 13)
            && solitaire.game.stacks[29][solitaire.game.stacks[29].Count-1].rank == Rank.Two;
    }

    private bool DetectStepCompleted()
    {
        return checkIfStacksEmpty(solitaire.game.stacks, 2, 6, 7, 13, 14, 15, 22, 23, 24, 25 );
    }

    private void tutorialCompleteCheck()
    {
    }

    /// <summary>
    /// Needs Start to have cached the rect transform. Viewport (0.5, 0.5) maps to (0, 0), and on an
    /// 800 by 600 canvas viewport (1, 1) maps to (400, 300).
    /// </summary>
    public Vector2 TransformWorldPointToCanvasPoint( Vector3 worldPosition )
    {
        var camera = canvas.worldCamera;
        var canvasSize = canvasRectTransform.sizeDelta;

        var viewPortPos = camera.WorldToViewportPoint(worldPosition);

        return new Vector2(
            (viewPortPos.x * canvasSize.x) - (canvasRectTransform.sizeDelta.x * 0.5f),
            (viewPortPos.y * canvasSize.y) - (canvasRectTransform.sizeDelta.y * 0.5f));
    }
}
