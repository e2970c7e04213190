// Part of the stand-in for Unity's Object.Instantiate: copies a GameObject tree and its components' field values,
// re-pointing references into the copied tree at the copies (lists, arrays and [Serializable] classes copied likewise).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (original is null || original.m_destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is not GameObject && original is not Component)
            {
                var c = original.CloneObject();
                CopyFields(original, c, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance), 0, typeof(Object));
                return c;
            }
            var src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copy = CopyTree(src, map, null);
            copy.m_name = src.m_name + "(Clone)";
            foreach (var kv in map)
                if (kv.Key is Component && kv.Key is not Transform) CopyFields(kv.Key, kv.Value, map, 0, null);
            var t = copy.transform;
            if (parent is not null && !worldStays) t.CopyLocal(src.transform);
            else { t.localPosition = src.transform.position; t.localRotation = src.transform.rotation; t.localScale = src.transform.lossyScale; }
            if (parent is not null) t.SetParent(parent, worldStays);
            if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
            copy.SetActive(src.activeSelf);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, GameObject parent)
        {
            var go = new GameObject(src.m_name);
            if (parent is null) go.SetActive(false); // the root stays inactive until the copy is placed
            else { go.transform.SetParent(parent.transform, false); go.SetActive(src.activeSelf); }
            go.tag = src.tag; go.layer = src.layer;
            map[src] = go;
            foreach (var c in src.components.ToArray())
            {
                if (c.m_destroyed) continue;
                if (c is Transform st)
                {
                    if (st is RectTransform) go.AddComponent(typeof(RectTransform));
                    go.transform.CopyLocal(st);
                    map[st] = go.transform;
                    if (st is RectTransform) CopyFields(st, go.transform, map, 0, null);
                    continue;
                }
                var d = go.AddComponent(c.GetType(), false);
                if (c is Behaviour b) ((Behaviour)d).SetEnabledRaw(b.enabled);
                map[c] = d;
            }
            foreach (var ch in src.transform.children.ToArray()) CopyTree(ch.gameObject, map, go);
            return go;
        }

        static bool EngineBase(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) ||
            t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(GameObject) || t == typeof(object);

        // Copies instance fields declared below the engine base classes (or below 'stop' when given).
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth, Type stop)
        {
            for (var ty = src.GetType(); ty != null && ty != stop && (stop != null || !EngineBase(ty)); ty = ty.BaseType)
                foreach (var f in ty.GetFields(Fields))
                {
                    // Unlike Unity's Instantiate, which copies only serialized fields (public or
                    // marked [SerializeField], not readonly, of serializable types), this stub
                    // copies every instance field that is neither const nor marked
                    // [NonSerialized]. Private unmarked fields, readonly fields, auto-property
                    // backing fields and Dictionary contents therefore keep the original's values
                    // in the clone, where Unity leaves them at their initializer values.
                    if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (TryCopy(f.GetValue(src), map, depth, out var v)) f.SetValue(dst, v);
                }
        }

        static bool TryCopy(object v, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = v;
            switch (v)
            {
                case null: case string: case ValueType: return true;
                case Object o: result = map.TryGetValue(o, out var m) ? m : o; return true;
                case Delegate: return false;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(TryCopy(a.GetValue(i), map, depth, out var e) ? e : a.GetValue(i), i);
                    result = arr; return true;
            }
            var type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var x in (IList)v) list.Add(TryCopy(x, map, depth, out var e) ? e : x);
                result = list; return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                var dict = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry x in (IDictionary)v) dict[x.Key] = TryCopy(x.Value, map, depth, out var e) ? e : x.Value;
                result = dict; return true;
            }
            if (!type.IsDefined(typeof(SerializableAttribute), false) || depth >= 10 || type.Assembly == typeof(object).Assembly) return false;
            var copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(v, copy, map, depth + 1, typeof(object));
            result = copy; return true;
        }
    }
}
