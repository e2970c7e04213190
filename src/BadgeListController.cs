using UnityEngine;
using System.Collections;

/// <summary>
/// The pastry career's badge row (the pastry twin of PetVetBadgeListController, which reads the
/// pet vet title). Slot k holds the badge of PastryTitle k+1 (there is no beginner badge);
/// ShowBadges turns on the badges earned so far, half a second apart.
/// </summary>
public class BadgeListController : MonoBehaviour
{
	public GameObject[] badges;

	public void ShowBadges()
	{
		StartCoroutine(ShowBadgeRoutine());
	}

	IEnumerator ShowBadgeRoutine()
	{
		int playerLevel = Mathf.Min((int)User.Instance.Title, badges.Length);
		for (int i = 0; i < playerLevel; i++)
		{
			// Already shown (ShowBadges may run twice for the same step): no new pause.
			if (badges[i].activeSelf)
				continue;
			badges[i].SetActive(true);
			yield return new WaitForSeconds(.5f);
		}
	}
}
