/*
 * Fills a store screen with item widgets for one career from a list of in-app products. Each
 * matching product is instantiated from a prefab into either the featured slot or the grid. It
 * then gets its banner, localized title and price, and is marked owned or disabled from the user's
 * saved purchases and the IAP controller's state. Items that are not already owned and not hidden
 * are kept in storeItems, which RestoreTransactions rechecks and ClearStore empties along with the
 * spawned widgets. Init only adds, so calling it twice without ClearStore duplicates the widgets.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreFront : MonoBehaviour
{
    public Constants.eCareer careerType;
    public GameObject featuredItemTransform;
    public GameObject grid;
    public GameObject storeItemPrefab;
        
    private List<StoreItemPrefabController> storeItems = new List<StoreItemPrefabController>();
    
    /// <summary>
    /// The careerType parameter shadows the field, and the field is not set here. PASTRY maps to
    /// PastryChef and VET to PetVet, and each product's careerType is compared against that string.
    /// Any other career leaves the target empty, which matches only products whose careerType is an
    /// empty string.
    /// </summary>
    public void Init(List<IAPItem> products, Constants.eCareer careerType, string focusedIAP)
    {
        string targetCareer = string.Empty;
        if (careerType == Constants.eCareer.PASTRY) targetCareer = "PastryChef";
        else if (careerType == Constants.eCareer.VET) targetCareer = "PetVet";

        int x = 0;
        // The loop indexes over the list's starting count, and products must not be null.
        int whileLimit = products.Count;

        IAPItem desiredItem = null;
        // The focused product is looked up once. When it belongs to this career, only it goes to
        // the featured slot and isFeatured flags are ignored. Otherwise each product's isFeatured
        // flag picks the slot.
        if (!string.IsNullOrEmpty(focusedIAP))
        {
            desiredItem  = products.Find(i => i.productTag == focusedIAP);
        }

        while (x < whileLimit)
        {
            IAPItem newItemData = products[x];

            //Skip the christmas pack cause it is not available
            if (newItemData.productTag == "Christmas_Pack")
            {
                x++;
                continue;
            }

            if (newItemData.careerType == targetCareer)
            {
                GameObject target = grid;
                // Grid items are shown at 85 percent scale and featured items at full size.
                Vector3 targetScale = new Vector3(.85f, .85f, .85f);            
                if (desiredItem != null && desiredItem.careerType == targetCareer)
                {
                    if (newItemData.productTag == focusedIAP)
                    {
                        target = featuredItemTransform;
                        targetScale = Vector3.one;
                    }
                }
                else if (newItemData.isFeatured)
                { 
                    target = featuredItemTransform;
                    targetScale = Vector3.one;
                }

                GameObject spawnedStoreItem = Instantiate<GameObject>(storeItemPrefab, target.transform);
                StoreItemPrefabController spc = spawnedStoreItem.GetComponent<StoreItemPrefabController>();

                spc.itemID = newItemData.productID;

                // A Mega_Bundle item keeps the careerType its prefab already has.
                if (newItemData.productTag != "Mega_Bundle")
                    spc.careerType = newItemData.careerType;

                // For example, a PetVet product with tag T loads the texture at
                // Textures/UI/Store/PetVet/T from Resources.
                spc.bannerGraphic.mainTexture = Resources.Load<Texture>("Textures/UI/Store/" + targetCareer + "/" + newItemData.productTag);

				string captionName = I2.Loc.ScriptLocalization.Get("LOC_KEY_StoreTitle_" + newItemData.productTag);
				// Falls back to productName when the localization lookup returns null or empty.
				spc.itemName.text = string.IsNullOrEmpty(captionName) ? newItemData.productName : captionName;

                spc.contentImage = newItemData.contentImage;
                spawnedStoreItem.transform.localScale = targetScale;

                // An item counts as owned when its own tag was bought. Any PetVet item other than
                // Mega_Bundle also counts as owned once the all-PetVet bundle is owned. Owned
                // items skip the price, receipt and storeItems steps below.
                if (User.Instance.HasIAP(newItemData.productTag)
                     || ((newItemData.productTag != "Mega_Bundle") && newItemData.careerType == "PetVet" && User.Instance.HasIAP(BundleNames.AllPetVetBundle)))
                {
                    spc.SetOwned();
                }
                else
                {
                    spc.priceStatusLabel.text = newItemData.localizedPriceString;

                    // The controller's live price wins. When that is empty, the product's stored
                    // productPrice is shown.
                    if (string.IsNullOrEmpty(IAPController.Instance.GetProductPrice(newItemData.productID)))
                    {
                        spc.priceStatusLabel.text = newItemData.productPrice;
                    }
                    else
                    {
                        spc.priceStatusLabel.text = IAPController.Instance.GetProductPrice(newItemData.productID);
                    }

                    // Receipt and availability are checked only after the controller is
                    // initialized. A product with a receipt is recorded for the user and marked
                    // owned, but it still goes on to the storeItems step below.
                    if (IAPController.Instance.IsInitialized())
                    {
                        if (IAPController.Instance.GetProductbyID(newItemData.productID).hasReceipt)
                        {
                            User.Instance.AddIAP(newItemData.productTag);
                            spc.SetOwned();
                        }

                        if (!IAPController.Instance.GetProductbyID(newItemData.productID).availableToPurchase)
                        {
                            spc.priceStatusLabel.text = I2.Loc.ScriptLocalization.Get("LOC_KEY_InAppStore_Disabled");
                            spc.SetDisable();
                        }
                    }

                    // Only a disabled item whose price label is empty is hidden and left
                    // untracked. Every other item here is kept for RestoreTransactions.
                    if (string.IsNullOrEmpty(spc.priceStatusLabel.text) && spc.disabled)
                    {
                        spawnedStoreItem.SetActive(false);
                    }
                    else
                    {
                        storeItems.Add(spc);
                    }
                }
            }
            x++;
        }

        // Reposition lays out the grid's children once all widgets have been spawned.
        grid.SetActive(true);
        grid.GetComponent<UIGrid>().Reposition();
    }
    public void ClearStore()
    {
        // Unity's Destroy takes effect at the end of the frame, so the children still exist until
        // then.
        for (int x = featuredItemTransform.transform.childCount - 1; x >= 0; x--)
        {
            var go = featuredItemTransform.transform.GetChild(x).gameObject;
            Destroy(go);
        }
        for (int x = grid.transform.childCount - 1; x >= 0; x--)
        {
            var go = grid.transform.GetChild(x).gameObject;
            Destroy(go);
        }
        storeItems.Clear();
    }

	public void RestoreTransactions()
	{
		foreach(var item in storeItems)
		{
			// Maps each tracked widget's itemID back to its product tag through the controller's
			// local product database. Every itemID must exist there, or reading productTag on the
			// missing entry throws.
			var iapTag = IAPController.Instance.GetLocalProductsDatabase().Find(x => x.productID == item.itemID).productTag;

            if (iapTag == "Christmas_Pack")
                continue;

			if (User.Instance.HasIAP(iapTag))
			{
				item.SetOwned();
			}
		}
	}
}
