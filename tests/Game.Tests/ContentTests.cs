using System;
using System.IO;
using System.Linq;
using I2.Loc;
using SevenZip.Compression.RangeCoder;
using UnityEngine;
using Xunit;

// The careers' content on the content server (download, versions, offline), the remote app config, and the
// parts no scene holds (painting, LZMA, equipping) placed on objects as a scene would.
public class ContentTests
{
    static readonly string[] ToPastryChef = { "wait 9", "tap ClaimButton", "tap CloseButton", "tap PastryChef", "wait 2" };
    internal static string Temp() => Path.Combine(Path.GetTempPath(), "content-test-" + Guid.NewGuid().ToString("N"));
    static string Bundles(string dir) => Path.Combine(dir, "persistent", "AssetBundles", "LoadedBundles");

    static void With(string name, string value, Action job)
    {
        Environment.SetEnvironmentVariable(name, value);
        try { job(); }
        finally { Environment.SetEnvironmentVariable(name, null); EngineHost.Reset(); }
    }

    // A first launch downloads the career's bundles and the kitchen's art loads from them; the next launch, from a
    // server where one bundle's version was raised, downloads that bundle alone.
    [Fact]
    public void TheCareerDownloadsItsBundlesOnceAndAgainOnlyWhereTheVersionRose()
    {
        string dir = Temp(), server = Temp();
        using (var play = new Play(dir))
        {
            play.Type(ToPastryChef);
            Assert.Equal(SceneNames.BakingJobSelect, EngineHost.ActiveScene);
            Assert.Equal("Whisk_SD", AssetManager.Instance.GetAssetFromBundle("Textures/PastryChef/Tools/Whisk_SD").name);
        }
        string manifest = File.ReadAllText(Path.Combine(Bundles(dir), "DownloadedPastryChefABManifest.json"));
        Assert.True(!manifest.Contains("\"Downloaded\": false"), manifest);
        var old = new DateTime(2000, 1, 1);
        foreach (string f in Directory.GetFiles(Bundles(dir), "*.unity3d", SearchOption.AllDirectories)) File.SetLastWriteTime(f, old);

        string content = Path.Combine(AppContext.BaseDirectory, "content");
        foreach (string f in Directory.GetFiles(content, "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(server, Path.GetRelativePath(content, f));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(f, to);
        }
        string remote = Path.Combine(server, "LoadedBundles", "Android", "PastryChefABManifest.json");
        File.WriteAllText(remote, File.ReadAllText(remote).Replace("\"textures/pastrychef/tools\", \"Version\": 1", "\"textures/pastrychef/tools\", \"Version\": 2"));
        With("GAME_CDN_URL", "file://" + server, () =>
        {
            using var play = new Play(dir);
            play.Type("wait 9", "tap PastryChef", "wait 2");
            Assert.Equal(SceneNames.BakingJobSelect, EngineHost.ActiveScene);
        });
        var fresh = Directory.GetFiles(Bundles(dir), "*.unity3d", SearchOption.AllDirectories).Where(f => File.GetLastWriteTime(f) > old);
        Assert.Equal(new[] { Path.Combine(Bundles(dir), "textures", "pastrychef", "tools.unity3d") }, fresh);
        Directory.Delete(dir, true); Directory.Delete(server, true);
    }

    // A bundle missing on the server stops the career's download with the connection message, and the town stays.
    [Fact]
    public void ABundleMissingOnTheServerStopsTheDownloadWithTheConnectionMessage()
    {
        string server = Temp(), content = Path.Combine(AppContext.BaseDirectory, "content");
        foreach (string f in Directory.GetFiles(content, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith("tools.unity3d")))
        {
            string to = Path.Combine(server, Path.GetRelativePath(content, f));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(f, to);
        }
        With("GAME_CDN_URL", "file://" + server, () =>
        {
            using var play = new Play();
            play.Type(ToPastryChef.Concat(new[] { "wait 5" }).ToArray());
            Assert.Equal(" Failed to connect.  Verify your internet connection.", GameObject.Find("MessagePopup/Label").GetComponent<UILabel>().text);
            Assert.Equal(SceneNames.TownScene, EngineHost.ActiveScene);
        });
        Directory.Delete(server, true);
    }

    // A career entered, the town's AtlasManager points the career's reference atlas at the one in its bundle.
    [Fact]
    public void EnteringACareerPointsItsReferenceAtlasAtTheBundlesAtlas()
    {
        using var play = new Play();
        play.Type(ToPastryChef);
        UIAtlas kitchen = Resources.Load<UIAtlas>("Atlases/PastryChefAtlases/Kitchen");
        Assert.Same(AssetManager.Instance.GetAssetFromBundle("Atlases/PastryChefAtlases/Kitchen.prefab"), kitchen.replacement.gameObject);
        Assert.Equal("Kitchen", kitchen.spriteMaterial.name);
    }

    // Both careers in one session (the second from a new town) record each career's downloads under its own
    // manifest, so the next launch's pastry chef tap downloads nothing.
    [Fact]
    public void BothCareersInOneSessionRecordEachCareersDownloadsAndTheNextLaunchDownloadsNothing()
    {
        string dir = Temp();
        using (var play = new Play(dir)) play.Type(ToPastryChef.Concat(new[] { "wait 1", "back", "wait 3", "tap PetVet", "wait 5" }).ToArray());
        foreach (string career in new[] { "PastryChef", "PetVet" })
        {
            string manifest = File.ReadAllText(Path.Combine(Bundles(dir), "Downloaded" + career + "ABManifest.json"));
            Assert.True(!manifest.Contains("false") && !manifest.Contains(career == "PetVet" ? "pastrychef" : "petvet/"), manifest);
        }
        using (var play = new Play(dir)) Assert.DoesNotContain("downloaded ", play.Type("wait 9", "tap PastryChef", "wait 3"));
        Assert.Equal(SceneNames.BakingJobSelect, EngineHost.ActiveScene);
        Directory.Delete(dir, true);
    }

    // Offline, the first launch says so, and a career tap shows the server-unavailable alert and stays in the town.
    [Fact]
    public void OfflineTheFirstLaunchAsksForTheInternetAndACareerTapFindsNoServer()
    {
        With("GAME_NETWORK", "off", () =>
        {
            using var play = new Play();
            play.Type("wait 2");
            Assert.Equal(ScriptLocalization.Get("LOC_KEY_EnableInternet"), GameObject.Find("MessagePopup/Label").GetComponent<UILabel>().text);
            play.Type("tap OkButton", "wait 7", "tap ClaimButton", "tap CloseButton", "tap PastryChef");
            Assert.Equal(ScriptLocalization.Get("LOC_KEY_General_ServerUnavailable"), GameObject.Find("AlertDialog/Label").GetComponent<UILabel>().text);
            Assert.Equal(SceneNames.TownScene, EngineHost.ActiveScene);
        });
    }

    // The launch reads the remote config: AppConfig.json saved, DynamicCDNServerURL set, and the new server's first
    // clearing of the bundles folder still lets the career download and open.
    [Fact]
    public void TheLaunchReadsTheRemoteConfigAndTheCareerDownloadsFromItsServer()
    {
        string config = Path.Combine(Temp() + ".json"), cdn = "file://" + Path.Combine(AppContext.BaseDirectory, "content");
        File.WriteAllText(config, "{\"AppConfig\": {\"BookAvailability\": {}, \"CDNServerURL\": \"" + cdn + "\", \"SplashScreenURL\": \"\"}}");
        With("GAME_CONFIG_URL", "file://" + config, () =>
        {
            using var play = new Play();
            play.Type(ToPastryChef);
            Assert.Equal(cdn, PlayerPrefs.GetString("DynamicCDNServerURL"));
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "AppConfig.json")));
            Assert.Equal(SceneNames.BakingJobSelect, EngineHost.ActiveScene);
        });
        File.Delete(config);
    }

    // texturePainter on a mesh under a touch held at the screen's centre: the brush's 13 pixels turn white around the
    // touched texel of its black 64x32 guide; and MaskEraserScript blacks the mask's texel under a touch.
    [Fact]
    public void ATouchPaintsTheBrushIntoTheGuideAndErasesTheMaskUnderIt()
    {
        EngineHost.Reset();
        Camera cam = new GameObject("Camera").AddComponent<Camera>();
        cam.orthographic = true; cam.transform.position = new Vector3(0f, 0f, -10f);
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
        canvas.AddComponent<MeshCollider>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(2f, 1f, 0.1f)) };
        var painter = canvas.AddComponent<texturePainter>();
        painter.cameraToUse = cam;
        EngineHost.Step();
        Input.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f)); Input.SetMouseButton(0, true);
        EngineHost.Step();
        Color[] px = painter.texture.GetPixels();
        Assert.Equal(13, px.Count(p => p == Color.white));
        Assert.Equal(Color.white, painter.texture.GetPixel(34, 16));
        Assert.Equal(Color.black, painter.texture.GetPixel(34, 17));

        UnityEngine.Object.DestroyImmediate(canvas);
        cam.gameObject.AddComponent<UICamera>();
        var masked = new GameObject("Masked"); masked.SetActive(false);
        var tex = masked.AddComponent<UITexture>();
        tex.material = new Material((Shader)null); tex.width = 100; tex.height = 100;
        masked.AddComponent<BoxCollider>().size = new Vector3(100f, 100f, 0f);
        var eraser = masked.AddComponent<MaskEraserScript>();
        eraser.mask = new Texture2D(8, 8);
        masked.SetActive(true);
        Input.SetMousePosition(new Vector3(Screen.width / 2f + 1f, Screen.height / 2f + 1f));
        EngineHost.Step();
        Assert.Equal(new[] { 4 * 8 + 4 }, eraser.mask.GetPixels().Select((p, i) => (p, i)).Where(t => t.p == Color.black).Select(t => t.i));
        Input.SetMouseButton(0, false);
        EngineHost.Reset();
    }

    // LZMA's bit-tree decoder reads back, from a range coder's stream, the symbols coded into it, most significant
    // bit first (Decode) and least significant first (ReverseDecode): ten 3-bit symbols range-coded each way.
    [Fact]
    public void TheBitTreeDecoderReadsBackTheCodedSymbolsInBothBitOrders()
    {
        uint[] symbols = { 5, 0, 7, 3, 6, 1, 2, 4, 5, 5 };
        var streams = new[] { new byte[] { 0x00, 0xA3, 0x9E, 0xEA, 0xDB, 0x08, 0x06, 0x1A }, new byte[] { 0x00, 0xA3, 0xC7, 0x42, 0x5C, 0xAB, 0x96, 0x3B } };
        foreach (bool reverse in new[] { false, true })
        {
            var rc = new Decoder();
            rc.Init(new MemoryStream(streams[reverse ? 1 : 0]));
            var tree = new BitTreeDecoder(3);
            tree.Init();
            Assert.Equal(symbols, symbols.Select(_ => reverse ? tree.ReverseDecode(rc) : tree.Decode(rc)).ToArray());
        }
    }

    // EquipItems equips the database's items by id on start (an unknown id is skipped) and leaves; EquipRandomItem's
    // click equips one of the first database's items.
    [Fact]
    public void ItemsAreEquippedByIdOnStartAndAtRandomOnAClick()
    {
        EngineHost.Reset();
        new GameObject("Items").AddComponent<InvDatabase>().items.Add(new InvBaseItem { id16 = 1, name = "Sword", slot = InvBaseItem.Slot.Weapon });
        var hero = new GameObject("Hero");
        hero.AddComponent<EquipItems>().itemIDs = new[] { 1, 7 };
        EngineHost.Step();
        var gear = hero.GetComponent<InvEquipment>();
        InvGameItem sword = gear.GetItem(InvBaseItem.Slot.Weapon);
        Assert.Equal("Sword", sword.baseItem.name);
        Assert.Null(hero.GetComponent<EquipItems>());
        var button = new GameObject("Equip");
        button.AddComponent<EquipRandomItem>().equipment = gear;
        button.SendMessage("OnClick");
        Assert.NotSame(sword, gear.GetItem(InvBaseItem.Slot.Weapon));
        Assert.Equal("Sword", gear.GetItem(InvBaseItem.Slot.Weapon).baseItem.name);
        EngineHost.Reset();
    }
}
