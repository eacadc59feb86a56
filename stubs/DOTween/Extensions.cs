// Small replacement of DOTween (DG.Tweening) for the headless build: tween settings and the DO shortcuts src calls.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>Chained settings; each returns the tween it was called on.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) { t.ease = ease; t.curve = null; }
            return t;
        }

        /// <summary>Eases by a curve (time 0..1 to fraction); a curve without keys eases linearly.</summary>
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            if (t != null) { t.ease = Ease.Linear; t.curve = animCurve; }
            return t;
        }

        /// <summary>Number of plays; -1 repeats forever (each loop starts again from the start).</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null && t.parent == null && !t.started) t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && t.parent == null && !t.started) t.delay = delay;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            if (t != null) t.autoKill = autoKillOnCompletion;
            return t;
        }

        /// <summary>The end value becomes start + end value.</summary>
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            if (t != null && !t.started) t.isRelative = isRelative;
            return t;
        }

        public static T SetId<T>(this T t, object objectId) where T : Tween
        {
            if (t != null) t.id = objectId;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null) t.playing = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && !t.killed) t.playing = true;
            return t;
        }
    }

    /// <summary>The DO shortcuts on engine objects that src calls.</summary>
    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float f) { return a + (b - a) * f; }
        static float Add(float a, float b) { return a + b; }
        static Vector3 Lerp(Vector3 a, Vector3 b, float f) { return a + (b - a) * f; }
        static Vector3 Add(Vector3 a, Vector3 b) { return a + b; }
        static Color Lerp(Color a, Color b, float f)
        {
            return new Color(Lerp(a.r, b.r, f), Lerp(a.g, b.g, f), Lerp(a.b, b.b, f), Lerp(a.a, b.a, f));
        }

        static Func<float, float, float, float> FloatLerp(bool snapping)
        {
            if (snapping) return (a, b, f) => (float)Math.Round(Lerp(a, b, f));
            return Lerp;
        }

        static Func<Vector3, Vector3, float, Vector3> VectorLerp(bool snapping)
        {
            if (!snapping) return Lerp;
            return (a, b, f) =>
            {
                Vector3 v = Lerp(a, b, f);
                return new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
            };
        }

        // ---- Transform: scale, move, rotate ----

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Make(() => target.localScale, v => target.localScale = v, endValue, duration, target, Lerp, Add);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(() => target.position, v => target.position = v, endValue, duration, target, VectorLerp(snapping), Add);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(() => target.localPosition, v => target.localPosition = v, endValue, duration, target, VectorLerp(snapping), Add);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(() => target.localPosition.x,
                x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; },
                endValue, duration, target, FloatLerp(snapping), Add);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(() => target.localPosition.y,
                y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; },
                endValue, duration, target, FloatLerp(snapping), Add);
        }

        /// <summary>Turns each axis the short way round to the end angles, which it sets exactly at the end.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Make(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, target, AngleLerp, Add);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Make(() => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, target, AngleLerp, Add);
        }

        static Vector3 AngleLerp(Vector3 a, Vector3 b, float f)
        {
            return new Vector3(a.x + Delta(a.x, b.x) * f, a.y + Delta(a.y, b.y) * f, a.z + Delta(a.z, b.z) * f);
        }

        static float Delta(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d <= -180f) d += 360f;
            return d;
        }

        // ---- Transform: paths and shakes ----

        /// <summary>Moves from the current world position through the points (straight lines between them, at even speed).</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            // In this stub pathType and resolution are ignored, so a CatmullRom path still runs in
            // straight lines between the points, unlike DOTween, which curves through them.
            return Path(() => target.position, v => target.position = v, path, duration, target);
        }

        /// <summary>Moves from the current local position through the points (straight lines between them, at even speed).</summary>
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            return Path(() => target.localPosition, v => target.localPosition = v, path, duration, target);
        }

        static Tweener Path(Func<Vector3> get, Action<Vector3> set, Vector3[] path, float duration, object target)
        {
            var tw = new Tweener(duration, target);
            var waypoints = path == null ? new Vector3[0] : (Vector3[])path.Clone();
            var pts = new List<Vector3>();
            var lengths = new List<float>();
            tw.startup = () =>
            {
                pts.Clear(); lengths.Clear();
                pts.Add(get()); pts.AddRange(waypoints);
                lengths.Add(0f);
                for (int i = 1; i < pts.Count; i++) lengths.Add(lengths[i - 1] + Vector3.Distance(pts[i - 1], pts[i]));
            };
            tw.apply = f =>
            {
                int last = pts.Count - 1;
                if (f >= 1f || lengths[last] <= 0f) { set(f <= 0f ? pts[0] : pts[last]); return; }
                float d = Math.Max(0f, f) * lengths[last];
                int i = 1;
                while (i < last && lengths[i] < d) i++;
                float seg = lengths[i] - lengths[i - 1];
                set(seg <= 0f ? pts[i] : Lerp(pts[i - 1], pts[i], (d - lengths[i - 1]) / seg));
            };
            return tw;
        }

        /// <summary>
        /// The randomness argument is ignored here: the shake is the same sine swing along the
        /// strength vector every time. DOTween instead shakes in random directions.
        /// </summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f)
        {
            return Shake(() => target.localScale, v => target.localScale = v, new Vector3(strength, strength, strength), vibrato, duration, target);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f)
        {
            return Shake(() => target.localPosition, v => target.localPosition = v, strength, vibrato, duration, target);
        }

        /// <summary>A fading back-and-forth around the start value (the same every time), ending on the start value.</summary>
        static Tweener Shake(Func<Vector3> get, Action<Vector3> set, Vector3 strength, int vibrato, float duration, object target)
        {
            var tw = new Tweener(duration, target) { ease = Ease.Linear };
            Vector3 start = default(Vector3);
            tw.startup = () => start = get();
            tw.apply = f => set(f <= 0f || f >= 1f ? start
                : start + strength * ((float)Math.Sin(f * Math.Max(1, vibrato) * Math.PI) * (1f - f)));
            return tw;
        }

        // ---- uGUI ----

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return DOTween.Make(() => target.color, c => target.color = c, endValue, duration, target, Lerp, (a, b) => b);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return DOTween.Make(() => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; },
                endValue, duration, target, Lerp, Add);
        }

        // ---- by target ----

        /// <summary>Pauses the tweens on this target (and the sequences holding one); returns how many.</summary>
        public static int DOPause(this Component target)
        {
            var list = DOTween.Matching(target);
            foreach (var t in list) t.Pause();
            return list.Count;
        }
    }

    /// <summary>The editor-made tween component; it holds no tween here.</summary>
    public class DOTweenAnimation : MonoBehaviour
    {
    }
}
