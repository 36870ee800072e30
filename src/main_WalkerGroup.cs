/*
 * Moves a group along X forever in stepped motion, with a random pause between loops, and drives a
 * list of animators together. At each loop end every animator gets a random walker state and is
 * frozen, the walk pauses, and a Z tween times the pause before both resume. For yoyo loops, odd
 * loops mirror the group by negating its starting X scale, and flipHoriz swaps which direction
 * counts as mirrored.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class main_WalkerGroup : MonoBehaviour
{
	public float duration = 1f;
	public Vector2 loopPauseRange = new Vector2(2f, 7f);
	public int frameRate = 12;
	public int numberOfWalkerStates = 4;

	private float startX;
	public float endX;
	public bool randomStart;
	public bool flipHoriz;
	public LoopType loopType = LoopType.Restart;

	private Sequence walkSequence;
	public List<Animator> myAnimators;
	private float myScaleX;
	private float myScaleY;
	private float myScaleZ;

	// Use this for initialization
	void Start ()
	{
		// The starting scale is kept so mirroring only flips the sign of X without changing its
		// size.
		myScaleX = this.transform.localScale.x;
		myScaleY = this.transform.localScale.y;
		myScaleZ = this.transform.localScale.z;

		TweenParams tParams = new TweenParams ().SetEase (EaseFactory.StopMotion (frameRate, Ease.Linear)).SetAutoKill (false).SetLoops (-1, loopType).OnStepComplete (pickNewWalker);
		walkSequence = DOTween.Sequence ();
		walkSequence.AppendCallback (playMovieClip);
		walkSequence.Append (this.transform.DOLocalMoveX (endX, duration, false).SetEase (Ease.Linear));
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

	void playMovieClip ()
	{
		float normalScale = myScaleX;
		float flippedScale = -myScaleX;

		if (flipHoriz) {
			flippedScale = myScaleX;
			normalScale = -myScaleX;
		}

		if (loopType == LoopType.Yoyo) {
			if (walkSequence.CompletedLoops () % 2 != 0) {
				this.transform.localScale = new Vector3 (flippedScale, myScaleY, myScaleZ);
			} else {
				this.transform.localScale = new Vector3 (normalScale, myScaleY, myScaleZ);
			}
		}
	}

	void pickNewWalker ()
	{
		foreach (Animator myAnimator in myAnimators) {
			if (numberOfWalkerStates > 1) {
				myAnimator.SetInteger ("CurrentWalker", Random.Range (1, numberOfWalkerStates + 1));
				myAnimator.SetTrigger ("SwitchWalker");
			}

			myAnimator.speed = 0f;
		}

		walkSequence.Pause ();

		// Times the pause only; its completion restarts the walk and restores animator speed.
		this.transform.DOMoveZ (0f, Random.Range (loopPauseRange.x, loopPauseRange.y), false).OnComplete (resumeWalk);
	}

	void resumeWalk ()
	{
		walkSequence.Play ();

		foreach (Animator myAnimator in myAnimators) {
			myAnimator.speed = 1f;
		}
	}

	float jumpToRandomFrame (int fps, float maxRange)
	{
		fps = fps / 2;
		int rand = Mathf.CeilToInt (fps * maxRange);
		// Half the frame rate sets the steps: 12 fps and duration 1 give one of 0 to 5/6 s in
		// sixths.
		return Random.Range (0, rand) * (1f / fps);
	}

	void OnDestroy ()
	{
		walkSequence.Kill ();
		// Also kills the pause tween on this transform, so resumeWalk does not run afterwards.
		DOTween.Kill (this.transform);
	}
}
