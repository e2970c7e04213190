// Stand-in for Unity's Component and Behaviour: a part of a GameObject; lookups and messages go through its GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Component : Object
    {
        [ThreadStatic] internal static GameObject constructingFor;
        GameObject m_gameObject;
        public Component() { m_gameObject = constructingFor; constructingFor = null; }

        public GameObject gameObject { get => m_gameObject; internal set => m_gameObject = value; }
        public Transform transform => m_gameObject?.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(string type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);

        // Lifecycle state kept by the host.
        internal bool awoken, started, ended;
        // Hooks for engine components (state holders): called when the component wakes (as Awake) and every frame
        // while its object is active (as Update). MonoBehaviours get the messages instead.
        internal virtual void EngineAwake() { }
        internal virtual void EngineUpdate() { }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        internal bool enabledState; // OnEnable sent, OnDisable not yet
        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (awoken && !m_destroyed && gameObject != null && gameObject.activeInHierarchy)
                    if (value) EngineHost.EnableBehaviour(this); else EngineHost.DisableBehaviour(this);
            }
        }
        internal void SetEnabledRaw(bool value) => m_enabled = value;
        public bool isActiveAndEnabled => m_enabled && enabledState && gameObject != null && gameObject.activeInHierarchy;
    }
}
