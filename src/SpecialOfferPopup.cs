/*
 * An offer that unlocks a pet vet tool for watching a rewarded video. Each time it is enabled, it
 * shows the ad button when online with a video ready, and otherwise a message saying why not.
 * SetPetVetTool activates it and fills in the tool's sprite and localized name. UnlockItem plays
 * the video; its completion callback posts ToolSpecialOfferUnlock with the tool under "item" and
 * hides the popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpecialOfferPopup : MonoBehaviour
{
    public UITexture image;
    public UISprite sprite;
    public UILabel itemName;
    public UILabel totalReward;

    public GameObject NoAdAvailable;
    public GameObject adButton;

    PetVetToolItem petVetToolItem;

    void OnEnable()
    {
        SetupPopup();
    }

    void SetupPopup()
    {
        if (IsAdAvailable())
        {
            adButton.SetActive(true);
            NoAdAvailable.SetActive(false);
        }
        else
        {
            adButton.SetActive(false);
            NoAdAvailable.SetActive(true);
            if (IsNetAvailable())
            {
                // Online, but no video is ready.
                NoAdAvailable.GetComponentInChildren<UILabel>().text = "No Ad Available";
            }
            else
            {
                NoAdAvailable.GetComponentInChildren<UILabel>().text = "No internet Connection";
            }
        }
    }
    public bool IsAdAvailable()
    {
        if (IsNetAvailable())
        {
            if (FyberAds.instance.IsRewardedVideoAvailable())
            {
                return true;
            }
            return false;
        }
        return false;
    }
    public bool IsNetAvailable()
    {
        return !(Application.internetReachability == NetworkReachability.NotReachable);
    }

    public void SetPetVetTool(PetVetToolItem tool)
    {
        // Activating first runs OnEnable, so the ad state is refreshed before the tool fields are
        // set.
        gameObject.SetActive(true);
        petVetToolItem = tool;
        sprite.atlas = petVetToolItem.itemImg.atlas;
        sprite.spriteName = petVetToolItem.itemImg.spriteName;
        // The pastry flag is false, so the pet vet name table is used.
        itemName.text = I2.Loc.ScriptLocalization.Get(GetToolName(petVetToolItem.toolType.ToString(), false));
    }

    public void HidePopup()
    {
        gameObject.SetActive(false);
    }

    public void UnlockItem()
    {
        FyberAds.instance.ShowAd(FyberPlugin.AdFormat.REWARDED_VIDEO, delegate ()
        {
            // Runs only when the ad's completion callback fires.
            var args = new Dictionary<string, object>();
            args.Add("item", petVetToolItem);
            NotificationCenter.Instance.PostEvent(NotificationNames.ToolSpecialOfferUnlock, this, args);
            HidePopup();
        }, null);
    }

    private string GetToolName(string type, bool PastryChefCareer)
    {
        if (PastryChefCareer)
        {
            string key = type;
            if (PastryChefToolNames.toolsDictionary.ContainsKey(key))
            {
                return PastryChefToolNames.toolsDictionary[key];
            }
            Debug.LogError("Tool name not found");
            return string.Empty;
        }
        // Pet Vet Career
        var fantasySuffix = PetVetGameManager.Instance.currentPet.isFantasy ? "_Fantasy" : string.Empty;
        string key1 = type + fantasySuffix;
        if (PetVetToolNames.toolsDictionary.ContainsKey(key1))
        {
            return PetVetToolNames.toolsDictionary[key1];
        }
        Debug.LogError("Tool name not found");
        return string.Empty;
    }

    public void PlayAd()
    {
        FyberAds.instance.ShowAdButton();
    }
}
