/*
 * Kitchen tests play the game from launch through Play.Type, whose commands tap, drag, tilt and
 * wait, and then check GameSessionManager's phase, recorded ingredients and choices, and the
 * scene's objects. The phase scripts Dry, Wet, Flavour, Oven and Frosting are replayed in that
 * order, as each one begins where the phase before it ended; Take and Skip cut them short to stop
 * at a chosen point or to leave steps out. Each test disposes its Play with using.
 */
using System.Linq;
using UnityEngine.Purchasing;
using UnityEngine;
using Xunit;

// The kitchen (bakingScene_v3) through the start's builders and typed commands.
public class KitchenTests
{
    // The launch, the day's reward, the pastry chef career, the first card's recipe and its Bake: the kitchen's dry phase.
    static Play Kitchen()
    {
        var play = new Play();
        play.Type("wait 10", "tap ClaimButton", "tap CloseButton", "tap PastryChef", "wait 2",
            "tap PastryTaskItem(Clone)", "tap BakeButton", "wait 2");
        return play;
    }

    /// <summary>
    /// Indices: 0-2 and 3-5 are two flour scoops, 6-11 two sugar scoops, 12-14 baking powder, 15-16
    /// the salt shaker, 17 the tool tap and 18-21 the three stirs and their wait; so Take(15) is
    /// every scoop but the salt and Skip(17) starts at the tool tap.
    /// </summary>
    internal static readonly string[] Dry = {
        "drag FlourCup to FlourContainer", "drag FlourCup to DryBowl", "wait 3",
        "drag FlourCup to FlourContainer", "drag FlourCup to DryBowl", "wait 3",
        "drag SugarCup to SugarContainer", "drag SugarCup to DryBowl", "wait 3",
        "drag SugarCup to SugarContainer", "drag SugarCup to DryBowl", "wait 3",
        "drag Baking_PowderSpoon to Baking_PowderContainer", "drag Baking_PowderSpoon to DryBowl", "wait 3",
        "drag SaltShaker to DryBowl", "wait 3",
        "tap PastryToolItem(Clone)", "drag DrySpoon by 200 0", "drag DrySpoon by 200 0", "drag DrySpoon by 200 0", "wait 4" };
    /// <summary>
    /// Indices 0-3 are the four eggs, 4-5 the butters, 6 the vanilla, 8-12 the milk poured by
    /// tilting, 13-17 the whisking; Skip(8) starts at the milk.
    /// </summary>
    internal static readonly string[] Wet = {
        "drag Egg1 to WetBowl", "drag Egg2 to WetBowl", "drag Egg3 to WetBowl", "drag Egg4 to WetBowl",
        "drag Butter1/ButterItem to WetBowl", "drag Butter2/ButterItem to WetBowl", "drag Vanilla to WetBowl", "wait 3",
        "drag Milk to WetBowl", "tilt -0.5", "wait 4", "tilt 0", "wait 2",
        "tap PastryToolItem(Clone)", "drag WetWhisk by 200 0", "drag WetWhisk by 200 0", "drag WetWhisk by 200 0", "wait 4" };
    internal static readonly string[] Flavour = {
        "wait 3", "tilt -0.5", "wait 4", "tilt 0", "wait 3", "tap CloseButton", "drag Flavor_Strawberry to DryBowl", "wait 4",
        "tap PastryToolItem(Clone)", "drag DryWhisk by 200 0", "drag DryWhisk by 200 0", "drag DryWhisk by 200 0", "wait 4",
        "tap CupcakeLiner_standard", "wait 2", "tilt -0.5", "wait 8", "tilt 0", "wait 3" };
    /// <summary>
    /// Take(2) sets the gauge without the 20 s countdown.
    /// </summary>
    internal static readonly string[] Oven = { "tap PastryToolItem(Clone)", "drag Gauge by -300 0", "wait 20" };
    /// <summary>
    /// Index 0 closes a popup, 1-3 pick the strawberry frosting and tap the tool, 4-6 spread with
    /// the spatula, 7-8 take the dip; Skip(1).Take(3) and Skip(4) split the script at the spatula.
    /// </summary>
    internal static readonly string[] Frosting = { "tap CloseButton", "tap CupcakeFrosting_Strawberry", "wait 2", "tap PastryToolItem(Clone)",
        "wait 1", "drag Spatula by 600 0", "wait 2", "tap pastryChef_dipTemplate(Clone)", "wait 3" };

    static GameSessionManager Session => GameSessionManager.Instance;

