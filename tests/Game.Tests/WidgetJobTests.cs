using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Widgets faded and swapped with callbacks, timed sprite animations, objects placed for the
// screen, the click blocker behind a popup; and the iTween completion message a project class waits for.
public class WidgetJobTests
{
    /// <summary>
    /// Components added to this inactive object stay asleep until SetActive(true), after the test
    /// has filled in their fields.
    /// </summary>
    static GameObject Inactive(string name) { var go = new GameObject(name); go.SetActive(false); return go; }

    [Fact]
    public void WidgetFadesOutOverTimeAndTransitionRunsItsCallback()
    {
        EngineHost.Reset();
        var logo = new GameObject("logo").AddComponent<UISprite>();
        logo.color = new Color(1f, 0f, 0f, 1f);
        // Alpha goes from 1 to 0 over 0.5 s; after 0.25 s it should sit near 0.5, hence the 0.4 to
        // 0.6 range, and after 0.55 s in all it has reached 0 with red kept.
        UIFade.FadeTo(logo, 1f, 0f, 0.5f);
        EngineHost.Run(0.25f);
        Assert.InRange(logo.color.a, 0.4f, 0.6f);
        EngineHost.Run(0.3f);
        Assert.Equal(new Color(1f, 0f, 0f, 0f), logo.color);

        var go = Inactive("transition");
        var slide = new GameObject("panel").AddComponent<TweenPosition>();
        // Left disabled so the slide does not play on its own before the controller's phase one is
        // asked for.
        slide.enabled = false;
        slide.to = new Vector3(0f, 300f, 0f);
        slide.duration = 0.5f;
        var ctl = go.AddComponent<UITransitionController>();
        ctl.phaseOneTweens = new[] { slide };
        ctl.phaseTwoTweens = new TweenPosition[0];
        go.SetActive(true);
        int shown = 0;
        ctl.ShowPhaseOne(() => shown++);
        // At 0.4 s the 0.5 s slide is not done, so the callback has not run; 0.2 s more passes its
        // end, so it runs exactly once and the panel sits at its target.
        EngineHost.Run(0.4f);
        Assert.Equal(0, shown);
        EngineHost.Run(0.2f);
        Assert.Equal(1, shown);
        Assert.Equal(new Vector3(0f, 300f, 0f), slide.transform.localPosition);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TimedSpriteAnimPlaysItsFramesThenWaitsAndPlaysAgain()
    {
        EngineHost.Reset();
        var atlas = new GameObject("atlas").AddComponent<UIAtlas>();
        foreach (var n in new[] { "wink0", "wink1", "wink2" }) atlas.spriteList.Add(new UISpriteData { name = n, width = 20, height = 20 });
        var go = Inactive("eyes");
        var sprite = go.AddComponent<UISprite>();
        sprite.atlas = atlas;
        sprite.spriteName = "wink0";
        go.AddComponent<UISpriteAnimation>();
        // The 0.5 s wait also comes before the first run, so at 0.4 s the sprite is still hidden.
        go.AddComponent<TimedSpriteAnim>().timeBetweenAnimations = 0.5f;
        go.SetActive(true);

        EngineHost.Run(0.4f);
        Assert.False(sprite.enabled);                      // hidden until the first wait is over
        var shown = new List<(string name, float at)>();
        // The predicate only records each change of sprite name with its time and always returns
        // false, so the whole 1.2 s is run.
        EngineHost.RunUntil(() =>
        {
            if (shown.Count == 0 || shown[^1].name != sprite.spriteName) shown.Add((sprite.spriteName, Time.time));
            return false;
        }, 1.2f);
        Assert.True(sprite.enabled);
        Assert.Equal(new[] { "wink0", "wink1", "wink2", "wink0", "wink1", "wink2" }, shown.ConvertAll(s => s.name));
        // The gap between the last frame of one run and the first of the next covers the 0.5 s
        // wait plus at most one frame step.
        Assert.InRange(shown[3].at - shown[2].at, 0.5f, 0.6f); // stopped after the last frame, then waited
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ObjectsFollowTheScreenEdgeAndTheAspectRatio()
    {
        EngineHost.Reset();
        // A 1136 by 640 screen puts the edges at x = ±568 and y = ±320.
        Screen.SetResolution(1136, 640, true);
        var panel = new GameObject("UIPanel").AddComponent<UIPanel>();
        var go = Inactive("backButton");
        go.transform.SetParent(panel.transform);
        var button = go.AddComponent<UISprite>();
        var pin = go.AddComponent<SetAnchors>();
        pin.UIScript = button;
        pin.leftAnchor = SetAnchors.anchorSideLeftRight.LEFT; pin.left = 20;
        pin.rightAnchor = SetAnchors.anchorSideLeftRight.LEFT; pin.right = 120;
        pin.bottomAnchor = SetAnchors.anchorSideTopBottom.TOP; pin.bottom = -80;
        pin.topAnchor = SetAnchors.anchorSideTopBottom.TOP; pin.top = -20;
        go.SetActive(true);

        var figure = new GameObject("figure").AddComponent<PositionAnchor>();
        figure.aspectRatioVariables = new List<ResolutionManager.CSAspectRatio> { ResolutionManager.CSAspectRatio.FourByThree, ResolutionManager.CSAspectRatio.SixteenNine };
        figure.positionVariables = new List<Vector3> { new Vector3(-400, 0, 0), new Vector3(-500, 10, 0) };
        figure.scaleVariables = new List<Vector3> { Vector3.one, new Vector3(0.8f, 0.8f, 1f) };
        // 1136 / 640 is about 1.78, the 16:9 entry, so the second position and scale are expected.
        EngineHost.Step();

        // Left 20 and right 120 from the left edge give width 100 centred at -568 + 70; top -20
        // and bottom -80 from the top edge give height 60 centred at 320 - 50.
        Assert.Equal(new Vector3(-568 + 70, 320 - 50, 0), button.transform.localPosition);
        Assert.Equal((100, 60), (button.width, button.height));
        Assert.Equal(new Vector3(-500, 10, 0), figure.transform.localPosition);
        Assert.Equal(new Vector3(0.8f, 0.8f, 1f), figure.transform.localScale);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ClickBlockerGoesJustBehindThePopupAndStepsAside()
    {
        EngineHost.Reset();
        var popup = new GameObject("popup").AddComponent<UIPanel>();
        popup.depth = 10;
        var go = new GameObject("ClickBlocker");
        var sprite = go.AddComponent<UISprite>();
        var box = go.AddComponent<BoxCollider>();
        sprite.enabled = box.enabled = false;
        var blocker = go.AddComponent<ClickBlocker>();

        blocker.DisplayBehindTarget(popup);
        // One below the popup's depth of 10, so the blocker draws just behind it.
        Assert.Equal(9, sprite.depth);
        Assert.True(box.enabled && sprite.enabled);
        blocker.Disable();
        Assert.False(box.enabled || sprite.enabled);
        // With no target the previous depth of 9 is kept and only blocking is turned back on.
        blocker.DisplayBehindTarget(null);                 // the callers' form: depth kept, blocking on
        Assert.Equal(9, sprite.depth);
        Assert.True(box.enabled && sprite.enabled);
    }

    [Fact]
    public void PositionAnchorWithoutTheScreensRatioLeavesTheObjectAndLogs()
    {
        EngineHost.Reset();
        // 768 by 1024 is portrait, so the only listed 16:9 ratio does not match.
        Screen.SetResolution(768, 1024, true);             // portrait: no listed ratio matches
        var figure = new GameObject("figure").AddComponent<PositionAnchor>();
        figure.transform.localPosition = new Vector3(1, 2, 3);
        figure.aspectRatioVariables = new List<ResolutionManager.CSAspectRatio> { ResolutionManager.CSAspectRatio.SixteenNine };
        figure.positionVariables = new List<Vector3> { new Vector3(-500, 10, 0) };
        figure.scaleVariables = new List<Vector3> { Vector3.one * 2 };
        var err = new StringWriter();
        TextWriter was = Console.Error;
        Console.SetError(err);
        // Console.Error is swapped to catch the log and put back in finally, even if the step
        // throws.
        try { EngineHost.Step(); } finally { Console.SetError(was); }

        Assert.Equal(new Vector3(1, 2, 3), figure.transform.localPosition);
        // Scale stays at one rather than the listed two, and position stays at (1, 2, 3).
        Assert.Equal(Vector3.one, figure.transform.localScale);
        Assert.Contains("No matching aspect ratios found.", err.ToString());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ButterPlateSlidesOffWithITweenAndHidesOnItsCompletionMessage()
    {
        EngineHost.Reset();
        var butter = new GameObject("butter");
        var plate = new GameObject("plate").AddComponent<ButterPlate>();
        plate.transform.localPosition = new Vector3(-100, 50, 0);
        plate.itemsToWatch = new List<GameObject> { butter };
        // While the watched butter is active the plate does not move.
        EngineHost.Run(0.5f);
        Assert.Equal(new Vector3(-100, 50, 0), plate.transform.localPosition);

        butter.SetActive(false);
        EngineHost.Run(1f);
        Assert.True(plate.gameObject.activeSelf);
        Assert.NotEqual(-100f, plate.transform.localPosition.x);
        // By 1.8 s after the butter went, the slide has reached x = 950 and its completion message
        // has hidden the plate.
        EngineHost.Run(0.8f);
        Assert.False(plate.gameObject.activeSelf);
        Assert.Equal(new Vector3(950, 50, 0), plate.transform.localPosition);
        Assert.Empty(EngineHost.Exceptions);
    }
}
