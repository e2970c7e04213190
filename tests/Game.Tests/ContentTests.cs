using System;
using System.IO;
using System.Linq;
using I2.Loc;
using UnityEngine;
using Xunit;

// Issue 18: the careers' content on the content server (download, versions, offline), the remote app config, and the
// parts no scene holds (painting, LZMA, equipping) placed on objects as a scene would.
public class ContentTests
{
    static readonly string[] ToPastryChef = { "wait 9", "tap ClaimButton", "tap CloseButton", "tap PastryChef", "wait 2" };
    static string Temp() => Path.Combine(Path.GetTempPath(), "content-test-" + Guid.NewGuid().ToString("N"));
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
        Assert.DoesNotContain("\"Downloaded\": false", manifest);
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
}
