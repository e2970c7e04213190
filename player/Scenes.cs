// The scenes the game loads (the build settings, one builder a scene, each in its own file), what every scene holds
// (cameras, UI root and panel, the popup panel and click blocker, the back key's controller, the scene timer), and the
// helpers the builders make objects with. A builder makes its objects inactive with their inspector fields set, adds
// each root to `roots` (managers first), and ends with Wake(roots), as a scene load wakes its objects.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Program
{
    // NGUI's layer: the UI camera draws it and takes its touches; the main camera draws the rest.
    public const int UILayer = 5;

    static void RegisterScenes()
    {
        foreach (var (name, build) in new (string, Action)[] { (SceneNames.TownScene, BuildTown), ("loading", BuildLoading),
            (SceneNames.BakingJobSelect, BuildMainBaking), (SceneNames.BakingScene, BuildKitchen),
            (SceneNames.PetSelection, BuildPetSelection), (SceneNames.PetExamRoom, BuildExamRoom) })
        {
            if (!EngineHost.SceneNames.Contains(name)) EngineHost.SceneNames.Add(name);
            EngineHost.Scenes[name] = build;
        }
    }

    // What every scene holds. Returns the UI root (UIRoot, UIPanel, the UI camera with UICamera), under which the
    // scene's widgets go; PopupMenuPanel and PopupClickBlocker are its children.
    public static GameObject SharedParts(List<GameObject> roots)
    {
        GameObject main = Root(roots, "Main Camera");
        main.tag = "MainCamera";
        main.transform.position = new Vector3(0f, 1f, -10f);
        Camera mainCam = main.AddComponent<Camera>();
        mainCam.cullingMask = ~(1 << UILayer); mainCam.depth = -1;
        Root(roots, "ControllerAndroidInput").AddComponent<ControllerAndroidInput>();
        Root(roots, "SceneTimer").AddComponent<SceneTimer>().timerName = EngineHost.ActiveScene;

        GameObject ui = Root(roots, "UI Root");
        ui.layer = UILayer;
        ui.AddComponent<UIRoot>(); ui.AddComponent<UIPanel>();
        ui.AddComponent<ResolutionController>();
        // The UI camera as NGUI makes it: orthographic, size 1, clipping from -10 to 10 around the root.
        Camera cam = Obj("Camera", ui).AddComponent<Camera>();
        cam.orthographic = true; cam.orthographicSize = 1f; cam.nearClipPlane = -10f; cam.cullingMask = 1 << UILayer;
        cam.gameObject.AddComponent<UICamera>();
        GameObject popups = Obj("PopupMenuPanel", ui);
        popups.tag = "PopupMenuPanel";
        popups.AddComponent<UIPanel>().depth = 10;
        GameObject blocker = Obj("PopupClickBlocker", ui);
        blocker.tag = "PopupClickBlocker";
        UISprite sprite = blocker.AddComponent<UISprite>();
        Tappable(blocker, 0f, 0f, 4096f, 4096f).enabled = false;
        sprite.enabled = false;
        sprite.depth = 9;   // shown, it covers the scene's widgets: one below the popup panel, as DisplayBehindTarget puts it
        blocker.AddComponent<ClickBlocker>();
        NGUITools.AddChild(ui, Resources.Load<GameObject>("Prefabs/Common/DialogsManager"));   // the dialogs, in front
        return ui;
    }

    public static GameObject Root(List<GameObject> roots, string name)
    {
        var g = new GameObject(name);
        g.SetActive(false);
        roots.Add(g);
        return g;
    }

    public static void Wake(List<GameObject> roots) { foreach (GameObject g in roots) g.SetActive(true); }

    // A child of parent, on its layer (as NGUITools.AddChild does).
    public static GameObject Obj(string name, GameObject parent, bool active = true)
    {
        var g = new GameObject(name);
        g.SetActive(active);
        g.layer = parent.layer;
        g.transform.SetParent(parent.transform, false);
        return g;
    }

    public static T Widget<T>(string name, GameObject parent, bool active = true) where T : Component => Obj(name, parent, active).AddComponent<T>();

    // Gives an object a tap area: its place in the parent (UI pixels under the UI root) and a box collider of that
    // size (a widget on it takes the size too), so that `tap` and `drag` find it where a player would.
    public static BoxCollider Tappable(GameObject go, float x, float y, float width, float height)
    {
        go.transform.localPosition = new Vector3(x, y, go.transform.localPosition.z);
        UIWidget w = go.GetComponent<UIWidget>();
        if (w != null) { w.width = (int)width; w.height = (int)height; }
        BoxCollider box = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
        box.size = new Vector3(width, height, 0f);
        return box;
    }
}
