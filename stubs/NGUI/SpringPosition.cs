// Stand-in for NGUI's SpringPosition: springs the object's (local or world) position to a target over frames, then
// disables itself and runs onFinished.
using UnityEngine;

/// <summary>
/// Unlike NGUI's, no eventReceiver or callWhenFinished message is sent on finishing.
/// </summary>
public class SpringPosition : MonoBehaviour
{
    public delegate void OnFinished();
    public static SpringPosition current;

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public bool worldSpace = false;
    public bool ignoreTimeScale = false;
    public bool updateScrollView = false;
    public OnFinished onFinished;

    public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPosition sp = go.GetComponent<SpringPosition>();
        if (sp == null) sp = go.AddComponent<SpringPosition>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        if (!sp.enabled) sp.enabled = true;
        return sp;
    }

    void Update()
    {
        float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        Vector3 from = worldSpace ? transform.position : transform.localPosition;
        Vector3 to = NGUIMath.SpringLerp(from, target, strength, delta);
        // Stops within 0.1 units of the target, while NGUI's threshold scales with the starting
        // distance.
        bool done = (to - target).sqrMagnitude < 0.01f;
        if (done) to = target;
        if (worldSpace) transform.position = to; else transform.localPosition = to;
        if (updateScrollView)
        {
            UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
            if (sv != null) sv.UpdateScrollbars(true);
        }
        if (done)
        {
            enabled = false;
            current = this;
            try { onFinished?.Invoke(); }
            finally { current = null; }
        }
    }
}
