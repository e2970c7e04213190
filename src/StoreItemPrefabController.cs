/*
 * Controls one store entry: its banner, name and price label, and its info and purchase taps.
 * Awake expects a StoreFront on a parent, swaps icons for the pastry career and subscribes to
 * purchase notifications so the entry can mark itself owned. disabled blocks both info and
 * purchase; owned blocks only purchase.
 */
using UnityEngine;
using I2.Loc;
using System.Collections.Generic;

public class StoreItemPrefabController : CSMonoBehaviour
{
    public string itemID = null;
    public UITexture bannerGraphic= null;
    public UILabel priceStatusLabel = null;
    public UILabel itemName = null;
    public UISprite infoButtonSprite = null;
    public UISprite priceStickerSprite = null;
    public Texture contentImage = null;
    public string careerType = null;

    
    bool owned = false;
    public bool toUpperCase = false;
    /// <summary>
    /// Set only through SetEnable and SetDisable.
    /// </summary>
    public bool disabled { get; private set;}

    void Awake()
    {
        // Requires a StoreFront component on this object or a parent.
        if (GetComponentInParent<StoreFront>().careerType == Constants.eCareer.PASTRY)
        {
            infoButtonSprite.spriteName = "Icon_InformationPink";
            priceStickerSprite.spriteName = "Icon_Discount";
        }
        
        NotificationCenter.Instance.SubscribeToEvent(NotificationNames.IapPurchased, this, OnIAPPurchased);

    }

    void OnIAPPurchased(Dictionary<string, object> parms)
    {
        // Matches this entry to IAPManager's non-consumable list by product ID. It counts as owned
        // when the user has its tag, or, for the PetVet career, the all-PetVet bundle.
        var iapItem = IAPManager.Instance.nonConsumableIAPs.Find(x => x.productID == itemID);
        if (User.Instance.HasIAP(iapItem.productTag) ||
            (careerType == "PetVet" && User.Instance.HasIAP(BundleNames.AllPetVetBundle)))
        {
            SetOwned();
        }
    }

    void Update()
    {
        if (toUpperCase)
        {
            // Runs every frame while the flag is set, re-uppercasing any text written since.
            itemName.text = itemName.text.ToUpper();
        }
    }

    public void SetEnable()
    {
        bannerGraphic.color = Color.white;
        disabled = false;
    }

    public void SetDisable()
    {
        bannerGraphic.color = Color.gray;
        disabled = true;
    }

    public void SetOwned()
    {
        // Any exception while greying out and relabelling is logged and swallowed; owned may
        // already be true at that point.
        try
        {
            bannerGraphic.color = Color.gray;
            owned = true;
            priceStatusLabel.text = ScriptLocalization.Get("LOC_KEY_InAppStore_Owned");
        }
        catch (System.Exception e)
        {
            Debug.Log("catch " + e);
        }    
    }
    
    public void OpenInfo()
    {
        if (disabled)
            return;

        var iapItem = IAPManager.Instance.nonConsumableIAPs.Find(x => x.productID == itemID);
        // The description key is looked up by product tag. The mega bundle fills its ITEM1 and
        // ITEM2 placeholders with the two bundle titles.
        var description = ScriptLocalization.Get(BundleNames.ItemDescriptions[iapItem.productTag]);      
        if (iapItem.productTag == BundleNames.MegaBundle) 
        {
            description = description.Replace("<ITEM1>", ScriptLocalization.Get("LOC_KEY_StoreTitle_PastryChef_Everything_Pack"));
            description = description.Replace("<ITEM2>", ScriptLocalization.Get("LOC_KEY_StoreTitle_All_Pet_Vet_Bundle"));
        }

        // The popup gets the label texts as currently shown, plus the owned and disabled state.
        IAPManager.Instance.bundlePopup.GetComponent<IAPBundlePopup>().Init(
            itemName.text,
            description,
            itemID,
            priceStatusLabel.text,
            owned,
            disabled,
            contentImage
        );
            
        IAPManager.Instance.bundlePopup.GetComponent<IAPBundlePopup>().Open();

    }

    void OnClick()
    {
        // Taps do nothing on a disabled or owned entry, or before IAPController is initialized.
        if (disabled || owned) return;
        if (!IAPController.Instance.IsInitialized()) return;
        var iapItem = IAPManager.Instance.nonConsumableIAPs.Find(x => x.productID == itemID);

        // Skipped if IAPManager is already processing or the user owns the tag. Otherwise it marks
        // IAPManager as processing, makes this entry the focused purchase and opens the ChildsLock
        // prefab.
        if (!IAPManager.Instance.isProcessing && !(User.Instance.HasIAP(iapItem.productTag)))
        {
            IAPManager.Instance.isProcessing = true;

            IAPManager.Instance.FocusedProduct = this;
            IAPManager.Instance.transaction = IAPManager.TransactionType.Purchase;

            GameObject popUpPanel = GameObject.FindGameObjectWithTag("PopupMenuPanel");
            GameObject loader = NGUITools.AddChild(popUpPanel, Resources.Load<GameObject>("Prefabs/menus/ChildsLock"));
        }
    }
}
