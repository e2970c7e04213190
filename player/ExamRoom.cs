// The "examRoomScene" scene: what it holds, built when it loads. PetVetGameManager with its timeline of steps (each
// step kind with its controller), the tool menu (eight groups of tool items), the play area where the pet lands, the
// grids the tools and meters go to, the tutorial's hints, the unlock popups, and the scene fade whose message starts
// the session (PetVetGameManager.BeginGameSession), as the scene's objects join them. The pet, the office and the x-ray
// views come from the bundles and Resources, as the code loads them.
using System.Collections.Generic;
using UnityEngine;
using Steps = PetVetGameManager.GameSteps;

public static partial class Program
{
    public static void BuildExamRoom()
    {
        var roots = new List<GameObject>();
        GameObject ui = SharedParts(roots);

        // Under the UI root: the office background (tinted by the tutorial), the game's area, the tool menu and grids.
        GameObject background = Obj("BackgroundPanel", ui);
        background.tag = "BackgroundPanel";
        background.AddComponent<UIWidget>();
        Tappable(background, 0f, 0f, 2048f, 1536f).center = Vector3.forward * 10f;   // the office, behind all: a touch always finds something
        GameObject game = Obj("Game_PVInGame", ui);
        GameObject play = Obj("PlayArea", game);
        play.AddComponent<InputEvents>();   // the pet's touches (petting) reach the pet controller through it
        GameObject tools = Obj("ToolSelector", ui, false);
        tools.transform.localPosition = new Vector3(-1f, 500f, 0f);
        tools.AddComponent<UIPanel>().depth = 1;
        var selector = tools.AddComponent<PetVetToolSelector>();
        selector.fantasyToolsAtlas = Resources.Load<UIAtlas>("Atlases/PetVetAtlases/FantasyToolAtlas");   // for fantasy pets
        selector.xRaySelection = ToolGroup(tools, "XRaySelection", "XRay", PetVetTools.XRay);
        selector.thermometerSelection = ToolGroup(tools, "ThermometerSelection", "Thermometer", PetVetTools.Thermometer);
        selector.stethoscopeSelection = ToolGroup(tools, "StethoscopeSelection", "Stethoscope", PetVetTools.Stethoscope);
        // The ice bags, shampoos and shower come from their own menus; these groups stay empty.
        selector.iceBagSelection = ToolGroup(tools, "IceBagSelection");
        selector.shampooTools = ToolGroup(tools, "ShampooTools");
        selector.rinseTools = ToolGroup(tools, "RinseTools");
        Grid(ui, "ToolHoldingGrid", -1300f, 0f);
        Grid(ui, "ToolEntryPointGrid", -650f, -250f);
        Grid(ui, "MeterGrid", 650f, 400f);

        Tappable(Widget<UISprite>("HomeButton", ui).gameObject, -900f, 650f, 120f, 120f);
        GameObject settings = Tappable(Widget<UISprite>("SettingsMenuButton", ui).gameObject, 900f, 650f, 120f, 120f).gameObject;
        settings.AddComponent<UIButton>().onClick.Add(new EventDelegate(settings.AddComponent<MenuController>(), "ButtonPressed", "SettingsMenuButton"));
        Wallet(Tappable(Widget<UISprite>("WalletButton", ui).gameObject, 600f, 650f, 200f, 100f).gameObject.AddComponent<WalletButton>());
        Widget<UISprite>("ScreenMask", ui).alpha = 0f;
        var photo = Widget<PhotoPreview>("PhotoPreview", ui, false);
        photo.photoHolder = Widget<UITexture>("PhotoHolder", photo.gameObject);
        photo.photoFrame = Widget<UITexture>("PhotoFrame", photo.gameObject);

        var tutorial = Widget<PetVetTutorialManager>("TutorialManager", ui);
        tutorial.backgroundToTint = background;
        foreach (string hint in new[] { "ScaleIndicator", "RotateIndicator", "TutorialObject", "BandageHint", "SideToSideHint", "PetHint" })
            Widget<UISprite>(hint, tutorial.gameObject, false);
        tutorial.scaleIndicator = tutorial.transform.Find("ScaleIndicator").gameObject;
        tutorial.rotateIndicator = tutorial.transform.Find("RotateIndicator").gameObject;
        tutorial.tutorialObject = tutorial.transform.Find("TutorialObject").gameObject;
        tutorial.bandageHint = tutorial.transform.Find("BandageHint").gameObject;
        tutorial.sideToSideHint = tutorial.transform.Find("SideToSideHint").gameObject;
        tutorial.petHint = tutorial.transform.Find("PetHint").gameObject;

        var popups = Widget<PopupsHandler>("PopupsHandler", ui);
        popups.gameObject.AddComponent<UIPanel>().depth = 5;
        popups.unlockItemMsg = UnlockPopup(popups.gameObject);
        popups.unlockPropProp = UnlockPropPopup(popups.gameObject);

        // The scene's fade: as it starts to fade, it sends its message to the game manager, which begins the session.
        var fade = Widget<UISprite>("SceneFadeIn", ui).gameObject.AddComponent<SceneFadeIn>();
        fade.logo = Widget<UISprite>("Logo", fade.gameObject, false).gameObject;
        fade.label = Widget<UILabel>("Label", fade.gameObject, false).gameObject;

        // The manager wakes after the UI root: its Awake puts the office under the BackgroundPanel.
        GameObject managerObj = Root(roots, "GameManager");
        var manager = managerObj.AddComponent<PetVetGameManager>();
        manager.toolSelector = selector;
        manager.playAreaRoot = play;
        manager.UIRoot = ui;
        manager.tutorialManager = tutorial;
        manager.photoPreview = photo;
        manager.gameSteps = new List<GameStep>();
        fade.objectToMessage = managerObj;
        fade.messageToSend = "BeginGameSession";
        Root(roots, "MeterManager").AddComponent<MeterManager>();

        // The timeline: each step kind with its controller.
        GameObject steps = Root(roots, "Steps");
        var chart = Resources.Load<GameObject>("Prefabs/PetVet/Chart");
        foreach (Steps s in new[] { Steps.ChartFirst, Steps.ChartXray, Steps.ChartThermometer, Steps.ChartDiagnosis,
                                    Steps.ChartBandage, Steps.ChartIce, Steps.ChartTreatment })
        {
            var c = Step<ChartSequence>(manager, steps, s.ToString(), s);
            c.ChartPrefab = chart;
            c.stepDelayTimeIn = 0.5f;
            c.additionalSFX = "";
        }
        Diagnosis(manager, steps, "GenericSequence - XRAY", Steps.XRay, selector.xRaySelection, "XRay", "PlayArea");
        Diagnosis(manager, steps, "GenericSequence - THERMOMETER", Steps.Thermosmeter, selector.thermometerSelection, "Thermometer", "HeadPoint");
        Diagnosis(manager, steps, "GenericSequence - STETHOSCOPE", Steps.Stethoscope, selector.stethoscopeSelection, "Stethoscope", "ChestPoint");
        Treatments(manager, ui, steps, selector, popups);
        Wake(roots);
    }

