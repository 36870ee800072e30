/*
 * In Awake, shows gnome i only if i is below the current calendar day and GnomeTracker marks it
 * not yet found. On day 3, only gnomes 0 to 2 can appear.
 */
using UnityEngine;

public class MainsceneGnomeStartState : MonoBehaviour
{
	[SerializeField]
	main_Gnome[] myGnomies;


	void Awake()
	{
		int day = DateModel.instance.CurrentCalendarDay;

		for(int i = 0; i < myGnomies.Length; i++)
		{
			if(i<day)
			{
				if(GnomeTracker.getFoundGnomes()[i])
				{
					myGnomies[i].gameObject.SetActive(false);
				}
				else
				{
					myGnomies[i].gameObject.SetActive(true);
				}
			}
			else
			{
				myGnomies[i].gameObject.SetActive(false);
			}
		}
	}	
}
