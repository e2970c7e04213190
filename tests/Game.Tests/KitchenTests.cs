using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

// Issues 13 and 14: the kitchen (bakingScene_v3) through the start's builders and typed commands.
public class KitchenTests
{
    readonly ITestOutputHelper o; public KitchenTests(ITestOutputHelper o) { this.o = o; }

    // The launch, then the first career product handed over as the career page's bake tap hands it.
    static Play Kitchen()
    {
        var play = new Play();
        play.Type("wait 10", "tap ClaimButton", "tap CloseButton", "tap PastryChef", "wait 2");
        ProductLibrary.Instance.CreateCareerProductList();
        GameSessionManager.Instance.StartSession(ProductLibrary.Instance.GetProduct(0));
        BufferSceneController.Instance().LoadSceneWithBuffer(SceneNames.BakingScene);
        return play;
    }

    internal static readonly string[] Dry = {
        "drag FlourCup to FlourContainer", "drag FlourCup to DryBowl", "wait 3",
        "drag FlourCup to FlourContainer", "drag FlourCup to DryBowl", "wait 3",
        "drag SugarCup to SugarContainer", "drag SugarCup to DryBowl", "wait 3",
        "drag SugarCup to SugarContainer", "drag SugarCup to DryBowl", "wait 3",
        "drag Baking_PowderSpoon to Baking_PowderContainer", "drag Baking_PowderSpoon to DryBowl", "wait 3",
        "drag SaltShaker to DryBowl", "wait 3", "show",
        "tap PastryToolItem(Clone)", "drag DrySpoon by 200 0", "drag DrySpoon by 200 0", "drag DrySpoon by 200 0", "wait 4" };
    internal static readonly string[] Wet = {
        "drag Egg1 to WetBowl", "drag Egg2 to WetBowl", "drag Egg3 to WetBowl", "drag Egg4 to WetBowl",
        "drag Butter1/ButterItem to WetBowl", "drag Butter2/ButterItem to WetBowl", "drag Vanilla to WetBowl", "wait 3",
        "drag Milk to WetBowl", "tilt -0.5", "wait 4", "tilt 0", "wait 2", "show",
        "tap PastryToolItem(Clone)", "drag WetWhisk by 200 0", "drag WetWhisk by 200 0", "drag WetWhisk by 200 0", "wait 4" };
    internal static readonly string[] Flavour = {
        "wait 3", "tilt -0.5", "wait 4", "tilt 0", "wait 3", "show", "drag Flavor_Strawberry to DryBowl", "wait 4",
        "tap PastryToolItem(Clone)", "drag DryWhisk by 200 0", "drag DryWhisk by 200 0", "drag DryWhisk by 200 0", "wait 4",
        "show", "tap CupcakeLiner_standard", "wait 2", "tilt -0.5", "wait 8", "tilt 0", "wait 3" };
    internal static readonly string[] Oven = { "tap PastryToolItem(Clone)", "show", "drag Gauge by -300 0", "wait 20", "show" };

    [Fact]
    public void Scratch()
    {
        using var play = Kitchen();
        play.Type("wait 2"); play.Type(Dry); play.Type(Wet); play.Type(Flavour); play.Type(Oven);
        o.WriteLine(play.Printed);
        o.WriteLine(GameSessionManager.Instance.gameState + " " + string.Join(",", GameSessionManager.Instance.currentIngredients));
        o.WriteLine(string.Join("\n", EngineHost.Exceptions.Select(e => e.ToString())));
    }
}
