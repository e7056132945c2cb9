// Stand-in for the FairyGUI UI library: tweens, delayed calls and the per-frame update loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public delegate void GTweenCallback();

    public delegate void GTweenCallback1(GTweener tweener);

    /// <summary>
    /// Runs per-frame steps from the player loop; a step returning true is finished.
    /// </summary>
    internal static class UpdateLoop
    {
        /// <summary>
        /// Slack for frame-time sums.
        /// </summary>
        public const float Epsilon = 0.0001f;

        static readonly List<Func<bool>> steps = new List<Func<bool>>();

        static UpdateLoop()
        {
            PlayerLoop.AddTicker(Tick);
        }

        public static void Add(Func<bool> step)
        {
            steps.Add(step);
        }

        static void Tick()
        {
            foreach (Func<bool> step in steps.ToArray())
            {
                // A step whose callback throws is logged and dropped.
                bool done = true;
                PlayerLoop.Guard(() => done = step());
                if (done)
                {
                    steps.Remove(step);
                }
            }
        }
    }

    /// <summary>
    /// The current value of a tween.
    /// </summary>
    public class TweenValue
    {
        public Vector2 vec2;
    }

    /// <summary>
    /// A running tween or delayed call.
    /// </summary>
    public class GTweener
    {
        public readonly TweenValue value = new TweenValue();
        readonly Vector2 start;
        readonly Vector2 end;
        readonly float duration;
        readonly float startTime;
        GTweenCallback1 onUpdate;
        GTweenCallback onComplete;

        internal GTweener(Vector2 start, Vector2 end, float duration)
        {
            this.start = start;
            this.end = end;
            this.duration = duration;
            startTime = Time.time;
            value.vec2 = start;
            UpdateLoop.Add(Step);
        }

        public GTweener OnUpdate(GTweenCallback1 callback)
        {
            onUpdate = callback;
            return this;
        }

        public GTweener OnComplete(GTweenCallback callback)
        {
            onComplete = callback;
            return this;
        }

        /// <summary>
        /// Updates the value, then completes once the time has passed.
        /// </summary>
        bool Step()
        {
            float elapsed = Time.time - startTime;
            bool done = elapsed >= duration - UpdateLoop.Epsilon;
            float t = done || duration <= 0 ? 1f : elapsed / duration;
            value.vec2 = start + (end - start) * t;
            onUpdate?.Invoke(this);
            if (done)
            {
                onComplete?.Invoke();
            }
            return done;
        }
    }

    /// <summary>
    /// Starts tweens and delayed calls.
    /// </summary>
    public static class GTween
    {
        public static GTweener To(Vector2 startValue, Vector2 endValue, float duration)
        {
            return new GTweener(startValue, endValue, duration);
        }

        public static GTweener DelayedCall(float delay)
        {
            return new GTweener(Vector2.zero, Vector2.zero, delay);
        }
    }
}
