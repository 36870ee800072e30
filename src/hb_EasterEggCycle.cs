/*
 * Steps a sprite through a list of decor options, wrapping to the first after the last. cycleDecor
 * returns the new index so it can be stored and later restored through applyCurrentState.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class hb_EasterEggCycle : MonoBehaviour, IHomebaseEECycle
{
    private SpriteRenderer mySpriteRenderer;
    public List<Sprite> decorOptions;
    private int currentSelectedOption;

    private void Awake()
    {
        mySpriteRenderer = GetComponent<SpriteRenderer>();
    }

    public int cycleDecor()
    {
        currentSelectedOption++;
        // With three sprites, index 2 becomes 3, which exceeds 2 and wraps to 0.
        if (currentSelectedOption > (decorOptions.Count - 1))
        {
            currentSelectedOption = 0;
        }

        mySpriteRenderer.sprite = decorOptions[currentSelectedOption];

        return currentSelectedOption;
    }

    public void applyCurrentState(int apply)
    {
        currentSelectedOption = apply;
        mySpriteRenderer.sprite = decorOptions[apply];
    }
}
