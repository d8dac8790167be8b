// Working replacement of DOTween, written for this project from the game's calls and the documented API.
// Tween types, settings, eases and the runner that advances every tween once per frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        /// <summary>
        /// From InCirc on, these members have other numbers than in DOTween's Ease. DOTween puts
        /// the Quint and Expo eases before InCirc and the elastic eases before the back ones, so
        /// the same integer picks a different curve.
        /// </summary>
        InQuart, OutQuart, InOutQuart, InCirc, OutCirc, InBack, OutBack, InBounce, OutBounce, InElastic, OutElastic
    }

    public enum LoopType { Restart, Yoyo, Incremental }

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, delay, waited, position;
        internal Ease ease = Ease.OutQuad;
        internal bool isIndependentUpdate, isRelative, started, killed;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal TweenCallback onComplete;
        internal Action capture;      // reads the start value from the target
        internal Action<float> write; // writes the value at progress f (0 = start, 1 = end)
    }

    public abstract class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (!t.started) t.delay = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.isIndependentUpdate = isIndependentUpdate; return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { if (!t.started) t.isRelative = isRelative; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (!t.started) { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; }
            return t;
        }
    }

    internal sealed class TweenRunner : MonoBehaviour
    {
        void Update() { TweenManager.Tick(); }
    }

    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static TweenRunner runner;

        static TweenManager() { PlayerLoop.onReset += () => { tweens.Clear(); runner = null; }; }

        // A tween of a value of type T read by get and written by set, from its start value to end.
        internal static TW Add<TW, T>(TW t, Component target, float duration, Func<T> get, Action<T> set, T end,
            Func<T, T, float, T> lerp, Func<T, T, T> add) where TW : Tween
        {
            T from = default(T), to = default(T);
            t.capture = () => { from = get(); to = t.isRelative ? add(from, end) : end; };
            t.write = f => set(lerp(from, to, f));
            return Register(t, target, duration);
        }

        internal static TW Register<TW>(TW t, Component target, float duration) where TW : Tween
        {
            t.target = target;
            t.duration = duration;
            if (runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideInHierarchy;
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            tweens.Add(t);
            return t;
        }

        internal static int Kill(UnityEngine.Object target, bool complete)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed || !ReferenceEquals(t.target, target)) continue;
                n++;
                if (complete) Complete(t); else Remove(t);
            }
            return n;
        }

        internal static void Tick()
        {
            foreach (Tween t in tweens.ToArray())
                if (!t.killed) Step(t, t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
        }

        static void Step(Tween t, float dt)
        {
            if (t.target == null) { Remove(t); return; }
            if (!t.started)
            {
                t.waited += dt;
                if (t.waited < t.delay) return;
                dt = t.waited - t.delay;
                t.started = true;
                t.capture();
            }
            t.position += dt;
            while (t.duration > 0f && t.position >= t.duration && (t.loops < 0 || t.completedLoops < t.loops - 1))
            {
                t.position -= t.duration;
                t.completedLoops++;
            }
            if (t.duration <= 0f || (t.loops >= 0 && t.position >= t.duration)) { Complete(t); return; }
            t.write(Progress(t, t.completedLoops, t.position / t.duration, false));
        }

        static void Complete(Tween t)
        {
            // A tween with infinite loops (loops < 0) is also written to the end of its first loop
            // here, and its onComplete is called. DOTween's Complete has no effect on infinite
            // loops, so a kill with complete only removes such a tween.
            if (!t.started) { t.started = true; t.capture(); }
            t.write(Progress(t, t.loops < 0 ? 0 : t.loops - 1, 1f, true));
            Remove(t);
            if (t.onComplete != null) t.onComplete();
        }

        static void Remove(Tween t)
        {
            t.killed = true;
            tweens.Remove(t);
        }

        static float Progress(Tween t, int loop, float p, bool exact)
        {
            if (t.loopType == LoopType.Yoyo && loop % 2 == 1) p = 1f - p;
            float f = exact ? p : Evaluate(t.ease, p);
            return t.loopType == LoopType.Incremental ? loop + f : f;
        }

        // Penner's easing equations, t in 0..1.
        static float Evaluate(Ease ease, float t)
        {
            const float c1 = 1.70158f, c3 = c1 + 1f, c4 = 2f * MathF.PI / 3f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - MathF.Cos(t * MathF.PI / 2f);
                case Ease.OutSine: return MathF.Sin(t * MathF.PI / 2f);
                case Ease.InOutSine: return -(MathF.Cos(MathF.PI * t) - 1f) / 2f;
                case Ease.InQuad: return In(t, 2);
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.InCubic: return In(t, 3);
                case Ease.OutCubic: return Out(t, 3);
                case Ease.InOutCubic: return InOut(t, 3);
                case Ease.InQuart: return In(t, 4);
                case Ease.OutQuart: return Out(t, 4);
                case Ease.InOutQuart: return InOut(t, 4);
                case Ease.InCirc: return 1f - MathF.Sqrt(1f - t * t);
                case Ease.OutCirc: return MathF.Sqrt(1f - (t - 1f) * (t - 1f));
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                case Ease.OutBack: return 1f + c3 * MathF.Pow(t - 1f, 3f) + c1 * (t - 1f) * (t - 1f);
                case Ease.InBounce: return 1f - Bounce(1f - t);
                case Ease.OutBounce: return Bounce(t);
                case Ease.InElastic:
                    return t <= 0f ? 0f : t >= 1f ? 1f : -MathF.Pow(2f, 10f * t - 10f) * MathF.Sin((10f * t - 10.75f) * c4);
                case Ease.OutElastic:
                    return t <= 0f ? 0f : t >= 1f ? 1f : MathF.Pow(2f, -10f * t) * MathF.Sin((10f * t - 0.75f) * c4) + 1f;
                default: return Out(t, 2); // OutQuad, also for Unset
            }
        }

        static float In(float t, int p) { return MathF.Pow(t, p); }
        static float Out(float t, int p) { return 1f - MathF.Pow(1f - t, p); }
        static float InOut(float t, int p) { return t < 0.5f ? MathF.Pow(2f, p - 1) * MathF.Pow(t, p) : 1f - MathF.Pow(2f - 2f * t, p) / 2f; }

        static float Bounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d) return n * t * t;
            if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal TweenerCore() { }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct NoOptions { }
    public struct VectorOptions { }
    public struct ColorOptions { }
    public struct QuaternionOptions { }
}
