// The start: does the engine host's part. Launch registers the scenes the game loads (Scenes.cs, one builder a scene),
// points the content server at content/ and loads the town; then each line of standard input is a typed command
// (Commands.cs: tap, drag, tilt, back, wait, show) printed with the game time, and what happens is printed as it
// happens (scenes, music and sounds, analytics, saves). At the end of input one more second runs and the app closes.
// Settings: GAME_DATA_DIR = the data folder (run twice on one folder: a first launch, then a regular one);
// GAME_CDN_URL = the content server (default file://<this program's folder>/content); GAME_NETWORK = off or mobile;
// GAME_CONFIG_URL = the remote app config (unset: none, the saved copy is read).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using TheChef;

public static partial class Program
{
    // Where Say prints (the console, or a test's writer).
    public static TextWriter Out = Console.Out;
    static int tdShown;
    static string watched, music;

    public static void Say(string text) => Out.WriteLine($"[{Time.time,6:0.00}s] {text}");

    static int Main(string[] args)
    {
        if (args.Length > 0 && args[0] == "examples") return Examples();   // player/Examples.cs
        Out = Console.Out;
        // The game's own log (Debug.Log) goes to player.log in the data folder, as a device keeps one; a few lines echo.
        string dataDir = Path.GetDirectoryName(Application.persistentDataPath);
        string logPath = Path.Combine(dataDir, "player.log");
        var log = new GameLog(logPath);
        TextReader input = Console.In;
        Console.SetOut(log); Console.SetError(log);

        Say($"data folder {dataDir}\n          game log {logPath}");
        Launch();
        bool typed = false;
        for (string line; (line = input.ReadLine()) != null;) typed |= Command(line);
        // Started with no input: the intro runs to its end.
        if (!typed) Run(15f, () => Menu && Menu.townDragControllers.enabled);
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
        return 0;
    }

    // The app starts: the scenes are registered, the content server set, and the town loads (its first frame runs).
    public static void Launch()
    {
        tdShown = 0; watched = ""; music = null;   // a looping track replays each time it ends; it is told once
        // The code's server address (AssetBundlesConfig's inspector value) points at the content server stand-in.
        string cdn = Environment.GetEnvironmentVariable("GAME_CDN_URL");
        if (string.IsNullOrEmpty(cdn)) cdn = "file://" + Path.Combine(AppContext.BaseDirectory, "content");
        AssetBundlesConfig.Instance.CDNServerURL = cdn;
        // The remote app config's address; unset, there is no config server and the app reads its saved copy.
        string config = Environment.GetEnvironmentVariable("GAME_CONFIG_URL");
        AppConfig.Instance.updateConfigFromRemote = config != null; AppConfig.Instance.remoteConfigURL = config;
        // GAME_NETWORK=off (no network) or mobile (a carrier connection: the downloads ask for Wi-Fi).
        Application.internetReachability = Environment.GetEnvironmentVariable("GAME_NETWORK") switch { "off" => NetworkReachability.NotReachable, "mobile" => NetworkReachability.ReachableViaCarrierDataNetwork, _ => NetworkReachability.ReachableViaLocalAreaNetwork };
        Say("launch; content server " + cdn);
        AudioSource.HostPlayed = (src, clip) =>
        {
            if (!src.GetComponent<NewMusicManager>()) Say("sound: " + clip.name + " on " + src.name);
            else if (clip.name != music) Say("music: " + (music = clip.name));
        };
        SceneManager.sceneLoaded += (scene, mode) => Say("scene loaded: " + scene.name);
        RegisterScenes();
        SceneManager.LoadScene(SceneNames.TownScene);
        Run(0f);
    }

    // Steps frames (at least one) until `until` holds or the time is up, printing what changed.
    public static void Run(float seconds, Func<bool> until = null)
    {
        float end = Time.unscaledTime + seconds;
        do
        {
            EngineHost.Step();
            Watch();
            if (until != null && until()) return;
        } while (Time.unscaledTime < end - 1e-4f);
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
            (town && Popup.activeSelf ? "|download popup shown" : "") +
            string.Concat(Application.HostOpenedURLs.Select((url, i) => $"|opened {url} ({i + 1})"));
        foreach (string s in state.Split('|').Except(watched.Split('|'))) Say(s);
        watched = state;
    }
}

// The game's log file; echoes the lines that tell the story (Upsight analytics, content checks and downloads) and counts errors.
class GameLog : StreamWriter
{
    static readonly (string prefix, string label)[] Echo = { ("Sending Custom Event -> ", "analytics (Upsight): "),
        ("----CheckCompleted ", "content check, update needed: "), ("-----CheckCompleted ", "content check, update needed: "),
        ("Downloaded bundle ", "downloaded "), ("------------------- UpdateSlider called", "download popup's progress (total, done): "),
        ("IAPManager - Purchase ~> ", "billing asked for "), ("IAPManager - Failed purchase for ", "billing answered: failed, ") };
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