    [Fact]
    public void DryPhaseTakesEachScoopAndAWrongOneAndMixesOnceTheRecipesAreIn()
    {
        using var play = Kitchen();
        Session.currentPhaseIngredientList.Remove("salt");   // a recipe without salt: the shaker is a wrong ingredient
        play.Type("drag SaltShaker to DryBowl", "wait 5");
        // The wrong salt is still recorded, first in the list, while the phase stays dry and the
        // shaker leaves the scene.
        Assert.Equal(new[] { "salt" }, Session.currentIngredients);
        Assert.Equal(GameStates.DryPhase, Session.gameState);
        Assert.Null(GameObject.Find("SaltShaker"));
        play.Type(Dry.Take(15).ToArray());
        Assert.True(GameObject.Find("MixingTools").activeSelf);
        // Skip(17) leaves out the salt, whose shaker is gone, and starts at the tool tap.
        play.Type(Dry.Skip(17).ToArray());
        Assert.Equal(GameStates.WetPhase, Session.gameState);
        Assert.Equal(new[] { "salt", "flour", "flour", "sugar", "sugar", "baking_powder" }, Session.currentIngredients);
        Assert.NotNull(GameObject.Find("WetSetup"));
    }

    [Fact]
    public void WetPhaseTakesEggsButterVanillaAndPouredMilkThenMixes()
    {
        using var play = Kitchen();
        play.Type(Dry);
        play.Type(Wet);
        Assert.Equal(GameStates.FlavorPhase, Session.gameState);
        // Skip(6) passes over the six dry ingredients recorded before the wet phase.
        Assert.Equal(new[] { "egg", "egg", "egg", "egg", "butter", "butter", "vanilla", "milk" }, Session.currentIngredients.Skip(6));
    }

    [Fact]
    public void FlavourAndLinerAreRecordedAgainstTheRecipeAndTheBatterPoured()
    {
        using var play = Kitchen();
        play.Type(Dry); play.Type(Wet); play.Type(Flavour);
        Assert.Equal(GameStates.BakingPhase, Session.gameState);
        Assert.Equal(new[] { "Flavor_Strawberry", "CupcakeLiner_standard" }, Session.currentProductItemChoices);
        // The strawberry flavour matches the recipe, so it is marked USED_CORRECT.
        Assert.Equal(ItemStates.USED_CORRECT, Session.itemStates["Flavor_Strawberry"]);
        Assert.NotNull(GameObject.Find("BakeSetup"));
    }

    [Fact]
    public void TheOvenTakesTheGaugeInItsBandCountsDownAndEndsThePhase()
    {
        using var play = Kitchen();
        play.Type(Dry); play.Type(Wet); play.Type(Flavour);
        play.Type(Oven.Take(2).ToArray());
        var bake = GameObject.Find("BakeSetup").GetComponent<BakingSequence>();
        // After the tool tap and the gauge drag the sequence is at step 2 with the oven popup
        // showing; only the 20 s wait then ends the phase.
        Assert.Equal(2, bake.currentStep);
        Assert.True(bake.ovenPopUp.activeSelf);
        play.Type("wait 20");
        Assert.Equal(GameStates.FrostingPhase, Session.gameState);
    }

    [Fact]
    public void ALockedToolOpensTheUnlockPopupAndStaysLocked()
    {
        using var play = Kitchen();
        // Take(17) stops after the salt and before the tool tap, so the toolbar is up but no tool
        // has been chosen.
        play.Type(Dry.Take(17).ToArray());
        // Play.Type's output shows that the tap on ToolLock was taken by the toolbar item.
        Assert.Contains("taken by UI Root/PastryToolbar/PastryToolItem(Clone)", play.Type("tap ToolLock"));
        GameObject popup = GameObject.Find("UnlockItemPopup");
        Assert.NotNull(popup);
        play.Type("tap UnlockItemPopup/CloseButton");
        Assert.False(popup.activeSelf);
        // Closing the popup leaves the electric mixer locked, its DryMixer inactive and the phase
        // unchanged.
        Assert.True(Object.FindObjectsOfType<PastryToolItem>().Single(t => t.toolType == PastryTools.ElectricMixer).isLocked);
        Assert.False(GameObject.Find("MixingTools").transform.Find("DryMixer").gameObject.activeSelf);
        Assert.Equal(GameStates.DryPhase, Session.gameState);
    }

