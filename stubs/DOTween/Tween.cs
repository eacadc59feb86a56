// Small replacement of DOTween (DG.Tweening) for the headless build: tweens and sequences on engine time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Something that plays over time: a Tweener (one value) or a Sequence (a timeline).
    /// Time t given to Goto counts from the start, delay included, all loops included.
    /// </summary>
    public abstract class Tween
    {
        public float timeScale = 1f;

        internal object id, target;
        internal float delay, duration;
        internal int loops = 1;
        internal bool autoKill = true, isRelative, playing = true, killed, started, completed;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal TweenCallback onComplete;
        internal Sequence parent;
        internal float elapsed;     // time played, when this is a root tween
        internal int gen;           // bumped by Restart and Kill, so a running update can tell it was cut off
        int lastLoop;

        internal Tween Root { get { Tween t = this; while (t.parent != null) t = t.parent; return t; } }
        internal float FullLength { get { return loops < 0 ? float.PositiveInfinity : delay + duration * loops; } }

        /// <summary>Captures start values the first time the tween is reached; false stops it.</summary>
        internal virtual bool Startup() { return true; }
        /// <summary>Shows the tween at fraction f (0..1) of one loop.</summary>
        internal abstract void Render(float f);
        /// <summary>Puts the values back where this tween started (what it changed, and nothing it never reached).</summary>
        internal virtual void RewindValues() { completed = false; lastLoop = 0; }

        internal void Goto(float t)
        {
            if (killed || completed || t < delay) return;
            Tween root = Root;
            int g = root.gen;
            if (!started)
            {
                started = true;
                if (!Startup() || Cut(root, g)) return;
            }
            float inner = t - delay, f;
            int loop;
            bool done;
            if (duration <= 0f) { loop = 0; f = 1f; done = true; }
            else
            {
                loop = (int)(inner / duration);
                f = (inner - loop * duration) / duration;
                done = loops >= 0 && loop >= loops;
                if (done) { loop = loops - 1; f = 1f; }
            }
            while (lastLoop < loop)
            {
                // Finish the loop just left (callbacks included), then go back to the start.
                Render(1f);
                if (Cut(root, g)) return;
                int next = lastLoop + 1;
                RewindValues();
                lastLoop = next;
            }
            Render(f);
            if (Cut(root, g) || !done) return;
            completed = true;
            playing = false;
            DOTween.Call(onComplete);
            if (parent == null && autoKill && !Cut(root, g)) Kill();
        }

        static bool Cut(Tween root, int g) { return root.killed || root.gen != g; }

        internal bool Matches(object o)
        {
            if (o == null) return false;
            return ReferenceEquals(target, o) || Equals(id, o) || ContainsTarget(o);
        }
        internal virtual bool ContainsTarget(object o) { return false; }
        internal virtual bool TargetDestroyed() { return target is UnityEngine.Object o && o == null; }

        // ---- control ----

        public void Restart(bool includeDelay = true)
        {
            if (killed || parent != null) return;
            gen++;
            if (started) RewindValues(); else { completed = false; lastLoop = 0; }
            elapsed = includeDelay ? 0f : delay;
            playing = true;
        }

        public void Complete()
        {
            if (killed || completed || loops < 0) return;
            if (parent != null) return;
            elapsed = FullLength;
            Goto(elapsed);
        }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete) Complete();
            if (killed) return;
            killed = true;
            playing = false;
            gen++;
            DOTween.Remove(this);
        }

        public bool IsPlaying() { return !killed && playing && !completed; }
    }

    /// <summary>A tween of one value, from the value it finds when it starts to its end value.</summary>
    public class Tweener : Tween
    {
        internal Action startup;        // reads the start value (and the end value, when relative)
        internal Action<float> apply;   // writes the value at an eased fraction; 1 writes the exact end

        internal Tweener(float duration, object target)
        {
            this.duration = duration;
            this.target = target;
            DOTween.Add(this);
        }

        bool TargetGone()
        {
            if (TargetDestroyed())
            {
                Root.Kill();
                return true;
            }
            return false;
        }

        internal override bool Startup()
        {
            if (TargetGone()) return false;
            return Safe(startup);
        }

        internal override void Render(float f)
        {
            if (TargetGone()) return;
            float e = f >= 1f ? 1f : Core.Easing.EaseManager.Evaluate(ease, curve, f);
            Safe(() => apply(e));
        }

        internal override void RewindValues()
        {
            base.RewindValues();
            if (started && !TargetGone()) Safe(() => apply(0f));
        }

        bool Safe(Action a)
        {
            if (DOTween.Guarded(a)) return true;
            Root.Kill();   // a failing getter or setter stops its tween, as DOTween's safe mode does
            return false;
        }
    }

    /// <summary>A timeline of tweens, intervals and callbacks.</summary>
    public sealed class Sequence : Tween
    {
        sealed class Item { public float time; public Tween tween; public TweenCallback callback; public bool fired; }

        readonly List<Item> items = new List<Item>();
        float lastStart;

        internal Sequence()
        {
            ease = Ease.Linear;
            DOTween.Add(this);
        }

        void Add(float time, Tween t, TweenCallback cb)
        {
            var item = new Item { time = time, tween = t, callback = cb };
            int i = items.Count;
            while (i > 0 && items[i - 1].time > time) i--;
            items.Insert(i, item);
            float end = time;
            if (t != null)
            {
                DOTween.Remove(t);
                t.parent = this;
                if (t.loops < 0) t.loops = 1;
                end += t.FullLength;
                lastStart = time;
            }
            if (end > duration) duration = end;
        }

        public Sequence Append(Tween t) { if (t != null) Add(duration, t, null); return this; }
        public Sequence Insert(float atPosition, Tween t) { if (t != null) Add(atPosition, t, null); return this; }
        public Sequence Join(Tween t) { if (t != null) Add(lastStart, t, null); return this; }
        public Sequence AppendInterval(float interval) { duration += interval; return this; }
        public Sequence AppendCallback(TweenCallback callback) { Add(duration, null, callback); return this; }
        public Sequence InsertCallback(float atPosition, TweenCallback callback) { Add(atPosition, null, callback); return this; }

        public Sequence PrependInterval(float interval)
        {
            foreach (var item in items) item.time += interval;
            lastStart += interval;
            duration += interval;
            return this;
        }

        internal override void Render(float f)
        {
            float pos = f >= 1f ? duration : f * duration;
            Tween root = Root;
            int g = root.gen;
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                if (item.tween != null)
                {
                    var t = item.tween;
                    float local = pos - item.time;
                    if (t.completed || local < 0f || (local == 0f && t.FullLength > 0f)) continue;
                    t.Goto(local);
                }
                else if (!item.fired && pos >= item.time)
                {
                    item.fired = true;
                    DOTween.Call(item.callback);
                }
                if (root.killed || root.gen != g) return;
            }
        }

        internal override void RewindValues()
        {
            base.RewindValues();
            for (int i = items.Count - 1; i >= 0; i--)
            {
                var item = items[i];
                item.fired = false;
                if (item.tween != null && item.tween.started) item.tween.RewindValues();
            }
        }

        internal override bool TargetDestroyed()
        {
            foreach (var item in items)
                if (item.tween != null && item.tween.TargetDestroyed()) return true;
            return false;
        }

        internal override bool ContainsTarget(object o)
        {
            foreach (var item in items)
                if (item.tween != null && item.tween.Matches(o)) return true;
            return false;
        }
    }
}
