/*
 * Shows one gnome in a hidden, found or sign look, or turns it off, and plays a squash-and-stretch
 * jump with sound on request. Start builds the jump once as a paused, reusable sequence around the
 * starting position; playEE restarts it after a delay, and only for gnomes whose state is Found or
 * a later enum value.
 */
using DG.Tweening;
using UnityEngine;

public class hb_Gnome : MonoBehaviour
{
    public GnomeStates myState;

    public Sprite hiddenTexture;
    public Sprite foundTexture;
    public Sprite signTexture;

    public AudioClip mySound;

    private Sequence jumpSequence;
    private Vector3 startPos;

    public float jumpHeight = 0.3015f;
    public SpriteRenderer mySpriteRenderer;

    private void Start()
    {
        startPos = this.transform.position;

        jumpSequence = DOTween.Sequence();

        // SetAutoKill(false) keeps the sequence alive after it finishes so Restart can replay it.
        TweenParams tweenParams = new TweenParams().SetEase(EaseFactory.StopMotion(14)).SetAutoKill(false);

        float myX = startPos.x;
        float myY = startPos.y;
        float myZ = startPos.z;

        // Stages: settle at rest, snap at once to a tall thin pose one fifth up, rise to full
        // jumpHeight while widening, land just below rest squashed wide, then return. With the
        // default height that is 0.0603 and then 0.3015 above the start, about 0.486 seconds in
        // all.
        jumpSequence
        .Append(this.transform.DOScale(new Vector3(1, 1, 0), 0.08f))
        .Join(this.transform.DOMove(new Vector3(myX, myY, myZ), 0.08f, false))
           .Append(this.transform.DOScale(new Vector3(0.956f, 1.286f, 0), 0f))
        .Join(this.transform.DOMove(new Vector3(myX, myY + jumpHeight / 5, myZ), 0, false))
           .Append(this.transform.DOScale(new Vector3(1.071f, 0.944f, 0), 0.08f))
        .Join(this.transform.DOMove(new Vector3(myX, myY + jumpHeight, myZ), 0.08f, false))
           .Append(this.transform.DOScale(new Vector3(1.15f, 0.8f, 0), 0.16f))
        .Join(this.transform.DOMove(new Vector3(myX, myY - 0.0075f, myZ), 0.16f, false))
           .Append(this.transform.DOScale(new Vector3(1, 1, 0), 0.166f))
        .Join(this.transform.DOMove(new Vector3(myX, myY + 0, myZ), 0.166f, false));

        jumpSequence.SetAs(tweenParams);
        jumpSequence.Pause();
    }

    private void Update()
    {
    }

    private void OnDestroy()
    {
        DOTween.KillAll();
    }

    public void playEE(float delay)
    {
        // A click during a jump is ignored, so the sequence is never restarted mid-air.
        if ((!jumpSequence.IsPlaying()) && (this.myState >= GnomeStates.Found))
        {
            jumpSequence.SetDelay(delay);
            jumpSequence.Restart(true, -1f);
            // The sound starts at 80 percent of the delay, slightly ahead of the jump.
            this.GetComponent<AudioSource>().PlayDelayed(delay * 0.8f);
        }
    }

    public void applyCurrentState(GnomeStates apply)
    {
        this.myState = apply;

        switch (this.myState)
        {
            case GnomeStates.Off:
                this.gameObject.SetActive(false);
                break;

            case GnomeStates.Hidden:
                this.gameObject.SetActive(true);
                mySpriteRenderer.sprite = hiddenTexture;
                break;

            case GnomeStates.Found:
                this.gameObject.SetActive(true);
                mySpriteRenderer.sprite = foundTexture;
                break;

            case GnomeStates.Sign:
                this.gameObject.SetActive(true);
                mySpriteRenderer.sprite = signTexture;
                break;
        }
    }
}
