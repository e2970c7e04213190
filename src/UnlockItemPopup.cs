/*
 * Runs the popup that spends coins to unlock a locked tool in either the pastry or pet vet game.
 * Each time it is enabled it refreshes the cost and balance labels and finds the locked tool on
 * screen; UnlockItemCoins then checks the balance, logs the unlock to analytics, records the
 * unlock and charges coins only if the item was not already unlocked, clears the tool's lock
 * visuals and closes. Any completed in-app purchase also closes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static Constants;
using I2.Loc;

public class UnlockItemPopup : CSMonoBehaviour
{
    public UISprite itemImage_PetVet;

    public UITexture itemImage_PastryChef;
    
    public UILabel msg;

    public UILabel totalReward;

    public UILabel tempUnlockLabel;

    public GameObject NoEnoughCurrencyMsg;
    
    public UILabel coinCostLabel;

    /// <summary>
    /// Set by GetItem; when both this and petVetToolItem are set, UnlockItem uses the pastry one.
    /// </summary>
    private PastryToolItem pastryItem;

    private PetVetToolItem petVetToolItem;

    private Reward.UnlockType unlockType;

    void Awake()
    {
        // Subscribed once in Awake, so any completed purchase closes the popup.
        NotificationCenter.Instance.SubscribeToEvent(NotificationNames.IapPurchased, this, HandlePurchase);
    }
    
    void HandlePurchase(Dictionary<string, object> parms)
    {
        Close();
    }

    void Start()
    {
    }

    /// <summary>
    /// Order matters: UpdateTotalReward writes msg, and GetItem then overwrites it with the tool
    /// name whenever a locked tool is found.
    /// </summary>
    void OnEnable()
    {
        UpdateTotalReward();
        UpdateTempUnlockHours();
        GetItem();
    }

    public void UpdateTempUnlockHours()
    {
        // Every "24" in the localized text is replaced with the regular unlock duration, so with a
        // duration of 12 the text shows "12" there instead.
        tempUnlockLabel.text =
            ScriptLocalization.Get(
                "LOC_KEY_General_Unlock24").Replace("24",
                    Reward.Instance.GetUnlockDuration(Reward.UnlockType.RegularUnlock).ToString());
    }


    void UnlockItem()
    {
        if (pastryItem != null)
        {
            UnlockItemPastryChef();
        }
        else if (petVetToolItem != null)
        {
            UnlockPetVetItem();
        }
    }

    public void UnlockItemCoins()
    {
        unlockType = Reward.UnlockType.RegularUnlock;
        UnlockItem();
    }
    void UnlockItemPastryChef()
    {
        // Short of coins, only the warning shows; the popup stays open and nothing is logged or
        // charged.
        if (!Reward.Instance.CheckEnoughCurrency(Reward.Instance.toolUnlockTokenCost))
        {
            NoEnoughCurrencyMsg.SetActive(true);
            return;
        }

        Product product = GameSessionManager.Instance.currentProduct;
        string playtype = product.isFreePlay ? PlayTypeNames.freePlay : PlayTypeNames.regular;
        // The analytics event fires before the unlock check, so it is sent even when the item was
        // already unlocked; cupcake versus cake depends on a case-sensitive "cupcake" in the
        // product type.
        MyTreasureDataPlugin.Instance.TD_Event_content_unlocked(product.DisplayMsg, playtype, CareerNames.PastryChef,
            SceneNames.BakingScene, GetToolName(pastryItem.toolType.ToString(), true), product.Type.Contains("cupcake") ? ContentTypeNames.cupcakes : ContentTypeNames.cakes);


        bool isItemUnlocked = Reward.Instance.CheckItemUnlocked(pastryItem.GetLockID());
        // Coins are charged and spending logged only when the item is not yet unlocked; the
        // on-screen unlock below happens either way.
        if (!isItemUnlocked)
        {
            Reward.Instance.UnlockItem(pastryItem.GetLockID(), Constants.Career.PastryChef, unlockType);
            Reward.Instance.DeductCurrency(Reward.Instance.toolUnlockTokenCost);
            MyTreasureDataPlugin.Instance.TD_Event_currency_spent(GetToolName(pastryItem.toolType.ToString(), true), Reward.Instance.toolUnlockTokenCost.ToString());
        }

        pastryItem.lockItem.SetActive(false);
        pastryItem.itemImg.color = Color.white;
        pastryItem.ShowTimedUnlock();
        Close();
    }

    void UnlockPetVetItem()
    {
        if (!Reward.Instance.CheckEnoughCurrency(Reward.Instance.toolUnlockTokenCost))
        {
            NoEnoughCurrencyMsg.SetActive(true);
            return;
        }

        PetData pet = PetVetGameManager.Instance.currentPet;
        string type = pet.isFantasy ? ContentTypeNames.FantasyPets : ContentTypeNames.normalPets;
        string playtype = PetVetGameManager.Instance.isPetManiaTask ? PlayTypeNames.freePlay : PlayTypeNames.regular;
        MyTreasureDataPlugin.Instance.TD_Event_content_unlocked(pet.petName, playtype, CareerNames.PetVet,
            SceneNames.PetExamRoom, GetToolName(petVetToolItem.toolType.ToString(), false), type);

        // As on the pastry path, this check uses the lock ID, which is the same key passed to
        // UnlockItem.
        bool isItemUnlocked = Reward.Instance.CheckItemUnlocked(petVetToolItem.GetLockID());
        if (!isItemUnlocked)
        {
            Reward.Instance.UnlockItem(petVetToolItem.GetLockID(), Career.PetVet, unlockType);
            Reward.Instance.DeductCurrency(Reward.Instance.toolUnlockTokenCost);
            MyTreasureDataPlugin.Instance.TD_Event_currency_spent(GetToolName(petVetToolItem.toolType.ToString(), false), Reward.Instance.toolUnlockTokenCost.ToString());
        }

        petVetToolItem.lockItem.SetActive(false);
        petVetToolItem.itemImg.color = Color.white;
        petVetToolItem.ShowTimedUnlock();
        Close();
    }

    public void Store()
    {
        // Opens the pastry store on the chef equipment pack; the pet vet store opens with no
        // product named.
        IAPManager.Instance.OpenStore(eCareer.PASTRY, "Chef_Equipment_Pack");
    }

    public void StorePetVet()
    {
        IAPManager.Instance.OpenStore(eCareer.VET);
    }

    void UpdateTotalReward()
    {
        // Example: with a cost of 5 and 12 coins, the labels read " Use 5 coins to unlock item for
        // one time", "You have 12 Coins" and "x5".
        msg.text = " Use " + Reward.Instance.toolUnlockTokenCost + " coins to unlock item for one time";
        totalReward.text = "You have " + Reward.Instance.currency + " Coins";

        coinCostLabel.text = "x" + Reward.Instance.toolUnlockTokenCost.ToString();
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void CloseNoCurrencyMSg()
    {
        NoEnoughCurrencyMsg.SetActive(false);
    }


    public void GetItem()
    {
        // Every locked tool found overwrites the previous choice, so the last one returned is
        // used; if none is locked the field keeps its earlier value.
        PastryToolItem[] items = UnityEngine.Object.FindObjectsOfType<PastryToolItem>(); 

        //search for locked item
        foreach (PastryToolItem item in items)
        {
            Debug.Log(" tools : " + item.toolType);
            if (item.isLocked)
            {
                pastryItem = item;
                itemImage_PastryChef.mainTexture = pastryItem.itemImg.mainTexture;
                // Freeing the aspect ratio lets MakePixelPerfect size the widget to the texture,
                // then locking it to height and setting 167 scales the width in proportion.
                itemImage_PastryChef.keepAspectRatio = UIWidget.AspectRatioSource.Free;
                itemImage_PastryChef.MakePixelPerfect();
                itemImage_PastryChef.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                itemImage_PastryChef.height = 167;
                msg.text = GetToolName(pastryItem.toolType.ToString(), true);
            }
        }

        // Searched after pastry tools, so a locked pet vet tool takes over msg if both exist.
        PetVetToolItem[] petVetItems = UnityEngine.Object.FindObjectsOfType<PetVetToolItem>();

        //search for locked item
        foreach (PetVetToolItem item in petVetItems)
        {
            Debug.Log(" tools : " + item.toolType);
            if (item.isLocked)
            {
                petVetToolItem = item;
                itemImage_PetVet.atlas = petVetToolItem.itemImg.atlas;
                itemImage_PetVet.spriteName = petVetToolItem.itemImg.spriteName;
                msg.text = GetToolName(petVetToolItem.toolType.ToString(), false);
            }
        }
    }

    /// <summary>
    /// Maps a tool enum name to its localized display name, or logs an error and returns an empty
    /// string if the lookup table lacks the key.
    /// </summary>
    private string GetToolName(string type, bool PastryChefCareer)
    {
        if (PastryChefCareer)
        {
            string keyName = type;
            // Check to make sure dictionary has key:
            if (PastryChefToolNames.toolsDictionary.ContainsKey(keyName))
            {
                // If so, grab the value associated with that key:
                return ScriptLocalization.Get(PastryChefToolNames.toolsDictionary[keyName]);
            }
            else
            {
                // else value hasn't been found, print a debug message: 
                Debug.LogError("Tool name not found");
                return string.Empty;
            }
        }
        else
        {
            // Fantasy pets use separate keys, e.g. XRay becomes XRay_Fantasy, which depends on
            // currentPet being set.
            string fantasyString = (PetVetGameManager.Instance.currentPet.isFantasy) ? "_Fantasy" : string.Empty;
            string keyName = type + fantasyString;
            // Check to make sure dictionary has key:
            if (PetVetToolNames.toolsDictionary.ContainsKey(keyName))
            {
                // If so, grab the value associated with that key:
                return ScriptLocalization.Get(PetVetToolNames.toolsDictionary[keyName]);
            }
            else
            {
                // else value hasn't been found, print a debug message: 
                Debug.LogError("Tool name not found");
                return string.Empty;
            }
        }
    }
    
}
