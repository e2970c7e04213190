// Stand-in for NGUI's EventDelegate: a callback given as a delegate or as target + method name (any access, found by
// reflection) with at most one argument, and the list helpers Execute/Add/IsValid that widgets use for onClick,
// onChange, onFinished. In a prefab: {"mTarget":"@Path:Class","mMethodName":"M","mParam":"text or number"} or
// "mParamObject":"@Path" (a GameObject, or "@Path:Class" a component) for a method that takes an object.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    // The one argument: an object reference, else a string or number written as text.
    [SerializeField] Object mParamObject;
    [SerializeField] string mParam;
    public bool oneShot = false;
    Callback mCallback;

    public EventDelegate() { }
    public EventDelegate(Callback call) { mCallback = call; }
    public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }
    public EventDelegate(MonoBehaviour target, string methodName, object parameter) : this(target, methodName)
    {
        if (parameter is Object o) mParamObject = o; else mParam = System.Convert.ToString(parameter, System.Globalization.CultureInfo.InvariantCulture);
    }

    public bool isValid => mCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName));

    // Runs the callback; false when there is nothing to call (no delegate, destroyed target or no such method).
    public bool Execute()
    {
        if (mCallback != null) { mCallback(); return true; }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
        for (System.Type t = mTarget.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo m = System.Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public |
                BindingFlags.NonPublic | BindingFlags.DeclaredOnly), x => x.Name == mMethodName && x.GetParameters().Length <= 1);
            if (m == null) continue;
            ParameterInfo[] ps = m.GetParameters();
            System.Type pt = ps.Length == 1 ? ps[0].ParameterType : null;
            object arg = pt == null ? null : typeof(Object).IsAssignableFrom(pt) ? mParamObject
                : System.Convert.ChangeType(mParam, pt, System.Globalization.CultureInfo.InvariantCulture);
            m.Invoke(m.IsStatic ? null : mTarget, BindingFlags.DoNotWrapExceptions, null, pt == null ? null : new[] { arg }, null);
            return true;
        }
        Debug.LogError("EventDelegate: " + mTarget.GetType() + " has no method " + mMethodName);
        return false;
    }

    public override bool Equals(object obj)
    {
        if (!(obj is EventDelegate d)) return false;
        if (mCallback != null || d.mCallback != null) return mCallback != null && mCallback.Equals(d.mCallback);
        return mTarget == d.mTarget && mMethodName == d.mMethodName && mParam == d.mParam && mParamObject == d.mParamObject;
    }

    public override int GetHashCode() => mCallback != null ? mCallback.GetHashCode() : (mMethodName ?? "").GetHashCode();

    // Runs every delegate in order; one-shot ones are removed after running. A delegate may change the list while it runs.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                del.Execute();
                if (i >= list.Count) break;
                if (list[i] != del) continue;
                if (del.oneShot) { list.RemoveAt(i); continue; }
            }
            ++i;
        }
    }

    public static bool IsValid(List<EventDelegate> list)
    {
        if (list != null) foreach (var d in list) if (d != null && d.isValid) return true;
        return false;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev) => Add(list, ev, ev != null && ev.oneShot);

    // An equal delegate already in the list is not added twice.
    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list == null || ev == null) return;
        foreach (var d in list) if (d != null && d.Equals(ev)) return;
        var copy = new EventDelegate { mTarget = ev.mTarget, mMethodName = ev.mMethodName, mParamObject = ev.mParamObject, mParam = ev.mParam, mCallback = ev.mCallback, oneShot = oneShot };
        list.Add(copy);
    }
}
