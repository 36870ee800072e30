/*
 * Steps through text pages by fading each new page and its matching fade object in while fading
 * earlier pages out, then plays an ending once the pages run out. NextPage advances one step and
 * blocks further steps until the current fade finishes. Stepping one past the last page fades the
 * canvas out, fades in three candles one after another, and then fades in the replay buttons.
 * ResetClickThrough returns everything to the first page, and Start scales the canvas, background
 * and arrangement down on screens narrower than 16:9.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class ClickThroughManager : MonoBehaviour
{

    public List<CanvasGroup> TextPages;
    public List<CanvasGroup> FadeObjects;

    public float fadeTime = 0.6f;

    public GameObject NextPageButton;
    public CanvasGroup ClickThroughCanvas;
    public GameObject Background;
    public GameObject Arrangement;
    public List<SpriteRenderer> CandleSpriteRenderers;
    public CanvasGroup ReplayButtonsCanvasGroup;
    public CanvasGroup ReplayButtonsCanvasGroupMobile;

    /// <summary>
    /// Page indices that fade in without hiding earlier pages.
    /// </summary>
    public List<int> DontErasePreviousSteps;
    /// <summary>
    /// Page indices that hide the two preceding pages; each must be at least 2.
    /// </summary>
    public List<int> ErasePreviousTwoSteps;

    private int currentPage;
    private int maxPage;

    private bool AbleToAdvance = true;

    void Start()
    {
        // maxPage is the page count, one past the last index: with 4 pages, clicks show pages 1, 2
        // and 3, and the fourth click starts the ending.
        maxPage = Mathf.Min(new int[] {
            TextPages.Count,
        });

        scaleObjects(ClickThroughCanvas.gameObject, 1f);
        scaleObjects(this.Background, 100f);
        scaleObjects(this.Arrangement, 1f);
    }

    void GoToPage(int page)
    {
        if (DontErasePreviousSteps.Contains(page))
        {
            Sequence fadeSequence = DOTween.Sequence();
            fadeSequence.SetAutoKill(true).SetEase(Ease.Linear);

            // Joining onto an empty sequence starts every fade at time zero, and the appended
            // callback runs only after they finish, which unblocks NextPage.
            fadeSequence.Join(TextPages[page].DOFade(1, fadeTime)).Join(FadeObjects[page].DOFade(1, fadeTime)).AppendCallback(reactivateButtons);
        }
        else if (ErasePreviousTwoSteps.Contains(page))
        {
            Sequence fadeSequence = DOTween.Sequence();
            fadeSequence.SetAutoKill(true).SetEase(Ease.Linear);

            fadeSequence.Join(TextPages[page].DOFade(1, fadeTime)).Join(TextPages[page - 1].DOFade(0, fadeTime)).Join(TextPages[page - 2].DOFade(0, fadeTime)).Join(FadeObjects[page].DOFade(1, fadeTime)).AppendCallback(reactivateButtons);
        }
        else
        {
            Sequence fadeSequence = DOTween.Sequence();
            fadeSequence.SetAutoKill(true).SetEase(Ease.Linear);

            fadeSequence.Join(TextPages[page].DOFade(1, fadeTime)).Join(TextPages[page - 1].DOFade(0, fadeTime)).Join(FadeObjects[page].DOFade(1, fadeTime)).AppendCallback(reactivateButtons);
        }

    }

    void reactivateButtons()
    {
        AbleToAdvance = true;
    }

    public void NextPage()
    {
        if (currentPage + 1 <= maxPage)
        {
            if (AbleToAdvance)
            {
                currentPage++;

                // Stays false once the ending starts, so clicks are ignored until
                // ResetClickThrough.
                AbleToAdvance = false;
                if (currentPage == maxPage)
                {
                    this.KickOffEnding();
                }
                else
                {
                    GoToPage(currentPage);
                }
            }

        }
    }

    private void KickOffEnding()
    {
        Sequence fadeOutSequence = DOTween.Sequence();
        fadeOutSequence.SetAutoKill(true).SetEase(Ease.Linear);
        // Appended steps play in turn and need at least three candle renderers; the two replay
        // groups fade together and become interactable only at the very end.
        fadeOutSequence.Join(ClickThroughCanvas.DOFade(0, fadeTime)).Append(CandleSpriteRenderers[0].DOFade(1, 0.5f)).Append(CandleSpriteRenderers[1].DOFade(1, 0.5f)).Append(CandleSpriteRenderers[2].DOFade(1, 0.5f)).Append(ReplayButtonsCanvasGroup.DOFade(1, 0.5f)).Join(ReplayButtonsCanvasGroupMobile.DOFade(1, 0.5f)).OnComplete(() =>
        {
            ReplayButtonsCanvasGroup.interactable = true;
            ReplayButtonsCanvasGroupMobile.interactable = true;
        });
    }

    public void ResetClickThrough()
    {
        foreach (SpriteRenderer go in CandleSpriteRenderers)
        {
            go.color = new Color(255f, 255f, 255f, 0);
        }
        foreach (CanvasGroup go in TextPages)
        {
            go.alpha = 0;
        }
        TextPages[0].alpha = 1;

        foreach (CanvasGroup go in FadeObjects)
        {
            go.alpha = 0;
        }
        FadeObjects[0].alpha = 1;
        ClickThroughCanvas.alpha = 1;
        ReplayButtonsCanvasGroup.alpha = 0;
        ReplayButtonsCanvasGroupMobile.alpha = 0;
        ReplayButtonsCanvasGroup.interactable = false;
        ReplayButtonsCanvasGroupMobile.interactable = false;

        // Back on the first page, so the next click shows page 1 again.
        currentPage = 0;
        AbleToAdvance = true;
    }

    void scaleObjects(GameObject go, float initialScale = 1)
    {
        float unitsInHeight = ScreenSize.GetScreenToWorldHeight;
        float unitsInWidth = ScreenSize.GetScreenToWorldWidth;


        float expectedRatio = unitsInWidth / unitsInHeight;
        float aspectRatio = 16f / 9f;

        if (expectedRatio >= aspectRatio)
        {
            go.transform.localScale = new Vector3(1f * initialScale, 1f * initialScale, 1f);
        }
        else
        {
            // Example: a 4:3 screen gives 1.333 / 1.778 = 0.75, so the background with base 100 is
            // scaled to 75.
            float scale = expectedRatio / aspectRatio;
            go.transform.localScale = new Vector3(scale * initialScale, scale * initialScale, 1f);
        }

    }

}
