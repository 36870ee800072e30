/*
 * Cycles a chair through decor options with the same wrap-around as the single-sprite cycle,
 * setting a chair sprite and a matching arm sprite from two lists that share one index.
 */
using System.Collections.Generic;
using UnityEngine;

public class hb_EasterEggCycle_Chair : MonoBehaviour, IHomebaseEECycle
{
    public SpriteRenderer myChairSpriteRenderer;
    public SpriteRenderer myArmSpriteRenderer;

    public List<Sprite> decorChairOptions;
    public List<Sprite> decorArmOptions;
    private int currentSelectedOption;

    public int cycleDecor()
    {
        currentSelectedOption++;
        // Only the chair list bounds the index, so the arm list needs at least as many entries.
        if (currentSelectedOption > (decorChairOptions.Count - 1))
        {
            currentSelectedOption = 0;
        }

        myChairSpriteRenderer.sprite = decorChairOptions[currentSelectedOption];
        myArmSpriteRenderer.sprite = decorArmOptions[currentSelectedOption];

        return currentSelectedOption;
    }

    public void applyCurrentState(int apply)
    {
        // apply must be a valid index into both lists; it becomes the starting point for the next
        // cycleDecor.
        currentSelectedOption = apply;
        myChairSpriteRenderer.sprite = decorChairOptions[apply];
        myArmSpriteRenderer.sprite = decorArmOptions[apply];
    }
}