    // The treatments the findings bring (bandage, ice, pills), the grooming (shampoo, rinse, dry, brush), the petting,
    // the requests popup and the dress-up.
    static void Treatments(PetVetGameManager manager, GameObject ui, GameObject steps, PetVetToolSelector selector, PopupsHandler popups)
    {
        var bandage = Step<TreatmentSequence>(manager, steps, "TreatmentSequence", Steps.Bandage);
        bandage.bandageSelection = Selection(ui, "BandageSelection", "Bandage");

        var ice = Step<GenericSequence>(manager, steps, "GenericSequence - ICE", Steps.Ice);
        ice.ToolsMenu = Selection(ui, "IcePackSelection", "Ice").gameObject;
        ice.ToolPrefabs = new List<GameObject> { Resources.Load<GameObject>("Prefabs/PetVet/Tools/IceBag") };
        ice.SequenceSpawnObjects = new List<SequenceSpawn> { new SequenceSpawn { Prefab = Obj("HeadPoint", ice.gameObject, false), alreadyExisting = true } };
        ice.finishSFX = ice.finishFantasySFX = "";

        // The pills: the bottle (dragged over the pet, then tilted) with its pill effect.
        var pills = Step<MedicationSequence>(manager, steps, "MedicationSequence", Steps.VitaminPills);
        pills.PillSelection = Selection(ui, "PillSelection", "Pill");
        var bottle = Widget<UITexture>("MedicineBottle", ui);
        InFront(Tappable(bottle.gameObject, 1300f, -125f, 160f, 240f));
        bottle.gameObject.AddComponent<UIDragObject>().target = bottle.transform;
        var bottleDrag = bottle.gameObject.AddComponent<DragItemOverCollider>();
        bottleDrag.intersectionCollider = bottle.GetComponent<Collider>();
        bottle.gameObject.AddComponent<GyroTiltController>();
        var effect = Widget<ParticleSystem>("PillEffect", bottle.gameObject);
        effect.GetComponent<ParticleSystemRenderer>().sharedMaterial = new Material(Shader.Find("Particles/Alpha Blended"));
        var tilt = Widget<UITexture>("TiltIndicator", bottle.gameObject, false);
        tilt.gameObject.AddComponent<TweenRotation>().enabled = false;
        var med = bottle.gameObject.AddComponent<MedicationObject>();
        med.dragItem = bottleDrag;
        med.PillEffect = effect;
        med.tiltObject = tilt;
        med.BottleLocation = Obj("BottleLocation", ui).transform;
        med.BottleLocation.localPosition = new Vector3(0f, 380f, 0f);
        pills.medicineBottle = med;
        pills.particlesTexture = new Texture[] { Resources.Load<Texture>("PetVet/Textures/Pill/Pill_1"), Resources.Load<Texture>("PetVet/Textures/Pill/Pill_2") };

        // Shampoo: the bubbles lathered where the pet's body is pressed and dragged, up to the fill meter.
        var shampoo = Widget<ShampooSequence>("ShampooSequence", ui);
        shampoo.stepName = Steps.Shampoo;
        manager.gameSteps.Add(new GameStep { stepController = shampoo, steps = Steps.Shampoo });
        shampoo.shampooSelection = Selection(ui, "ShampooSelection", "Shampoo");
        shampoo.bubblePrefabs = new[] { Bubble(shampoo.gameObject, "Shampoo_Blue"), Bubble(shampoo.gameObject, "Shampoo_Pink") };
        var meter = Widget<UIWidget>("ShampooMeter", ui, false).gameObject.AddComponent<FillMeter>();
        meter.transform.localPosition = new Vector3(650f, 400f, 0f);
        meter.mainWidget = meter.GetComponent<UIWidget>();
        meter.foreground = Widget<UISprite>("Fill", meter.gameObject);

        // Rinse: the shower's water pops the bubbles it reaches.
        var rinse = Step<RinseSequence>(manager, steps, "RinseSequence", Steps.Rinse);
        shampoo.rinseSequenceRef = rinse;
        shampoo.fillMeter = meter;
        var shower = Widget<UITexture>("ShowerHead", ui);
        InFront(Tappable(shower.gameObject, 1300f, 450f, 160f, 160f)).enabled = false;
        shower.gameObject.AddComponent<UIDragObject>().target = shower.transform;
        GameObject water = Obj("Water", shower.gameObject);
        Tappable(water, 0f, -300f, 400f, 400f).isTrigger = true;
        var waterEffect = water.AddComponent<ParticleSystem>();
        var waterMain = waterEffect.main;
        waterMain.loop = true;
        var waterCollision = waterEffect.collision;
        waterCollision.enabled = true;
        rinse.showerhead = shower.gameObject.AddComponent<ShowerHead>();
        rinse.showerhead.waterCollider = water.GetComponent<Collider>();
        rinse.showerhead.waterEffect = waterEffect;

        var dry = Step<DrySequence>(manager, steps, "DrySequence", Steps.Dry);
        dry.dryers = new List<DryerObject> { Groomer<DryerObject>(ui, "Dryer", false), Groomer<DryerObject>(ui, "DryerMagic", true) };
        selector.dryerSelection = ToolGroup(selector.gameObject, "DryerSelection", "Dryer", PetVetTools.Dryer);
        var brush = Step<BrushSequence>(manager, steps, "BrushSequence", Steps.Brush);
        brush.brushes = new List<BrushObject> { Groomer<BrushObject>(ui, "Brush", false), Groomer<BrushObject>(ui, "BrushMagic", true) };
        selector.brushSelection = ToolGroup(selector.gameObject, "BrushSelection", "Brush", PetVetTools.Brush);

        // Petting, then Next.
        var petting = Step<PreDecorationSequence>(manager, steps, "PreDecorationSequence", Steps.Petting);
        petting.congratsLabel = Widget<UILabel>("CongratsLabel", ui, false).gameObject;
        petting.bottomRightReference = Obj("BottomRight", ui).transform;
        petting.bottomRightReference.localPosition = new Vector3(800f, -600f, 0f);
        petting.NextStepButton = Button(ui, "NextButton", petting.gameObject, "NextClicked", 800f, -300f);
        petting.NextStepButton.SetActive(false);

        // The requests popup: the two requested props; its button closes it.
        var popup = Step<PopupSequence>(manager, steps, "PopupSequence", Steps.Popup);
        popup.popup = Obj("RequestsPopup", ui, false);
        popup.popup.AddComponent<UIPanel>().depth = 4;
        popup.popup.transform.localPosition = new Vector3(0f, -1000f, 0f);
        popup.Requirement0 = Widget<UITexture>("Requirement0", popup.popup);
        popup.Requirement1 = Widget<UITexture>("Requirement1", popup.popup);
        Button(popup.popup, "OkButton", popup.gameObject, "Close", 0f, -250f);

        DressUp(manager, ui, popups);
    }

