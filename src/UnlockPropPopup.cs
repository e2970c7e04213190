/*
 * A popup for buying a locked pet prop with coins. SetPetProp activates it, loads the prop texture
 * from an asset bundle, shows the price and shows the coin button. UnlockItem checks the balance.
 * On success it deducts the price, records a permanent unlock, posts DecorationTemporalUnlock with
 * the prop under "item" and hides. With too few coins it shows a message, which CloseNoCurrencyMSg
 * closes.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnlockPropPopup : MonoBehaviour
{
    public UITexture image;
    public GameObject NoEnoughCurrencyMsg;

    public GameObject coinButton;
    public UILabel coinCostLabel;

    public GameObject adButton;
    PetProp currentProp;

    void ShowAdButton()
    {
        coinButton.SetActive(false);
        adButton.SetActive(true);

        // When offline, the ad button is disabled rather than hidden.
        adButton.GetComponent<UIButton>().SetState(IsNetAvailable() ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
       
    }
    bool IsNetAvailable()
    {
        return !(Application.internetReachability == NetworkReachability.NotReachable);
    }

    void ShowCoinButton()
    {
        coinButton.SetActive(true);
        adButton.SetActive(false);
    }

    public void SetPetProp(PetProp petProp)
    {
        gameObject.SetActive(true);
        currentProp = petProp;

        var texturePath = petProp.GetTexturePath();

        image.mainTexture = (Texture)Singleton<AssetManager>.Instance.GetAssetFromBundle(texturePath);
        coinCostLabel.text = petProp.coinCost.ToString();
        ShowCoinButton();
        Debug.Log("TODO: try to unlock with coins");
    }

    public void HidePopup()
    {
        gameObject.SetActive(false);
    }

    public void UnlockItem()
    {
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("item", currentProp);
        // For example, a price of 30 with 20 coins shows the message and deducts nothing.
        if (!Singleton<Reward>.Instance.CheckEnoughCurrency(currentProp.coinCost))
        {
            NoEnoughCurrencyMsg.SetActive(true);
            return;
        }
        Singleton<Reward>.Instance.DeductCurrency(currentProp.coinCost);
        Singleton<Reward>.Instance.UnlockItem(currentProp.GetLockID(), Constants.Career.PetVet, Reward.UnlockType.PermanentUnlock);

        // Posted only after the deduction and the unlock have both run.
        NotificationCenter.Instance.PostEvent(NotificationNames.DecorationTemporalUnlock, this, args);
        HidePopup();
    }

    public void CloseNoCurrencyMSg()
    {
        NoEnoughCurrencyMsg.SetActive(false);
    }
}
