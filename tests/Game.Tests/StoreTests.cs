using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Object = UnityEngine.Object;

// Through the start: the store the town holds, its upsell funnel, the ads, the daily reward and coin unlocks,
// and the saved progress read back on the next launch.
public class StoreTests
{
    internal const string Item = "PastryChefFront/Grid/StoreItem(Clone)";   // the pastry grid's first item: the Halloween pack

    static ChildsLock Gate() => Object.FindObjectOfType<ChildsLock>();

    // The grown-up reads "a x b = ?" and taps the answer showing the product (right) or another one (wrong); returns what the tap printed.
    internal static string Answer(Play play, bool right)
    {
        int[] ab = Gate().questionLabel.text.Split(new[] { " x ", " = ?" }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
        string product = (ab[0] * ab[1]).ToString();
        return play.Type("tap ChildsLock(Clone)/" + Gate().answerButtons.First(b => (b.GetComponentInChildren<UILabel>().text == product) == right).name);
    }

    // The first launch's day reward is claimed (10 coins), then the town is free to tap.
    static Play ClaimedTown(string dir = null)
    {
        var play = new Play(dir);
        play.Type("wait 9", "tap ClaimButton", "wait 2", "tap CloseButton");
        return play;
    }

    [Fact]
    public void TheBagOpensTheStoreAndAPurchaseGoesThroughTheGateToBillingWhoseUnpaidAnswerShowsThenCloses()
    {
        using var play = ClaimedTown();
        var billing = new List<string>();
        IAPController.Instance.OnPurchaseFail += reason => billing.Add(reason.ToString());
        IAPController.Instance.OnPurchaseSuccess += id => billing.Add("paid " + id);
        play.Type("tap ShoppingBag", "wait 1", "tap PetVetTab", "tap PastryChefTab", "tap " + Item + "/Info");
        Assert.Equal("PopupStore", IAPManager.Instance.tag);
        Assert.Equal("Halloween Pack", IAPManager.Instance.bundlePopup.GetComponent<IAPBundlePopup>().bundleName.text);

        play.Type("tap BundleCloseButton", "tap " + Item);
        Answer(play, right: false);
        Assert.True(Gate() == null && !IAPManager.Instance.isProcessing);
        Assert.Empty(billing);                         // the gate holds the purchase back
        play.Type("tap " + Item);
        Answer(play, right: true);
        Assert.Contains("label \"The purchase did not go through.\nPaymentDeclined\"", play.Type("wait 1", "show"));   // shown for 2 s
        play.Type("wait 2");
        Assert.Equal(new[] { "PaymentDeclined" }, billing);
        Assert.False(User.Instance.HasIAP("Halloween_Pack"));
        Assert.False(IAPManager.Instance.processDialog.gameObject.activeSelf);
        Assert.False(IAPManager.Instance.isProcessing);

        StandardPurchasingModule.TestApprovesNextPurchase();
        play.Type("tap " + Item);
        Answer(play, right: true);
        play.Type("wait 3", "tap StoreCloseButton", "wait 1");
        Assert.Equal("paid bbje_pc_dcp_04", billing[1]);
        Assert.True(User.Instance.HasIAP("Halloween_Pack"));
        Assert.Equal("Untagged", IAPManager.Instance.tag);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TheGatesCloseOrTheBackKeyCancelAPurchaseBackClosesTheStoreAndOfflineThePromptShows()
    {
        using var play = ClaimedTown();
        play.Type("tap ShoppingBag", "wait 1");
        foreach (string cancel in new[] { "tap ChildsLock(Clone)/Close", "back" })
        {
            play.Type("tap " + Item);
            Assert.True(Gate() != null && IAPManager.Instance.isProcessing);
            play.Type(cancel);
            Assert.True(Gate() == null && !IAPManager.Instance.isProcessing);
        }
        play.Type("back", "wait 1");
        Assert.Equal("Untagged", IAPManager.Instance.tag);
        Assert.False(User.Instance.HasIAP("Halloween_Pack"));

        Application.internetReachability = NetworkReachability.NotReachable;
        play.Type("tap ShoppingBag");
        Assert.Equal("Untagged", IAPManager.Instance.tag);
        play.Type("tap NoNetworkPrompt/OkButton");
        Assert.Null(GameObject.Find("NoNetworkPrompt"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void OnTheThirdLaunchTheFunnelOffersAProductOnMainBakingAndItsButtonOpensTheStore()
    {
        string dir = ContentTests.Temp();
        try
        {
            for (int launch = 1; launch <= 2; launch++) using (new Play(dir)) { }
            using var play = ClaimedTown(dir);
            play.Type("tap PastryChef", "wait 3");
            var offer = Object.FindObjectOfType<StoreFunnelPopup>();
            Assert.Equal(SceneNames.BakingJobSelect, EngineHost.ActiveScene);
            Assert.True(offer != null && offer.chosenIAP != "" && offer.itemName.text != "");
            Assert.Equal(4, PlayerPrefs.GetInt("LaunchesToWait"));
            play.Type("tap OfferStoreButton", "wait 2");
            Assert.Equal("PopupStore", IAPManager.Instance.tag);
            Assert.Empty(EngineHost.Exceptions);
        }
        finally { EngineHost.Reset(); Directory.Delete(dir, true); }
    }

    internal static T Child<T>(GameObject parent, string name) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    // The day's reward (10 coins), then in the kitchen's dry phase the locked mixer's lock opens the unlock popup, whose
    // coin button unlocks the tool for the reward data's hours (24) at 5 coins; its timer shows the time left; the
    // wallet shows the coins left.
    [Fact]
    public void TheDailyRewardsCoinsPayForATimedUnlockOfTheKitchensLockedToolShownWithItsTimeLeft()
    {
        using var play = new Play();
        play.Type("wait 10", "tap ClaimButton", "tap CloseButton", "tap PastryChef", "wait 2", "tap PastryTaskItem(Clone)", "tap BakeButton", "wait 2");
        play.Type(KitchenTests.Dry.Take(17).ToArray());
        play.Type("tap ToolLock");
        Assert.Contains("label \"You have 10 Coins\"", play.Type("show"));
        play.Type("tap UnlockWithCoins", "wait 1");
        Assert.Equal(5, Reward.Instance.currency);
        Assert.True(Reward.Instance.CheckItemUnlocked("PastryTool_ElectricMixer"));
        Assert.False(Object.FindObjectsOfType<PastryToolItem>().Single(t => t.toolType == PastryTools.ElectricMixer).isLocked);
        Assert.Contains("label \"23:59:", play.Type("show"));
        Assert.Contains("\"currency\":5", File.ReadAllText(Path.Combine(Application.persistentDataPath, "userRewardData.json")));
        play.Type("tap WalletButton");                 // the wallet opens the reward screen with the coins left
        Assert.Equal("5", GameObject.Find("RewardScreen(Clone)/WalletLabel").GetComponent<UILabel>().text);
        Assert.Empty(EngineHost.Exceptions);
    }

    // The settings and credits interstitials (ChartboostHandler, from the town's settings) and the exam room's special
    // offer (a rewarded video through FyberAds, from the store's root, warmed up by now): no ad is available, and the
    // game says so.
    [Fact]
    public void TheAdPathsRunToNoAdAvailable()
    {
        using var play = ClaimedTown();
        play.Type("tap SettingsMenuButton", "tap CreditsButton", "tap Game_SettingsNew(Clone)/CloseButton", "wait 2");
        Assert.Null(GameObject.Find("Game_SettingsNew(Clone)"));
        GameObject offer = new GameObject("SpecialOfferPopup");
        offer.SetActive(false);
        var popup = offer.AddComponent<SpecialOfferPopup>();
        popup.adButton = Child<Transform>(offer, "AdButton").gameObject;
        popup.NoAdAvailable = Child<Transform>(offer, "NoAdAvailable").gameObject;
        Child<UILabel>(popup.NoAdAvailable, "Label");
        offer.SetActive(true);
        Assert.Equal("No Ad Available", popup.NoAdAvailable.GetComponentInChildren<UILabel>().text);
        Assert.False(popup.adButton.activeSelf);

        popup.UnlockItem();
        play.Type("wait 11");
        Assert.Equal("Sorry, ad not available. Try again later.", Object.FindObjectOfType<MessagePrompt>().messageLabel.text);
        Assert.True(offer.activeSelf);                 // nothing unlocked: the popup stays
        bool failed = false;                           // a caller's own error callback hears of the time-out
        FyberAds.instance.ShowAd(FyberPlugin.AdFormat.REWARDED_VIDEO, null, () => failed = true);
        play.Type("wait 11");
        Assert.True(failed);
        Assert.Empty(EngineHost.Exceptions);
    }

    // In the exam room's dress-up (a Glam task's way in) the coin-locked Pink_Bow's badge opens the unlock popup: without
    // coins it refuses; with the day's reward, claimed from the wallet, it takes 5 coins and the badge goes. The coins
    // and the permanent unlock are read back on the next launch. The reward was claimed yesterday and the app stayed
    // open past midnight: a coin spend does not count as today's claim, so the next launch offers it.
    [Fact]
    public void ACoinPropUnlockAndTheCoinsLeftAreReadBackOnTheNextLaunch()
    {
        string dir = ContentTests.Temp();
        try
        {
            using (var play = new Play(dir))
            {
                play.Type("wait 9", "tap CloseButton", "tap PetVet", "wait 3", "tap Tiki(Clone)", "wait 1", "tap TreatButton");
                SceneDataTransfer.Instance.taskId = 0;
                SceneDataTransfer.Instance.customStep = PetVetGameManager.GameSteps.Popup;
                play.Type("wait 7", "tap OkButton", "wait 3", "tap Bow/Tab", "wait 1", "tap IAPLock", "tap CoinButton");
                Assert.True(GameObject.Find("UnlockPropPopup/NoEnoughCurrency").activeSelf);
                play.Type("tap NoEnoughCurrency/OkButton", "tap UnlockPropPopup/CloseButton", "tap WalletButton", "wait 1",
                          "tap ClaimButton", "wait 3", "tap RewardScreen(Clone)/CloseButton", "tap IAPLock");
                UserRewardData.instance.LastDay = DateTime.Now.AddDays(-1).ToString();
                play.Type("tap CoinButton", "wait 1");
                Assert.Equal(5, Reward.Instance.currency);
                Assert.Null(GameObject.Find("IAPLock"));
            }
            using (var play = new Play(dir))
            {
                play.Type("wait 9");
                Assert.True(Program.Menu.rewardScreen.RewardGrid[1].transform.Find("ClaimButton").gameObject.activeSelf);
                Assert.Equal(5, Reward.Instance.currency);
                Assert.True(Reward.Instance.CheckItemUnlocked("PetVetDeco_Pink_Bow_4"));
                Assert.Empty(EngineHost.Exceptions);
            }
        }
        finally { EngineHost.Reset(); Directory.Delete(dir, true); }
    }
}