    // The dress-up: the decoration sequence holds the prop display (tabs by category, the grid in its scroll view,
    // Undo, Done, where props come from and go to); the props land on the DecorPanel.
    static void DressUp(PetVetGameManager manager, GameObject ui, PopupsHandler popups)
    {
        GameObject decor = Obj("DecorPanel", ui);
        decor.tag = "DecorPanel";
        decor.AddComponent<UIPanel>().depth = 2;
        var seq = Widget<DecorationSequence>("DecorationSequence", ui);
        seq.stepName = Steps.Dressup;
        manager.gameSteps.Add(new GameStep { stepController = seq, steps = Steps.Dressup });
        // The requests again during the dress-up: the button opens PopupsHandler's requests popup.
        seq.requirementsButton = Button(ui, "RequirementsButton", null, "OpenReqPopup", 345f, 500f);
        seq.requirementsButton.AddComponent<ReqButton>();
        seq.requirementsButton.GetComponent<MessageOnClick>().objectToMessage = seq.requirementsButton;
        seq.requirementsButton.SetActive(false);
        var req = Widget<ReqPopup>("ReqPopup", popups.gameObject, false);
        req.transform.localPosition = new Vector3(0f, -800f, 0f);
        req.Requirement0 = Widget<UITexture>("Requirement0", req.gameObject);
        req.Requirement1 = Widget<UITexture>("Requirement1", req.gameObject);
        Button(req.gameObject, "CloseButton", req.gameObject, "Close", 0f, -250f);
        popups.reqPopup = req;

        var display = Widget<PropSelectionDisplay>("PropSelectionDisplay", seq.gameObject);
        display.gameObject.AddComponent<UIPanel>().depth = 3;
        display.transform.localPosition = new Vector3(0f, -1200f, 0f);   // below the screen until shown
        seq.decorationDisplay = display;
        display.decorationDisplay = true;
        var scroll = Widget<UIScrollView>("ScrollView", display.gameObject);
        scroll.transform.localPosition = new Vector3(-300f, -550f, 0f);
        display.scrollView = scroll;
        display.gridToPopulate = Grid(scroll);
        display.decoHolding = Obj("DecoHolding", display.gameObject).transform;
        display.decoHolding.localPosition = new Vector3(0f, -500f, 0f);
        display.decoEntry = Obj("DecoEntry", ui).transform;
        display.decoEntry.localPosition = new Vector3(0f, 100f, 0f);
        display.undoButton = Button(display.gameObject, "UndoButton", display.gameObject, "Undo", -800f, -300f);
        Button(display.gameObject, "DoneButton", display.gameObject, "Hide", 800f, -300f);
        float x = -600f;
        foreach (string category in new[] { "Hat", "Glasses", "Bow" })
        {
            GameObject tab = Widget<UIWidget>(category, display.gameObject).gameObject;
            tab.transform.localPosition = new Vector3(x += 300f, -330f, 0f);
            var sprite = Widget<UISprite>("Tab", tab);
            Tappable(sprite.gameObject, 0f, 0f, 260f, 80f);
            var b = sprite.gameObject.AddComponent<UIButton>();
            b.onClick.Add(new EventDelegate(display, "PopulateList", category));
            b.onClick.Add(new EventDelegate(display, "TabSelected", sprite.gameObject));
            display.Tabs.Add(sprite);
        }
    }

