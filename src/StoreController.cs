/*
 * Drives a store window. Start hides the window 800 units below, clears the processing flags and
 * takes the product list from IAPController. CreatePastryItems reorders that list to pin featured
 * bundles to the top, builds one grid entry per product with owned products disabled, and slides
 * the window in. isProcessing and isClosing gate closing. Closing saves user data, fades the
 * backdrop, slides the window out and destroys it after 1.3 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using I2.Loc;

using UnityEngine.UI;
using UnityEngine.Purchasing;

public class StoreController : CSMonoBehaviour
{
	public GameObject blackFade = null;	
	public GameObject grid = null;
	public GameObject storeItemPrefab = null;
	public GameObject cancelStoreWindow = null;
	
	public UILabel statusLabel = null;
	public UITexture blackBg = null;
	public GameObject window = null;
	public GameObject closeButton = null;
	
	bool isClosing = false;
	
	public Constants.eCareer careerType;
    /// <summary>
    /// While true, CloseButtonPressed and RestoreTransactions do nothing; only PurchaseCancel
    /// clears it in this class.
    /// </summary>
    public bool isProcessing = false;
    public string focusedIAPName = string.Empty;

    public UIScrollView storeScrollView = null;

    public StoreItemPrefabController focusedProduct = null;
    public int transactionType;
    public ProcessingDialog processDialog = null;

    public IAPDatabase iAPDatabase = null;
    public List<IAPItem> storeIAPs = null;

	void Start ()
	{
        isProcessing = false;
        isClosing = false;
        focusedProduct = null;
		closeButton.SetActive(false);
		window.gameObject.transform.localPosition = new Vector3(0, -800, 0);

        // Assigns the same list object, so reordering in CreatePastryItems changes the list held
        // by the product database too.
        storeIAPs = IAPController.Instance.productDatabase.localProductInfo;
    }

    public void RestoreTransactions()
    {
        Debug.Log("StoreIAPController - RestoreTransactions");
        if (!isProcessing)
        {
            // The flag stays set after this call, blocking closing until something clears it.
            isProcessing = true;
            GameObject popUpPanel = GameObject.FindGameObjectWithTag("PopupMenuPanel");
            // Spawns the ChildsLock prefab under the panel tagged PopupMenuPanel.
            GameObject loader = NGUITools.AddChild(popUpPanel, Resources.Load<GameObject>("Prefabs/menus/ChildsLock"));
            var cl = loader.GetComponent<ChildsLock>();

            transactionType = 1;
        }
    }

	public UnityEngine.Purchasing.Product GetProductByID(string id)
	{
		Debug.Log("StoreIAPController - GetProductByID");
		return IAPController.Instance.GetProductbyID(id);
	}

    public void Purchase()
    {
        Debug.Log("StoreIAPController - Purchase ~> " + focusedProduct.itemID);	
    }

	public void CloseButtonPressed ()
	{
        // Ignored while already closing or while a transaction is processing.
        if (!isClosing && !isProcessing)
        {
            isClosing = true;
            DisableInterface();
			FinishAndEnd ();
		}
	}

	public void RestorePurchases ()
	{
        DisableInterface();
        // Records the restore in PlayerPrefs and locks the close button and scrolling.
        PlayerPrefs.SetInt("PurchasesRestored", 1);
    }

	void PurchaseIAP ()
	{
        Debug.Log("Starting to purchase: " + focusedProduct.itemID);
		DisableInterface();

        // Locks the interface before showing the processing dialog.
        processDialog.ShowDialog();
    }

	void PurchaseCancel ()
	{
		Debug.Log ("IAPManger - PurchaseCanceled with id = " + focusedProduct.itemID);
		isProcessing = false;
	}

	public void ShowCancelWindow ()
	{
		cancelStoreWindow.SetActive (true);
	}

	public void FinishAndEnd ()
	{
		// Logs the store exit with the current product ID, then starts hiding.
		Analytics.KontagentDictionaryTracker("Funnel", "exit_store", null, "IAP", null, Singleton<GameSessionManager>.Instance.GetCurrentProductID ().ToString ());
		HideWindow ();
	}

	public void DisableInterface ()
	{
		closeButton.SetActive (false);
		storeScrollView.enabled = false;
	}

	public void EnableInterface ()
	{
		closeButton.SetActive (true);
		storeScrollView.enabled = true;
	}

	void HideWindow ()
	{
		// User data is saved before the 1.3 s fade, and the destroy delay matches the fade so the
		// window is removed once it is invisible.
		User.Instance.SaveUserData();
		TweenAlpha.Begin (blackBg.gameObject, 1.3f, 0f);
		iTween.MoveTo (window, iTween.Hash ("position", new Vector3 (0, -2.1f, 0), "time", 1.25f));
		StartCoroutine (DestroyGO (1.3f));
	}

	IEnumerator DestroyGO (float timedelay)
	{
		yield return new WaitForSeconds (timedelay);
		Destroy (this.gameObject);
	}

    private void CreatePastryItems()
    {
        // Pins two products to the top. With no focus, the everything pack goes first and Winter
        // Wonderland second. A focused VDay or Winter Wonderland bundle goes first with the
        // everything pack second. Any other focused product goes second behind the everything
        // pack.
        var pastryChefEverything = this.storeIAPs.Find(x => x.productTag == BundleNames.PastryChefEverything);
        if (string.IsNullOrEmpty(this.focusedIAPName))
        {
            var winterWonderland = this.storeIAPs.Find(x => x.productTag == BundleNames.WinterWonderland);

            // Each remove-then-insert moves an item to a fixed index. For example, [A, E, W]
            // becomes [E, A, W] and then [E, W, A].
            this.storeIAPs.Remove(pastryChefEverything);
            this.storeIAPs.Insert(0, pastryChefEverything);
            this.storeIAPs.Remove(winterWonderland);
            this.storeIAPs.Insert(1, winterWonderland);
        }
        else
        {
            var focusedIAP = this.storeIAPs.Find(x => x.productTag == this.focusedIAPName);
            if (this.focusedIAPName == BundleNames.VDay || this.focusedIAPName == BundleNames.WinterWonderland)
            {
                this.storeIAPs.Remove(focusedIAP);
                this.storeIAPs.Insert(0, focusedIAP);
                this.storeIAPs.Remove(pastryChefEverything);
                this.storeIAPs.Insert(1, pastryChefEverything);
            }
            else
            {
                this.storeIAPs.Remove(pastryChefEverything);
                this.storeIAPs.Insert(0, pastryChefEverything);
                this.storeIAPs.Remove(focusedIAP);
                this.storeIAPs.Insert(1, focusedIAP);
            }
        }
        
        for (int i = 0; i < storeIAPs.Count; i++)
        {
            IAPItem item = storeIAPs[i];
            GameObject product = NGUITools.AddChild(grid, storeItemPrefab);

            StoreItemPrefabController sipc = product.GetComponent<StoreItemPrefabController>();
            // The banner texture is loaded from Resources by the product's tag.
            sipc.bannerGraphic.mainTexture = Resources.Load<Texture>("Textures/UI/Store/PastryChef/" + item.productTag);
            sipc.itemName.text = item.productName;
            sipc.itemID = item.productID;

            product.transform.localScale = this.storeItemPrefab.transform.localScale;

            // Owning the product's tag or the mega bundle marks the entry Owned and disables it;
            // otherwise the store's localized price is shown.
            if (User.Instance.HasIAP(item.productTag) || User.Instance.HasIAP(BundleNames.MegaBundle))
            {
                sipc.priceStatusLabel.text = I2.Loc.ScriptLocalization.Get("LOC_KEY_InAppStore_Owned");
                sipc.SetDisable();
            }
            else
            {
                sipc.priceStatusLabel.text = item.localizedPriceString;
            }
        }

		grid.SetActive (true);
		closeButton.SetActive (true);
		// The window slides from its start position at y = -800 to the origin over 1.85 s once the
		// grid is built.
		iTween.MoveTo (this.window, Vector3.zero, 1.85f);
		statusLabel.gameObject.SetActive (false);
		Analytics.KontagentDictionaryTracker ("Funnel", "enter_store", null, "IAP", null, Singleton<GameSessionManager>.Instance.GetCurrentProductID ().ToString ());	
    }
}
