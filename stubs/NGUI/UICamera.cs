// Stand-in for NGUI's UICamera: the event state that NGUI's input pass keeps — the current touch (position, delta,
// total delta, pressed and dragged objects), its id, the hovered object and the event camera. The host sets
// these and sends the messages (OnPress, OnClick, OnDrag...) itself; Notify sends one as NGUI does.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public GameObject pressed;
        public GameObject dragged;
    }

    public static readonly List<UICamera> list = new List<UICamera>();
    public static MouseOrTouch currentTouch = new MouseOrTouch();
    public static int currentTouchID = -1;
    public static GameObject hoveredObject;
    public static Camera currentCamera;
    public static UICamera current;
    public static bool isDragging = false;

    public Camera cachedCamera => GetComponent<Camera>();

    // The first enabled UICamera (NGUI's event handler) and its camera.
    public static UICamera eventHandler => list.Find(c => c != null);   // the first live one (a host reset sends no OnDisable)
    public static Camera mainCamera => eventHandler != null ? eventHandler.cachedCamera : null;

    // The ray from the event camera through the current touch.
    public static Ray currentRay
    {
        get
        {
            Camera cam = currentCamera != null ? currentCamera : mainCamera;
            return cam != null && currentTouch != null ? cam.ScreenPointToRay(currentTouch.pos) : new Ray();
        }
    }

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (NGUITools.GetActive(go)) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    void OnEnable() { list.Add(this); if (currentCamera == null && list[0] == this) currentCamera = cachedCamera; }
    void OnDisable() { list.Remove(this); }
}
