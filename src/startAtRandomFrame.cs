using UnityEngine;

public class startAtRandomFrame : MonoBehaviour
{

	public int animationLayer = 0;

	// Use this for initialization
	void Start ()
	{
		Animator myAnimator = this.GetComponent<Animator> ();
		// This is a normalized time, so it covers the whole of the current clip whatever its
		// length.
		float randomStartTime = Random.Range (0f, 1f);

		// Layer -1 restarts the state it is already in, with a random offset so copies do not play
		// in sync.
		myAnimator.Play (myAnimator.GetCurrentAnimatorStateInfo (this.animationLayer).fullPathHash, -1, randomStartTime);
	}

	// Update is called once per frame
	void Update ()
	{

	}
}
