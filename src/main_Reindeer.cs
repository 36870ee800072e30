/*
 * Plays a grazing trigger on an animator at random intervals, and sets its night trigger at start
 * when the date model reports night.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class main_Reindeer : MonoBehaviour
{
	public Vector2 loopRange = new Vector2(8f, 15f);

	private Animator myAnimator;
	
	// Use this for initialization
	void Start ()
	{
		myAnimator = this.GetComponent<Animator>();
		
		applyCurrentState(DateModel.instance.isNight());

		// The Z tween acts as a random-length timer whose completion grazes and starts the next
		// one.
		this.transform.DOMoveZ (0f, Random.Range(loopRange.x, loopRange.y), false).OnComplete (grazeDeer);
	}

	public void applyCurrentState(bool isNight)
	{
		if (isNight)
		{
			myAnimator.SetTrigger("IsNight");
		}
	}
	
	public void grazeDeer() {
		myAnimator.SetTrigger ("Graze");

		this.transform.DOMoveZ (0f, Random.Range(loopRange.x, loopRange.y), false).OnComplete (grazeDeer);
	}

	void OnDestroy() {
		// Kills every active DOTween tween, not only this object's.
		DOTween.KillAll (false);
	}
}
