using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Object = UnityEngine.Object;

// Issue 11 through the start: the store the town holds, its upsell funnel, the ads, the daily reward and coin unlocks,
// and the saved progress read back on the next launch.
public class StoreTests
{
    const string Item = "PastryChefFront/Grid/StoreItem(Clone)";   // the pastry grid's first item: the Halloween pack

    static ChildsLock Gate() => Object.FindObjectOfType<ChildsLock>();

    // The grown-up reads "a x b = ?" and taps the answer showing the product (right) or another one (wrong).
    static void Answer(Play play, bool right)
    {
        int[] ab = Gate().questionLabel.text.Split(new[] { " x ", " = ?" }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
        string product = (ab[0] * ab[1]).ToString();
        play.Type("tap ChildsLock(Clone)/" + Gate().answerButtons.First(b => (b.GetComponentInChildren<UILabel>().text == product) == right).name);
    }

    // The first launch's day reward is claimed (10 coins), then the town is free to tap.
    static Play ClaimedTown(string dir = null)
    {
        var play = new Play(dir);
        play.Type("wait 9", "tap ClaimButton", "wait 2", "tap CloseButton");
        return play;
    }

    static string NewFolder() => Path.Combine(Path.GetTempPath(), "store-test-" + Guid.NewGuid().ToString("N"));

    [Fact]
    public void TheBagOpensTheStoreAndAPurchaseGoesThroughTheGateToBillingWhichAnswersUnpaid()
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
        play.Type("wait 3");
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
        string dir = NewFolder();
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
}