    // A tool menu of props of one category (bandages, ice bags, pills, shampoos), shown from below.
    static GenericItemSelectionDisplay Selection(GameObject ui, string name, string category)
    {
        var g = Widget<GenericItemSelectionDisplay>(name, ui);
        g.gameObject.AddComponent<UIPanel>().depth = 3;
        g.transform.localPosition = new Vector3(0f, -400f, 0f);
        g.category = category;
        g.scrollView = Widget<UIScrollView>("ScrollView", g.gameObject);
        g.scrollView.transform.localPosition = new Vector3(-200f, -550f, 0f);
        g.gridToPopulate = Grid(g.scrollView);
        return g;
    }

    // A scroll view's grid, one row of cells; the view's clip region starts at the first cell.
    static UIGrid Grid(UIScrollView scroll)
    {
        UIPanel panel = scroll.GetComponent<UIPanel>();
        panel.clipping = UIDrawCall.Clipping.SoftClip;
        panel.baseClipRegion = new Vector4(520f, 0f, 1200f, 200f);
        return Widget<UIGrid>("Grid", scroll.gameObject);
    }

    // A shampoo's bubble, kept inactive: the lathering clones it onto the pet.
    static GameObject Bubble(GameObject parent, string style)
    {
        var b = Widget<UISprite>(style, parent, false).gameObject;
        Tappable(b, 0f, 0f, 60f, 60f);
        b.AddComponent<BubbleScript>();
        return b;
    }

