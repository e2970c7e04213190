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

// Issue 4's own classes through their callers: scene moves through the "loading" scene and back, and the locks on the
// ingredient picker's tiles, opened by the pack bought in the town's store (its parental gate is tested in StoreTests).
public class ScreenFlowTests
{
    // A fresh start of the app: a new data folder, and the game's plain singletons (the saves, the event bus) made again,
    // as a new process would (EngineHost.Reset destroys objects without OnDestroy, so nothing unsubscribes). Play also
    // starts afresh the statics the town's first launch reads.
    internal static void Reset()
    {
        EngineHost.Reset();
        foreach (Type t in new[] { typeof(User), typeof(NotificationCenter), typeof(PetVetUserData) })
            t.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    static void Tap(GameObject go) => UICamera.Notify(go, "OnClick", null);

    static void PressBack()
    {
        Input.SetKey(KeyCode.Escape, true);
        EngineHost.Step();
        Input.SetKey(KeyCode.Escape, false);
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

    static Ingredient Frosting(string name, string pack) => new Ingredient { ReferenceName = name, FileName = name, Iap = pack };

    static bool Locked(Transform tile) => !tile.GetComponent<Collider>().enabled && tile.GetComponentInChildren<LockControls>() != null;

    [Fact]
    public void PickerTilesOfUnownedPacksAreLockedAndSortedLastUntilThePackIsBought()
    {
        using var play = new Play();
        play.Type("wait 9", "tap ClaimButton", "wait 2", "tap CloseButton");
        GameSessionManager.Instance.currentProduct = new Product { DisplayName = "Cupcake", Type = "cupcake" };
        var selector = new GameObject("ScrollableSelector").AddComponent<GenericScrollableSelector>();
        selector.containerTexture = new GameObject("Container");   // SideSelectionDialog.Start scales it
        var grid = StoreTests.Child<UIGrid>(selector.gameObject, "Grid");
        StoreTests.Child<BoxCollider>(grid.gameObject, "Template");
        var frostings = new List<Ingredient> { Frosting("Vanilla", "Free"), Frosting("Pumpkin", "Halloween_Pack"),
            Frosting("Berry", null), Frosting("Ghost", "Halloween_Pack"), Frosting("Lemon", "Fantastic_Fruit_Pack") };

        selector.InitGrid(IngredientLockController.SortByUnlocked(frostings), grid);   // as FrostingSequence fills it
        var tiles = Enumerable.Range(1, grid.transform.childCount - 1).Select(i => grid.transform.GetChild(i)).ToList();

        Assert.Equal(new[] { "Vanilla", "Berry", "Lemon", "Pumpkin", "Ghost" }, tiles.Select(t => t.name));
        Assert.Equal(new[] { false, false, false, true, true }, tiles.Select(Locked));
        Assert.Equal("Halloween_Pack", tiles[3].GetComponentInChildren<LockControls>().IAPName);

        StandardPurchasingModule.TestApprovesNextPurchase();   // the pack bought in the town's store, through the gate
        play.Type("tap ShoppingBag", "wait 1", "tap " + StoreTests.Item);
        StoreTests.Answer(play, right: true);
        play.Type("wait 3");
        Assert.All(tiles, t => Assert.True(t.GetComponent<Collider>().enabled && t.GetComponentInChildren<LockControls>() == null));
        Assert.Equal(frostings, IngredientLockController.SortByUnlocked(frostings));   // all unlocked: the order stays
        Assert.Empty(EngineHost.Exceptions);
    }
}
