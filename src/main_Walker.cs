/*
 * Walks a sprite to a local end point, either back and forth or restarting, forever in stepped
 * motion, with a random pause between loops. At each loop end it picks a random walker state,
 * freezes the animator and the walk, and uses a Z tween as the pause timer before resuming. The
 * callbacks at both ends of a walk restore animator speed, and for yoyo loops they mirror the
 * sprite on odd loops.
 */
using UnityEngine;
using DG.Tweening;

public class main_Walker : MonoBehaviour
{
	public float duration = 1f;
	public Vector2 loopPauseRange = new Vector2(2f, 7f);
	public int frameRate = 12;
	public int numberOfWalkerStates = 4;

	private Vector3 startPos;
	public Vector3 endPos;
	public Ease EaseType = Ease.Linear;
	public bool randomStart;
	public bool flipOnLoop = true;
	public LoopType loopType = LoopType.Restart;

	private Sequence walkSequence;

	private SpriteRenderer myRenderer;
	private Animator myAnimator;
	
	// Use this for initialization
	void Start ()
	{
		myRenderer = this.GetComponent<SpriteRenderer> ();
		myAnimator = this.GetComponent<Animator>();
		startPos = this.transform.position;

		if (numberOfWalkerStates > 1) {
			// Random.Range with ints excludes the max, so the pick is 1 to numberOfWalkerStates, as
			// the later pick.
			myAnimator.SetInteger ("CurrentWalker", Random.Range (1, numberOfWalkerStates + 1));
			myAnimator.SetTrigger ("SwitchWalker");
		}

		// The stop-motion ease moves the whole sequence in frameRate steps per second instead of
		// smoothly.
		TweenParams tParams = new TweenParams().SetEase(EaseFactory.StopMotion(frameRate, Ease.Linear)).SetAutoKill(false).SetLoops(-1, loopType).OnStepComplete (pickNewWalker);
		walkSequence = DOTween.Sequence();
		walkSequence.AppendCallback (playMovieClip);
		walkSequence.Append (this.transform.DOLocalMove (endPos, duration, false).SetEase(EaseType));
		walkSequence.AppendCallback (playMovieClip);
		walkSequence.SetAs (tParams);
		
		if (randomStart) {
			walkSequence.Goto (jumpToRandomFrame (frameRate, duration), true);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	void playMovieClip(){
		myAnimator.speed = 1f;

		if (flipOnLoop && loopType == LoopType.Yoyo) {
			if (walkSequence.CompletedLoops () % 2 != 0) {
				myRenderer.flipX = true;
			} else {
				myRenderer.flipX = false;
			}
		}
	}

	void pickNewWalker(){
		if (numberOfWalkerStates > 1) {
			myAnimator.SetInteger ("CurrentWalker", Random.Range (1, numberOfWalkerStates + 1));
			myAnimator.SetTrigger ("SwitchWalker");
		}

		myAnimator.speed = 0f;
		walkSequence.Pause ();
		
		// This Z tween only times the pause; its completion resumes the walk.
		this.transform.DOMoveZ (1f, Random.Range(loopPauseRange.x, loopPauseRange.y), false).OnComplete (resumeWalk);
	}

	void resumeWalk() {
		walkSequence.Play();
	}

	float jumpToRandomFrame(int fps, float maxRange) {
		fps = fps / 2;
		int rand = Mathf.CeilToInt (fps * maxRange);
		// Example: frameRate 12 and duration 1 give 6 steps of 1/6 s, so the start is one of 0 to
		// 0.83 s.
		return Random.Range (0, rand) * (1f / fps);
	}

	void OnDestroy() {
		walkSequence.Kill ();
		DOTween.Kill (this.transform);
	}
}
