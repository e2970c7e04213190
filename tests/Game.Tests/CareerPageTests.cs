using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Object = UnityEngine.Object;

// The pastry chef career page (main_baking) played from the start with typed commands: the cards and their locks,
// a job's bake reaching the kitchen, free play behind its pack, stars, title and the career graph.
public class CareerPageTests
{
    static Play ToCareerPage(params string[] more)
    {
        var play = new Play();
        play.Type("wait 9", "tap ClaimButton", "tap CloseButton");
        play.Type(more);
        play.Type("tap PastryChef", "wait 4");
        Assert.Equal(SceneNames.BakingJobSelect, EngineHost.ActiveScene);
        return play;
    }

    static ProductPrefab[] Cards(string list) => GameObject.Find(list + "/Grid").GetComponentsInChildren<ProductPrefab>();

    const string Featured = "PastryChefFront/Featured/StoreItem(Clone)";

    // The store opened on the pack: its item is featured, and a tap on it asks the parental gate, answered right.
    internal static void BuyFeatured(Play play, string pack)
    {
        Assert.Equal("PopupStore", IAPManager.Instance.tag);
        Assert.Equal(pack, GameObject.Find(Featured).GetComponent<UITexture>().mainTexture.name);
        play.Type("tap " + Featured);
        StoreTests.Answer(play, right: true);
        play.Type("wait 3");
    }

    [Fact]
    public void ArrivalShowsTenCardsWithTheFirstPackOpenAndALockedCardTakesTheTapOnItsLock()
    {
        using var play = ToCareerPage();
        ProductPrefab[] cards = Cards("CareerTaskList");
        Assert.Equal(10, cards.Length);
        Assert.Equal(new[] { BundleNames.FantasticFruit, BundleNames.FantasticFruit },
            cards.Where(c => !c.productLock.activeSelf).Select(c => c.name));
        Assert.DoesNotContain(cards, c => c.stars[0].activeSelf);

        Assert.Matches("taken by .*CareerTaskList/Grid/PastryTaskItem\\(Clone\\)/Lock\n", play.Type("tap Lock", "wait 1"));
        Assert.Null(GameObject.Find("CupCakePopUp2(Clone)"));
        Assert.Equal("PopupStore", IAPManager.Instance.tag);
        Assert.Equal(BundleNames.FancyFlower, GameObject.Find(Featured).GetComponent<UITexture>().mainTexture.name);
    }

    [Fact]
    public void TheFirstCardsRecipeBakesInTheKitchenWithTheSessionStartedAndBackEndsIt()
    {
        using var play = ToCareerPage();
        play.Type("tap PastryTaskItem(Clone)");
        GameObject popup = GameObject.Find("CupCakePopUp2(Clone)");
        Assert.Equal(2, popup.transform.Find("Requirements").childCount);

        play.Type("tap BakeButton", "wait 2");
        Assert.Equal(new[] { SceneNames.BakingJobSelect, "loading", SceneNames.BakingScene }, EngineHost.SceneLoads.TakeLast(3));
        GameSessionManager session = Singleton<GameSessionManager>.Instance;
        Assert.Equal(1, session.currentProduct.Id);
        Assert.NotNull(session.currentIngredients);
        Assert.NotNull(session.itemStates);

        play.Type("back", "wait 2");
        Assert.Equal(SceneNames.BakingJobSelect, EngineHost.ActiveScene);
        Assert.Null(Object.FindObjectOfType<GameSessionManager>());
    }

    // Locked without its pack; once a purchase of it goes through, its orders take taps and one reaches the kitchen.
    [Fact]
    public void FreePlayIsLockedWithoutItsPackAndListsItsOrdersOnceBought()
    {
        using var play = ToCareerPage();
        play.Type("tap FreePlayButton", "wait 3");
        ProductPrefab[] orders = Cards("FreePlayTaskList");
        Assert.Equal(FreePlayPastryController.NumPerRound, orders.Length);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "ProductList0.json")));
        Assert.All(orders, o => Assert.False(o.GetComponent<Collider>().enabled));
        Assert.Contains("taken by UI Root/PopupMenuPanel/PastryChef_CareerPagev2(Clone)/FreePlayParent/FreePlayLock\n", play.Type("tap FreePlayLock", "wait 1"));

        StandardPurchasingModule.TestApprovesNextPurchase();
        BuyFeatured(play, BundleNames.FreePlay);
        play.Type("tap StoreCloseButton", "wait 1");
        Assert.True(User.Instance.HasIAP(BundleNames.FreePlay));
        Assert.Null(GameObject.Find("FreePlayLock"));
        Assert.All(orders, o => Assert.True(o.GetComponent<Collider>().enabled));
        play.Type("tap FreePlayTaskList/Grid/PastryTaskItem(Clone)", "tap BakeButton", "wait 2");
        Assert.Equal(SceneNames.BakingScene, EngineHost.ActiveScene);
        Assert.True(Singleton<GameSessionManager>.Instance.currentProduct.isFreePlay);
    }

    // The first pack finished in the kitchen (as ScoreConsole leaves it): its cards show their stars, the count rises
    // to 2, the title becomes apprentice with 2 stars to go, and the graph opens by itself; StarCount opens it again.
    [Fact]
    public void FinishedProductsGiveStarsATitleAndTheGraph()
    {
        using var play = new Play();
        User.Instance.FinishedProducts[0] = User.Instance.FinishedProducts[1] = true;
        User.Instance.StarsEarnedLastRound = 2;
        play.Type("wait 9", "tap ClaimButton", "tap CloseButton", "tap PastryChef", "wait 5");

        Assert.Equal(new[] { true, true, false }, Cards("CareerTaskList").Take(3).Select(c => c.stars[0].activeSelf));
        Assert.Equal(PastryTitle.APPRENTICE, User.Instance.Title);
        var title = Object.FindObjectOfType<CareerTitleController>();
        Assert.Equal("2", title.starCount.text);
        Assert.Equal("2", title.starsToNextLabel.text);
        GameObject graph = GameObject.Find("CareerProgressPopUp(Clone)");
        Assert.Equal(new[] { "2", "4", "6", "8" }, graph.GetComponentsInChildren<CareerGraphStep>().Select(s => s.countLabel.text).Where(t => t != ""));
        Assert.True(graph.transform.Find("Badges/Apprentice").gameObject.activeSelf);
        Assert.False(graph.transform.Find("Badges/Pastry").gameObject.activeSelf);

        play.Type("tap CloseButton");
        Assert.Null(GameObject.Find("CareerProgressPopUp(Clone)"));
        play.Type("tap StarCount", "wait 1");
        Assert.Equal(8, GameObject.Find("CareerProgressPopUp(Clone)").GetComponentsInChildren<CareerGraphStep>().Length);
    }
}
