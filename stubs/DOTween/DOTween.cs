// Stand-in for the DOTween tweening library: transform and camera tweens and delayed calls, moved in
// frame time by the engine stand-in's player loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Moves a value from where it stands when the tween starts to its end value.
    /// </summary>
    public class Tween
    {
        internal object target;
        internal Func<Vector3> getter;
        internal Action<Vector3> setter;
        internal Vector3 from, to;
        internal float duration, elapsed;
        internal bool speedBased, started, angles, killed;
        internal TweenCallback onComplete;

        public Tween SetSpeedBased(bool isSpeedBased = true)
        {
            speedBased = isSpeedBased;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>
        /// Advances by dt; true once finished.
        /// </summary>
        internal bool Step(float dt)
        {
            if (!started)
            {
                started = true;
                from = getter != null ? getter() : Vector3.zero;
                if (angles)
                {
                    to = from + new Vector3(Turn(from.x, to.x), Turn(from.y, to.y), Turn(from.z, to.z));
                }
                if (speedBased)
                {
                    // The duration given is a speed in units per second.
                    duration = duration > 0 ? Vector3.Distance(from, to) / duration : 0;
                }
            }
            elapsed += dt;
            float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
            setter?.Invoke(Vector3.Lerp(from, to, t));
            return t >= 1;
        }

        static float Turn(float a, float b)
        {
            return ((b - a) % 360 + 540) % 360 - 180;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            PlayerLoop.AddTicker(Tick);
        }

        internal static Tween Add(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 to, float duration)
        {
            Tween t = new Tween { target = target, getter = getter, setter = setter, to = to, duration = duration };
            tweens.Add(t);
            if (duration <= 0 && getter != null)
            {
                // A zero-length tween lands at once.
                t.Step(0);
            }
            return t;
        }

        /// <summary>
        /// Kills the tweens of this target, where they stand.
        /// </summary>
        public static int Kill(object target)
        {
            List<Tween> mine = tweens.FindAll(t => t.target == target);
            foreach (Tween t in mine)
            {
                t.killed = true;
                tweens.Remove(t);
            }
            return mine.Count;
        }

        static void Tick()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed)
                {
                    continue;
                }
                if (t.target is UnityEngine.Object o && !o)
                {
                    tweens.Remove(t);
                }
                else if (t.Step(Time.deltaTime))
                {
                    tweens.Remove(t);
                    PlayerLoop.Guard(() => t.onComplete?.Invoke());
                }
            }
        }
    }

    public static class DOVirtual
    {
        /// <summary>
        /// ignoreTimeScale is ignored here, and the wait steps by Time.deltaTime like every other
        /// tween in this stub. In DOTween, true makes the delayed call run on unscaled time.
        /// </summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return DOTween.Add(null, null, null, Vector3.zero, delay).OnComplete(callback);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        /// <summary>
        /// Turns each angle the short way round.
        /// </summary>
        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            Tween t = DOTween.Add(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);
            t.angles = true;
            return t;
        }

        public static Tween DOFieldOfView(this Camera target, float endValue, float duration)
        {
            return DOTween.Add(target, () => new Vector3(target.fieldOfView, 0, 0), v => target.fieldOfView = v.x, new Vector3(endValue, 0, 0), duration);
        }
    }
}
