// The "TownScene" scene: the launch objects, the managers the town reaches for, MenuUIController with the objects
// its inspector fields name, the career buttons and the daily reward screen.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TheChef;

public static partial class Program
{
    // The town's MenuUIController and download popup, as the last BuildTown made them.
    public static MenuUIController Menu;
    /// <summary>
    /// Both are set by each BuildTown; Watch reads Popup.activeSelf, Menu's drag collider and the
    /// reward screen only while the active scene is the town.
    /// </summary>
    public static GameObject Popup;

    // ---- What the town scene holds. Objects are built inactive with their inspector fields set, then woken root by root
    // (managers first), as a scene load wakes its objects.
    public static void BuildTown()
    {
        // Wake activates roots in the order they are added, so StartUp, SoundManager and the other
        // managers wake before the UI root that SharedParts adds, and any store roots, added at
        // the end by BuildStore, wake last.
        var roots = new List<GameObject>();
        Root(roots, "StartUp").AddComponent<StartUpScript>();
        Root(roots, "SoundManager").AddComponent<SoundManager>();
        Root(roots, "MyTreasureDataPlugin").AddComponent<MyTreasureDataPlugin>();
        Root(roots, "Reward").AddComponent<Reward>();
        Root(roots, "AndroidPermissions").AddComponent<AndroidFirstBootPermissionRequester>();
        GameObject bundles = Root(roots, "Bundles");
        bundles.AddComponent<BundleManager>();
        bundles.AddComponent<BundleController>();

        Root(roots, "SubtitleController").AddComponent<SubtitleController>();
        Root(roots, "RateAppController").AddComponent<RateAppController>().sceneToCheck = SceneNames.TownScene;
        Root(roots, "ResolutionManager").AddComponent<ResolutionManager>();
        Root(roots, "AtlasManager").AddComponent<AtlasManager>();   // the careers' atlases from their bundles

        GameObject ui = SharedParts(roots);
        GameObject townObj = Obj("Town", ui);
        Menu = townObj.AddComponent<MenuUIController>();
        // Tappable returns the full-screen BoxCollider, and Menu.townDragControllers holds that
        // collider; when there is no input, Main waits until it is enabled, and Watch prints
        // "input enabled" from the same flag.
        Menu.townDragControllers = Tappable(Obj("TownDragControllers", townObj), 0f, 0f, 2048f, 1536f);
        Menu.townBackgroundObj = Widget<UITexture>("TownBackground", townObj).gameObject;
        Menu.sparkleOne = Obj("SparkleOne", Menu.townBackgroundObj);
        Menu.sparkleTwo = Obj("SparkleTwo", Menu.townBackgroundObj, false);
        Menu.cloudsList = new List<GameObject> { Widget<UITexture>("CloudLeft", townObj).gameObject, Widget<UITexture>("CloudRight", townObj).gameObject };
        Menu.ralvovikFigure = Widget<UITexture>("RalvovikFigure", townObj).gameObject;
        Menu.eyeAnim = Obj("Eyes", Menu.ralvovikFigure).AddComponent<RalvovikEyesMove>();
        Menu.mouthAnim = Obj("Mouth", Menu.ralvovikFigure).AddComponent<RalvovikMouthMove>();
        var vo = Menu.ralvovikFigure.AddComponent<QuickVOPlayer>();
        vo.PlayRalvovikIntro = true; vo.startDelay = 0.5f;
        vo.speechBubble = Widget<UISprite>("SpeechBubble", Menu.ralvovikFigure).gameObject;
        // The speech bubble starts at scale zero; the welcome clip's path comes from the VONames
        // constant, and Resources.Load gives null if nothing is found at that path.
        vo.speechBubble.transform.localScale = Vector3.zero;
        vo.welcomeClip = Resources.Load<AudioClip>("Sound/VO/" + VONames.WelcomeToRalvovik);
        Menu.ralvovikLogo = Widget<UITexture>("RalvovikLogo", townObj).gameObject;
        Menu.loading = Widget<UILabel>("Loading", townObj).gameObject;
        // Both logos start inactive; uiWidget is the first logo's UITexture, which NGUI derives
        // from UIWidget.
        Menu.calvirelLogo = Widget<UITexture>("CalvirelLogo", townObj, false).gameObject;
        Menu.uiWidget = Menu.calvirelLogo.GetComponent<UITexture>();
        Menu.ycbaLogo = Widget<UITexture>("YCBALogo", townObj, false).gameObject;
        Menu.shoppingBag = Widget<UISprite>("ShoppingBag", townObj).gameObject;
        // The bag starts at scale zero; BuildStore later places it and sizes its sprite and
        // collider, which needs the UISprite added on the line above.
        Menu.shoppingBag.transform.localScale = Vector3.zero;
        Menu.versionLabel = Widget<UILabel>("VersionLabel", townObj);
        // The reward screen is built inactive; Watch prints "reward screen shown" once it becomes
        // active.
        Menu.rewardScreen = BuildRewardScreen(townObj);
        Menu.ClickBlocker = Widget<UIWidget>("ClickBlocker", townObj).gameObject;
        // Depth 10 and a full 2048 by 1536 collider put the blocker over the career buttons (depth
        // 2) and the settings and gallery buttons (depth 3).
        Menu.ClickBlocker.GetComponent<UIWidget>().depth = 10;
        Tappable(Menu.ClickBlocker, 0f, 0f, 2048f, 1536f);
        // Each career's enum name serves as both the button's name and the text passed to
        // GoToCareer; PastryChef sits at x = -500 and PetVet at 500, both at y = -150 under the
        // background.
        foreach (var (career, x) in new[] { (Constants.Career.PastryChef, -500f), (Constants.Career.PetVet, 500f) })
        {
            GameObject button = Widget<UISprite>(career.ToString(), Menu.townBackgroundObj).gameObject;
            button.GetComponent<UISprite>().depth = 2;
            Tappable(button, x, -150f, 400f, 400f);
            button.AddComponent<UIButton>().onClick.Add(new EventDelegate(Menu, "GoToCareer", career.ToString()));
        }

        // The settings and photo gallery buttons: MenuController.ButtonPressed with the button's name.
        foreach (var (name, x) in new[] { ("SettingsMenuButton", -880f), ("PhotoGalleryButton", -700f) })
        {
            GameObject button = Widget<UISprite>(name, townObj).gameObject;
            button.GetComponent<UISprite>().depth = 3;
            Tappable(button, x, 620f, 140f, 140f);
            // Each button gets its own MenuController; only the gallery's controller also receives
            // its UIButton, in photoGalleryButton.
            var menu = button.AddComponent<MenuController>();
            UIButton ub = button.AddComponent<UIButton>();
            ub.onClick.Add(new EventDelegate(menu, "ButtonPressed", name));
            if (name == "PhotoGalleryButton") menu.photoGalleryButton = ub;
        }
        // The shared message popup (DownloadManager and DownloadContentPopup show it), in front of the town.
        var handler = Obj("PopupsHandler", townObj).AddComponent<PopupsHandler>();
        handler.msgPopup = Obj("MessagePopup", handler.gameObject, false).AddComponent<MessagePopup>();
        // Its own panel at depth 30 draws it above the reward screen (5) and the popup panel (10).
        handler.msgPopup.gameObject.AddComponent<UIPanel>().depth = 30;
        Widget<UILabel>("Label", handler.msgPopup.gameObject);
        GameObject ok = Widget<UISprite>("OkButton", handler.msgPopup.gameObject).gameObject;
        Tappable(ok, 0f, -150f, 240f, 90f);
        ok.AddComponent<UIButton>().onClick.Add(new EventDelegate(handler.msgPopup, "Hide"));

        var downloads = Obj("DownloadManager", townObj).AddComponent<DownloadManager>();
        // The popup is both DownloadManager's field and the static Popup that Watch checks, and it
        // starts inactive.
        Popup = downloads.DownloadContentPopup = Obj("DownloadContentPopup", townObj, false);
        var p = Popup.AddComponent<DownloadContentPopup>();
        p.slider = Obj("Slider", Popup).AddComponent<UISlider>();
        p.startButton = Widget<UISprite>("StartButton", Popup).gameObject;
        p.DowmloadButton = Widget<UISprite>("DownloadButton", Popup).gameObject;
        // The prefab's buttons: DownloadButton downloads again (GoToCareer), CloseButton closes the popup (Close).
        foreach (var (button, method, x, y) in new[] { (p.DowmloadButton, "GoToCareer", 0f, -400f), (Widget<UISprite>("CloseButton", Popup).gameObject, "Close", 600f, 450f) })
        {
            button.GetComponent<UISprite>().depth = 3;
            Tappable(button, x, y, 240f, 120f);
            button.AddComponent<UIButton>().onClick.Add(new EventDelegate(p, method));
        }
        p.Title = Widget<UILabel>("Title", Popup);
        p.downloading = Widget<UILabel>("Downloading", Popup);
        p.CharTexture = Widget<UITexture>("Character", Popup);
        p.Nikki = Resources.Load<Texture>("Textures/Characters/Nikki");
        p.Ralvovik = Resources.Load<Texture>("Textures/Characters/Ralvovik");

        // BuildStore runs last, so any store roots follow everything else in roots; the bag it
        // receives already carries the UISprite it needs.
        BuildStore(roots, Menu.shoppingBag);
        Wake(roots);
    }

