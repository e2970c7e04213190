using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

// Issue 4's own classes through their callers: scene moves through the "loading" scene and back, the parental gate
// in front of a purchase, and the locks on the ingredient picker's tiles.
public class ScreenFlowTests
{
    // A fresh start of the app: a new data folder, and the game's plain singletons (the user save, the event bus)
    // made again, as a new process would (EngineHost.Reset destroys objects without OnDestroy, so nothing unsubscribes).
    internal static void Reset()
    {
        EngineHost.Reset();
        foreach (Type t in new[] { typeof(User), typeof(NotificationCenter) })
            t.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // The town offers the day's reward once a process, from the reward data the process loaded.
        typeof(MenuUIController).GetField("firstRun", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        typeof(UserRewardData).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    static void Tap(GameObject go) => UICamera.Notify(go, "OnClick", null);

    static void PressBack()
    {
        Input.SetKey(KeyCode.Escape, true);
        EngineHost.Step();
        Input.SetKey(KeyCode.Escape, false);
    }

    static T Child<T>(GameObject parent, string name) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    // The pastry content a device has downloaded before the town sends it to the job select (its sounds are read there).
    static void CopyPastryContent([CallerFilePath] string here = "")
    {
        string from = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "../../content/LoadedBundles/Android"));
        foreach (string f in Directory.GetFiles(from, "*.unity3d", SearchOption.AllDirectories))
        {
            string to = Path.Combine(AssetBundlesConfig.Instance.LocalBundlesDirectory, Path.GetRelativePath(from, f));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(f, to);
        }
    }

    [Fact]
    public void ScenesChangeThroughTheLoadingSceneAndTheBackKeyReturns()
    {
        Reset();
        EngineHost.SceneNames.AddRange(new[] { SceneNames.TownScene, "loading", SceneNames.BakingJobSelect });
        CopyPastryContent();
        SceneManager.LoadScene(SceneNames.TownScene);
        EngineHost.Step();
        new GameObject("ControllerAndroidInput").AddComponent<ControllerAndroidInput>();
        new GameObject("SceneTimer").AddComponent<SceneTimer>();
        GameSessionManager.Instance.currentProduct = new Product { DisplayName = "Cupcake", Type = "cupcake" };
        var button = new GameObject("ResetButton").AddComponent<ResetButton>();

        Tap(button.gameObject);
        EngineHost.Step();
        Assert.Equal("loading", EngineHost.ActiveScene);
        Assert.True(EngineHost.RunUntil(() => EngineHost.ActiveScene == SceneNames.BakingJobSelect, 2f));
        EngineHost.Run(0.2f);

        PressBack();
        Assert.True(EngineHost.RunUntil(() => EngineHost.ActiveScene == SceneNames.TownScene, 2f));
        EngineHost.Run(0.2f);
        PressBack();                                   // the first scene: nowhere to go back to
        EngineHost.Run(0.5f);

        Assert.Equal(new[] { SceneNames.TownScene, "loading", SceneNames.BakingJobSelect, "loading", SceneNames.TownScene },
            EngineHost.SceneLoads);
        Assert.Empty(EngineHost.Exceptions);
    }

    const string HalloweenID = "bbje_pc_dcp_04";

    // What the store holds: billing with the pastry packs, the IAP manager with its processing dialog, the popup panel,
    // and the Halloween pack's item on the pastry store front. billing records every answer billing gives.
    static StoreItemPrefabController BuildStore(List<string> billing)
    {
        var db = ScriptableObject.CreateInstance<IAPDatabase>();
        db.CreatePestryChefItems();
        new GameObject("IAPController").AddComponent<IAPController>().productDatabase = db;
        new GameObject("PopupMenuPanel").tag = "PopupMenuPanel";

        var iapObj = new GameObject("IAPManager");
        iapObj.SetActive(false);
        var iap = iapObj.AddComponent<IAPManager>();
        iap.nonConsumableIAPs = new List<IAPItem>();
        iap.Restorebutton = new GameObject("RestoreButton");
        iap.storeCloseBttn = new GameObject("CloseButton");
        var dialog = new GameObject("ProcessingDialog");
        dialog.SetActive(false);
        iap.processDialog = dialog.AddComponent<ProcessingDialog>();
        iap.processDialog.label = Child<UILabel>(dialog, "Label");
        iap.processDialog.sprite = Child<UITexture>(dialog, "Icon").gameObject;
        iap.processDialog.startTexture = new Texture2D(103, 128);
        iap.processDialog.onSuccessTexture = new Texture2D(128, 128);
        iap.processDialog.onFailTexture = new Texture2D(128, 128);
        iapObj.SetActive(true);

        var front = new GameObject("StoreFront");
        front.SetActive(false);
        front.AddComponent<StoreFront>().careerType = Constants.eCareer.PASTRY;
        var itemObj = new GameObject("HalloweenPack");
        itemObj.transform.SetParent(front.transform);
        itemObj.AddComponent<BoxCollider>();
        var item = itemObj.AddComponent<StoreItemPrefabController>();
        item.itemID = HalloweenID;
        item.bannerGraphic = Child<UITexture>(itemObj, "Banner");
        item.priceStatusLabel = Child<UILabel>(itemObj, "Price");
        item.itemName = Child<UILabel>(itemObj, "Name");
        item.infoButtonSprite = Child<UISprite>(itemObj, "Info");
        item.priceStickerSprite = Child<UISprite>(itemObj, "Sticker");
        front.SetActive(true);

        EngineHost.Step();                             // IAPManager starts billing
        IAPController.Instance.OnPurchaseFail += reason => billing.Add(reason.ToString());
        IAPController.Instance.OnPurchaseSuccess += id => billing.Add("paid " + id);
        EngineHost.Run(0.1f);
        return item;
    }

