/*
 * Plays a timeline from a random start point each time the object is enabled, and again whenever
 * playback reaches the end.
 */
using UnityEngine;
using UnityEngine.Playables;

public class sparkleRandom : MonoBehaviour {

	public int animationLayer = 0;
	public int loopRangeIn = 2;
	public int loopRangeOut = 98;
	public PlayableDirector myDirector;
	
	public Animator myAnimator;

	private void Awake()
	{
		// Paused here so playback begins only from the random point set in JumpToRandom.
		this.myDirector.Pause();
	}

	// Use this for initialization
	private void OnEnable()
	{
		this.JumpToRandom();
	}
	
	// Update is called once per frame
	private void Update()
	{
		if (this.myDirector.time >= this.myDirector.duration)
		{
			this.JumpToRandom();
		}
	}

	private void JumpToRandom()
	{
		AnimatorStateInfo stateInfo = this.myAnimator.GetCurrentAnimatorStateInfo(this.animationLayer);

		// Integer Range excludes the max, so the defaults pick 2 to 97, giving 2/12 ≈ 0.17 s to
		// 97/12 ≈ 8.08 s.
		float randomStartTime = (float) Random.Range(this.loopRangeIn, this.loopRangeOut) / 12f;
		myDirector.time = randomStartTime;
		this.myDirector.Play(); 
	}
}