    // A dryer or brush, waiting off screen until its tool item is tapped; it counts while dragged over the pet.
    static T Groomer<T>(GameObject ui, string name, bool premium) where T : TreatmentObject
    {
        var tool = Widget<UITexture>(name, ui);
        InFront(Tappable(tool.gameObject, 1300f, -100f, 160f, 160f));
        tool.gameObject.AddComponent<UIDragObject>().target = tool.transform;
        var drag = tool.gameObject.AddComponent<DragItemOverCollider>();
        drag.intersectionCollider = tool.GetComponent<Collider>();
        var t = tool.gameObject.AddComponent<T>();
        t.dragItem = drag;
        t.isPremium = premium;
        return t;
    }

    // A tool's box reaches in front of the pet's (so a touch finds the tool first) and into it (where they overlap).
    static BoxCollider InFront(BoxCollider box)
    {
        box.center = new Vector3(0f, 0f, -3f);
        box.size = new Vector3(box.size.x, box.size.y, 6f);
        return box;
    }

    static GameObject Button(GameObject parent, string name, GameObject target, string method, float x, float y)
    {
        var b = Widget<UISprite>(name, parent).gameObject.AddComponent<MessageOnClick>();
        b.objectToMessage = target;
        b.methodName = method;
        Tappable(b.gameObject, x, y, 200f, 100f);
        return b.gameObject;
    }

    static T Step<T>(PetVetGameManager manager, GameObject steps, string name, Steps kind) where T : PetVetGameStepBase
    {
        var c = Widget<T>(name, steps);
        c.stepName = kind;
        manager.gameSteps.Add(new GameStep { stepController = c, steps = kind });
        return c;
    }

    // A diagnosis tool's step: its menu group, the tool and its premium version (Resources/Prefabs/PetVet/Tools), and
    // the zone it is held on: the pet's x-ray view spawned under the play area, or the pet's own zone (already there).
    static void Diagnosis(PetVetGameManager manager, GameObject steps, string name, Steps kind, GameObject menu, string tool, string zone)
    {
        var g = Step<GenericSequence>(manager, steps, name, kind);
        g.ToolsMenu = menu;
        g.ToolPrefabs = new List<GameObject> { Resources.Load<GameObject>("Prefabs/PetVet/Tools/" + tool), Resources.Load<GameObject>("Prefabs/PetVet/Tools/" + tool + "Magic") };
        bool existing = kind != Steps.XRay;
        g.SequenceSpawnObjects = new List<SequenceSpawn> { new SequenceSpawn { Prefab = existing ? Obj(zone, g.gameObject, false) : null, SpawnParentName = zone, alreadyExisting = existing } };
        g.finishSFX = g.finishFantasySFX = "";
        g.MeterDoneDaley = 0.5f;
    }

