/*
 * Runs the animated store window. On Start it fades in a dark background, selects the career tab,
 * and asks the network manager to call CreateItems or ShowCancelWindow, then subscribes to
 * purchase requests. isProcessing blocks closing, restoring and new purchase requests, while
 * isClosing blocks restoring and a second close; the purchase and restore result handlers clear
 * isProcessing. Closing slides the window away, fades the background, saves user data after 1.3
 * seconds and destroys this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class StoreIAPController : CSMonoBehaviour
{
	public GameObject storeItemPrefab;
	public GameObject cancelStoreWindow;

	public UILabel statusLabel;

	public UITexture blackBg;
	public GameObject window;
	public GameObject closeButton;

	public bool forceItemToTop = false;

	private bool isProcessing = false;
	private bool isClosing = false;

	private GameObject processingPrefab;

	public Constants.eCareer careerType;
    public ToggleButton toggle;

	public string focusedIAPName = string.Empty;

	private int killCount = 10;

	void Start()
	{
		closeButton.SetActive(false);

		// Fades the background's alpha to 0.7 over 1.8 seconds, and the window starts 800 units
		// below its place.
		TweenAlpha.Begin(blackBg.gameObject, 1.8f, 0.7f);
		window.gameObject.transform.localPosition = new Vector3(0f,-800f,0f);

		switch (careerType)
		{
		case Constants.eCareer.PASTRY:
			toggle.ButtonClicked(toggle.toggleSprites[0].gameObject);
			break;
		case Constants.eCareer.VET:
			toggle.ButtonClicked(toggle.toggleSprites[1].gameObject);
			break;
		}
			
		// CreateItems and ShowCancelWindow are named here only as strings, so their method names
		// must stay in step with these arguments.
		NetworkManager.Instance().YieldForConnection(this.gameObject, "CreateItems", "ShowCancelWindow");

		Analytics.KontagentDictionaryTracker("Funnel", "enter_store", null, "IAP", null, Application.loadedLevelName);

		NotificationCenter.Instance.SubscribeToEvent(NotificationNames.IapPurchaseRequest, this, _ => IAPPurchaseRequestHandler(_));
	}

	public void CloseButtonPressed()
	{
		if(!isClosing && !isProcessing)
		{
			// isClosing is never reset, because the routine it starts ends by destroying this
			// object.
			isClosing = true;
			closeButton.SetActive(false);
			StartCoroutine(FinishAndEndRoutin());
		}	
	}

	public void RestorePurchases()
	{
		if (!isClosing && !isProcessing)
		{
			isProcessing = true;
			processingPrefab = NGUITools.AddChild(window, Resources.Load<GameObject>("Prefabs/menus/Processing"));
		}
	}

	private void IAPPurchaseRequestHandler(Dictionary<string, object> parms)
	{
		// Only parameters holding an IAP key start processing, and requests that arrive while
		// processing are dropped.
		if(parms.ContainsKey("IAP") && !isProcessing)
		{
			isProcessing = true;
			processingPrefab = NGUITools.AddChild(window, Resources.Load<GameObject>("Prefabs/menus/Processing"));
		}
	}

	private void CreateItems()
	{
		statusLabel.text = "Done";
		statusLabel.gameObject.SetActive(false);
		StartCoroutine(InitGrids());
	}

	/// <summary>
	/// Both creators run in the same frame, with the current career's items created first. The
	/// yield only delays the end of the coroutine by one frame.
	/// </summary>
	private IEnumerator InitGrids()
	{
		switch (careerType)
		{
			case Constants.eCareer.PASTRY:
				CreatePastryItems();
				CreatePetVetItems();
				yield return new WaitForEndOfFrame();
				break;
			case Constants.eCareer.VET:
				CreatePetVetItems();
				CreatePastryItems();
				yield return new WaitForEndOfFrame();
				break;
		}
	}

	public void ShowCancelWindow()
	{
		cancelStoreWindow.SetActive(true);
	}

	public void CancelStore()
	{
		Destroy(this.gameObject);
	}

	private void PurchaseSuccess (TelraNex.InventoryItem item)
	{
		isProcessing = false;

		User.Instance.AddIAP(item.description);

		NotificationCenter.Instance.PostEvent(NotificationNames.IapPurchased, this, null);

		// The analytics id joins the title and Id, giving IAP_ followed by the title, an
		// underscore and the Id.
		var id = "IAP_" + item.title + "_" + item.Id;

		Analytics.KontagentDictionaryTracker("Funnel", "Purchased", item.description, id, null, null);
	}

	private void RestoreFailure()
	{
		isProcessing = false;
		Debug.LogError("Restore failed Failed");

		Analytics.KontagentDictionaryTracker("Funnel", "FailedRestore", null, "IAP", null, GameSessionManager.Instance.GetCurrentProductID().ToString());
	}

	private void PurchaseFailure (TelraNex.InventoryItem item)
	{
		isProcessing = false;
		if (item != null)
		{
			Debug.LogError("Purchase Failed for " + item.title);
		}
	
		Analytics.KontagentDictionaryTracker("Funnel", "FailedPurchase", null, "IAP", null, GameSessionManager.Instance.GetCurrentProductID().ToString());
	}

	/// <summary>
	/// Unlike CloseButtonPressed, this skips the isClosing and isProcessing checks, so it can start
	/// a closing routine even while one is already running.
	/// </summary>
	public void FinishAndEnd()
	{
		Analytics.KontagentDictionaryTracker("Funnel", "exit_store", null, "IAP", null, GameSessionManager.Instance.GetCurrentProductID().ToString());

		StartCoroutine(FinishAndEndRoutin());
	}

	private IEnumerator FinishAndEndRoutin()
	{
		closeButton.SetActive(false);

		// The window's 1.25-second move ends before the 1.3-second wait does. Disabling the
		// collider stops the background from taking clicks during the fade.
		iTween.MoveTo(window, new Vector3(0, -2.1f, 0f), 1.25f);
		TweenAlpha.Begin(blackBg.gameObject, 1.3f, 0f);
		blackBg.GetComponent<Collider>().enabled = false;

		yield return new WaitForSeconds(1.3f);

		User.Instance.SaveUserData();

		Destroy(this.gameObject);
	}

	private void CreatePastryItems()
	{
	}

	private void CreatePetVetItems()
	{
        if (focusedIAPName != null)
        {
            for (int i = 0; i < BundleNames.PetVetBundles.Length; i++)
            {
                // The all-pets voice-over plays once for each bundle name found inside
                // focusedIAPName, unless forceItemToTop is set.
                if (focusedIAPName.Contains(BundleNames.PetVetBundles[i]) && !forceItemToTop)
                {
                    SoundManager.Instance.PlayVO(PetVetVONames.AllPetsBundle);
                }
            }
        }
	}

	public void ClearAndDisplayPastry()
	{
		// Only careerType changes here, and nothing is cleared or redrawn.
		if(careerType != Constants.eCareer.PASTRY)
		{	
			careerType = Constants.eCareer.PASTRY;
		}
	}

	public void ClearAndDisplayPetVet()
	{
		if(careerType != Constants.eCareer.VET)
		{
			careerType = Constants.eCareer.VET;
		}
	}
}
