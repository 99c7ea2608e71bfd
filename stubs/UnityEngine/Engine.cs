// Stand-in for the Unity engine's player loop, for the host program: messages (Awake, OnEnable,
// OnDisable, Start, Update) sent by reflection to the most derived declaration, coroutines,
// end-of-frame destroys, clicks and drags passed on, and the screen printed as text. Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<Transform> s_Roots = new List<Transform>();
        private static readonly List<Behaviour> s_PendingStart = new List<Behaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<Object> s_ToDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();
        private static int s_Frame;

        /// <summary>Runs one frame: Start where due, Update, coroutines, then the destroys asked for.</summary>
        public static void Frame()
        {
            s_Frame++;
            // deltaTime here is the fixed step times timeScale, unlike Unity, where it is the
            // measured time of the last frame.
            Time.deltaTime = Time.frameStep * Time.timeScale;
            Time.time += Time.deltaTime;
            bool started = true;
            while (started)
            {
                started = false;
                foreach (var b in s_PendingStart.ToArray())
                {
                    if (b.m_Destroyed || b.m_EnabledState)
                    {
                        s_PendingStart.Remove(b);
                    }
                    if (b.m_EnabledState && !b.m_Destroyed)
                    {
                        b.m_Started = started = true;
                        Send(b, "Start");
                    }
                }
            }
            // This stub sends only Start and Update each frame; Unity also sends FixedUpdate and
            // LateUpdate, which scripts never receive here.
            foreach (var b in Behaviours().ToList())
            {
                if (b.m_Started && b.m_EnabledState)
                {
                    Send(b, "Update");
                }
            }
            foreach (var c in s_Coroutines.ToArray())
            {
                if (c.m_Frame < s_Frame && Time.time >= c.m_ResumeAt)
                {
                    Step(c);
                }
            }
            foreach (var o in s_ToDestroy.ToArray())
            {
                DestroyNow(o);
            }
            s_ToDestroy.Clear();
            Input.EndFrame();
        }

        /// <summary>The active objects of the scene, in the order the screen prints them.</summary>
        public static IEnumerable<GameObject> ActiveObjects()
        {
            return s_Roots.ToList().SelectMany(Active);
        }

        private static IEnumerable<GameObject> Active(Transform t)
        {
            return t.gameObject.activeSelf ? new[] { t.gameObject }.Concat(t.m_Children.ToList().SelectMany(Active)) : Enumerable.Empty<GameObject>();
        }

        public static void Click(Button button)
        {
            button.onClick.Invoke(button.gameObject);
        }

        /// <summary>Begins, moves and ends a drag on every handler of the object.</summary>
        public static void Drag(GameObject target, Vector2 delta)
        {
            var data = new PointerEventData { delta = delta };
            foreach (var h in target.m_Components.OfType<IBeginDragHandler>().ToList()) Run(() => h.OnBeginDrag(data));
            foreach (var h in target.m_Components.OfType<IDragHandler>().ToList()) Run(() => h.OnDrag(data));
            foreach (var h in target.m_Components.OfType<IEndDragHandler>().ToList()) Run(() => h.OnEndDrag(data));
        }

        /// <summary>Prints each active object, indented by depth, with what its components show.</summary>
        public static void Print(TextWriter writer)
        {
            foreach (var go in ActiveObjects())
            {
                var line = new StringBuilder();
                for (var p = go.transform.parent; p != null; p = p.parent)
                {
                    line.Append("  ");
                }
                line.Append(go.name);
                foreach (var c in go.m_Components.Where(c => !(c is Transform)))
                {
                    line.Append(' ').Append(c.Describe());
                }
                var t = go.transform;
                if (t.position != Vector3.zero) line.Append(" pos ").Append(Vector(t.position));
                if (t.lossyScale != Vector3.one) line.Append(" scale ").Append(Vector(t.lossyScale));
                if (Math.Abs(t.rotationZ % 360) > 1e-3) line.Append(" rot ").Append(Number(t.rotationZ % 360));
                writer.WriteLine(line);
            }
        }

        private static string Vector(Vector3 v)
        {
            return "(" + Number(v.x) + ", " + Number(v.y) + (v.z != 0 ? ", " + Number(v.z) : "") + ")";
        }

        internal static string Number(float f)
        {
            return f.ToString("0.####", CultureInfo.InvariantCulture);
        }

        internal static IEnumerable<Behaviour> Behaviours()
        {
            return s_Roots.ToList().SelectMany(All).SelectMany(go => go.m_Components.OfType<Behaviour>());
        }

        private static IEnumerable<GameObject> All(Transform t)
        {
            return new[] { t.gameObject }.Concat(t.m_Children.ToList().SelectMany(All));
        }

        /// <summary>Brings each behaviour of the object and its children in line with its activation.</summary>
        internal static void Sync(GameObject go)
        {
            bool active = go.m_InScene && !go.m_Destroyed && go.activeInHierarchy;
            foreach (var b in go.m_Components.OfType<Behaviour>().ToList())
            {
                if (active && !b.m_Awoken)
                {
                    b.m_Awoken = true;
                    s_PendingStart.Add(b);
                    Send(b, "Awake");
                }
                bool on = active && b.enabled && !b.m_Destroyed;
                if (on != b.m_EnabledState)
                {
                    b.m_EnabledState = on;
                    Send(b, on ? "OnEnable" : "OnDisable");
                }
            }
            foreach (var child in go.transform.m_Children.ToList())
            {
                Sync(child.gameObject);
            }
        }

        private static void Send(Behaviour target, string message)
        {
            var key = (target.GetType(), message);
            if (!s_Messages.TryGetValue(key, out MethodInfo method))
            {
                for (var t = target.GetType(); t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                s_Messages[key] = method;
            }
            if (method != null)
            {
                Run(() => method.Invoke(target, null));
            }
        }

        /// <summary>Runs a piece of game code; an exception is logged and the frame goes on.</summary>
        internal static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogError(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { m_Owner = owner, m_Routine = routine };
            s_Coroutines.Add(c);
            Step(c);
            return c;
        }

        private static void Step(Coroutine c)
        {
            bool more = false;
            Run(() => more = !c.m_Stopped && !c.m_Owner.m_Destroyed && c.m_Owner.gameObject.activeInHierarchy && c.m_Routine.MoveNext());
            if (!more || c.m_Stopped)
            {
                s_Coroutines.Remove(c);
                return;
            }
            c.m_Frame = s_Frame;
            // Any yielded value other than WaitForSeconds resumes on the next frame. In Unity, by
            // contrast, yielding a nested IEnumerator or Coroutine waits until that one finishes.
            c.m_ResumeAt = c.m_Routine.Current is WaitForSeconds wait ? Time.time + wait.m_Seconds : 0f;
        }

        internal static void DestroyAtEndOfFrame(Object obj)
        {
            s_ToDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go && !go.m_Destroyed)
            {
                foreach (var o in All(go.transform).ToList())
                {
                    o.m_Destroyed = true;
                    o.m_Components.ForEach(c => c.m_Destroyed = true);
                }
                Sync(go);
                go.transform.Detach();
            }
        }
    }
}
