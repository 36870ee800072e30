/*
 * Shows video progress as an image fill and seeks the video and subtitle player to the point where
 * the bar is pressed or dragged.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using SubtitltesTool;

public class ProgressBar : MonoBehaviour, IDragHandler, IPointerDownHandler
{

    public VideoPlayer vp;
    public Camera cam;
    public Image progress;

    public SRTSubtitlePlayer SRTPlayer;  

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Skipped while frameCount is 0, which avoids dividing by zero.
        if(vp.frameCount > 0)
        {
            progress.fillAmount = (float)(vp.frame) / (float)vp.frameCount;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {

        TrySkip(eventData);

    }

    public void OnPointerDown(PointerEventData eventData)
    {

        TrySkip(eventData);

    }

    void TrySkip(PointerEventData eventData)
    {
        Vector3 worldPoint;
        if(RectTransformUtility.ScreenPointToWorldPointInRectangle(progress.rectTransform, eventData.position, cam, out worldPoint))
        {
            Vector3[] corners = new Vector3[4];
            progress.rectTransform.GetWorldCorners(corners);

            // Corners 0 and 3 are bottom-left and bottom-right; InverseLerp clamps to 0..1, so a
            // press past either end seeks to the start or the end.
            float clickedPercent = Mathf.InverseLerp(corners[0].x, corners[3].x, worldPoint.x);
            SkipToPercent(clickedPercent);
        }
    }

    void SkipToPercent(float pct)
    {
        // With 1000 frames and pct 0.25, frame 250 is set and the subtitles jump to a quarter of
        // the clip length.
        var frame = vp.frameCount * pct;
        vp.frame = (long)frame;
        SRTPlayer.CurrentTime = (float)vp.length * pct;
    }
}
