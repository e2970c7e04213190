/*
 * Reveals the player's earned badges one at a time, half a second apart, when ShowBadges is
 * called.
 */
using UnityEngine;
using System.Collections;

public class PetVetBadgeListController : MonoBehaviour 
{

	public PetVetBadgeSwapper[] badges;

	public void ShowBadges()
	{
		StartCoroutine(ShowBadgeRoutine());
	}

	IEnumerator ShowBadgeRoutine()
	{
		// A level of 2 initialises badges[0] with title 1 and badges[1] with title 2; a level of 0
		// sets none.
		int playerLevel = (int)PetVetUserData.Instance.GetUserTitle();

		int iter = 0;
		while(iter < playerLevel)
		{
			//remember that there is no junior badge
			badges[iter].Init((PetVetCareerSettings.ePetVetTitle)(iter + 1));
			yield return new WaitForSeconds(.5f);
			iter++;
		}
	}
}
