/*
 * Drives an analog clock's hour and minute hands from the system time, and plays a short fast-spin
 * animation when clicked. While idle, a coroutine refreshes the hands every 15 seconds. During a
 * spin, Update redraws every frame so the tweened offsets show. playEE and spinOver share the
 * spinning flag and the two spin offsets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MainSceneClock : MonoBehaviour, IMainsceneClickToPlay
{
    public GameObject hourHand;
    public GameObject minuteHand;
    private float spinMinute;
    private float spinHour;
    private bool spinning;

    private bool runTimeUpdate = true;

    TweenParams tParms;

    // Start is called before the first frame update
    void Start()
    {
        tParms = new TweenParams().SetEase(EaseFactory.StopMotion(24)).SetAutoKill(false);
        StartCoroutine( timeUpdate() );
    }

    // Update is called once per frame
    void Update()
    {
        if (spinning)
        {
            moveHands(System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second);
        }
    }

    IEnumerator timeUpdate()
    {
        while (runTimeUpdate)
        {
            if (!spinning)
            {
                moveHands(System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second);
            }
            yield return new WaitForSeconds(15);
        }
    }

    void moveHands(int newHour, int newMinute, int newSecond)
    {
        float seconds = (float)newSecond / 60f;

        // Negative Z turns clockwise. At 15:30:00 the minute hand sits at 30/60 * -360 = -180
        // degrees, and the hour angle is 15.5/24 * -720 = -465, the same as -105, which is 3.5
        // hours on a 12-hour face. spinMinute is added and spinHour subtracted, so during a spin
        // the hands turn opposite ways.
        float spinMinuteTarget = ( (float)newMinute + seconds ) / 60f * -360f + spinMinute;
        float spinHourTarget = ( (float)newHour + ((float)newMinute / 60f) ) / 24f * -2f * 360f - spinHour;

        hourHand.transform.rotation = Quaternion.Euler(0, 0, spinHourTarget);
        minuteHand.transform.rotation = Quaternion.Euler(0, 0, spinMinuteTarget);
    }

    public void playEE()
    {
        if (!spinning)
        {
            spinOver();
            spinning = true;
            // Both targets are whole turns (1080 and 720 degrees), so when the minute tween ends
            // and spinOver zeroes the offsets, the hands land back on real time without a jump.
            // The hour tween ends 0.02 seconds earlier, so it is already complete by then.
            DOTween.To(() => spinMinute, x => spinMinute = x, 360f * 3f, 2.02f).OnComplete(spinOver);
            DOTween.To(() => spinHour, x => spinHour = x, 360f * 2f, 2f);
            GetComponent<AudioSource>().Play();
        }
    }

    void spinOver()
    {
        spinHour = 0f;
        spinMinute = 0f;
        spinning = false;
    }


    void OnDestroy()
    {
        DOTween.KillAll(false);
    }
}
