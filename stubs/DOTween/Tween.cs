// Stand-in for DOTween's DG.Tweening.Tween, Tweener and TweenCallback: a tween on the simulated clock.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal int loops = 1;
        internal bool ignoreTimeScale;
        internal TweenCallback onComplete;
        internal bool active = true;

        // Called when the tween starts: reads the start value and returns the setter for a 0..1 position.
        readonly Func<Action<float>> setup;
        Action<float> apply;
        bool started;
        float elapsed;

        internal Tween(UnityEngine.Object target, float duration, Func<Action<float>> setup)
        {
            this.target = target;
            this.duration = duration;
            this.setup = setup;
            TweenRunner.Add(this);
        }

        bool TargetGone => target is UnityEngine.Object o && o == null;

        internal void Step(float dt)
        {
            if (TargetGone) { active = false; return; }
            Begin();
            elapsed += dt;
            int count = loops < 0 ? -1 : Math.Max(loops, 1);
            if (count >= 0 && (duration <= 0f || elapsed >= duration * count)) { Finish(); return; }
            // Position grows linearly and each loop restarts from 0; DOTween applies its default
            // OutQuad ease and also offers yoyo and incremental loops, which this stub lacks.
            if (duration > 0f) apply?.Invoke(elapsed % duration / duration);
        }

        internal void Kill(bool complete)
        {
            if (!active) return;
            if (complete && !TargetGone) { Begin(); Finish(); }
            active = false;
        }

        void Begin()
        {
            if (started) return;
            started = true;
            apply = setup?.Invoke();
        }

        void Finish()
        {
            active = false;
            apply?.Invoke(1f);
            if (onComplete == null) return;
            try { onComplete(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> setup) : base(target, duration, setup) { }
    }

    // Advances every live tween once per frame.
    internal static class TweenRunner
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        internal static void Add(Tween t)
        {
            if (!hooked) { EngineLoop.FrameUpdated += Tick; EngineLoop.Resetting += tweens.Clear; hooked = true; }
            tweens.Add(t);
        }

        internal static int KillTarget(object target, bool complete)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
                if (t.active && ReferenceEquals(t.target, target)) { t.Kill(complete); n++; }
            return n;
        }

        static void Tick()
        {
            foreach (var t in tweens.ToArray())
                if (t.active) t.Step(t.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime);
            tweens.RemoveAll(t => !t.active);
        }
    }
}