    static RewardScreen BuildRewardScreen(GameObject parent)
    {
        // The screen is built inactive with a panel at depth 5, and it carries an AudioSource; the
        // reward sounds are loaded further down.
        GameObject go = Obj("RewardScreen", parent, false);
        go.AddComponent<UIPanel>().depth = 5;
        go.AddComponent<AudioSource>();
        var r = go.AddComponent<RewardScreen>();
        GameObject grid = Obj("Grid", go);
        // There are seven day tiles at x = -780 + 260 × day, so day 1 sits at -520 and day 7 at
        // 1040, 260 apart.
        for (int day = 1; day <= 7; day++)
        {
            GameObject tile = Obj("Day" + day, grid);
            // The localization term ends in the day number, for example
            // LOC_KEY_General_DayReward_3 for the third tile.
            Widget<UILabel>("DayLabel", tile).gameObject.AddComponent<I2.Loc.Localize>().mTerm = "LOC_KEY_General_DayReward_" + day;
            Widget<UISprite>("CheckBox", tile);
            // Each claim button starts inactive, and its click passes the claim button itself to
            // DoClaimReward as an extra argument.
            GameObject claim = Widget<UISprite>("ClaimButton", tile, false).gameObject;
            Widget<UITexture>("Reward", tile);
            tile.transform.localPosition = new Vector3(-780f + 260f * day, 0f, 0f);
            Tappable(claim, 0f, -180f, 220f, 90f);
            claim.AddComponent<UIButton>().onClick.Add(new EventDelegate(r, "DoClaimReward", claim));
            // RewardGrid receives the tiles in day order, so index 0 is day 1.
            r.RewardGrid.Add(tile);
        }
        r.sparkle = Obj("Sparkle", go).transform;
        Obj("Sparks", r.sparkle.gameObject).AddComponent<ParticleSystem>();
        // There are two firework systems but only one explode clip in explodeSFX.
        r.fireworks = new[] { Obj("FireworkA", go).AddComponent<ParticleSystem>(), Obj("FireworkB", go).AddComponent<ParticleSystem>() };
        r.ignitionSFX = Resources.Load<AudioClip>("Sound/SFX/Reward/firework_ignition");
        r.explodeSFX = new[] { Resources.Load<AudioClip>("Sound/SFX/Reward/firework_explode") };
        r.closeButton = Widget<UISprite>("CloseButton", go).gameObject;
        Tappable(r.closeButton, 880f, 620f, 140f, 140f);
        r.closeButton.AddComponent<UIButton>().onClick.Add(new EventDelegate(r, "Close"));
        r.walletLabel = Widget<UILabel>("WalletLabel", go);
        r.tokenReminder = Widget<UISprite>("TokenReminder", go).gameObject;
        r.coinPrefab = Resources.Load<GameObject>("Prefabs/Reward/RewardCoin");
        // EaseInOut and Linear both run from (0, 0) to (1, 1); only the shape between those points
        // differs.
        r.coinAnimationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        r.coinScaleCurve = AnimationCurve.Linear(0, 0, 1, 1);
        return r;
    }
}
