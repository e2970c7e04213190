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
