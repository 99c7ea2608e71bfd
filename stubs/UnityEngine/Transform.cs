// Stand-in for the Unity engine's Transform and RectTransform: parents, children in order, and world
// positions and scales derived through the parents (rotation only about z, and it does not move
// children). Not the engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.position + Vector3.Scale(m_Parent.lossyScale, localPosition); }
            set { localPosition = m_Parent == null ? value : Vector3.Divide(value - m_Parent.position, m_Parent.lossyScale); }
        }

        internal Vector3 lossyScale
        {
            get { return m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); }
        }

        internal float rotationZ
        {
            get { return localEulerAngles.z + (m_Parent == null ? 0f : m_Parent.rotationZ); }
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Vector3 worldScale = lossyScale;
            Detach();
            m_Parent = p;
            Siblings().Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                localScale = p == null ? worldScale : Vector3.Divide(worldScale, p.lossyScale);
            }
            Engine.Sync(gameObject);
        }

        /// <summary>Finds a child, or a path of children such as "a/b", inactive ones too.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.m_Children.Find(c => c.gameObject.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public void SetAsLastSibling()
        {
            Siblings().Remove(this);
            Siblings().Add(this);
        }

        public void SetAsFirstSibling()
        {
            Siblings().Remove(this);
            Siblings().Insert(0, this);
        }

        private List<Transform> Siblings()
        {
            return m_Parent != null ? m_Parent.m_Children : gameObject.m_InScene ? Engine.s_Roots : new List<Transform>();
        }

        internal void Detach()
        {
            Siblings().Remove(this);
            m_Parent = null;
        }
    }

    /// <summary>A transform with a size; its position is its lower left corner.</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
