// Stand-in for Unity's Transform: local TRS, the parent/children hierarchy, world values computed from the chain.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Vector3 m_pos, m_scale = Vector3.one;
        Quaternion m_rot = Quaternion.identity;
        Transform m_parent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => m_pos; set => m_pos = value; }
        public Quaternion localRotation { get => m_rot; set => m_rot = value; }
        public Vector3 localScale { get => m_scale; set => m_scale = value; }
        public Vector3 localEulerAngles { get => m_rot.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => m_parent is null ? m_pos : m_parent.TransformPoint(m_pos);
            set => localPosition = m_parent is null ? value : m_parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_parent is null ? m_rot : m_parent.rotation * m_rot;
            set => localRotation = m_parent is null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// The world scale here is the axis-by-axis product of local scales up the chain, so any
        /// rotation between levels is ignored. Unity derives lossyScale from the world
        /// rotation-and-scale matrix instead. For a parent scaled (2, 1, 1) with a child turned 90
        /// degrees about z, Unity reports about (1, 2, 1), while this gives (2, 1, 1).
        /// </summary>
        public Vector3 lossyScale => m_parent is null ? m_scale : Vector3.Scale(m_parent.lossyScale, m_scale);
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = m_rot * Vector3.Scale(m_scale, p) + m_pos;
            return m_parent is null ? v : m_parent.TransformPoint(v);
        }
        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(m_rot) * ((m_parent is null ? p : m_parent.InverseTransformPoint(p)) - m_pos);
            return new Vector3(Div(v.x, m_scale.x), Div(v.y, m_scale.y), Div(v.z, m_scale.z));
        }
        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public void Rotate(Vector3 eulers) => localRotation = m_rot * Quaternion.Euler(eulers);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d);
        }

        // Hierarchy
        public Transform parent { get => m_parent; set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_parent) || (p is not null && p.IsChildOf(this))) return;
            var go = gameObject;
            bool wasActive = go.activeInHierarchy, wasAsset = go.isAsset;
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            m_parent?.RemoveChild(this);
            m_parent = p;
            p?.children.Add(this);
            if (p is not null) go.SetSceneTree(p.root.gameObject.sceneName);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                var ps = p is null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            if (p is not null && p.gameObject.isAsset != wasAsset) EngineHost.SetAssetTree(go, p.gameObject.isAsset);
            bool isActive = go.activeInHierarchy;
            if (!wasActive && isActive) EngineHost.Activate(go);
            else if (wasActive && !isActive) EngineHost.Deactivate(go);
        }
        internal void Unparent() { m_parent?.RemoveChild(this); m_parent = null; }
        void RemoveChild(Transform c) => children.RemoveAll(x => ReferenceEquals(x, c));
        public Transform root { get { var t = this; while (t.m_parent is not null) t = t.m_parent; return t; } }
        public int childCount => children.Count;
        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list here, where Unity
        /// throws a UnityException ("Transform child out of bounds").
        /// </summary>
        public Transform GetChild(int index) => children[index];
        public bool IsChildOf(Transform p) { for (var t = this; t is not null; t = t.m_parent) if (ReferenceEquals(t, p)) return true; return false; }
        /// <summary>
        /// A transform with no parent gives 0 here, where in Unity a root's sibling index is its
        /// place among the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() => m_parent is null ? 0 : m_parent.children.IndexOf(this);
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                Transform hit = null;
                foreach (var c in t.children) if (c.gameObject.m_name == part) { hit = c; break; }
                if (hit is null) return null;
                t = hit;
            }
            return t;
        }
        [Obsolete] public Transform FindChild(string n) => Find(n);
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        // Depth-first walk from this one; descends only into nodes where 'into' holds (self is always visited).
        internal IEnumerable<Transform> Tree(Func<Transform, bool> into = null)
        {
            yield return this;
            if (into != null && !into(this)) yield break;
            foreach (var c in children.ToArray())
                foreach (var t in c.Tree(into)) yield return t;
        }
        internal void CopyLocal(Transform from) { m_pos = from.m_pos; m_rot = from.m_rot; m_scale = from.m_scale; }
        internal RectTransform ReplaceWithRect()
        {
            Component.constructingFor = gameObject;
            var r = new RectTransform();
            r.CopyLocal(this);
            r.m_parent = m_parent; r.children = children;
            if (m_parent is not null) m_parent.children[m_parent.children.IndexOf(this)] = r;
            foreach (var c in children) c.m_parent = r;
            gameObject.InsertTransform(r);
            r.awoken = awoken;
            m_destroyed = true;
            return r;
        }
    }
}
