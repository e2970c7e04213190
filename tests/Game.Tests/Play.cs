using System;
using System.IO;
using UnityEngine;

// The start as a player meets it: a fresh launch (Program.Launch) on a fresh data folder, or on a given one, then
// typed commands (Program.Command); Printed holds what the start printed.
public sealed class Play : IDisposable
{
    readonly StringWriter printed = new StringWriter();
    public string Printed => printed.ToString();

    public Play(string dataDir = null)
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
        ScreenFlowTests.Reset();
        // A launch is a new process: the statics the town's first launch reads start afresh (issue-10).
        foreach (var (type, field, value) in new (Type, string, object)[] { (typeof(MenuUIController), "firstRun", true), (typeof(GalleryRollController), "instance", null), (typeof(UserRewardData), "_instance", null), (typeof(SoundManager), "VOPlaying", false),
            (typeof(BundleManager), "config", null), (typeof(BundleManager), "<Instance>k__BackingField", null) })   // issue-18: BundleManager keeps its first instance and settings asset in statics
            type.GetField(field, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, value);
        Constants.skipSplashScreen = false;
        Program.Out = printed;
        Program.Launch();
    }

    // Types the lines; returns what they printed.
    public string Type(params string[] lines)
    {
        int from = printed.GetStringBuilder().Length;
        foreach (string line in lines) Program.Command(line);
        return Printed.Substring(from);
    }

    public void Dispose()
    {
        EngineHost.Quit();
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
        Program.Out = Console.Out;
    }
}