    static ChildsLock Gate() => UnityEngine.Object.FindObjectOfType<ChildsLock>();

    // The grown-up reads "a x b = ?" and taps the button showing the product (right) or another one (wrong).
    static void Answer(bool right)
    {
        int[] ab = Gate().questionLabel.text.Split(new[] { " x ", " = ?" }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
        string product = (ab[0] * ab[1]).ToString();
        Tap(Gate().answerButtons.First(b => (b.GetComponentInChildren<UILabel>().text == product) == right).gameObject);
    }

    [Fact]
    public void APurchaseGoesToBillingOnlyAfterTheGateIsPassed()
    {
        Reset();
        var billing = new List<string>();
        var item = BuildStore(billing);

        Tap(item.gameObject);
        EngineHost.Run(2f);
        Assert.True(Gate() != null);
        Assert.Empty(billing);                         // the gate holds the purchase back
        Answer(right: true);
        EngineHost.Run(2f);
        Assert.True(Gate() == null);
        Assert.Equal(new[] { "PaymentDeclined" }, billing);
        Assert.False(User.Instance.HasIAP("Halloween_Pack"));
        Assert.False(IAPManager.Instance.isProcessing);

        StandardPurchasingModule.TestApprovesNextPurchase();
        Tap(item.gameObject);
        EngineHost.Run(1f);
        Assert.Single(billing);
        Answer(right: true);
        EngineHost.Run(2f);
        Assert.Equal("paid " + HalloweenID, billing[1]);
        Assert.True(User.Instance.HasIAP("Halloween_Pack"));
        Assert.False(IAPManager.Instance.isProcessing);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AWrongAnswerTheCloseButtonOrTheBackKeyCancelThePurchase()
    {
        Reset();
        var billing = new List<string>();
        var item = BuildStore(billing);
        new GameObject("ControllerAndroidInput").AddComponent<ControllerAndroidInput>();

        foreach (Action close in new Action[] { () => Answer(right: false), () => Tap(Gate().closeButton.gameObject), PressBack })
        {
            Tap(item.gameObject);
            EngineHost.Step();
            Assert.True(Gate() != null && IAPManager.Instance.isProcessing);
            close();
            EngineHost.Run(2f);
            Assert.True(Gate() == null);
            Assert.False(IAPManager.Instance.isProcessing);
        }
        Assert.Empty(billing);
        Assert.False(User.Instance.HasIAP("Halloween_Pack"));
        Assert.Empty(EngineHost.Exceptions);
    }

    static Ingredient Frosting(string name, string pack) => new Ingredient { ReferenceName = name, FileName = name, Iap = pack };

    static bool Locked(Transform tile) => !tile.GetComponent<Collider>().enabled && tile.GetComponentInChildren<LockControls>() != null;

    [Fact]
    public void PickerTilesOfUnownedPacksAreLockedAndSortedLastUntilThePackIsBought()
    {
        Reset();
        GameSessionManager.Instance.currentProduct = new Product { DisplayName = "Cupcake", Type = "cupcake" };
        var selector = new GameObject("ScrollableSelector").AddComponent<GenericScrollableSelector>();
        var grid = Child<UIGrid>(selector.gameObject, "Grid");
        Child<BoxCollider>(grid.gameObject, "Template");
        var frostings = new List<Ingredient> { Frosting("Vanilla", "Free"), Frosting("Pumpkin", "Halloween_Pack"),
            Frosting("Berry", null), Frosting("Ghost", "Halloween_Pack"), Frosting("Lemon", "Fantastic_Fruit_Pack") };

        selector.InitGrid(IngredientLockController.SortByUnlocked(frostings), grid);   // as FrostingSequence fills it
        var tiles = Enumerable.Range(1, grid.transform.childCount - 1).Select(i => grid.transform.GetChild(i)).ToList();

        Assert.Equal(new[] { "Vanilla", "Berry", "Lemon", "Pumpkin", "Ghost" }, tiles.Select(t => t.name));
        Assert.Equal(new[] { false, false, false, true, true }, tiles.Select(Locked));
        Assert.Equal("Halloween_Pack", tiles[3].GetComponentInChildren<LockControls>().IAPName);

        User.Instance.AddIAP("Halloween_Pack");        // what IAPManager does on a paid purchase
        NotificationCenter.Instance.PostEvent(NotificationNames.IapPurchased, null, null);
        Assert.All(tiles, t => Assert.True(t.GetComponent<Collider>().enabled && t.GetComponentInChildren<LockControls>() == null));
        Assert.Equal(frostings, IngredientLockController.SortByUnlocked(frostings));   // all unlocked: the order stays
        Assert.Empty(EngineHost.Exceptions);
    }
}