    // The frosting picker lists the pack's frosting last, locked; its lock opens the store on the pack, and once the pack
    // is bought (billing approved by the test's own call) the tile takes taps. A frosting spread by the spatula, a dip.
    [Fact]
    public void ACupcakeTakesAFrostingSpreadByTheSpatulaAndADip()
    {
        using var play = Kitchen();
        play.Type(Dry); play.Type(Wet); play.Type(Flavour); play.Type(Oven);
        // Take(1) only closes the popup left after baking, leaving the frosting picker open to
        // inspect.
        play.Type(Frosting.Take(1).ToArray());
        Transform grid = GameObject.Find("GridCupCakeFrosting").transform, chocolate = grid.Find("CupcakeFrosting_Chocolate");
        Assert.Equal(new[] { "CupcakeFrosting_Vanilla", "CupcakeFrosting_Strawberry", "CupcakeFrosting_Chocolate" },
            grid.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
        // The locked chocolate tile's collider is off, so it takes no taps until the pack is
        // bought.
        Assert.False(chocolate.GetComponent<Collider>().enabled);
        play.Type("tap CupcakeFrosting_Chocolate/pastryChef_decorationLock(Clone)", "wait 1");
        // The approval is set before the purchase so that the next billing request goes through.
        StandardPurchasingModule.TestApprovesNextPurchase();
        CareerPageTests.BuyFeatured(play, "Chocolate_Wonder_Pack");
        play.Type("tap StoreCloseButton", "wait 1");
        Assert.True(chocolate.GetComponent<Collider>().enabled && chocolate.GetComponentInChildren<LockControls>() == null);
        // Skip(1).Take(3) picks the strawberry frosting and taps the tool, which brings out the
        // spatula.
        play.Type(Frosting.Skip(1).Take(3).ToArray());
        Assert.True(GameObject.Find("Spatula").activeSelf);
        play.Type(Frosting.Skip(4).ToArray());
        Assert.Equal(GameStates.DecorPhase, Session.gameState);
        Assert.Equal(new[] { "CupcakeFrosting_Strawberry", "CupcakeDips_Chocolate" }, Session.currentProductItemChoices.Skip(2));   // the pack's dip, now first
        Assert.NotNull(GameObject.Find("ScrollableSelector_master"));
        Assert.Empty(EngineHost.Exceptions);
    }

    // The first card made with a wrong frosting: the win popup without its check, no star; then made as asked: the star.
    [Fact]
    public void TheWinPopupScoresTheChoicesAgainstTheRecipeAndAStarFollowsOnlyARightJob()
    {
        using var play = Kitchen();
        play.Type(Dry); play.Type(Wet); play.Type(Flavour); play.Type(Oven);
        // The same script, with vanilla frosting in place of the strawberry the recipe asks for.
        play.Type(Frosting.Select(c => c.Replace("CupcakeFrosting_Strawberry", "CupcakeFrosting_Vanilla")).ToArray());
        // The 14 s wait lets the decoration end run until the win popup is shown.
        play.Type("tap DecorDone", "wait 14");
        Assert.False(GameObject.Find("PastryChef_PopUpWin(Clone)").transform.Find("CheckMark").gameObject.activeSelf);
        // The strawberry frosting the recipe asked for, left unused, is recorded as USED_WRONG.
        Assert.Equal(ItemStates.USED_WRONG, Session.itemStates["CupcakeFrosting_Strawberry"]);
        Assert.Equal(1, PlayerPrefs.GetInt("ScreenshotNumber"));
        // The finished cupcake is saved as screenshot 1 and listed in GalleryData.json.
        Assert.Contains("Pastry Screenshot1", System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, "GalleryData.json")));
        play.Type("tap ResetButton", "wait 3");
        Assert.Equal(SceneNames.BakingJobSelect, EngineHost.ActiveScene);
        Assert.False(User.Instance.FinishedProducts[0]);

