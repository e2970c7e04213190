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
        GameObject game = Obj("Game_PVInGame", ui);
        GameObject play = Obj("PlayArea", game);
        GameObject tools = Obj("ToolSelector", ui, false);
        tools.transform.localPosition = new Vector3(-1f, 500f, 0f);
        tools.AddComponent<UIPanel>().depth = 1;
        var selector = tools.AddComponent<PetVetToolSelector>();
        selector.xRaySelection = ToolGroup(tools, "XRaySelection", PetVetTools.XRay, "XRay");
        selector.thermometerSelection = ToolGroup(tools, "ThermometerSelection", PetVetTools.Thermometer, "Thermometer");
        selector.stethoscopeSelection = ToolGroup(tools, "StethoscopeSelection", PetVetTools.Stethoscope, "Stethoscope");
        selector.iceBagSelection = ToolGroup(tools, "IceBagSelection", PetVetTools.XRay);
        selector.dryerSelection = ToolGroup(tools, "DryerSelection", PetVetTools.Dryer);
        selector.brushSelection = ToolGroup(tools, "BrushSelection", PetVetTools.Brush);
        selector.shampooTools = ToolGroup(tools, "ShampooTools", PetVetTools.Bubble);
        selector.rinseTools = ToolGroup(tools, "RinseTools", PetVetTools.ShowerHead);
        Grid(ui, "ToolHoldingGrid", -1300f, 0f);
        Grid(ui, "ToolEntryPointGrid", -650f, -250f);
        Grid(ui, "MeterGrid", 650f, 400f);

        Tappable(Widget<UISprite>("HomeButton", ui).gameObject, -900f, 650f, 120f, 120f);
        Tappable(Widget<UISprite>("SettingsMenuButton", ui).gameObject, 900f, 650f, 120f, 120f);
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
        Root(roots, "InputEvents").AddComponent<InputEvents>();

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
        foreach (Steps s in new[] { Steps.Bandage, Steps.Ice, Steps.VitaminPills, Steps.Shampoo, Steps.Rinse, Steps.Dry,
                                    Steps.Brush, Steps.Petting, Steps.Popup, Steps.Dressup })
            Step<PetVetGameStepBase>(manager, steps, s.ToString(), s);
        Wake(roots);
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
    static GameObject ToolGroup(GameObject tools, string name, PetVetTools type, string tool = null)
    {
        GameObject group = Obj(name, tools);
        if (tool == null) return group;
        for (int i = 0; i < 2; i++)
        {
            var item = Widget<UISprite>(i == 0 ? tool : tool + "Magic", group).gameObject.AddComponent<PetVetToolItem>();
            Tappable(item.gameObject, i == 0 ? -150f : 150f, 0f, 200f, 200f);
            item.itemImg = item.GetComponent<UISprite>();
            item.toolType = type;
            item.isPremium = i == 1;
            item.lockItem = Widget<UISprite>("Lock", item.gameObject, false).gameObject;
        }
        return group;
    }

    static UIGrid Grid(GameObject parent, string name, float x, float y)
    {
        var grid = Widget<UIGrid>(name, parent);
        grid.transform.localPosition = new Vector3(x, y, 0f);
        return grid;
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
        p.NoEnoughCurrencyMsg = Widget<UILabel>("NoEnoughCurrency", p.gameObject, false).gameObject;
        PopupButton(p.gameObject, "UnlockButton", "UnlockItemCoins", -250f);
        PopupButton(p.gameObject, "StoreButton", "StorePetVet", 0f);
        PopupButton(p.gameObject, "CloseButton", "Close", 250f);
        return p.gameObject;
    }

    static void PopupButton(GameObject popup, string name, string method, float x)
    {
        var b = Widget<UISprite>(name, popup).gameObject.AddComponent<MessageOnClick>();
        b.objectToMessage = popup;
        b.methodName = method;
        Tappable(b.gameObject, x, -250f, 200f, 100f);
    }
}
