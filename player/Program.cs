// The start: does the engine's part for the first scene and no more. It builds what the town scene holds (the launch
// objects, the managers the town reaches for, MenuUIController with the objects its inspector fields name), steps frames
// through the intro, plays the daily reward, taps the pastry chef career and follows the game to "main_baking" through
// "loading", printing each step. Settings: GAME_DATA_DIR = the data folder (run twice on one folder: a first launch,
// then a regular one); GAME_CDN_URL = the content server (default file://<this program's folder>/content).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using TheChef;

public static class Program
{
    // The town's MenuUIController and download popup, as the last BuildTown made them (tests may use BuildTown too).
    public static MenuUIController Menu;
    public static GameObject Popup;
    static TextWriter Out;
    static int tdShown;
    static string watched = "";

    public static void Say(string text) => Out.WriteLine($"[{Time.time,6:0.00}s] {text}");

    static int Main()
    {
        Out = Console.Out;
        // The game's own log (Debug.Log) goes to player.log in the data folder, as a device keeps one; a few lines echo.
        string dataDir = Path.GetDirectoryName(Application.persistentDataPath);
        string logPath = Path.Combine(dataDir, "player.log");
        var log = new GameLog(logPath);
        Console.SetOut(log); Console.SetError(log);

        // The code's server address (AssetBundlesConfig's inspector value) points at the content server stand-in.
        string cdn = Environment.GetEnvironmentVariable("GAME_CDN_URL");
        if (string.IsNullOrEmpty(cdn)) cdn = "file://" + Path.Combine(AppContext.BaseDirectory, "content");
        AssetBundlesConfig.Instance.CDNServerURL = cdn;
        Say($"data folder {dataDir}\n          content server {cdn}\n          game log {logPath}");

        string music = null;   // a looping track replays each time it ends; it is told once
        AudioSource.HostPlayed = (src, clip) =>
        {
            if (!src.GetComponent<NewMusicManager>()) Say("sound: " + clip.name + " on " + src.name);
            else if (clip.name != music) Say("music: " + (music = clip.name));
        };
        SceneManager.sceneLoaded += (scene, mode) => Say("scene loaded: " + scene.name);
        EngineHost.SceneNames.AddRange(new[] { SceneNames.TownScene, "loading", SceneNames.BakingJobSelect });
        EngineHost.Scenes[SceneNames.TownScene] = BuildTown;

        SceneManager.LoadScene(SceneNames.TownScene);
        Run(2f);
        Say("tap: pastry chef career (intro still running)");
        Menu.GoToCareer(Constants.Career.PastryChef.ToString());
        Run(0.1f);
        Say(Popup.activeSelf || EngineHost.ActiveScene != SceneNames.TownScene ? "the tap was acted on" : "the tap was ignored");

        if (!Run(15f, () => Menu.townDragControllers.enabled)) Say("input never enabled");
        Run(15f, () => !Menu.ClickBlocker.activeSelf);
        Say("daily reward checked: " + (Menu.rewardScreen.gameObject.activeSelf ? "reward screen open" : "nothing to claim"));
        if (Menu.rewardScreen.gameObject.activeSelf)
        {
            Run(0.1f);
            GameObject claim = Menu.rewardScreen.RewardGrid.Select(d => d.transform.Find("ClaimButton").gameObject).FirstOrDefault(b => b.activeSelf);
            if (claim != null) { Say("tap: claim " + claim.transform.parent.name); Menu.rewardScreen.DoClaimReward(claim); Run(2.5f); }
            Say("tap: close reward screen"); Menu.rewardScreen.Close();
            Run(0.5f);
        }

        Say("tap: pastry chef career");
        Menu.GoToCareer(Constants.Career.PastryChef.ToString());
        Watch();
        bool reached = Run(30f, () => EngineHost.ActiveScene == SceneNames.BakingJobSelect);
        if (reached) Say("sound effects for " + SceneNames.BakingJobSelect + ": " + string.Join(", ", SoundManager.Instance.SFX.Select(c => c.name)));
        Run(1f);

        Say("the player closes the app");
        EngineHost.Quit();
        Say("scenes loaded: " + string.Join(" -> ", EngineHost.SceneLoads));
        Say("FirstRun = " + PlayerPrefs.GetInt("FirstRun", 0));
        Say("save files:");
        foreach (string f in Directory.GetFiles(dataDir, "*", SearchOption.AllDirectories).Where(f => f != logPath).OrderBy(f => f))
            Out.WriteLine($"          {Path.GetRelativePath(dataDir, f)} ({new FileInfo(f).Length} bytes)");
        Out.WriteLine("          playerprefs.json: " + System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(Path.Combine(dataDir, "playerprefs.json")), @"\s+", " "));
        Say($"exceptions: {EngineHost.Exceptions.Count}, logged errors: {log.Errors}");
        foreach (Exception e in EngineHost.Exceptions) Out.WriteLine("          " + e.GetType().Name + ": " + e.Message);
        log.Flush();
        return reached && EngineHost.SceneLoads.Contains("loading") ? 0 : 1;
    }

    // Steps frames until `until` holds (true) or the time is up (false), printing what changed.
    static bool Run(float seconds, Func<bool> until = null)
    {
        float end = Time.unscaledTime + seconds;
        while (Time.unscaledTime < end)
        {
            EngineHost.Step();
            Watch();
            if (until != null && until()) return true;
        }
        return until == null;
    }

    static void Watch()
    {
        var plugin = UnityEngine.Object.FindObjectOfType<MyTreasureDataPlugin>();
        var td = plugin ? (TreasureData)typeof(MyTreasureDataPlugin).GetField("td", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(plugin) : null;
        for (; td != null && tdShown < td.Pending.Count; tdShown++)
            Say("analytics (TreasureData): " + string.Join(", ", td.Pending[tdShown].Record
                .Where(kv => !kv.Key.StartsWith("td_") && kv.Key != "record_uuid").Select(kv => kv.Key + "=" + kv.Value)));
        bool town = Menu && EngineHost.ActiveScene == SceneNames.TownScene;
        string state = $"FirstRun = {PlayerPrefs.GetInt("FirstRun", 0)}" +
            (town && Menu.townDragControllers.enabled ? "|input enabled" : "") +
            (town && Menu.rewardScreen.gameObject.activeSelf ? "|reward screen shown" : "") +
            (town && Popup.activeSelf ? "|download popup shown" : "");
        foreach (string s in state.Split('|').Except(watched.Split('|'))) Say(s);
        watched = state;
    }

    // ---- What the town scene holds. Objects are built inactive with their inspector fields set, then woken root by root
    // (managers first), as a scene load wakes its objects.
    public static void BuildTown()
    {
        var roots = new List<GameObject>();
        GameObject Root(string name) { var g = new GameObject(name); g.SetActive(false); roots.Add(g); return g; }

        Root("StartUp").AddComponent<StartUpScript>();
        Root("SoundManager").AddComponent<SoundManager>();
        Root("MyTreasureDataPlugin").AddComponent<MyTreasureDataPlugin>();
        Root("Reward").AddComponent<Reward>();
        Root("AndroidPermissions").AddComponent<AndroidFirstBootPermissionRequester>();
        GameObject bundles = Root("Bundles");
        bundles.AddComponent<BundleManager>();
        bundles.AddComponent<BundleController>();

        GameObject ui = Root("UI Root");
        ui.AddComponent<UIRoot>(); ui.AddComponent<UIPanel>();
        GameObject townObj = Obj("Town", ui);
        Menu = townObj.AddComponent<MenuUIController>();
        Menu.townDragControllers = Obj("TownDragControllers", townObj).AddComponent<BoxCollider>();
        Menu.townBackgroundObj = Widget<UITexture>("TownBackground", townObj).gameObject;
        Menu.sparkleOne = Obj("SparkleOne", Menu.townBackgroundObj);
        Menu.sparkleTwo = Obj("SparkleTwo", Menu.townBackgroundObj, false);
        Menu.cloudsList = new List<GameObject> { Widget<UITexture>("CloudLeft", townObj).gameObject, Widget<UITexture>("CloudRight", townObj).gameObject };
        Menu.ralvovikFigure = Widget<UITexture>("RalvovikFigure", townObj).gameObject;
        Menu.eyeAnim = Obj("Eyes", Menu.ralvovikFigure).AddComponent<RalvovikEyesMove>();
        Menu.mouthAnim = Obj("Mouth", Menu.ralvovikFigure).AddComponent<RalvovikMouthMove>();
        var vo = Menu.ralvovikFigure.AddComponent<QuickVOPlayer>();
        vo.PlayRalvovikIntro = true; vo.startDelay = 0.5f;
        vo.speechBubble = Widget<UISprite>("SpeechBubble", Menu.ralvovikFigure).gameObject;
        vo.speechBubble.transform.localScale = Vector3.zero;
        vo.welcomeClip = Resources.Load<AudioClip>("Sound/VO/" + VONames.WelcomeToRalvovik);
        Menu.ralvovikLogo = Widget<UITexture>("RalvovikLogo", townObj).gameObject;
        Menu.loading = Widget<UILabel>("Loading", townObj).gameObject;
        Menu.calvirelLogo = Widget<UITexture>("CalvirelLogo", townObj, false).gameObject;
        Menu.uiWidget = Menu.calvirelLogo.GetComponent<UITexture>();
        Menu.ycbaLogo = Widget<UITexture>("YCBALogo", townObj, false).gameObject;
        Menu.shoppingBag = Widget<UISprite>("ShoppingBag", townObj).gameObject;
        Menu.shoppingBag.transform.localScale = Vector3.zero;
        Menu.versionLabel = Widget<UILabel>("VersionLabel", townObj);
        Menu.rewardScreen = BuildRewardScreen(townObj);
        Menu.ClickBlocker = Widget<UIWidget>("ClickBlocker", townObj).gameObject;
        Menu.ClickBlocker.AddComponent<BoxCollider>();

        var downloads = Obj("DownloadManager", townObj).AddComponent<DownloadManager>();
        Popup = downloads.DownloadContentPopup = Obj("DownloadContentPopup", townObj, false);
        var p = Popup.AddComponent<DownloadContentPopup>();
        p.slider = Obj("Slider", Popup).AddComponent<UISlider>();
        p.startButton = Widget<UISprite>("StartButton", Popup).gameObject;
        p.DowmloadButton = Widget<UISprite>("DownloadButton", Popup).gameObject;
        p.Title = Widget<UILabel>("Title", Popup);
        p.downloading = Widget<UILabel>("Downloading", Popup);
        p.CharTexture = Widget<UITexture>("Character", Popup);
        p.Nikki = Resources.Load<Texture>("Textures/Characters/Nikki");
        p.Ralvovik = Resources.Load<Texture>("Textures/Characters/Ralvovik");

        foreach (GameObject g in roots) g.SetActive(true);
    }

    static RewardScreen BuildRewardScreen(GameObject parent)
    {
        GameObject go = Obj("RewardScreen", parent, false);
        go.AddComponent<AudioSource>();
        var r = go.AddComponent<RewardScreen>();
        GameObject grid = Obj("Grid", go);
        for (int day = 1; day <= 7; day++)
        {
            GameObject tile = Obj("Day" + day, grid);
            Widget<UILabel>("DayLabel", tile); Widget<UISprite>("CheckBox", tile);
            Widget<UISprite>("ClaimButton", tile, false); Widget<UITexture>("Reward", tile);
            r.RewardGrid.Add(tile);
        }
        r.sparkle = Obj("Sparkle", go).transform;
        Obj("Sparks", r.sparkle.gameObject).AddComponent<ParticleSystem>();
        r.fireworks = new[] { Obj("FireworkA", go).AddComponent<ParticleSystem>(), Obj("FireworkB", go).AddComponent<ParticleSystem>() };
        r.ignitionSFX = Resources.Load<AudioClip>("Sound/SFX/Reward/firework_ignition");
        r.explodeSFX = new[] { Resources.Load<AudioClip>("Sound/SFX/Reward/firework_explode") };
        r.closeButton = Widget<UISprite>("CloseButton", go).gameObject;
        r.walletLabel = Widget<UILabel>("WalletLabel", go);
        r.tokenReminder = Widget<UISprite>("TokenReminder", go).gameObject;
        r.coinPrefab = Resources.Load<GameObject>("Prefabs/Reward/RewardCoin");
        r.coinAnimationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        r.coinScaleCurve = AnimationCurve.Linear(0, 0, 1, 1);
        return r;
    }

    static GameObject Obj(string name, GameObject parent, bool active = true)
    {
        var g = new GameObject(name);
        g.SetActive(active);
        g.transform.SetParent(parent.transform, false);
        return g;
    }

    static T Widget<T>(string name, GameObject parent, bool active = true) where T : Component => Obj(name, parent, active).AddComponent<T>();
}

// The game's log file; echoes the lines that tell the story (Upsight analytics, content checks and downloads) and counts errors.
class GameLog : StreamWriter
{
    static readonly (string prefix, string label)[] Echo = { ("Sending Custom Event -> ", "analytics (Upsight): "),
        ("----CheckCompleted ", "content check, update needed: "), ("-----CheckCompleted ", "content check, update needed: "),
        ("Downloaded bundle ", "downloaded ") };
    public int Errors;
    public GameLog(string path) : base(path, false) { AutoFlush = true; }
    public override void WriteLine(string line)
    {
        base.WriteLine(line);
        if (line == null) return;
        if (line.StartsWith("Error: ") || line.StartsWith("Exception: ")) Errors++;
        foreach (var (prefix, label) in Echo) if (line.StartsWith(prefix)) Program.Say(label + line.Substring(prefix.Length));
    }
}
