/*
 * Colors a particle system's particles over their lifetime with a day or night gradient, chosen
 * from the date model at start; applyCurrentState can switch it later.
 */
using UnityEngine;

public class main_SnowDayNight : MonoBehaviour {

	public Gradient dayGradient;
	public Gradient nightGradient;

	private ParticleSystem ps;
	
	// Use this for initialization
	void Start () {
		ps = this.GetComponent<ParticleSystem>();
		
		applyCurrentState(DateModel.instance.isNight());
	}

	public void applyCurrentState(bool isNight)
	{
		var colOverLifetime = ps.colorOverLifetime;
		colOverLifetime.enabled = true;
		if (isNight)
		{
			colOverLifetime.color = nightGradient;
		}
		else
		{
			colOverLifetime.color = dayGradient;
		}
	}
}
