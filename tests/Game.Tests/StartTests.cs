using System.IO;
using UnityEngine;
using Xunit;

// The start (player/): the town launched as the engine would, first and regular, and played with typed commands.
public class StartTests
{
    [Fact]
    public void FirstLaunchThenARegularLaunchOnTheSameDataFolder()
    {
        string dir = ContentTests.Temp();
        try
        {
            using (var play = new Play(dir)) { play.Type("wait 1"); Assert.Equal(1, PlayerPrefs.GetInt("FirstRun")); }
            Assert.Equal(1, PlayerPrefs.GetInt("NumberOfTimesLaunched"));
            Assert.True(File.Exists(Path.Combine(dir, "persistent", "savedData.json")));
            using (var play = new Play(dir)) { play.Type("wait 1"); Assert.Equal(2, PlayerPrefs.GetInt("FirstRun")); }
            Assert.Empty(EngineHost.Exceptions);
        }
        finally
        {
            EngineHost.Reset();
            Directory.Delete(dir, true);
        }
    }

    // The README's session: a career tap during the intro is blocked, the day's reward is claimed, and the pastry chef
    // tap reaches main_baking through loading.
    [Fact]
    public void TheTypedSessionClaimsTheRewardAndGoesToBaking()
    {
        using var play = new Play();
        Assert.Contains("taken by UI Root/Town/ClickBlocker", play.Type("tap PastryChef"));
        Assert.Equal(new[] { SceneNames.TownScene }, EngineHost.SceneLoads);

        play.Type("wait 8", "tap ClaimButton", "tap CloseButton", "tap PastryChef", "wait 2");
        Assert.Contains("\"currency\":10", File.ReadAllText(Path.Combine(Application.persistentDataPath, "userRewardData.json")));
        Assert.Equal(new[] { SceneNames.TownScene, "loading", SceneNames.BakingJobSelect }, EngineHost.SceneLoads);
        Assert.Empty(EngineHost.Exceptions);
    }
}
