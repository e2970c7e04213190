using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Issue 5: the start's town (player/Program.BuildTown) launched as the engine would, first and regular, and a career tap.
public class StartTests
{
    static void Launch()
    {
        ScreenFlowTests.Reset();
        Constants.skipSplashScreen = false;
        AssetBundlesConfig.Instance.CDNServerURL = "file://" + Path.Combine(AppContext.BaseDirectory, "content");
        EngineHost.SceneNames.AddRange(new[] { SceneNames.TownScene, "loading", SceneNames.BakingJobSelect });
        EngineHost.Scenes[SceneNames.TownScene] = Program.BuildTown;
        SceneManager.LoadScene(SceneNames.TownScene);
        EngineHost.Run(1.2f);
    }

    [Fact]
    public void FirstLaunchThenARegularLaunchOnTheSameDataFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "start-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        try
        {
            Launch();
            Assert.Equal(1, PlayerPrefs.GetInt("FirstRun"));
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "savedData.json")));
            EngineHost.Quit();

            Launch();
            Assert.Equal(2, PlayerPrefs.GetInt("FirstRun"));
            EngineHost.Quit();
            EngineHost.Reset();
            Assert.Equal(2, PlayerPrefs.GetInt("FirstRun"));   // read back from playerprefs.json
            Assert.Empty(EngineHost.Exceptions);
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
            EngineHost.Reset();
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void ACareerTapIsIgnoredDuringTheIntroAndAfterItLoadsBakingThroughLoading()
    {
        Launch();
        EngineHost.Run(0.8f);
        Program.Menu.GoToCareer(Constants.Career.PastryChef.ToString());
        EngineHost.Run(0.2f);
        Assert.False(Program.Popup.activeSelf);
        Assert.Equal(new[] { SceneNames.TownScene }, EngineHost.SceneLoads);

        Assert.True(EngineHost.RunUntil(() => Program.Menu.townDragControllers.enabled, 15f));
        Assert.True(Constants.skipSplashScreen);
        Program.Menu.GoToCareer(Constants.Career.PastryChef.ToString());
        Assert.True(EngineHost.RunUntil(() => EngineHost.ActiveScene == SceneNames.BakingJobSelect, 30f));
        Assert.Equal(new[] { SceneNames.TownScene, "loading", SceneNames.BakingJobSelect }, EngineHost.SceneLoads);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "AssetBundles/LoadedBundles/pastrychef/sound/sfx.unity3d")));
        Assert.Empty(EngineHost.Exceptions);
    }
}
