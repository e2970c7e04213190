// Stand-in for Unity's Object: base of every engine object; name, id, destroyed-is-null equality, Instantiate/Destroy/Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Equality follows Unity's destroyed-equals-null rule: both == and the bool conversion treat a
    /// destroyed object as null, and every object, clones included, takes a fresh negative id from
    /// one shared counter.
    /// </summary>
    public class Object
    {
        static int lastId;
        int instanceId = --lastId;
        internal string m_name;
        internal bool m_destroyed;

        public string name
        {
            get => this is Component c && c.gameObject is not null ? c.gameObject.m_name : (m_name ?? "");
            set { if (this is Component c && c.gameObject is not null) c.gameObject.m_name = value; else m_name = value; }
        }
        public int GetInstanceID() => instanceId;
        public override int GetHashCode() => instanceId;
        public override bool Equals(object other) => other is Object o ? this == o : other is null && m_destroyed;
        public override string ToString() => m_destroyed ? "null" : name + " (" + GetType().FullName + ")";

        static bool Alive(Object o) => o is not null && !o.m_destroyed;
        public static bool operator ==(Object a, Object b) =>
            a is null || b is null ? !Alive(a) && !Alive(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);

        internal Object CloneObject()
        {
            var c = (Object)MemberwiseClone();
            c.instanceId = --lastId;
            c.m_name = name + "(Clone)";
            return c;
        }

        // Instantiate
        public static Object Instantiate(Object original) => Cloner.Clone(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, parent, false, null, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) =>
            Cloner.Clone(original, parent, instantiateInWorldSpace, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Cloner.Clone(original, null, true, position, rotation);
        // Placed at the world position and rotation under the parent, keeping the original's local scale, as in Unity.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) =>
            Cloner.Clone(original, parent, false, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Instantiate((Object)original, position, rotation, parent);

        // Destroy
        public static void Destroy(Object obj) => EngineHost.Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => EngineHost.Destroy(obj, t);
        public static void DestroyImmediate(Object obj) => EngineHost.DestroyNow(obj);
        /// <summary>
        /// This stub ignores allowDestroyingAssets and destroys at once, unlike Unity, which
        /// refuses to destroy an asset unless the flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => EngineHost.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            go.transform.root.gameObject.SetSceneTree(EngineHost.DontDestroyScene);
        }

        // Find
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (var go in EngineHost.liveObjects.ToArray())
            {
                if (go.m_destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) list.Add(go);
                foreach (var c in go.components) if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add(c);
            }
            var arr = (Object[])Array.CreateInstance(type, list.Count); // typed, so (T[])FindObjectsOfType(typeof(T)) works
            list.CopyTo(arr);
            return arr;
        }
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
    }
}
