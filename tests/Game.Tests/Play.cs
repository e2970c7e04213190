using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// The start as a player meets it: a fresh launch (Program.Launch) on a fresh data folder, or on a given one, then
// typed commands (Program.Command).
public sealed class Play : IDisposable
{
    readonly StringWriter printed = new StringWriter();

    public Play(string dataDir = null)
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
        // A fresh start of the app: a new data folder, and the game's plain singletons (the saves, the event bus) made
        // again, as a new process would (EngineHost.Reset destroys objects without OnDestroy, so nothing unsubscribes).
        EngineHost.Reset();
        foreach (Type t in new[] { typeof(User), typeof(NotificationCenter), typeof(PetVetUserData) })
            t.GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        // A launch is a new process: the statics it would start afresh do (the town's first launch), and so do
        // those a test's end leaves set: a cut-off voice line's flags, BundleManager's first (destroyed) instance that
        // "Instance ?? this" keeps, destroyed menus and event cameras, counters, timers, task states and ad listeners.
        foreach (var (type, field, value) in new (Type, string, object)[] { (typeof(MenuUIController), "firstRun", true), (typeof(GalleryRollController), "instance", null), (typeof(UserRewardData), "_instance", null),
            (typeof(SoundManager), "VOPlaying", false), (typeof(SoundManager), "movingMouth", false), (typeof(SubtitleController), "isShowing", false), (typeof(BundleManager), "<Instance>k__BackingField", null), (typeof(BundleManager), "config", null),
            (typeof(MenuManager), "menusLoaded", new List<GameObject>()), (typeof(PetVetMenuLoader), "menusLoaded", new List<GameObject>()), (typeof(DecorDragDrop), "numClones", 0),
            (typeof(AnalyticTimer), "timedEvents", new Dictionary<string, DateTime>()), (typeof(PetManiaTasksController), "currentTaskList", null), (typeof(PetVetGameManager), "req1InitState", false), (typeof(PetVetGameManager), "req2InitState", false) })
            type.GetField(field, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, value);
        foreach (var f in typeof(FyberPlugin.FyberCallback).GetFields()) f.SetValue(null, null);
        UICamera.list.Clear();
        Constants.skipSplashScreen = false;
        Program.Out = printed;
        Program.Launch();
    }

    // Types the lines; returns what they printed.
    public string Type(params string[] lines)
    {
        int from = printed.GetStringBuilder().Length;
        foreach (string line in lines) Program.Command(line);
        return printed.ToString().Substring(from);
    }

    public void Dispose()
    {
        EngineHost.Quit();
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
        Program.Out = Console.Out;
    }
}
