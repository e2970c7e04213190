/*
 * Tests of engine-level pieces run against a hosted engine: most call EngineHost.Reset, add
 * components to new GameObjects, advance frames with EngineHost.Step, then read static fields,
 * PlayerPrefs or, by reflection, a private field. The rating test relies on PlayerPrefs keeping
 * their values across its three launches, and the resolution test flips a static flag that it
 * restores in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The event bus, the screen classes, the rating launch counter and the weekly reminders.
public class FoundationTests
{
    /// <summary>
    /// Records each payload value in arrival order, so a test can compare the whole sequence a
    /// subscriber received.
    /// </summary>
    public class Listener : CSMonoBehaviour { public List<object> got = new List<object>(); }

    [Fact]
    public void EventBusReachesSubscribersUntilUnsubscribedOrDestroyed()
    {
        EngineHost.Reset();
        var kept = new GameObject("kept").AddComponent<Listener>();
        var left = new GameObject("left").AddComponent<Listener>();
        var gone = new GameObject("gone").AddComponent<Listener>();
        foreach (var l in new[] { kept, left, gone })
        {
            var me = l;
            NotificationCenter.Instance.SubscribeToEvent("TestEvent", me, p => me.got.Add(p["n"]));
        }
        // The first post reaches all three listeners, so each list then holds [1].
        NotificationCenter.Instance.PostEvent("TestEvent", this, new Dictionary<string, object> { { "n", 1 } });
        NotificationCenter.Instance.UnsubscribeFromEvent(left, "TestEvent");
        UnityEngine.Object.Destroy(gone.gameObject);
        // Object.Destroy takes effect at the end of a frame, so this step is needed for gone to be
        // a destroyed subscriber when the second post goes out.
        EngineHost.Step();
        NotificationCenter.Instance.PostEvent("TestEvent", this, new Dictionary<string, object> { { "n", 2 } });

        Assert.Equal(new object[] { 1, 2 }, kept.got);
        Assert.Equal(new object[] { 1 }, left.got);
        Assert.Equal(new object[] { 1 }, gone.got);
        // The second post raised nothing, and gone kept only [1], so a destroyed subscriber is
        // passed over rather than called.
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>
    /// 1136/640 is 1.775, near 16/9; 2048/1536 is 4/3; 2160/1440 is 3/2; the portrait 768x1024 is
    /// expected to give Default and SD.
    /// </summary>
    [Theory]
    [InlineData(1136, 640, ResolutionManager.CSAspectRatio.SixteenNine, ResolutionManager.CSResolutionType.SD)]
    [InlineData(2048, 1536, ResolutionManager.CSAspectRatio.FourByThree, ResolutionManager.CSResolutionType.HD)]
    [InlineData(2160, 1440, ResolutionManager.CSAspectRatio.ThreeByTwo, ResolutionManager.CSResolutionType.HD)]
    [InlineData(768, 1024, ResolutionManager.CSAspectRatio.Default, ResolutionManager.CSResolutionType.SD)]
    public void ScreenSizeGivesAspectRatioAndResolutionClass(int w, int h, ResolutionManager.CSAspectRatio ratio, ResolutionManager.CSResolutionType type)
    {
        EngineHost.Reset();
        Screen.SetResolution(w, h, true);
        // With the simulated resolution off, the manager classifies the real Screen size; the
        // finally block sets the flag back to true even when an assertion fails.
        ResolutionManager.useSimulatedResolution = false;
        try
        {
            new GameObject("ResolutionManager").AddComponent<ResolutionManager>();
            EngineHost.Step();
            Assert.Equal(ratio, ResolutionManager.CalculatedAspectRatio);
            Assert.Equal(type, ResolutionManager.CalculatedResolutionType);
        }
        finally { ResolutionManager.useSimulatedResolution = true; }
        new GameObject("ResolutionManager").AddComponent<ResolutionManager>();
        EngineHost.Step();
        // With simulation back on, a second manager reports SimulatedResolutionType whatever the
        // screen size is.
        Assert.Equal(ResolutionManager.SimulatedResolutionType, ResolutionManager.CalculatedResolutionType);
    }

    /// <summary>
    /// Reads the private shouldAsk flag by reflection; if the field is renamed, GetField returns
    /// null and this line throws.
    /// </summary>
    static bool ShouldAsk(RateAppController c) =>
        (bool)typeof(RateAppController).GetField("shouldAsk", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(c);

    /// <summary>
    /// Each call adds a fresh controller, which counts as one app launch once the step has run its
    /// start-up.
    /// </summary>
    static RateAppController Launch()
    {
        var c = new GameObject("RateApp").AddComponent<RateAppController>();
        EngineHost.Step();
        return c;
    }

    [Fact]
    public void RatingIsAskedForInTheTownFromTheSetLaunchOnUntilDeclined()
    {
        EngineHost.Reset();
        EngineHost.SceneNames.AddRange(new[] { "loading", "TownScene" });
        var first = Launch();
        Assert.Equal(1, PlayerPrefs.GetInt("NumberOfTimesLaunched"));
        Assert.False(ShouldAsk(first));
        UnityEngine.Object.Destroy(first.gameObject);

        var second = Launch();
        Assert.True(ShouldAsk(second));               // threshold reached, waiting for the town
        SceneManager_Load("TownScene", second);
        Assert.False(ShouldAsk(second));              // asked
        // After the prompt in the town the stored count reads 1 again, as it did after the first
        // launch.
        Assert.Equal(1, PlayerPrefs.GetInt("NumberOfTimesLaunched"));

        PlayerPrefs.SetInt("DeclinedToRate", 1);
        var declined = Launch();
        // With DeclinedToRate set, the new controller compares equal to null, which Unity's
        // overloaded equality reports for a destroyed object.
        Assert.True(declined == null);
    }

    static void SceneManager_Load(string scene, RateAppController keep)
    {
        UnityEngine.Object.DontDestroyOnLoad(keep.gameObject);
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        EngineHost.Step();
        EngineHost.Step();
    }

    [Fact]
    public void WeeklyRemindersFallOnTheirDays()
    {
        var fired = new List<(DateTime when, string title, string msg)>();
        DateTime before = DateTime.Now;
        new GameObject("n").AddComponent<WeeklyNotifications>().ScheduleWeeklyNotifications((d, t, m) => fired.Add((d, t, m)));

        // Offsets from before are rounded to whole days, absorbing the time spent scheduling: the
        // first three reminders fall 1, 3 and 7 days on.
        Assert.Equal(new[] { 1, 3, 7 }, fired.GetRange(0, 3).ConvertAll(f => (int)Math.Round((f.when - before).TotalDays)));
        Assert.Equal("LOC_KEY_Notification_NextDayTitle", fired[0].title);
        Assert.Equal("LOC_KEY_Notification_7DayMessage", fired[2].msg);
        // A fourth, Saturday reminder is expected on every weekday except Friday, when only three
        // are scheduled.
        if (before.DayOfWeek == DayOfWeek.Friday) Assert.Equal(3, fired.Count);
        else
        {
            Assert.Equal(4, fired.Count);
            Assert.Equal(DayOfWeek.Saturday, fired[3].when.DayOfWeek);
            Assert.Equal("LOC_KEY_Notification_SaturdayTitle", fired[3].title);
        }
    }
}
