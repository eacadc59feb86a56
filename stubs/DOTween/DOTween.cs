// Small replacement of DOTween (DG.Tweening) for the headless build: the manager, value tweens, enums and easing.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Core.Easing
{
    /// <summary>Easing curves: fraction of time (0..1) to fraction of change.</summary>
    public static class EaseManager
    {
        const float Overshoot = 1.70158f;

        public static float Evaluate(Ease ease, AnimationCurve curve, float t)
        {
            if (curve != null && curve.length > 0) return curve.Evaluate(t);
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (ease)
            {
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return t * (2f - t);
                case Ease.InOutSine: return 0.5f * (1f - (float)Math.Cos(Math.PI * t));
                case Ease.OutQuart: { float u = 1f - t; return 1f - u * u * u * u; }
                case Ease.OutExpo: return 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InBack: return t * t * ((Overshoot + 1f) * t - Overshoot);
                case Ease.OutBack: { float u = t - 1f; return u * u * ((Overshoot + 1f) * u + Overshoot) + 1f; }
                default: return t;
            }
        }
    }
}

namespace DG.Tweening
{
    public enum Ease { Linear, InQuad, OutQuad, InOutSine, OutQuart, OutExpo, InBack, OutBack }

    public enum PathType { Linear, CatmullRom }

    public enum PathMode { Full3D }

    /// <summary>The tween manager: every root tween (not inside a sequence) is ticked here once a frame.</summary>
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        public static global::DG.Tweening.Sequence Sequence() { return new global::DG.Tweening.Sequence(); }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Make(getter.Invoke, setter.Invoke, endValue, duration, null, (a, b, f) => a + (b - a) * f, (a, b) => a + b);
        }

        /// <summary>Tweens only the alpha of a colour.</summary>
        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return Make(() => getter().a, a => { Color c = getter(); c.a = a; setter(c); }, endValue, duration, null,
                (a, b, f) => a + (b - a) * f, (a, b) => a + b);
        }

        /// <summary>Kills the tweens with this id or target; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (var t in Matching(targetOrId)) { t.Kill(complete); n++; }
            return n;
        }

        /// <summary>Called by the engine once a frame, after all Update calls.</summary>
        internal static void ManualTick(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.killed || t.parent != null) continue;
                if (t.completed && t.TargetDestroyed()) t.Kill();   // a kept (not auto-killed) tween whose object is gone
                if (!t.playing || t.completed) continue;
                t.elapsed += deltaTime * t.timeScale;
                t.Goto(t.elapsed);
            }
        }

        /// <summary>Drops every tween (between tests).</summary>
        internal static void KillAllForReset()
        {
            foreach (var t in tweens) { t.killed = true; t.playing = false; t.gen++; }
            tweens.Clear();
        }

        internal static void Add(Tween t) { tweens.Add(t); }
        internal static void Remove(Tween t) { tweens.Remove(t); }

        internal static List<Tween> Matching(object targetOrId)
        {
            var list = new List<Tween>();
            foreach (var t in tweens) if (!t.killed && t.Matches(targetOrId)) list.Add(t);
            return list;
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback != null) Guarded(() => callback());
        }

        /// <summary>Runs script code as the engine runs a message: an exception is logged and recorded, not thrown.</summary>
        internal static bool Guarded(Action a)
        {
            bool ok = true;
            Engine.Guard(() => { try { a(); } catch { ok = false; throw; } });
            return ok;
        }

        /// <summary>
        /// A tweener from the value found at start to endValue (or start + endValue when relative).
        /// The fraction 1 writes endValue exactly.
        /// </summary>
        internal static Tweener Make<T>(Func<T> get, Action<T> set, T endValue, float duration, object target,
            Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            var tw = new Tweener(duration, target);
            T start = default(T), to = endValue;
            tw.startup = () => { start = get(); to = tw.isRelative ? add(start, endValue) : endValue; };
            tw.apply = f => set(f == 1f ? to : lerp(start, to, f));
            return tw;
        }
    }
}
