/*
 * Marks first and later launches in PlayerPrefs and sends funnel analytics one second after start.
 */
using UnityEngine;

public class StartUpScript : MonoBehaviour
{
	void Start()
	{
		Invoke("CheckFirstRun",1.0f);

		//Make sure we have a user!
		User instance = User.Instance;
	}

	private void CheckFirstRun()
	{
		// FirstRun goes from absent to 1 on the first launch, then from 1 to 2 on the next, then
		// stays 2. The value is therefore 1 only during the first launch.
		if (PlayerPrefs.HasKey("FirstRun")){
            if (PlayerPrefs.GetInt("FirstRun") == 1)
            {
                PlayerPrefs.SetInt("FirstRun", 2);
            }
		} else{
			PlayerPrefs.SetInt("FirstRun",1);

			// Send Kontagent analytics for new players
			Analytics.KontagentDictionaryTracker("Funnel", "first_time_open", null, "First_time_play");
		}

		if (PlayerPrefs.GetInt("FirstRun") == 1)
		{
			Analytics.KontagentDictionaryTracker("Funnel", "main_menu", null, "First_time_play");
		}
		else
		{
			Analytics.KontagentDictionaryTracker("Funnel", "main_menu", null, "Regular_play");
		}
	}
}
