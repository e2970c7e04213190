/*
 * Counts launches without a purchase and, once the count reaches a threshold, opens the store
 * popup while the pastry or vet selection scene is showing. Both numbers live in PlayerPrefs. A
 * purchase event resets the count and cancels a pending popup.
 */
using UnityEngine;
using System.Collections;

// Class to trigger the store when next level is loaded.

public class StoreFunnel : CSMonoBehaviour
{

	public int numConsecutiveWithoutPurchase;
	private Constants.eCareer careerType;
	public bool bShouldShowStore;

	public GameObject storeFunnelPopup;

	void Start()
	{
		Init();
	}

	private void Init()
	{
		bShouldShowStore = false;

		int numLogsFoundInit = PlayerPrefs.GetInt("LogInsWithoutPurchase", 0);
		// The threshold starts at 2 and doubles after each shown popup. Launch 1 gives count 1, so
		// no popup. Launch 2 gives 2 ≥ 2, so the popup shows, after which the count is 0 and the
		// threshold 4.
		numConsecutiveWithoutPurchase = PlayerPrefs.GetInt("LaunchesToWait", 2);

		numLogsFoundInit++;

		if (numLogsFoundInit >= numConsecutiveWithoutPurchase)
		{
			bShouldShowStore = true;
		}

		PlayerPrefs.SetInt("LogInsWithoutPurchase", numLogsFoundInit);

		NotificationCenter.Instance.SubscribeToEvent(NotificationNames.IapPurchased, this, IAPPurchased);
	}

	void IAPPurchased(System.Collections.Generic.Dictionary<string, object> parms)
	{
		PlayerPrefs.SetInt("LogInsWithoutPurchase", 0);
		bShouldShowStore = false;
	}

	public string[] levelsToShow = {SceneNames.BakingJobSelect, SceneNames.PetSelection};

	void Update()
	{
		if (bShouldShowStore == false)
		{
			return;
		}

		// This is polled every frame until a listed scene is loaded. Index 0 maps to pastry and
		// index 1 to vet.
		if (Application.loadedLevelName == levelsToShow[0])
		{
			careerType = Constants.eCareer.PASTRY;
			ShowStore();
		}
		else if (Application.loadedLevelName == levelsToShow[1])
		{
			careerType = Constants.eCareer.VET;
			ShowStore();
		}

	}

	void ShowStore()
	{
		GameObject openPopup = GameObject.FindGameObjectWithTag("PopupGraph");
		// Waits while any object tagged PopupGraph exists. Clearing the flag first stops the
		// coroutine from starting again on the next frame.
		if (!openPopup)
		{ 
			bShouldShowStore = false;

			StartCoroutine(WaitThenShowStore());
		}
	}

	IEnumerator WaitThenShowStore()
	{
		// The scene is checked again after the start. If it no longer matches, the flag is set
		// back so Update retries later.
		if (Application.loadedLevelName == levelsToShow[0] || Application.loadedLevelName == levelsToShow[1])
		{
			yield return new WaitForSeconds(.5f);

			StoreFunnelPopup storePop = storeFunnelPopup.GetComponent<StoreFunnelPopup>();
			storePop.careerType = careerType;
			storePop.gameObject.SetActive(true);

			PlayerPrefs.SetInt("LogInsWithoutPurchase", 0);
			PlayerPrefs.SetInt("LaunchesToWait", numConsecutiveWithoutPurchase * 2);
		}
		else
		{
			bShouldShowStore = true;
		}

		yield return null;
	}
}
