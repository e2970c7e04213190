// The typed commands, and touches delivered as NGUI's UICamera and Unity's input would deliver them: the touch goes
// to the object's point on the screen (through the camera that draws its layer) and to the object NGUI picks there
// (the topmost enabled collider under the point by widget depth, then distance); Input's touch and mouse follow it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public static partial class Program
{
    const string Usage = "commands: tap NAME, drag NAME to OTHER, drag NAME by DX DY [hold S], tilt X, back, wait S, show";

    // Runs one typed command, printed with the game time first; false for an empty line.
    public static bool Command(string line)
    {
        line = line.Trim();
        if (line.Length == 0) return false;
        Say("> " + line);
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest = line.Substring(w[0].Length).Trim();
        try
        {
            switch (w[0])
            {
                case "tap" when w.Length > 1:
                    GameObject go = Named(rest);
                    if (go != null) { Down(ScreenPoint(go)); Up(false); Run(1f); }
                    break;
                case "drag" when w.Length > 3: Drag(rest); break;
                case "tilt" when w.Length == 2:
                    Input.SetAcceleration(new Vector3(Number(w[1]), Input.acceleration.y, Input.acceleration.z));
                    Run(0.1f);
                    break;
                case "back" when w.Length == 1:
                    Input.SetKey(KeyCode.Escape, true);
                    Run(0f);
                    Input.SetKey(KeyCode.Escape, false);
                    Run(1f);
                    break;
                case "wait" when w.Length == 2: Run(Number(w[1])); break;
                case "show" when w.Length == 1: Show(); break;
                default: Say(Usage); break;
            }
        }
        catch (FormatException) { Say("not a number; " + Usage); }
        return true;
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // drag NAME to OTHER | drag NAME by DX DY, then optionally hold SECONDS.
    static void Drag(string rest)
    {
        string[] w = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float hold = 0f;
        if (w.Length > 2 && w[^2] == "hold") { hold = Number(w[^1]); w = w[..^2]; }
        int by = Array.LastIndexOf(w, "by"), to = Array.IndexOf(w, "to");
        GameObject go;
        Vector2 end;
        if (by > 0 && by == w.Length - 3)
        {
            if ((go = Named(string.Join(" ", w[..by]))) == null) return;
            end = ScreenPoint(go) + new Vector2(Number(w[by + 1]), Number(w[by + 2]));
        }
        else if (to > 0)
        {
            GameObject other = Named(string.Join(" ", w[(to + 1)..]));
            if ((go = Named(string.Join(" ", w[..to]))) == null || other == null) return;
            end = ScreenPoint(other);
        }
        else { Say(Usage); return; }

        Vector2 start = ScreenPoint(go), pos = start;
        Down(start);
        const int frames = 30;   // about half a second
        for (int i = 1; i <= frames; i++)
        {
            Vector2 next = start + (end - start) * (i / (float)frames), delta = next - pos;
            pos = next;
            UICamera.MouseOrTouch t = UICamera.currentTouch;
            t.pos = pos; t.delta = delta; t.totalDelta += delta;
            SetInput(pos, TouchPhase.Moved);
            UICamera.hoveredObject = Pick(pos).go;
            pointer.position = pos;
            pointer.pointerEnter = UICamera.hoveredObject;
            pointer.pointerCurrentRaycast = new RaycastResult { gameObject = UICamera.hoveredObject };
            if (i == 1)
            {
                UICamera.isDragging = true;
                UICamera.Notify(t.dragged, "OnDragStart", null);
                Handle<IBeginDragHandler>(pointerDown, h => h.OnBeginDrag(pointer));
            }
            UICamera.Notify(UICamera.currentTouch.dragged, "OnDrag", delta);
            Handle<IDragHandler>(pointerDown, h => h.OnDrag(pointer));
            Run(0f);
        }
        if (hold > 0f) { SetInput(pos, TouchPhase.Stationary); Run(hold); }
        Up(true);
        Run(1f);
    }

    static PointerEventData pointer;
    static GameObject pointerDown;

    // The finger goes down at pos: Input follows, the picked object gets OnPress(true) and the pointer-down handlers.
    static void Down(Vector2 pos)
    {
        var (go, cam) = Pick(pos);
        Say($"touch at ({pos.x:0}, {pos.y:0}) taken by {(go != null ? PathOf(go) : "nothing")}");
        UICamera.current = cam;
        if (cam != null) UICamera.currentCamera = cam.cachedCamera;
        UICamera.currentTouchID = 0;
        UICamera.currentTouch = new UICamera.MouseOrTouch { pos = pos, pressed = go, dragged = go };
        UICamera.hoveredObject = go;
        SetInput(pos, TouchPhase.Began);
        Input.SetMouseButton(0, true);
        pointerDown = go;
        pointer = new PointerEventData(null) { position = pos, pointerEnter = go, pointerCurrentRaycast = new RaycastResult { gameObject = go } };
        UICamera.Notify(go, "OnPress", true);
        Handle<IPointerDownHandler>(go, h => h.OnPointerDown(pointer));
        Run(0f);
    }

    // The finger comes up: after a drag OnDrop to the object under it and OnDragEnd; then OnPress(false), and after a
    // tap OnClick, to the object that holds the touch (a script may have handed it over).
    static void Up(bool dragged)
    {
        UICamera.MouseOrTouch t = UICamera.currentTouch;
        SetInput(t.pos, TouchPhase.Ended);
        Input.SetMouseButton(0, false);
        if (dragged)
        {
            GameObject under = UICamera.hoveredObject = Pick(t.pos).go;
            Say("released over " + (under != null ? PathOf(under) : "nothing"));
            UICamera.Notify(under, "OnDrop", t.dragged);
            UICamera.Notify(t.dragged, "OnDragEnd", null);
            Handle<IEndDragHandler>(pointerDown, h => h.OnEndDrag(pointer));
        }
        UICamera.Notify(t.pressed, "OnPress", false);
        Handle<IPointerUpHandler>(pointerDown, h => h.OnPointerUp(pointer));
        if (!dragged) UICamera.Notify(t.pressed, "OnClick", null);
        UICamera.isDragging = false;
        t.pressed = t.dragged = null;
        Run(0f);
    }

    static void SetInput(Vector2 pos, TouchPhase phase)
    {
        Input.SetTouches(new Touch { position = pos, phase = phase });
        Input.SetMousePosition(pos);
    }

    // EventSystems: the handlers on the nearest object from go up that has one.
    static void Handle<T>(GameObject go, Action<T> send) where T : class
    {
        for (Transform x = go != null ? go.transform : null; x != null; x = x.parent)
        {
            T[] hs = x.GetComponents<T>();
            if (hs.Length == 0) continue;
            foreach (T h in hs) try { send(h); } catch (Exception e) { EngineHost.Exceptions.Add(e); Debug.LogException(e); }
            return;
        }
    }

    // NGUI's pick: each UICamera's ray through the point (highest camera first), the hits on the layers it draws that
    // are visible (final alpha of the widget, else of the nearest rect above, at least 0.001), the one with the
    // highest widget depth, then the nearest.
    public static (GameObject go, UICamera cam) Pick(Vector2 pos)
    {
        foreach (UICamera uc in UICamera.list.Where(u => u.enabled && u.cachedCamera != null).OrderByDescending(u => u.cachedCamera.depth))
        {
            Camera cam = uc.cachedCamera;
            RaycastHit[] hits = Physics.RaycastAll(cam.ScreenPointToRay(pos), Mathf.Infinity, cam.cullingMask).Where(h => Visible(h.collider.gameObject)).ToArray();
            if (hits.Length > 0) return (hits.OrderByDescending(h => RaycastDepth(h.collider.gameObject)).ThenBy(h => h.distance).First().collider.gameObject, uc);
        }
        return (null, UICamera.eventHandler);
    }

    static bool Visible(GameObject go) => ((UIRect)go.GetComponent<UIWidget>() ?? NGUITools.FindInParents<UIRect>(go)) is not UIRect r || r.finalAlpha >= 0.001f;

    static int RaycastDepth(GameObject go)
    {
        static int Depth(UIWidget w) => (w.panel != null ? w.panel.depth * 1000 : 0) + w.depth;
        UIWidget w = go.GetComponent<UIWidget>();
        if (w != null) return Depth(w);
        UIWidget[] ws = go.GetComponentsInChildren<UIWidget>().Where(x => x.enabled).ToArray();
        return ws.Length == 0 ? 0 : ws.Min(Depth);
    }

    // Where a player sees the object: its collider's centre (else its position) through the camera that draws its layer.
    public static Vector2 ScreenPoint(GameObject go)
    {
        Camera cam = UICamera.list.Select(u => u.cachedCamera).Concat(Camera.allCameras.Reverse())
            .FirstOrDefault(c => c != null && c.enabled && (c.cullingMask & (1 << go.layer)) != 0);
        Collider col = go.GetComponent<Collider>();
        Vector3 p = col != null && col.enabled ? col.bounds.center : go.transform.position;
        if (cam == null) return p;
        Vector3 l = Quaternion.Inverse(cam.transform.rotation) * (p - cam.transform.position);
        float hy = cam.orthographic ? cam.orthographicSize : (float)Math.Tan(cam.fieldOfView * Math.PI / 360.0) * l.z;
        Rect r = cam.pixelRect;
        return new Vector2(r.x + (l.x / (hy * cam.aspect) + 1f) * 0.5f * r.width, r.y + (l.y / hy + 1f) * 0.5f * r.height);
    }

    // The first active object in the loaded scenes named NAME, or whose path ends in NAME (Parent/Child), in the order
    // `show` lists them; NAME#N is the N-th of them.
    public static GameObject Named(string name)
    {
        int hash = name.LastIndexOf('#'), n = 1;
        string path = name;
        if (hash > 0 && int.TryParse(name[(hash + 1)..], out int k) && k > 0) (path, n) = (name[..hash], k);
        string[] parts = path.Split('/');
        static IEnumerable<Transform> Tree(Transform t)
        {
            yield return t;
            for (int i = 0; i < t.childCount; i++)
                if (t.GetChild(i).gameObject.activeSelf) foreach (Transform x in Tree(t.GetChild(i))) yield return x;
        }
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).SelectMany(Tree))
        {
            Transform x = t;
            int i = parts.Length - 1;
            for (; i >= 0 && x != null && x.name == parts[i]; i--) x = x.parent;
            if (i < 0 && --n == 0) return t.gameObject;
        }
        Say("no active object named " + name);
        return null;
    }

    static string PathOf(GameObject go) => go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;

    // What is on screen: the active objects that draw something or take touches and are seen (as the pick has it),
    // indented by depth, then the text the last frame's OnGUI drew.
    static void Show()
    {
        // The lines of t and below; an object whose part shows nothing still names itself above what does.
        List<string> Walk(Transform t, int depth)
        {
            var parts = new List<string>();
            foreach (Component c in Visible(t.gameObject) ? t.GetComponents<Component>() : Array.Empty<Component>())
            {
                if (c is UILabel l && l.enabled) parts.Add("label \"" + l.text + "\"");
                else if (c is UISprite s && s.enabled) parts.Add("sprite " + s.spriteName);
                else if (c is UITexture x && x.enabled) parts.Add("texture " + (x.mainTexture != null ? x.mainTexture.name : ""));
                else if (c is UI2DSprite d && d.enabled) parts.Add("sprite " + (d.sprite2D != null ? d.sprite2D.name : ""));
                else if (c is UIWidget u && u.enabled) parts.Add(u.GetType().Name);
                else if (c is SpriteRenderer r && r.enabled) parts.Add("sprite " + (r.sprite != null ? r.sprite.name : ""));
                else if (c is Renderer rr && rr.enabled) parts.Add(rr.GetType().Name);
                else if ((c is Collider k && k.enabled) || (c is Collider2D k2 && k2.enabled)) parts.Add("tap");
            }
            var lines = new List<string>();
            for (int i = 0; i < t.childCount; i++)
                if (t.GetChild(i).gameObject.activeSelf) lines.AddRange(Walk(t.GetChild(i), depth + 1));
            if (parts.Count > 0 || lines.Count > 0)
                lines.Insert(0, "          " + new string(' ', 2 * depth) + t.name + (parts.Count > 0 ? ": " + string.Join(", ", parts.Distinct()) : ""));
            return lines;
        }
        Say("on screen in " + EngineHost.ActiveScene + ":");
        foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
            foreach (string line in Walk(root, 0)) Out.WriteLine(line);
        foreach (string text in GUI.Labels) Out.WriteLine("          OnGUI label \"" + text + "\"");
    }
}
