using UnityEngine;

public class playAtRandomSpeed : MonoBehaviour {

	public float minimumSpeed = 1f;
	public float maximumSpeed = 1f;
	
	// Use this for initialization
	void Start () {
		Animator myAnimator = this.GetComponent<Animator>();

		// If the minimum and maximum are equal, which is the default 1 and 1, the speed is fixed.
		myAnimator.speed = Random.Range(minimumSpeed, maximumSpeed);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
