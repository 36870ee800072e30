/*
 * Shows a day or night sprite on this object's renderer, picked from the date model at start;
 * applyCurrentState can swap it again later.
 */
using UnityEngine;

public class main_SwapDayNight : MonoBehaviour {


	private SpriteRenderer mySpriteRenderer;

	public Sprite dayTexture;
	public Sprite nightTexture;

	// Use this for initialization
	void Start () {
		mySpriteRenderer = this.GetComponent<SpriteRenderer>();

		applyCurrentState(DateModel.instance.isNight());
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void applyCurrentState(bool isNight)
	{
		if (isNight)
		{
			this.mySpriteRenderer.sprite = this.nightTexture;
		}
		else
		{
			this.mySpriteRenderer.sprite = this.dayTexture;
		}
	}
}