    // One group of the tool menu: the tool and its premium version ("Magic", locked without the pack), side by side.
    static GameObject ToolGroup(GameObject tools, string name, string tool = null, PetVetTools type = PetVetTools.XRay)
    {
        GameObject group = Obj(name, tools);
        if (tool == null) return group;
        for (int i = 0; i < 2; i++)
        {
            var item = Widget<UISprite>(i == 0 ? tool : tool + "Magic", group).gameObject.AddComponent<PetVetToolItem>();
            Tappable(item.gameObject, i == 0 ? -150f : 150f, 0f, 200f, 200f);
            item.itemImg = item.GetComponent<UISprite>();
            item.itemImg.spriteName = item.name;   // the unlock and offer popups show the tool's sprite
            item.toolType = type;
            item.isPremium = i == 1;
            item.lockItem = Widget<UISprite>("Lock", item.gameObject, false).gameObject;
            item.itemImg.atlas = item.lockItem.GetComponent<UISprite>().atlas = Resources.Load<UIAtlas>("Atlases/PetVetAtlases/ToolAtlas");
        }
        return group;
    }

    static void Grid(GameObject parent, string name, float x, float y)
    {
        var grid = Widget<UIGrid>(name, parent);
        grid.transform.localPosition = new Vector3(x, y, 0f);
    }

    // The coin unlock popup a locked tool's tap opens: spend coins (UnlockItemCoins), the store, or close.
    static GameObject UnlockPopup(GameObject parent)
    {
        var p = Widget<UnlockItemPopup>("UnlockItemPopup", parent, false);
        p.itemImage_PetVet = Widget<UISprite>("ItemImage", p.gameObject);
        p.itemImage_PastryChef = Widget<UITexture>("ItemTexture", p.gameObject);
        p.msg = Widget<UILabel>("Message", p.gameObject);
        p.totalReward = Widget<UILabel>("TotalReward", p.gameObject);
        p.tempUnlockLabel = Widget<UILabel>("TempUnlock", p.gameObject);
        p.coinCostLabel = Widget<UILabel>("CoinCost", p.gameObject);
        p.NoEnoughCurrencyMsg = NoCoinsMessage(p.gameObject);
        Button(p.gameObject, "UnlockButton", p.gameObject, "UnlockItemCoins", -250f, -250f);
        Button(p.gameObject, "StoreButton", p.gameObject, "StorePetVet", 0f, -250f);
        Button(p.gameObject, "CloseButton", p.gameObject, "Close", 250f, -250f);
        return p.gameObject;
    }

    // The popup a coin-locked prop's badge opens (AdCoinLockControls.OpenShop): the prop, its price, pay with coins
    // (UnlockItem), or close; too few coins show the message.
    static UnlockPropPopup UnlockPropPopup(GameObject parent)
    {
        var p = Widget<UnlockPropPopup>("UnlockPropPopup", parent, false);
        p.image = Widget<UITexture>("PropTexture", p.gameObject);
        p.coinButton = Button(p.gameObject, "CoinButton", p.gameObject, "UnlockItem", -150f, -250f);
        p.coinCostLabel = Widget<UILabel>("CoinCost", p.coinButton);
        p.adButton = Widget<UISprite>("AdButton", p.gameObject, false).gameObject;
        Button(p.gameObject, "CloseButton", p.gameObject, "HidePopup", 150f, -250f);
        p.NoEnoughCurrencyMsg = NoCoinsMessage(p.gameObject);
        return p;
    }

    // An unlock popup's not-enough-coins message: its text, and the OK button that hides it (CloseNoCurrencyMSg).
    static GameObject NoCoinsMessage(GameObject popup)
    {
        GameObject msg = Widget<UILabel>("NoEnoughCurrency", popup, false).gameObject;
        msg.AddComponent<I2.Loc.Localize>().mTerm = "LOC_KEY_General_NotEnoughCoins";
        Button(msg, "OkButton", popup, "CloseNoCurrencyMSg", 0f, 0f);
        return msg;
    }
}
