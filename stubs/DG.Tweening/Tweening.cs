// Stand-in for the DOTween library (DG.Tweening): the scale tween the scripts use, with delay and
// auto-kill, animated in game time by an updater object that it makes in the scene. Not the library.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public sealed class Tweener
    {
        internal Transform m_Target;
        internal Vector3 m_From;
        internal Vector3 m_To;
        internal float m_Duration;
        internal float m_Delay;
        internal float m_Elapsed;
        internal bool m_AutoKill = true;
        internal bool m_Playing = true;
        internal bool m_Begun;

        public Tweener SetDelay(float delay)
        {
            m_Delay = delay;
            return this;
        }

        public Tweener SetAutoKill(bool autoKillOnCompletion)
        {
            m_AutoKill = autoKillOnCompletion;
            return this;
        }

        public Tweener Play()
        {
            m_Playing = true;
            return this;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return TweenUpdater.Add(new Tweener { m_Target = target, m_To = new Vector3(endValue, endValue, endValue), m_Duration = duration });
        }
    }

    /// <summary>Moves every playing tween on by the frame's game time.</summary>
    internal sealed class TweenUpdater : MonoBehaviour
    {
        private static TweenUpdater s_Instance;
        private readonly List<Tweener> m_Tweens = new List<Tweener>();

        internal static Tweener Add(Tweener tween)
        {
            if (s_Instance == null)
            {
                s_Instance = new GameObject("[DOTween]").AddComponent<TweenUpdater>();
            }
            s_Instance.m_Tweens.Add(tween);
            return tween;
        }

        private void Update()
        {
            foreach (var t in m_Tweens.ToArray())
            {
                if (t.m_Target == null)
                {
                    m_Tweens.Remove(t);
                    continue;
                }
                if (!t.m_Playing || (t.m_Elapsed += Time.deltaTime) < t.m_Delay)
                {
                    continue;
                }
                if (!t.m_Begun)
                {
                    t.m_Begun = true;
                    t.m_From = t.m_Target.localScale;
                }
                float k = t.m_Duration > 0 ? Mathf.Min((t.m_Elapsed - t.m_Delay) / t.m_Duration, 1f) : 1f;
                // The scale moves linearly with time here, unlike DOTween, whose default ease is
                // OutQuad.
                t.m_Target.localScale = t.m_From + (t.m_To - t.m_From) * k;
                if (k >= 1f)
                {
                    t.m_Playing = false;
                    if (t.m_AutoKill)
                    {
                        m_Tweens.Remove(t);
                    }
                }
            }
        }
    }
}

namespace DG.Tweening.Core
{
}

namespace DG.Tweening.Plugins.Core.PathCore
{
}

namespace DG.Tweening.Plugins.Options
{
}
