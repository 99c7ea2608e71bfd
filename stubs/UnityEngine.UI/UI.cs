// Stand-in for the Unity engine's UI (UnityEngine.UI) and drag events (UnityEngine.EventSystems):
// the components the scripts read and write, buttons with persistent and added calls, and layout
// sizes. Nothing is drawn: the printed screen shows what each component holds. Not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;

        internal override string Describe()
        {
            return "Image(" + (sprite == null ? "none" : sprite.name) + (enabled ? "" : ", disabled") + ")";
        }
    }

    public class RawImage : MonoBehaviour
    {
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;

        internal override string Describe()
        {
            return "Text(\"" + text + "\")";
        }
    }

    public class Button : MonoBehaviour
    {
        /// <summary>
        /// Persistent calls are method names kept with the prefab; each goes to the first component up
        /// the hierarchy that has that public method. Added listeners come after them.
        /// </summary>
        [Serializable]
        public class ButtonClickedEvent
        {
            [SerializeField] private List<string> m_Calls = new List<string>();
            private List<Action> m_Listeners = new List<Action>();

            public void AddListener(Action call)
            {
                m_Listeners.Add(call);
            }

            /// <summary>Removes the added listeners; the persistent calls stay.</summary>
            public void RemoveAllListeners()
            {
                m_Listeners.Clear();
            }

            internal void Invoke(GameObject sender)
            {
                foreach (var call in m_Calls)
                {
                    for (var t = sender.transform; t != null; t = t.parent)
                    {
                        var target = t.gameObject.m_Components.Find(c => c.GetType().GetMethod(call, Type.EmptyTypes) != null);
                        if (target != null)
                        {
                            Engine.Run(() => target.GetType().GetMethod(call, Type.EmptyTypes).Invoke(target, null));
                            break;
                        }
                    }
                }
                foreach (var listener in m_Listeners.ToArray())
                {
                    Engine.Run(listener);
                }
            }
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public enum Constraint
        {
            Flexible,
            FixedColumnCount,
            FixedRowCount
        }

        public Vector2 cellSize;
        public Constraint constraint;
    }

    public class LayoutElement : MonoBehaviour
    {
        public float preferredWidth = -1f;
    }

    public static class LayoutUtility
    {
        public static float GetPreferredWidth(RectTransform rect)
        {
            var element = rect.GetComponent<LayoutElement>();
            return element != null && element.preferredWidth >= 0 ? element.preferredWidth : rect.sizeDelta.x;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public Vector2 delta;
    }
}
