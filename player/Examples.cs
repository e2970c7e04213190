// `dotnet run --project player -- examples`: the parts no scene of the game holds, placed on objects as a
// scene would hold them, frames stepped, and what each computes printed, one group a heading.
using System;
using System.IO;
using System.Linq;
using SevenZip.Compression.RangeCoder;
using UnityEngine;

public static partial class Program
{
    /// <summary>
    /// Runs every group in turn against shared state: Console output goes into log, the UI Root
    /// made here is reused by later widgets, and the career scene is launched partway through; it
    /// returns 0 once all groups have printed.
    /// </summary>
    static int Examples()
    {
        // Everything the game's code writes to Console lands here; Logged reads and then empties
        // it, so each Logged call sees only the lines written since the previous call.
        var log = new StringWriter();
        // Out keeps the real console for the example's own lines, and error is kept so both
        // streams can be restored at the end.
        Out = Console.Out; TextWriter error = Console.Error;
        Console.SetOut(log); Console.SetError(log);   // the game's own log lines, shown where a part only logs
        Out.WriteLine("Screen (2048x1536):");
        new GameObject("ResolutionManager").AddComponent<ResolutionManager>();
        GameObject ui = new GameObject("UI Root");
        UIRoot root = ui.AddComponent<UIRoot>();
        // The simulated 16:9 is on only across the Step below and is switched off right after it,
        // so whatever the components compute in that frame uses 16:9, and the printed values are
        // read afterwards.
        ResolutionManager.useSimulatedAspectRatio = true; ResolutionManager.SimulatedAspectRatio = ResolutionManager.CSAspectRatio.SixteenNine;
        ui.AddComponent<ResolutionController>();
        // The displayer's label and root are assigned before SetActive(true), so its startup
        // already sees them.
        var shown = Obj("ResolutionDisplayer", ui, false).AddComponent<ResolutionDisplayer>();
        shown.label = Widget<UILabel>("Label", ui); shown.root = root; shown.gameObject.SetActive(true);
        var back = Widget<UITexture>("Background", ui).gameObject.AddComponent<ResolutionSwitchingUITexture>();
        back.isBackground = true; back.filePath = "Textures/Town/TownBackground_HD";
        EngineHost.Step();
        ResolutionManager.useSimulatedAspectRatio = false;
        Out.WriteLine($"  ResolutionManager: aspect {ResolutionManager.CalculatedAspectRatio}, resolution {ResolutionManager.CalculatedResolutionType}");
        Out.WriteLine($"  ResolutionController (simulated 16:9): UI Root's manualHeight {root.manualHeight}");
        Out.WriteLine("  ResolutionDisplayer: " + shown.label.text.Replace("\n", " | "));
        UITexture backTex = back.GetComponent<UITexture>();
        // The texture name shows which file the switcher loaded from its filePath for the
        // resolution computed above.
        Out.WriteLine($"  ResolutionSwitchingUITexture: {backTex.mainTexture.name}, {backTex.width}x{backTex.height}");

        Out.WriteLine("Inventory:");
        // Id 9 has no database entry, so EquipItems {1, 2, 9} also shows how an unknown id is
        // handled; Logged appends whatever the game wrote while equipping.
        var db = new GameObject("ItemDatabase").AddComponent<InvDatabase>();
        db.items.Add(new InvBaseItem { id16 = 1, name = "Sword", slot = InvBaseItem.Slot.Weapon, minItemLevel = 5, maxItemLevel = 10 });
        db.items.Add(new InvBaseItem { id16 = 2, name = "Shield", slot = InvBaseItem.Slot.Shield });
        db.items.Add(new InvBaseItem { id16 = 3, name = "Boots", slot = InvBaseItem.Slot.Boots });
        var hero = new GameObject("Hero");
        hero.AddComponent<EquipItems>().itemIDs = new[] { 1, 2, 9 };
        EngineHost.Step();
        // The InvEquipment is read after the Step, by which time the hero carries one.
        var gear = hero.GetComponent<InvEquipment>();
        Out.WriteLine("  EquipItems {1, 2, 9}: " + Gear(gear) + Logged(log));
        var button = new GameObject("EquipButton");
        button.AddComponent<EquipRandomItem>().equipment = gear;
        // SendMessage calls the button's OnClick handler the way a click would.
        button.SendMessage("OnClick");
        Out.WriteLine("  EquipRandomItem, one click: " + Gear(gear));

        Out.WriteLine("Painting:");
        Camera cam = new GameObject("Camera").AddComponent<Camera>();
        // An orthographic camera of size 1, placed 10 units back, looks straight at the canvas at
        // the origin.
        cam.orthographic = true; cam.orthographicSize = 1f; cam.transform.position = new Vector3(0f, 0f, -10f);
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
        canvas.AddComponent<MeshCollider>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(2f, 1f, 0.1f)) };
        var painter = canvas.AddComponent<texturePainter>();
        painter.cameraToUse = cam;
        // The first Step starts the painter with no input; the button is held only across the
        // second Step and released after it, so exactly one frame sees the touch.
        EngineHost.Step();
        Input.SetMousePosition(new Vector3(1024f, 768f)); Input.SetMouseButton(0, true);
        EngineHost.Step();
        Input.SetMouseButton(0, false);
        // Mouse (1024,768) is the centre of the 2048x1536 screen, so the touch falls on the
        // canvas's centre, and (32,16) is the middle of a 64x32 texture.
        Out.WriteLine($"  texturePainter, a touch at the screen's centre: {Count(painter.texture, Color.white)} of 64x32 pixels white (a brush), the centre (32,16) {painter.texture.GetPixel(32, 16)}");
        var fade = Widget<UITexture>("Fading", ui);
        fade.mainTexture = new Texture2D(4, 4);
        fade.gameObject.AddComponent<TextureEraser>();
        EngineHost.Step();
        // Pixel (0,0) is read after one frame and again after the next, to show how much the
        // eraser changes it per frame.
        Color first = ((Texture2D)fade.mainTexture).GetPixel(0, 0);
        EngineHost.Step();
        Out.WriteLine($"  TextureEraser: pixel (0,0) {first} after a frame, {((Texture2D)fade.mainTexture).GetPixel(0, 0)} after the next");
        // DestroyImmediate removes the canvas and its MeshCollider at once, before the next
        // touches.
        UnityEngine.Object.DestroyImmediate(canvas);
        var panel = new GameObject("Panel");   // under no UIRoot, so a widget's pixels are world units
        Camera uiCam = Obj("UI Camera", panel).AddComponent<Camera>();
        uiCam.orthographic = true; uiCam.transform.localPosition = new Vector3(0f, 0f, -10f); uiCam.gameObject.AddComponent<UICamera>();
        var masked = Widget<UITexture>("Masked", panel, false);
        masked.mainTexture = new Texture2D(64, 64); masked.material = new Material((Shader)null);
        // A 100 by 100 tappable area centred on the widget.
        Tappable(masked.gameObject, 0f, 0f, 100f, 100f);
        var mask = masked.gameObject.AddComponent<MaskEraserScript>();
        mask.mask = new Texture2D(8, 8);
        // The mask and material are set while the widget is inactive, so the eraser's startup sees
        // them when it activates here.
        masked.gameObject.SetActive(true);
        Input.SetMousePosition(new Vector3(1024f, 768f)); Input.SetMouseButton(0, true);
        EngineHost.Step();
        Input.SetMouseButton(0, false);
        // Count gives how many mask pixels turned black, and Find gives the first one's position.
        Out.WriteLine($"  MaskEraserScript, a touch at its centre: {Count(mask.mask, Color.black)} mask pixel black, at ({Find(mask.mask, Color.black)})");

        var overlay = Widget<UITexture>("Overlay", panel, false);
        Tappable(overlay.gameObject, 0f, 0f, 1024f, 768f);
        var eraser = overlay.gameObject.AddComponent<ScreenshotEraser>();
        eraser.textureToReveal = Widget<UITexture>("Revealed", panel).gameObject;
        eraser.paintBrush = Obj("PaintBrush", panel, false);
        overlay.gameObject.SetActive(true);
        // One second runs with the brush inactive and colliderless, so the overlay's capture
        // happens before any erasing.
        EngineHost.Run(1f);
        var brush = eraser.paintBrush.AddComponent<SphereCollider>();
        // Unity reports trigger contacts only when one of the pair has a Rigidbody, hence the
        // Rigidbody beside the trigger sphere.
        brush.isTrigger = true; eraser.paintBrush.AddComponent<Rigidbody>();
        eraser.paintBrush.transform.localPosition = new Vector3(0f, 0f, -0.2f);
        eraser.paintBrush.SetActive(true);
        EngineHost.Run(0.1f);
        var shot = (Texture2D)overlay.mainTexture;
        // (512,384) is the centre of the 1024x768 capture.
        Out.WriteLine($"  ScreenshotEraser: the screen captured and shown ({shot.width}x{shot.height}); the brush over its centre erased {eraser.numberOfPixelsWhite} pixels, (512,384) now {shot.GetPixel(512, 384)}");
        Out.WriteLine("Web cam:");
        var cams = new WebCamStreamer();
        string camName = cams.Devices[0].name;
        // Asks the first listed device for 64x48 at 30 frames a second; Devices[0] must exist.
        bool started = cams.StartStream(camName, 64, 48, 30);
        WebCamTexture frame = cams.Devices[0].texture;
        Out.WriteLine($"  WebCamStreamer: devices {string.Join(", ", cams.Devices.Select(d => d.name))}; StartStream {started}, playing {frame.isPlaying}, {frame.width}x{frame.height}");
        // Eight samples across the 64-pixel row 0, at x = 0, 8, …, 56.
        Out.WriteLine("  first frame, row 0 across: " + string.Join(" ", Enumerable.Range(0, 8).Select(i => Hex(frame.GetPixel(i * 8, 0)))));
        cams.OnDisconnect();

        Out.WriteLine("LZMA (BitTreeDecoder, 3 bit levels):");
        // Two range-coded streams of four 3-bit symbols: the bits most significant first, then least significant first.
        byte[] stream = { 0x00, 0xAE, 0x9E, 0x0D, 0xB8, 0x00 }, reversed = { 0x00, 0xB9, 0xA4, 0x3F, 0xD9, 0x3C };
        // Each stream gives 4 symbols of 3 bits, so every printed value lies between 0 and 7.
        Out.WriteLine($"  Decode of {BitConverter.ToString(stream)}: " + string.Join(" ", Decode(3, stream, 4, false)) +
            $"; ReverseDecode of {BitConverter.ToString(reversed)}: " + string.Join(" ", Decode(3, reversed, 4, true)));

        Out.WriteLine("Weekly reminders (WeeklyNotifications):");
        // The schedule is computed from the current clock and language, so these lines differ from
        // run to run.
        Out.WriteLine($"  today {DateTime.Now:dddd dd MMM yyyy HH:mm}, language {I2.Loc.LocalizationManager.CurrentLanguage}");
        // The device's part: each reminder scheduled at its time, its title and message looked up in the current language.
        new GameObject("WeeklyNotifications").AddComponent<WeeklyNotifications>().ScheduleWeeklyNotifications((when, title, message) =>
            Out.WriteLine($"  {when:dddd dd MMM yyyy HH:mm}: \"{I2.Loc.ScriptLocalization.Get(title)}\" / \"{I2.Loc.ScriptLocalization.Get(message)}\""));

        Out.WriteLine("Debug tools (BundleLoader, RuntimeTools.RDebug, InAppControls):");
        // As a build for the loader leaves them: two of content/'s bundles, each named after its main asset, and
        // LoadedABManifest.json listing them.
        AssetBundlesConfig abc = AssetBundlesConfig.Instance;
        // The source bundles sit in content/LoadedBundles/Android beside the program; each copy is
        // renamed to its main asset's name plus the config's extension.
        string server = Path.Combine(AppContext.BaseDirectory, "content", "LoadedBundles", "Android");
        Directory.CreateDirectory(abc.LocalBundlesDirectory);
        foreach (var (bundle, main) in new[] { ("petvet/office", "BGNormal"), ("petvet/pets/tiki", "TikiPetDisplay") })
            File.Copy(Path.Combine(server, bundle + abc.BundleFileExtension), Path.Combine(abc.LocalBundlesDirectory, main + abc.BundleFileExtension));
        // Doubled braces are literal braces in the interpolated string, giving {"<key>":
        // ["BGNormal", "TikiPetDisplay"]} with the key taken from the config.
        File.WriteAllText(abc.LoadedBundlesManifestPath, $"{{\"{abc.LoadedBundleManifestJSONDataKey}\": [\"BGNormal\", \"TikiPetDisplay\"]}}");
        var debugUI = new GameObject("DebugCanvas");
        GameObject logPanel = Obj("LogPanel", debugUI), logContent = Obj("Content", logPanel), logObj = Obj("LogText", logContent);
        logPanel.AddComponent<RectTransform>(); logContent.AddComponent<RectTransform>(); logObj.AddComponent<RectTransform>();
        // The tags are set before any Step, so anything that searches by tag during startup finds
        // these objects.
        logObj.tag = "RuntimeLog";
        var logText = logObj.AddComponent<UnityEngine.UI.Text>();
        GameObject selection = Obj("SelectionContent", debugUI), template = Obj("Template", selection);
        selection.tag = "LoaderSelection";
        var outline = template.AddComponent<UnityEngine.UI.Image>();
        outline.fillCenter = false;
        // The outline starts unfilled; the print after Toggle reads fillCenter to show the
        // selection state.
        template.AddComponent<SelectionBttn>().buttnTex = outline;
        Obj("Text", template).AddComponent<UnityEngine.UI.Text>();
        var loader = Obj("BundleLoader", debugUI).AddComponent<BundleLoader>();
        var controls = Obj("InAppControls", debugUI).AddComponent<InAppControls>();
        controls.CDNToggle = Obj("CDNToggle", debugUI).AddComponent<UnityEngine.UI.Toggle>();
        controls.showLogsToggle = Obj("ShowLogsToggle", debugUI).AddComponent<UnityEngine.UI.Toggle>();
        // The toggles' listeners are wired in code; each value change calls the matching
        // InAppControls handler and ignores the new value.
        controls.CDNToggle.onValueChanged.AddListener(_ => controls.OnToggleCDN());
        controls.showLogsToggle.onValueChanged.AddListener(_ => controls.OnToggleLogs());
        controls.logs = logPanel;
        // Two frames run (startup and the one after it) before the selection buttons are read.
        EngineHost.Step(); EngineHost.Step();
        var buttons = selection.GetComponentsInChildren<SelectionBttn>();
        Out.WriteLine("  BundleLoader's buttons: " + string.Join(", ", buttons.Select(b => $"{b.name} \"{b.GetComponentInChildren<UnityEngine.UI.Text>().text}\"")));
        // The first button is selected, then LoadBundle loads it under the tracker object found
        // below.
        buttons[0].Toggle();
        loader.LoadBundle();
        Transform tracker = GameObject.Find("BundleTracker(DO_NOT_DELETE)").transform, asset = tracker.GetChild(0);
        Out.WriteLine($"  {buttons[0].name} selected (filled {buttons[0].buttnTex.fillCenter}), loaded: {tracker.name}/{asset.name} ({string.Join(", ", asset.GetComponents<Component>().Select(c => c.GetType().Name))}, child {asset.GetChild(0).name})");
        loader.UnloadBundle();
        // Logged(log, 1) keeps only the first line written since the last read, with no "; "
        // prefix.
        Out.WriteLine($"  UnloadBundle: {Logged(log, 1)}; the tracker " + (GameObject.Find("BundleTracker(DO_NOT_DELETE)") == null ? "gone" : "still there"));
        RuntimeTools.RDebug.GetPDP(); RuntimeTools.RDebug.GetSAP(); RuntimeTools.RDebug.GetTCP();
        Out.WriteLine($"  InAppControls at start: CDN toggle {controls.CDNToggle.isOn}, logs toggle {controls.showLogsToggle.isOn}, log panel shown {logPanel.activeSelf}");
        // OnPointerClick with no event data flips the toggle as a tap would, which fires
        // onValueChanged and so the listener.
        controls.CDNToggle.OnPointerClick(null);
        Out.WriteLine($"  CDN toggle tapped: ConnectToCDN {abc.ConnectToCDN}");
        // A second tap returns the CDN setting to where it started, and the logs toggle is then
        // tapped once.
        controls.CDNToggle.OnPointerClick(null);
        controls.showLogsToggle.OnPointerClick(null);
        Out.WriteLine($"  CDN toggle tapped again: ConnectToCDN {abc.ConnectToCDN}; logs toggle tapped: ShowLogs {AppConfig.Instance.ShowLogs}, log panel shown {logPanel.activeSelf}");
        Out.WriteLine("  RDebug's log panel: " + logText.text.TrimEnd().Replace(Environment.NewLine, " | "));
        controls.OnClearLogs();
        // After clearing, the log's text, its content size and its content position are printed.
        Out.WriteLine($"  ClearLogs: text \"{logText.text}\", content {((RectTransform)logContent.transform).sizeDelta} at {logContent.transform.localPosition}");

        Out.WriteLine("Debug overlay and testers:");
        var fps = new GameObject("FPS").AddComponent<FPSDisplayScript>();
        // 2.5 s of 1/30 s frames comes to 75 frames.
        EngineHost.Run(2.5f, 1f / 30f);
        Out.WriteLine($"  FPSDisplayScript, 2.5 s at 30 frames a second: lastFPS {fps.lastFPS}");
        var word = new GameObject("Fibonacci");
        word.AddComponent<LineRenderer>();
        // The object is inactive while FibonacciWord is added, so numIterations and line are set
        // before its startup runs on SetActive(true).
        word.SetActive(false);
        var fib = word.AddComponent<FibonacciWord>();
        fib.numIterations = 6; fib.line = word.GetComponent<LineRenderer>();
        word.SetActive(true);
        Out.WriteLine($"  FibonacciWord, 6 iterations: {fib.line.positionCount} vertices, the last at {fib.line.GetPosition(fib.line.positionCount - 1)}");
        new GameObject("CatalogLoader").AddComponent<CatalogLoader>();
        EngineHost.Step();
        Out.WriteLine("  CatalogLoader logs: " + Logged(log, 6));
        // SM_tester in a career scene, as a scene would hold it: the town launched, the pastry chef's content downloaded.
        TextWriter console = Out; Out = TextWriter.Null;
        // The exception count so far is kept before EngineHost.Reset and added to the later count
        // in the final line.
        int exceptions = EngineHost.Exceptions.Count;
        EngineHost.Reset(); Launch(); Run(9f);
        foreach (string line in new[] { "tap ClaimButton", "tap CloseButton", "tap PastryChef", "wait 2" }) Command(line);
        Out = console;
        Say("  SM_tester placed in " + EngineHost.ActiveScene + "; the voice lines it queues play:");
        // SM_tester is added into the running scene, and 12 s are run so its queued voice lines
        // play.
        new GameObject("SM_tester").AddComponent<SM_tester>();
        Run(12f);
        // The rewarded-ad tool offer in the exam room, reached in the same way: back to the town, the pet vet's
        // download, Tiki, Treat, and the first chart's finish button, which shows the x-ray tools.
        Out = TextWriter.Null;
        foreach (string line in new[] { "back", "wait 2", "tap PetVet", "wait 3", "tap Tiki(Clone)", "wait 1", "tap TreatButton", "wait 7", "tap FinishButton(Clone)", "wait 2" }) Command(line);
        Out = console;
        Out.WriteLine("Rewarded-ad tool offer (SpecialOfferPopup, under the exam room's PopupsHandler):");
        PopupsHandler popups = PopupsHandler.Instance;
        // The popup is built inactive under the exam room's PopupsHandler and registered as its
        // specialOfferPopup before any fields are set.
        var offer = popups.specialOfferPopup = Obj("SpecialOfferPopup", popups.gameObject, false).AddComponent<SpecialOfferPopup>();
        offer.sprite = Widget<UISprite>("ItemSprite", offer.gameObject);
        offer.itemName = Widget<UILabel>("ItemName", offer.gameObject);
        offer.adButton = Widget<UISprite>("AdButton", offer.gameObject).gameObject;
        offer.NoAdAvailable = Obj("NoAdAvailable", offer.gameObject);
        Widget<UILabel>("Label", offer.NoAdAvailable);
        // The XRayMagic tool is taken from the x-ray selection that the finish button brought up.
        var tool = PetVetGameManager.Instance.toolSelector.xRaySelection.transform.Find("XRayMagic").GetComponent<PetVetToolItem>();
        offer.SetPetVetTool(tool);
        Out.WriteLine($"  SetPetVetTool(XRayMagic, locked {tool.isLocked}): sprite {offer.sprite.atlas.name}/{offer.sprite.spriteName}, name \"{offer.itemName.text}\"");
        Out.WriteLine($"  ad button shown {offer.adButton.activeSelf}, NoAdAvailable shown {offer.NoAdAvailable.activeSelf}: \"{offer.NoAdAvailable.GetComponentInChildren<UILabel>().text}\"");
        offer.UnlockItem();
        // 11 s run after UnlockItem, so whatever it triggers (the prompt read below) has time to
        // play out.
        Run(11f);
        Out.WriteLine($"  UnlockItem, 11 s on: \"{UnityEngine.Object.FindObjectOfType<MessagePrompt>().messageLabel.text}\"; XRayMagic locked {tool.isLocked}, the popup shown {offer.gameObject.activeSelf}");
        offer.HidePopup();
        Out.WriteLine($"  HidePopup: the popup shown {offer.gameObject.activeSelf}");
        // Exceptions from before and after the reset, summed.
        Out.WriteLine("exceptions: " + (exceptions + EngineHost.Exceptions.Count));
        // Restores the console writers saved at the start.
        Console.SetOut(Out); Console.SetError(error);
        return 0;
    }

    /// <summary>
    /// Lists the item in each of three slots in the fixed order weapon, shield, boots, skipping any
    /// slot where GetItem returns null.
    /// </summary>
    static string Gear(InvEquipment eq) => string.Join(", ", new[] { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Shield, InvBaseItem.Slot.Boots }
        .Select(s => eq.GetItem(s)).Where(i => i != null).Select(i => $"{i.baseItem.name} ({i.baseItem.slot}, {i.quality}, level {i.itemLevel})"));
    static int Count(Texture2D t, Color c) => t.GetPixels().Count(p => p == c);
    /// <summary>
    /// GetPixels is flattened row by row, so index i maps to x = i % width, y = i / width; for an
    /// 8-wide mask, index 27 gives "3,3". Returns "none" when no pixel matches.
    /// </summary>
    static string Find(Texture2D t, Color c) { int i = Array.IndexOf(t.GetPixels(), c); return i < 0 ? "none" : $"{i % t.width},{i / t.width}"; }
    /// <summary>
    /// Each channel is scaled to 0–255 and truncated: r 1, g 0.5, b 0 gives FF7F00, since 127.5
    /// truncates to 127.
    /// </summary>
    static string Hex(Color c) => $"{(int)(c.r * 255):X2}{(int)(c.g * 255):X2}{(int)(c.b * 255):X2}";
    /// <summary>
    /// Splits the log on '\n', drops empty lines and those starting with " trying" or "Manifest",
    /// clears the buffer (lines beyond the count are lost too), and joins up to lines entries with
    /// " | ". The default 9 also marks a tail appended after other text, so only then is "; "
    /// prefixed.
    /// </summary>
    static string Logged(StringWriter log, int lines = 9)
    {
        var sb = log.GetStringBuilder();
        string[] l = sb.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Where(x => !x.StartsWith(" trying") && !x.StartsWith("Manifest")).ToArray();
        sb.Clear();
        return (lines == 9 ? "; " : "") + string.Join(" | ", l.Take(lines).Select(x => x.Trim()));
    }

    /// <summary>
    /// One range decoder and one tree of levels bits are initialised, then count symbols are
    /// decoded in a row from the same decoder and tree, so each symbol uses the probabilities the
    /// earlier ones left behind. ReverseDecode reads a symbol's bits least significant first.
    /// </summary>
    public static uint[] Decode(int levels, byte[] stream, int count, bool reverse)
    {
        var rc = new Decoder();
        rc.Init(new MemoryStream(stream));
        var tree = new BitTreeDecoder(levels);
        tree.Init();
        return Enumerable.Range(0, count).Select(_ => reverse ? tree.ReverseDecode(rc) : tree.Decode(rc)).ToArray();
    }
}
