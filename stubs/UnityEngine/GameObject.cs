// Stand-in for Unity's GameObject: name, tag, layer, active state, its components, lookups, messages and Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal string sceneName;
        bool m_active = true;
        Transform m_transform;
        /// <summary>
        /// This stub accepts any string as a tag. Unity throws when a tag not defined in the Tag
        /// Manager is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        GameObject(string name, bool asset)
        {
            m_name = name;
            isAsset = asset;
            Component.constructingFor = this;
            m_transform = new Transform();
            components.Add(m_transform);
            if (!asset) { sceneName = EngineHost.SceneForNewObjects; EngineHost.liveObjects.Add(this); }
        }
        // A prefab asset as Resources.Load gives it: outside every scene, gets no messages.
        internal static GameObject NewAsset(string name) => new GameObject(name, true);

        public Transform transform => m_transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_active;
        internal bool ActiveChain => m_active && (m_transform.parent is null || m_transform.parent.gameObject.ActiveChain);
        public bool activeInHierarchy => !isAsset && !m_destroyed && ActiveChain;
        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            bool was = activeInHierarchy;
            m_active = value;
            bool now = activeInHierarchy;
            if (!was && now) EngineHost.Activate(this);
            else if (was && !now) EngineHost.Deactivate(this);
        }

        internal void SetSceneTree(string scene) { foreach (var t in m_transform.Tree()) t.gameObject.sceneName = scene; }

        // Components
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => AddComponent(type, true);
        internal Component AddComponent(Type type, bool required)
        {
            if (type == typeof(RectTransform) && m_transform is not null && m_transform is not RectTransform)
                return m_transform = m_transform.ReplaceWithRect();
            if (typeof(Transform).IsAssignableFrom(type)) return null;
            if (required) foreach (var a in type.GetCustomAttributes(true))
                if (a.GetType().Name == "RequireComponent")
                    foreach (var f in a.GetType().GetFields().Where(f => f.FieldType == typeof(Type)))
                        if (f.GetValue(a) is Type req && GetComponent(req) == null) AddComponent(req);
            Component.constructingFor = this;
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            finally { Component.constructingFor = null; }
            c.gameObject = this;
            if (c is MonoBehaviour) Serial.Defaults(c);   // as the serializer gives a scene's or prefab's component
            components.Add(c);
            if (activeInHierarchy) EngineHost.AwakeAndEnable(c);
            return c;
        }
        internal void InsertTransform(Transform t) { if (components.Count > 0 && components[0] is Transform) components[0] = t; else components.Insert(0, t); }

        static bool Live(Component c) => !c.m_destroyed;
        static Component[] Typed(Type type, IEnumerable<Component> found)
        {
            var list = found.ToList();
            var arr = (Component[])Array.CreateInstance(typeof(Component).IsAssignableFrom(type) ? type : typeof(Component), list.Count);
            list.CopyTo(arr);
            return arr;
        }
        public Component GetComponent(Type type) => components.FirstOrDefault(c => Live(c) && type.IsInstanceOfType(c));
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(string type) => components.FirstOrDefault(c => Live(c) && IsNamed(c.GetType(), type));
        static bool IsNamed(Type t, string name) { for (; t != null; t = t.BaseType) if (t.Name == name || t.FullName == name) return true; return false; }
        public T[] GetComponents<T>() => components.Where(c => Live(c) && c is T).Cast<T>().ToArray();

        IEnumerable<Component> InChildren(Type type, bool includeInactive) =>
            (includeInactive ? m_transform.Tree() : m_transform.Tree(t => t.gameObject.m_active))
            .Where(t => includeInactive || t.gameObject.ActiveChain)
            .SelectMany(t => t.gameObject.components).Where(c => Live(c) && type.IsInstanceOfType(c));
        public Component GetComponentInChildren(Type type, bool includeInactive) => InChildren(type, includeInactive).FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Typed(type, InChildren(type, includeInactive));
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => InChildren(typeof(T), includeInactive).Cast<T>().ToArray();

        IEnumerable<Component> InParent(Type type, bool includeInactive)
        {
            for (var t = m_transform; t is not null; t = t.parent)
                if (includeInactive || t.gameObject.ActiveChain)
                    foreach (var c in t.gameObject.components) if (Live(c) && type.IsInstanceOfType(c)) yield return c;
        }
        public Component GetComponentInParent(Type type) => InParent(type, false).FirstOrDefault();
        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));

        // Messages
        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) =>
            EngineHost.Message(new[] { this }, methodName, value, options);
        public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) =>
            EngineHost.Message(m_transform.Tree(t => t.gameObject.activeInHierarchy).Select(t => t.gameObject).ToArray(), methodName, parameter, options);

        // Find (active scene objects only)
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            bool rooted = name.StartsWith("/");
            var parts = name.Trim('/').Split('/');
            foreach (var go in EngineHost.liveObjects)
            {
                if (!go.activeInHierarchy || go.m_name != parts[^1]) continue;
                var t = go.m_transform;
                int i = parts.Length - 1;
                while (i > 0 && t.parent is not null && t.parent.gameObject.m_name == parts[i - 1]) { t = t.parent; i--; }
                if (i == 0 && (!rooted || t.parent is null)) return go;
            }
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// An undefined tag gives an empty array in this stub, and FindGameObjectWithTag gives
        /// null. Unity throws a UnityException for a tag that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            EngineHost.liveObjects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
    }
}
