// Stand-in for DOTween's tween core: Tween/Tweener, loops, callbacks and the player-loop update.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// DOTween's LoopType also has Incremental, which this stub lacks.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    /// <summary>
    /// DOTween's RotateMode also has FastBeyond360, WorldAxisAdd and LocalAxisAdd. Here Fast is the
    /// only mode, and DORotate ignores the mode it is given.
    /// </summary>
    public enum RotateMode { Fast }

    /// <summary>A timed change, advanced once per frame by scaled time until it is done or killed.</summary>
    public abstract class Tween
    {
        static readonly List<Tween> running = new List<Tween>();

        static Tween()
        {
            EngineHost.UpdateStep += () =>
            {
                foreach (Tween t in running.ToArray())
                    if (t.active) t.Advance(Time.deltaTime);
            };
            EngineHost.Resetting += running.Clear;
        }

        public TweenCallback onComplete;
        public bool active;
        public bool playedOnce;
        /// <summary>Time reached inside the current loop.</summary>
        public float position;

        internal readonly UnityEngine.Object target;
        internal readonly bool hasTarget;
        internal readonly float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal int completedLoops;
        internal bool complete;

        protected Tween(UnityEngine.Object target, float duration)
        {
            this.target = target;
            hasTarget = !ReferenceEquals(target, null);
            this.duration = duration;
            active = true;
            running.Add(this);
        }

        /// <summary>Sets the value for a point 0..1 of one forward pass.</summary>
        protected abstract void Apply(float p);

        float LoopPoint(int loop, float fraction) => loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - fraction : fraction;

        void Advance(float dt)
        {
            // A tween on a destroyed object dies with it.
            if (hasTarget && target == null) { Kill(false); return; }
            playedOnce = true;
            position += dt;
            while (position >= duration)
            {
                if (duration <= 0 || (loops != -1 && completedLoops + 1 >= loops))
                {
                    Finish();
                    return;
                }
                position -= duration;
                completedLoops++;
            }
            Apply(LoopPoint(completedLoops, position / duration));
        }

        void Finish()
        {
            int last = loops == -1 ? completedLoops : loops - 1;
            completedLoops = last + 1;
            position = duration;
            Apply(LoopPoint(last, 1));
            complete = true;
            active = false;
            running.Remove(this);
            onComplete?.Invoke();
        }

        internal void Kill(bool completeFirst)
        {
            if (!active) return;
            if (completeFirst) { Finish(); return; }
            active = false;
            running.Remove(this);
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Action<float>> setup;
        Action<float> apply;

        /// <summary>setup reads the start value on the first update and returns the setter for a point 0..1.</summary>
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> setup) : base(target, duration)
        {
            this.setup = setup;
        }

        protected override void Apply(float p)
        {
            if (apply == null) apply = setup();
            apply(p);
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null) return;
            t.Kill(complete);
        }

        public static bool IsPlaying(this Tween t) => t.active && !t.complete;

        public static bool IsComplete(this Tween t) => t.complete;

        public static int CompletedLoops(this Tween t) => t.completedLoops;
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>loops -1 repeats forever; Yoyo plays every second pass backwards.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            // This stub changes the loop count and type at any time. DOTween ignores SetLoops once
            // the tween has started.
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
