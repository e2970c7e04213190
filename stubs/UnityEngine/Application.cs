// Stand-in for Unity's Application (data, platform and service part; the scene part is ApplicationScenes.cs):
// data folders come from the GAME_DATA_DIR setting or a fresh temporary folder; the device answers as an Android player.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static partial class Application
    {
        static string dataDir, freshDir;

        // The data folder: GAME_DATA_DIR if set, else a fresh temporary folder (a new one after each HostReset).
        internal static string DataDir
        {
            get
            {
                if (dataDir != null) return dataDir;
                string env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (!string.IsNullOrEmpty(env)) dataDir = Path.GetFullPath(env);
                else dataDir = freshDir = Path.Combine(Path.GetTempPath(), "game-data-" + Guid.NewGuid().ToString("N"));
                foreach (string sub in new[] { "persistent", "cache", "StreamingAssets" }) Directory.CreateDirectory(Path.Combine(dataDir, sub));
                return dataDir;
            }
        }

        public static string persistentDataPath => Path.Combine(DataDir, "persistent");
        public static string temporaryCachePath => Path.Combine(DataDir, "cache");
        public static string streamingAssetsPath => Path.Combine(DataDir, "StreamingAssets");

        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string version => "1.0";

        // Set by the host (tests) to model a device without a connection.
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;

        // Every URL the game asked the device to open, in order (the host reads it).
        public static readonly List<string> HostOpenedURLs = new List<string>();
        public static void OpenURL(string url) { HostOpenedURLs.Add(url); }

        // The player quits: OnApplicationQuit to every behaviour and PlayerPrefs saved (EngineHost.Quit).
        public static void Quit() => EngineHost.Quit();

        // Writes the screen (nothing is rendered: opaque black) as a PNG; a bare file name goes under persistentDataPath, as on a phone.
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
            var shot = new Texture2D(Screen.width, Screen.height);
            shot.ReadPixels(new Rect(0, 0, shot.width, shot.height), 0, 0);
            File.WriteAllBytes(path, shot.EncodeToPNG());
        }

        // Called by EngineHost.Reset: forgets PlayerPrefs' memory, loaded bundles and cached Resources, restores the
        // device answers, and (unless GAME_DATA_DIR is set) takes a new fresh data folder, deleting the previous one.
        internal static void HostReset()
        {
            PlayerPrefs.HostReset();
            Resources.HostReset();
            AssetBundle.HostReset();
            if (freshDir != null) { try { Directory.Delete(freshDir, true); } catch (IOException) { } catch (UnauthorizedAccessException) { } }
            dataDir = freshDir = null;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            systemLanguage = SystemLanguage.English;
            targetFrameRate = -1;
            HostOpenedURLs.Clear();
        }
    }
}