        // Back in job select, the same card is made again, this time with the unchanged scripts.
        play.Type("tap PastryTaskItem(Clone)", "tap BakeButton", "wait 2");
        play.Type(Dry); play.Type(Wet); play.Type(Flavour); play.Type(Oven); play.Type(Frosting);
        play.Type("tap DecorDone", "wait 14");
        Assert.True(GameObject.Find("PastryChef_PopUpWin(Clone)").transform.Find("CheckMark").gameObject.activeSelf);
        play.Type("tap ResetButton", "wait 3");
        Assert.True(User.Instance.FinishedProducts[0]);
        Assert.True(Object.FindObjectsOfType<ProductPrefab>().First().transform.Find("Star").gameObject.activeSelf);   // the card's star
    }

    // In certificate mode the pointer goes over the tagged targets from 4 s and stops once the first ingredient is in.
    [Fact]
    public void TheTutorialPointerLoopsOverItsTargetsUntilTheFirstIngredientIsIn()
    {
        using var play = Kitchen();
        // Assert.False on a GameObject uses Unity's bool conversion, which is false when Find
        // returns null.
        Assert.False(GameObject.Find("TutorialPointer"));
        play.Type("wait 4");
        Assert.True(GameObject.Find("TutorialPointer"));
        // Take(3) is one flour scoop, the first ingredient, after which the pointer is removed.
        play.Type(Dry.Take(3).ToArray());
        Assert.Equal(new[] { "flour" }, Session.currentIngredients);
        Assert.False(GameObject.Find("TutorialPointer"));
    }

    // A free-play order for a three-tier cake (a saved list of two orders; the pack bought in the store, billing
    // approved by the test's own call): its recipe's three scoops of flour and sugar, two of baking powder, six eggs and
    // three butters, then each tier takes its fondant and its frosting; the win marks the order done: its card's check.
    [Fact]
    public void AFreePlayThreeTierCakeTakesAFondantAndAFrostingOnEachTierAndTheOrderIsDone()
    {
        using var play = new Play();
        // The free-play finished flags start all false, one for each of the NumPerRound orders.
        User.Instance.FinishedFreeplayProducts = Enumerable.Repeat(false, FreePlayPastryController.NumPerRound).ToList();
        // The saved order list is written before the first command runs: order 0 is the three-tier
        // lemon cake, order 1 a strawberry cupcake.
        System.IO.File.WriteAllText(System.IO.Path.Combine(Application.persistentDataPath, "ProductList0.json"), "{\"ProductList\":[{\"id\":0,\"type\":\"cake3\"," +
            "\"displayName\":\"Lemon Vanilla Cake\",\"customer\":\"Ken\",\"items\":[\"Flavor_Lemon\",\"Fondant_White\",\"CakeFrosting_Vanilla\",\"CakePan_Round\"],\"required\":[\"Flavor_Lemon\",\"CakePan_Round\"]}," +
            "{\"id\":1,\"type\":\"cupcake\",\"displayName\":\"Strawberry Cupcake\",\"customer\":\"Skipper\",\"items\":[\"Flavor_Strawberry\",\"CupcakeFrosting_Strawberry\",\"CupcakeDips_Strawberry\",\"CupcakeLiner_standard\"],\"required\":[\"Flavor_Strawberry\"]}]}");
        play.Type("wait 10", "tap ClaimButton", "tap CloseButton", "tap PastryChef", "wait 2", "tap FreePlayButton", "wait 3");
        // Free play is locked until the FreePlay bundle is bought, and its lock opens the store.
        play.Type("tap FreePlayLock", "wait 1");
        StandardPurchasingModule.TestApprovesNextPurchase();
        CareerPageTests.BuyFeatured(play, BundleNames.FreePlay);
        play.Type("tap StoreCloseButton", "wait 1");
        // The first card in the free-play grid is order 0, the cake.
        play.Type("tap FreePlayTaskList/Grid/PastryTaskItem(Clone)", "tap BakeButton", "wait 2");
        // Each offset takes one three-command scoop, 0 for flour, 6 for sugar and 12 for baking
        // powder, giving three, three and two scoops; Skip(15) then adds the salt and the mixing.
        play.Type(new[] { 0, 0, 0, 6, 6, 6, 12, 12 }.SelectMany(i => Dry.Skip(i).Take(3)).Concat(Dry.Skip(15)).ToArray());
        play.Type(Enumerable.Range(1, 6).Select(i => $"drag Egg{i} to WetBowl").Concat(Enumerable.Range(1, 3).Select(i => $"drag Butter{i}/ButterItem to WetBowl")).ToArray());
        // Wet.Skip(8) starts at the milk, after the vanilla given just above.
        play.Type("drag Vanilla to WetBowl", "wait 3"); play.Type(Wet.Skip(8).ToArray());
        Assert.Equal(GameStates.FlavorPhase, Session.gameState);
        // Lemon flavour and the round pan replace strawberry and the liner, to match the order's
        // required items.
        play.Type(Flavour.Select(c => c.Replace("Strawberry", "Lemon").Replace("CupcakeLiner_standard", "CakePan_Round")).ToArray());
        play.Type("tap CloseButton"); play.Type(Oven);
        var frosting = GameObject.Find("FrostingSetup").GetComponent<FrostingSequence>();
        for (int tier = 1; tier <= 3; tier++)
        {
            play.Type("tap 0_FondantOption", "tap FondantDone", "wait 2", "tap CakeFrosting_Vanilla", "wait 2");
            // Only the first tier needs the tool tapped to bring out the spatula.
            if (tier == 1) play.Type("tap PastryToolItem(Clone)", "wait 1");
            // Each tier's textures are named for the white fondant and the vanilla frosting in the
            // round shape.
            Assert.Equal("Fondant_WhiteRound_SD", GameObject.Find("Fondant" + tier).GetComponent<UITexture>().mainTexture.name);
            Assert.Equal("FrostingVanillaRound_SD", GameObject.Find("Frosting" + tier).GetComponent<UITexture>().mainTexture.name);
            play.Type("drag Spatula by 600 0", "wait 3");
            // Each spread moves the sequence on by one tier: after tier 1 currentCakeTier is 2,
            // and after tier 3 it is 4.
            Assert.Equal(tier + 1, frosting.currentCakeTier);
        }
        Assert.Equal(GameStates.DecorPhase, Session.gameState);
        play.Type("tap DecorDone", "wait 14");
        Assert.True(GameObject.Find("PastryChef_PopUpWin(Clone)").transform.Find("CheckMark").gameObject.activeSelf);
        // Only order 0 is marked finished; order 1 is untouched.
        Assert.Equal(new[] { true, false }, User.Instance.FinishedFreeplayProducts.Take(2));
        play.Type("tap ResetButton", "wait 3", "tap FreePlayButton", "wait 3");
        // Re-opening free play shows the check only on the finished order's card.
        Assert.Equal(new[] { true, false }, GameObject.Find("FreePlayTaskList/Grid").GetComponentsInChildren<ProductPrefab>().Select(c => c.checkmark.activeSelf));
        Assert.Empty(EngineHost.Exceptions);
    }

    // The tabs list the decorations of their type (the fruit locked); a tap places one in DecorPanel, a drag moves it,
    // a tile dragged onto the cake places its clone, a drop below the cake removes one, Undo takes back the last one,
    // Done ends the phase. The topper textures come from the career's bundles.
    [Fact]
    public void DecorationsArePlacedMovedRemovedAndUndone()
    {
        using var play = Kitchen();
        play.Type(Dry); play.Type(Wet); play.Type(Flavour); play.Type(Oven); play.Type(Frosting);
        var deco = GameObject.Find("ScrollableSelector_master").GetComponent<SideSelectionDialogDecoration>();
        // The show command lists the scene, where the fruit tab's tiles carry the lock sprite.
        Assert.Contains("pastryChef_decorationLock(Clone): sprite Icon_Lock", play.Type("tap DecorTabFRUIT", "wait 1", "show"));
        play.Type("tap DecorTabSPRINKLES", "wait 1", "tap pastryChef_decorationTemplate(Clone)", "wait 2");
        GameObject placed = Assert.Single(deco.decorations);
        Assert.Equal("DecorPanel", placed.transform.parent.name);
        play.Type("drag pastryChef_decorationTemplateChild(Clone) by 100 50");
        Assert.Equal(new Vector3(100, 200, 0), placed.transform.localPosition);
        // Dragging a tile onto CupcakeStand places a second decoration, also under DecorPanel.
        play.Type("drag pastryChef_decorationTemplate(Clone) to CupcakeStand", "wait 2");
        GameObject dragged = deco.decorations.Last();
        Assert.Equal(new[] { "DecorPanel", "DecorPanel" }, deco.decorations.Select(d => d.transform.parent.name));
        // Dragging a decoration 500 down drops it below the cake and destroys the first one; a
        // destroyed GameObject converts to false.
        play.Type("drag pastryChef_decorationTemplateChild(Clone) by 0 -500");
        Assert.False(placed);
        Assert.Equal(new[] { dragged }, deco.decorations);
        // Undo takes back the last decoration left, emptying the list and destroying it.
        play.Type("tap Undo", "wait 1");
        Assert.Empty(deco.decorations);
        Assert.False(dragged);
        play.Type("tap DecorDone", "wait 2");
        // Done ends the phase even with no decorations left.
        Assert.Equal(GameStates.CompletedPhase, Session.gameState);
        Assert.Empty(EngineHost.Exceptions);
    }
}
