// Stand-in for NGUI's NGUITools: adding children (from a prefab) under a parent, active-state helpers, inclusive
// random range, finding the camera that draws a layer, and the parent search the widgets use.
using UnityEngine;

public static class NGUITools
{
    // A copy of the prefab under parent, at the parent's origin with unit scale and the parent's layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null) Attach(go, parent);
        return go;
    }

    static void Attach(GameObject go, GameObject parent)
    {
        Transform t = go.transform;
        t.SetParent(parent.transform, false);
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    // Both ends included.
    public static int RandomRange(int min, int max) => min == max ? min : Random.Range(min, max + 1);

    public static bool GetActive(GameObject go) => go != null && go.activeInHierarchy;
    public static bool GetActive(Behaviour mb) => mb != null && mb.enabled && mb.gameObject.activeInHierarchy;

    public static T FindInParents<T>(GameObject go) where T : Component => go != null ? FindInParents<T>(go.transform) : null;

    // The nearest T on trans or above it, whether active or not.
    public static T FindInParents<T>(Transform trans) where T : Component
    {
        for (Transform t = trans; t != null; t = t.parent)
        {
            T c = t.GetComponent<T>();
            if (c != null) return c;
        }
        return null;
    }

    // A UICamera's camera drawing this layer first, then any camera that draws it.
    public static Camera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        foreach (UICamera uc in Object.FindObjectsOfType<UICamera>())
        {
            Camera c = uc.cachedCamera;
            if (c != null && (c.cullingMask & mask) != 0) return c;
        }
        Camera main = Camera.main;
        if (main != null && (main.cullingMask & mask) != 0) return main;
        foreach (Camera c in Object.FindObjectsOfType<Camera>())
            if (c.enabled && (c.cullingMask & mask) != 0) return c;
        return null;
    }

    // Widgets below go re-find their panel after a reparent.
    public static void MarkParentAsChanged(GameObject go)
    {
        foreach (UIRect r in go.GetComponentsInChildren<UIRect>(true)) r.ParentHasChanged();
    }
}
