using UnityEngine;
using DG.Tweening;

public class UI_Reveal : MonoBehaviour
{
    public Vector3 StartPos;
    public Vector3 ReturnPos;
    public float Duration;

    public bool fade;

    /// <summary>
    /// Frame rate used to step the eases so motion looks hand-drawn.
    /// </summary>
    public int fps = 12;

    public Ease revealEaseIn;
    public Ease revealEaseOut;

    RectTransform m_RectTransform;
    CanvasGroup m_CanvasGroup;

    // Start is called before the first frame update
    void Start()
    {
        DOTween.Init();

        m_RectTransform = GetComponent<RectTransform>();
        m_CanvasGroup = GetComponent<CanvasGroup>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    #region Reveal

    public void RevealIn()
    {
        // Interaction stays off until the slide finishes; the completion callback turns it back
        // on.
        m_RectTransform.DOAnchorPos3D(StartPos, Duration, false).OnComplete(MakeInteractive).SetEase(EaseFactory.StopMotion(fps, revealEaseIn));

        if (fade)
        {
            // RevealOut leaves the group at alpha 0, so it is set back to full first.
            m_CanvasGroup.alpha = 1;
            // From() makes the group start fully transparent and fade up to its current alpha.
            m_CanvasGroup.DOFade(0, Duration).From();
        }

        m_CanvasGroup.interactable = false;
    }

    public void RevealOut()
    {
        // This also re-enables interaction once the panel has slid back to ReturnPos.
        m_RectTransform.DOAnchorPos3D(ReturnPos, Duration, false).OnComplete(MakeInteractive).SetEase(EaseFactory.StopMotion(fps, revealEaseOut));

        if (fade)
        {
            m_CanvasGroup.DOFade(0, Duration);
        }

        m_CanvasGroup.interactable = false;
    }

    private void MakeInteractive()
    {
        m_CanvasGroup.interactable = true;
    }

    #endregion
}
