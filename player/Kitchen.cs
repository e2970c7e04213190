// The "bakingScene_v3" scene: what it holds, built when it loads. GameSessionManager (kept from the career page's bake
// tap) finds PlayArea, UIPanelMenu and DecorSetup here and loads each phase's setup prefab (Resources/Prefabs/V2Baker)
// under PlayArea.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Program
{
    /// <summary>
    /// SharedParts collects the root objects and returns the UI parent, KitchenContent fills it,
    /// and Wake gets the roots only after everything is in place.
    /// </summary>
    public static void BuildKitchen()
    {
        var roots = new List<GameObject>();
        GameObject ui = SharedParts(roots);
        KitchenContent(ui);
        Wake(roots);
    }

    // ---- What bakingScene_v3 holds for GameSessionManager's phases: the play area the setups load under, the menu panel
    // with its selector and grids, the tutorial, the tool bar, the win and photo objects and the unlock popup.
    static void KitchenContent(GameObject ui)
    {
        // Loads the texture named after the widget from Textures/PastryChef/Kitchen/, so every
        // name passed here must match a resource; it then sets size and depth and returns the
        // object for chaining.
        GameObject Tex(string name, GameObject parent, int w, int h, int depth)
        {
            var t = Widget<UITexture>(name, parent);
            t.mainTexture = Resources.Load<Texture>("Textures/PastryChef/Kitchen/" + name);
            t.SetDimensions(w, h); t.depth = depth;
            return t.gameObject;
        }
        // Tappable wrapped so the object can be returned and chained.
        GameObject At(GameObject g, float x, float y, float w, float h) { Tappable(g, x, y, w, h); return g; }
        // Builds a 200x80 tappable sprite whose UIButton calls method on target; with self, the
        // button's own GameObject is passed as the argument, as the tab buttons do.
        UIButton Button(string name, GameObject parent, MonoBehaviour target, string method, float x, float y, bool self = false)
        {
            var b = At(Widget<UISprite>(name, parent).gameObject, x, y, 200, 80).AddComponent<UIButton>();
            b.onClick.Add(self ? new EventDelegate(target, method, b.gameObject) : new EventDelegate(target, method));
            return b;
        }

        // Depths -10, -9 and -8 stack the back, the alternate (alpha 0, so hidden) and the
        // foreground; back is kept for the tutorial's tint.
        GameObject back = Tex("backgroundBack", ui, 2048, 1536, -10);
        Tex("backgroundBackAlternate", ui, 2048, 1536, -9).GetComponent<UITexture>().alpha = 0;
        Tex("backgroundforeground", ui, 2048, 1536, -8);
        Obj("GameController", ui).AddComponent<GameControllerV2>();
        GameObject play = Obj("PlayArea", ui);
        play.tag = "PlayArea";
        var decor = Obj("DecorSetup", ui).AddComponent<DecorSequence>();
        Widget<UITexture>("Game_PastryInGame", ui);
        Widget<UISprite>("ScreenMask", ui).alpha = 0;
        // The wallet button is a 120x80 area at (900,700).
        Wallet(At(Widget<UISprite>("WalletButton", ui).gameObject, 900, 700, 120, 80).AddComponent<WalletButton>());
        Obj("WinSetup", ui).AddComponent<WinSequence>();

        // The menu panel: one sliding selector whose grids (flavours, pans, liners, frostings, dips) show by turns;
        // child 0 of each tile grid is its template.
        GameObject panel = Obj("UIPanel", ui);
        panel.tag = "UIPanelMenu";
        var menu = panel.AddComponent<UIController>();
        GameObject sel = Obj("ScrollableSelector", panel);
        var gss = sel.AddComponent<GenericScrollableSelector>();
        // The selector slides between y -560 on screen and y -1000 off it.
        gss.onScreenPosition = new Vector3(0, -560, 0);
        gss.offScreenPosition = new Vector3(0, -1000, 0);
        gss.containerTexture = Tex("SelectorBackground", sel, 1800, 260, 60);
        GameObject view = Obj("ScrollView", sel);
        gss.scrollView = view.AddComponent<UIScrollView>();
        menu.scrollableSelector = sel;
        // Each grid starts inactive at x -600 with 240-unit cells.
        GameObject Grid(string name)
        {
            GameObject g = Obj(name, view, false);
            g.transform.localPosition = new Vector3(-600, 0, 0);
            g.AddComponent<UIGrid>().cellWidth = 240;
            return g;
        }
        // The template's tappable area is 180 by 180.
        GameObject Template(GameObject grid) => At(Tex("Tile", grid, 180, 180, 62), 0, 0, 180, 180);
        menu.gridCake = Grid("GridCake");
        Template(menu.gridCake).AddComponent<KeyItemSelect>();
        menu.gridCupCake = Grid("GridCupCake");
        Template(menu.gridCupCake).AddComponent<KeyItemSelect>();
        menu.gridCakeFrosting = Grid("GridCakeFrosting");
        Template(menu.gridCakeFrosting).AddComponent<FrostingSelection>();
        menu.gridCupCakeFrosting = Grid("GridCupCakeFrosting");
        Template(menu.gridCupCakeFrosting).AddComponent<FrostingSelection>();
        menu.gridCupCakeDip = Grid("GridCupCakeDip");
        menu.gridFlavors = Grid("GridFlavors");
        // The shared selector populates the flavours grid.
        gss.gridToPopulate = menu.gridFlavors.GetComponent<UIGrid>();
        var flavours = menu.gridFlavors.AddComponent<FlavorSequence>();
        flavours.scrollSelect = gss;
        var all = new List<GameObject>();
        foreach (string f in new[] { "Vanilla", "Chocolate", "Strawberry", "Lemon", "Confetti_Cupcake" })
        {
            // Each flavour's tappable area sits 240 units after the previous one: Vanilla at 0,
            // Lemon (index 3) at 720.
            GameObject item = At(Tex("Flavor_" + f, menu.gridFlavors, 140, 180, 62), 240 * all.Count, 0, 140, 180);
            item.AddComponent<SingleUseWetItem>().ScoopeFor = "Flavor_" + f;
            all.Add(item);
        }
        flavours.flavors = all.ToArray();
        // Only Confetti_Cupcake (index 4) is cupcake-only, and no flavour is cake-only.
        flavours.cupcakeOnlyFlavors = new[] { all[4] };
        flavours.cakeOnlyFlavors = new GameObject[0];

        // The fondant dialog (a cake tier's fondant by tabs, then Done) and the decoration dialog (decorations by tabs,
        // Undo, Done); both slide up from below when their phase shows them. Their tiles load from
        // Prefabs/PastryChef/pastryChef_decorationTemplate.
        GameObject Dialog(string name, out UIGrid grid, out UIScrollView scroll, out GameObject back)
        {
            GameObject d = Obj(name, panel, false);
            d.transform.localPosition = new Vector3(0, -400, 0);
            back = Tex(name + "Background", d, 1800, 300, 70);
            back.transform.localPosition = new Vector3(0, -560, 0);
            GameObject v = Obj("ScrollView", d);
            v.transform.localPosition = new Vector3(0, -560, 0);
            scroll = v.AddComponent<UIScrollView>();
            grid = Obj("Grid", v).AddComponent<UIGrid>();
            grid.cellWidth = 220;
            return d;
        }
        var fondant = Dialog("FondantSelector", out UIGrid fGrid, out UIScrollView fScroll, out GameObject fBack).AddComponent<SideSelectionDialogCakeFondant_v2>();
        (fondant.gridToPopulate, fondant.scrollView, fondant.containerTexture) = (fGrid, fScroll, fBack);
        fondant.arrowObj = Widget<UISprite>("Arrow", fondant.gameObject).gameObject;
        fondant.tabTypes = new[] { Ingredient.typesOf.FONDANT_PLAIN, Ingredient.typesOf.FONDANT_FANCY, Ingredient.typesOf.FONDANT_ANIMAL, Ingredient.typesOf.FONDANT_PILLOW, Ingredient.typesOf.FONDANT_STRIPES };
        fondant.tabs = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // Tab i calls showTab(i+1) with itself as the argument; tab x positions are -800,
            // -580, -360, -140 and 80.
            fondant.tabs[i] = Button("FondantTab" + (i + 1), fondant.gameObject, fondant, "showTab" + (i + 1), -800 + 220 * i, -360, true).gameObject;
            fondant.tabs[i].AddComponent<UITexture>().depth = 71;
        }
        // Done sits at x 800, right of all five tabs.
        Button("FondantDone", fondant.gameObject, fondant, "Hide", 800, -360);
        menu.fondantSelector = fondant.gameObject;

        var deco = Dialog("ScrollableSelector_master", out UIGrid dGrid, out UIScrollView dScroll, out GameObject dBack).AddComponent<SideSelectionDialogDecoration>();
        (deco.gridToPopulate, deco.scrollView, deco.containerTexture) = (dGrid, dScroll, dBack);
        deco.tabTypes = new[] { Ingredient.typesOf.CANDY, Ingredient.typesOf.FRUIT, Ingredient.typesOf.GENERAL, Ingredient.typesOf.SPRINKLES, Ingredient.typesOf.TOPPING, Ingredient.typesOf.PACK };
        deco.tabs = new GameObject[6];
        // All six tabs call the same ShowTab and pass themselves, and each tab is named after its
        // ingredient type; they run from x -800 to 300, leaving 560 and 800 for Undo and Done.
        for (int i = 0; i < 6; i++) deco.tabs[i] = Button("DecorTab" + deco.tabTypes[i], deco.gameObject, deco, "ShowTab", -800 + 220 * i, -360, true).gameObject;
        deco.undoButton = Button("Undo", deco.gameObject, deco, "undo", 560, -360).gameObject;
        Button("DecorDone", deco.gameObject, deco, "Hide", 800, -360);
        deco.decorSpawnTransform = Obj("DecorSpawn", deco.gameObject).transform;
        // Decorations spawn 150 units above the dialog's origin.
        deco.decorSpawnTransform.localPosition = new Vector3(0, 150, 0);
        menu.decorationSelector = deco.gameObject;
        // DecorSequence drives the decoration dialog.
        decor.scrollSelect = deco;

        // The tool bar (top of the screen) builds its two tool buttons on SelectTools.
        GameObject bar = Obj("PastryToolbar", ui);
        bar.transform.localPosition = new Vector3(0, 450, 0);
        bar.AddComponent<PastryToolbarController>().itemPrefab = Resources.Load<GameObject>("Prefabs/V2Baker/PastryToolItem");

        // The tutorial's pointer and hints.
        var tut = Obj("TutorialManager", ui).AddComponent<TutorialManager>();
        tut.backgroundToTint = back;
        // Both tutorial tints apply to the same background texture.
        tut.backgroundToTintDecor = tut.backgroundToTint;
        tut.tutorialObject = Widget<UISprite>("TutorialPointer", ui, false).gameObject;
        tut.tiltObject = Widget<UITexture>("TiltHint", ui, false);
        // The tilt hint's rotation tween starts disabled.
        tut.tiltObject.gameObject.AddComponent<TweenRotation>().enabled = false;
        tut.scaleObject = Widget<UITexture>("ScaleHint", ui, false);
        tut.rotateObject = Widget<UITexture>("RotateHint", ui, false);
        tut.completedObject = Widget<UISprite>("CompletedCheck", ui, false).gameObject;
        tut.fireWorksObject = Obj("Fireworks", ui, false);
        Obj("Sparks", tut.fireWorksObject).AddComponent<ParticleSystem>();

        // The unlock popup a locked tool opens: coins for a timed unlock, or the store; too few coins, the message.
        var handler = Obj("PopupsHandler", ui).AddComponent<PopupsHandler>();
        // The popup starts inactive under the handler, which holds it as unlockItemMsg.
        GameObject pop = Obj("UnlockItemPopup", handler.gameObject, false);
        UISprite blocker = At(Widget<UISprite>("PopupBlocker", pop).gameObject, 0, 0, 2048, 1536).GetComponent<UISprite>();
        var unlock = pop.AddComponent<UnlockItemPopup>();
        handler.unlockItemMsg = pop;
        unlock.itemImage_PastryChef = Widget<UITexture>("ItemImage", pop);
        unlock.itemImage_PetVet = Widget<UISprite>("ItemImagePetVet", pop);
        unlock.msg = Widget<UILabel>("Message", pop);
        unlock.totalReward = Widget<UILabel>("TotalCoins", pop);
        unlock.tempUnlockLabel = Widget<UILabel>("UnlockHours", pop);
        unlock.coinCostLabel = Widget<UILabel>("CoinCost", pop);
        unlock.NoEnoughCurrencyMsg = Widget<UILabel>("NotEnoughCoins", pop, false).gameObject;
        unlock.NoEnoughCurrencyMsg.AddComponent<I2.Loc.Localize>().mTerm = "LOC_KEY_General_NotEnoughCoins";
        Button("UnlockWithCoins", pop, unlock, "UnlockItemCoins", -250, -200);
        Button("StoreButton", pop, unlock, "Store", 250, -200);
        Button("CloseButton", pop, unlock, "Close", 500, 300);
        Button("NotEnoughCoinsClose", unlock.NoEnoughCurrencyMsg, unlock, "CloseNoCurrencyMSg", 0, 0);
        // Inactive widgets are included (true), so NotEnoughCoins and its close button also get
        // depth 81; the blocker is then set to 80, behind the popup's widgets.
        foreach (UIWidget w in pop.GetComponentsInChildren<UIWidget>(true)) w.depth = 81;
        blocker.depth = 80;
    }
}
