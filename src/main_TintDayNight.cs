/*
 * Tints this object's sprite with a set color at night; by day the color is left untouched and is
 * not reset.
 */
using UnityEngine;

public class main_TintDayNight : MonoBehaviour {

	public Color myColor;

	private SpriteRenderer mySpriteRenderer;

	// Use this for initialization
	void Start () {
		mySpriteRenderer = this.GetComponent<SpriteRenderer>();
		
		applyCurrentState(DateModel.instance.isNight());
	}

	public void applyCurrentState(bool isNight)
	{
		if (isNight)
		{
			mySpriteRenderer.color = this.myColor;
		}
	}
}
