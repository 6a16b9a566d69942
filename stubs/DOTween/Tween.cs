// Stand-in for DOTween (DG.Tweening), written for this project: tweens, their chain settings and the
// engine-loop driver ("[DOTween]" object) that advances them frame by frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only these eight eases exist in this stub; DOTween has many more, such as InOutSine, which
    /// would not compile against it.
    /// </summary>
    public enum Ease { Linear, InSine, OutSine, OutQuad, OutCirc, InExpo, InBack, OutBounce }

    public enum LoopType { Restart, Yoyo }

    public abstract class Tween
    {
        internal Component target;
        internal float duration, delay, time;
        internal Ease ease = Ease.OutQuad; // DOTween's default ease
        internal int loops = 1, completedLoops;
        internal LoopType loopType = LoopType.Restart;
        internal bool unscaled, speedBased, started, completing, alive = true;
        internal TweenCallback onStart, onComplete, onKill;
        internal System.Func<Tween, System.Action<float>> startup; // reads the start value, returns the setter
        System.Action<float> set;

        // Speed-based tweens: the duration given was a speed, the distance is known at start.
        internal void SetDistance(float distance)
        {
            if (speedBased) duration = duration > 0 ? distance / duration : 0;
        }

        void Start()
        {
            started = true;
            set = startup(this);
            onStart?.Invoke();
        }

        internal void Advance(float dt)
        {
            if (target == null) { alive = false; return; } // destroyed target: dropped silently
            if (delay > 0)
            {
                delay -= dt;
                if (delay > 0) return;
                dt = -delay;
                delay = 0;
            }
            if (!started) { Start(); if (!alive) return; }
            time += dt;
            while (time >= duration)
            {
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops) { Complete(); return; }
                if (duration <= 0) { set(1); return; }
                time -= duration;
            }
            float p = time / duration;
            set(Evaluate(ease, loopType == LoopType.Yoyo && completedLoops % 2 == 1 ? 1 - p : p));
        }

        internal void Complete()
        {
            if (!alive || completing) return;
            completing = true;
            if (!started) { Start(); if (!alive) return; }
            int last = loops >= 0 ? loops - 1 : completedLoops;
            set(loopType == LoopType.Yoyo && last % 2 == 1 ? 0 : 1);
            onComplete?.Invoke();
            Kill();
        }

        internal void Kill()
        {
            if (!alive) return;
            alive = false;
            onKill?.Invoke();
        }

        static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f, halfPi = System.MathF.PI / 2;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - System.MathF.Cos(t * halfPi);
                case Ease.OutSine: return System.MathF.Sin(t * halfPi);
                case Ease.OutQuad: return -t * (t - 2);
                case Ease.OutCirc: return System.MathF.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InExpo: return t == 0 ? 0 : System.MathF.Pow(2, 10 * (t - 1));
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                default: // OutBounce
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
            }
        }
    }

    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween { t.speedBased = isSpeedBased; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }
    }

    // The live tweens and the engine-loop component that drives them, as DOTween's own component does.
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent driver;

        internal static Tweener Add(Component target, float duration, System.Func<Tween, System.Action<float>> startup)
        {
            if (driver == null) // first use, or the scene was reset: old tweens go with the old driver
            {
                tweens.Clear();
                // The object is not kept across scene loads, so a scene change destroys it,
                // whereas DOTween keeps its own "[DOTween]" object alive across loads.
                driver = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            }
            Tweener t = new Tweener { target = target, duration = duration, startup = startup };
            tweens.Add(t);
            return t;
        }

        internal static void Update()
        {
            foreach (Tween t in tweens.ToArray())
                if (t.alive) t.Advance(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
            tweens.RemoveAll(t => !t.alive);
        }

        internal static int Kill(Component target, bool complete)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.alive || !ReferenceEquals(t.target, target)) continue;
                if (complete) t.Complete(); else t.Kill();
                n++;
            }
            tweens.RemoveAll(t => !t.alive);
            return n;
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        void Update() { TweenManager.Update(); }
    }
}
