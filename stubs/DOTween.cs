// Stand-in for DOTween (DG.Tweening): the tweens that the scripts call move or turn a transform
// over their duration on the engine's frame loop; a sequence plays its parts in order.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum RotateMode
    {
        Fast
    }

    public class Tween
    {
        /// <summary>Advances by a frame's time; true once done.</summary>
        internal Func<float, bool> m_update;
    }

    public class Tweener : Tween
    {
    }

    public class Sequence : Tween
    {
        readonly List<Func<float, bool>> m_parts = new List<Func<float, bool>>();

        internal Sequence()
        {
            m_update = dt =>
            {
                while (m_parts.Count > 0)
                {
                    if (!m_parts[0](dt))
                    {
                        return false;
                    }
                    m_parts.RemoveAt(0);
                    dt = 0;
                }
                return true;
            };
        }

        public Sequence Append(Tween t)
        {
            DOTween.s_playing.Remove(t);
            m_parts.Add(t.m_update);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            m_parts.Add(dt =>
            {
                callback();
                return true;
            });
            return this;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> s_playing = new List<Tween>();

        static DOTween() => Engine.onFrame += () =>
        {
            foreach (Tween t in s_playing.ToArray())
            {
                if (s_playing.Contains(t) && t.m_update(Time.deltaTime))
                {
                    s_playing.Remove(t);
                }
            }
        };

        public static Sequence Sequence() => Play(new Sequence());

        internal static T Play<T>(T t) where T : Tween
        {
            s_playing.Add(t);
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false) =>
            Over(target, duration, (from, to) => target.localPosition += byValue * (to - from));

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Over(target, duration, (from, to) => target.localPosition = endValue + (target.localPosition - endValue) * ((1 - to) / (1 - from)));

        public static Tweener DOBlendableRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Over(target, duration, (from, to) => target.rotation = Quaternion.Euler(byValue * (to - from)) * target.rotation);

        /// <summary>Applies the share of the tween between two points of its progress, each frame.</summary>
        static Tweener Over(Transform target, float duration, Action<float, float> apply)
        {
            float done = 0;
            return DOTween.Play(new Tweener
            {
                m_update = dt =>
                {
                    if (!target)
                    {
                        return true;
                    }
                    float next = Math.Min(1f, done + dt / duration);
                    apply(done, next);
                    done = next;
                    return done >= 1f;
                }
            });
        }
    }
}
