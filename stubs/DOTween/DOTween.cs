// Stand-in for DOTween (DG.Tweening): a small tween engine driven by the Host frame loop, which calls
// DOTween.ManualUpdate once per frame. Here are the engine, tweens, sequences and their settings;
// the shortcuts on Unity components (DOScale, DOFade, ...) are in Shortcuts.cs.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>Numbered as in DOTween, since Unity serializes enums by value.</summary>
    public enum Ease { Unset = 0, Linear = 1, InQuad = 5, OutQuad = 6, InOutQuad = 7, OutBack = 27 }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum RotateMode { Fast, FastBeyond360 }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Host.Resetting += KillAll;
        }

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return FloatTo(null, getter, setter, endValue, duration);
        }

        /// <summary>Interpolates in float and rounds each value, as DOTween's int plugin does.</summary>
        public static Tweener To(Func<int> getter, Action<int> setter, int endValue, float duration)
        {
            return Add(new ValueTweener<int>(null, getter, setter, endValue, duration,
                (a, b, t) => (int)Math.Round(a + (b - a) * (double)t), (a, b) => a + b));
        }

        public static Tweener To(Func<Vector2> getter, Action<Vector2> setter, Vector2 endValue, float duration)
        {
            return Add(new ValueTweener<Vector2>(null, getter, setter, endValue, duration,
                (a, b, t) => a + (b - a) * t, (a, b) => a + b));
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        /// <summary>Kills the tweens whose target is the given object (by reference); returns how many.</summary>
        public static int Kill(object target, bool complete = false)
        {
            if (target == null) return 0;
            int killed = 0;
            foreach (Tween t in tweens.ToArray())
                if (!t.killed && ReferenceEquals(t.target, target))
                {
                    t.Kill(complete);
                    killed++;
                }
            return killed;
        }

        /// <summary>Advances every live tween: by deltaTime, or by unscaledDeltaTime after SetUpdate(true).</summary>
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed) continue;
                // Safe mode: a tween whose target was destroyed is dropped without a word.
                if (t.TargetDestroyed) { t.Kill(); continue; }
                t.Update(t.isIndependentUpdate ? unscaledDeltaTime : deltaTime);
            }
        }

        // ---- engine internals ----

        internal static T Add<T>(T tween) where T : Tween
        {
            tweens.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween) { tweens.Remove(tween); }

        static void KillAll()
        {
            foreach (Tween t in tweens) t.killed = true;
            tweens.Clear();
        }

        internal static Tweener FloatTo(object target, Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return Add(new ValueTweener<float>(target, getter, setter, endValue, duration,
                (a, b, t) => a + (b - a) * t, (a, b) => a + b));
        }

        internal static Tweener Vector3To(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new ValueTweener<Vector3>(target, getter, setter, endValue, duration,
                (a, b, t) => a + (b - a) * t, (a, b) => a + b));
        }

        internal static Tweener ColorTo(object target, Func<Color> getter, Action<Color> setter, Color endValue, float duration)
        {
            return Add(new ValueTweener<Color>(target, getter, setter, endValue, duration, Color.LerpUnclamped,
                (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a)));
        }

        /// <summary>
        /// Tweens euler angles and applies them as a rotation. FastBeyond360 goes straight to the
        /// given angles; Fast turns each axis the short way round (at most 180 degrees).
        /// </summary>
        internal static Tweener RotationTo(object target, Func<Quaternion> getter, Action<Quaternion> setter, Vector3 endValue, float duration, RotateMode mode)
        {
            var tweener = new ValueTweener<Vector3>(target, () => getter().eulerAngles, v => setter(Quaternion.Euler(v)), endValue, duration,
                (a, b, t) => a + (b - a) * t, (a, b) => a + b);
            if (mode == RotateMode.Fast)
                tweener.adjustEnd = (start, end) => start + new Vector3(ShortAngle(end.x - start.x), ShortAngle(end.y - start.y), ShortAngle(end.z - start.z));
            return Add(tweener);
        }

        static float ShortAngle(float delta)
        {
            delta %= 360f;
            if (delta > 180f) delta -= 360f;
            else if (delta < -180f) delta += 360f;
            return delta;
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.OutBack:
                    {
                        const float s = 1.70158f;
                        float u = t - 1f;
                        return u * u * ((s + 1f) * u + s) + 1f;
                    }
                default: return t * (2f - t);
            }
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    /// <summary>
    /// A tween or sequence. Its time runs from 0 to duration in each loop; the delay comes before
    /// the first loop only. A tween that completes runs OnComplete and is killed.
    /// </summary>
    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, elapsedDelay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal bool isRelative, isIndependentUpdate, started, killed;
        internal TweenCallback onUpdate, onComplete;
        internal Sequence parent;
        internal float sequencedStart;

        internal Tween() { }

        /// <summary>Jumps to the end and kills the tween; no effect with infinite loops or inside a sequence.</summary>
        public void Complete(bool withCallbacks = false)
        {
            if (killed || parent != null || loops < 0) return;
            if (!Safely(() => Goto(FullDuration))) return;
            Kill();
            if (withCallbacks)
            {
                DOTween.Call(onUpdate);
                DOTween.Call(onComplete);
            }
        }

        /// <summary>Rewinds to the start values and plays again, delay included. No effect once killed.</summary>
        public void Restart()
        {
            if (killed || parent != null) return;
            if (started && !Safely(() => Render(0, 0f))) return;
            elapsed = 0f;
            elapsedDelay = 0f;
        }

        /// <summary>Kills the tween, completing it first (with its callbacks) when complete is true.</summary>
        public void Kill(bool complete = false)
        {
            if (killed || parent != null) return;
            if (complete) Complete(true);
            killed = true;
            DOTween.Remove(this);
        }

        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

        internal virtual bool TargetDestroyed
        {
            get { return target is UnityEngine.Object o && o == null; }
        }

        /// <summary>Called once, when the tween first plays after its delay: reads the start values.</summary>
        internal abstract void Startup();

        /// <summary>Applies the values at a time within a loop.</summary>
        internal abstract void Render(int loop, float time);

        /// <summary>The eased fraction of the loop, played backwards on odd Yoyo loops.</summary>
        internal float Progress(int loop, float time)
        {
            float t = duration > 0f ? time / duration : 1f;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1f - t;
            return DOTween.Evaluate(ease, t);
        }

        internal void Update(float dt)
        {
            if (elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
            }
            if (!Safely(() => Goto(elapsed + dt))) return;
            DOTween.Call(onUpdate);
            if (!killed && elapsed >= FullDuration)
            {
                Kill();
                DOTween.Call(onComplete);
            }
        }

        /// <summary>Moves to a time counted over all loops, passing through the loop ends on the way.</summary>
        internal void Goto(float time)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            time = Math.Max(0f, Math.Min(time, FullDuration));
            int from = LoopAt(elapsed), to = LoopAt(time);
            if (to > from) { Render(from, duration); Render(to, 0f); }
            else if (to < from) { Render(from, 0f); Render(to, duration); }
            elapsed = time;
            Render(to, time - to * duration);
        }

        int LoopAt(float time)
        {
            if (duration <= 0f) return loops > 0 ? loops - 1 : 0;
            int loop = (int)Math.Floor(time / duration);
            return loops > 0 && loop >= loops ? loops - 1 : loop;
        }

        /// <summary>Safe mode: an error in a getter or setter kills the tween with a warning.</summary>
        bool Safely(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween safe mode: a tween was killed after " + e.GetType().Name + ": " + e.Message);
                Kill();
                return false;
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener() { ease = Ease.OutQuad; }
    }

    /// <summary>Tweens one value through a getter and setter; the start value is read at startup.</summary>
    sealed class ValueTweener<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, T> add;
        readonly T endValue;
        internal Func<T, T, T> adjustEnd;
        T start, end;

        internal ValueTweener(object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
            this.add = add;
        }

        internal override void Startup()
        {
            start = getter();
            end = isRelative ? add(start, endValue) : endValue;
            if (adjustEnd != null) end = adjustEnd(start, end);
        }

        internal override void Render(int loop, float time)
        {
            float k = Progress(loop, time);
            if (loopType == LoopType.Incremental) k += loop;
            setter(lerp(start, end, k));
        }
    }

    /// <summary>
    /// Plays appended tweens one after another on its own timeline; an appended tween's delay
    /// becomes a gap before it. Each child reads its start values when the timeline first reaches it.
    /// </summary>
    public sealed class Sequence : Tween
    {
        readonly List<Tween> children = new List<Tween>();
        float position;

        internal Sequence() { ease = Ease.Linear; }

        internal void AddChild(Tween t)
        {
            if (started || t == null || t.killed || t.parent != null || t == this) return;
            DOTween.Remove(t);
            t.parent = this;
            if (t.loops < 0) t.loops = 1;
            t.sequencedStart = duration + t.delay;
            t.delay = t.elapsedDelay = 0f;
            children.Add(t);
            duration = t.sequencedStart + t.FullDuration;
        }

        internal override bool TargetDestroyed
        {
            get { return children.Exists(t => t.TargetDestroyed); }
        }

        internal override void Startup() { }

        /// <summary>
        /// Moves the timeline, updating the children it passes: in order going forward, in reverse
        /// going back, so that rewinding leaves the first child's start values in place.
        /// </summary>
        internal override void Render(int loop, float time)
        {
            float to = Progress(loop, time) * duration;
            if (to >= position)
            {
                foreach (Tween t in children)
                    if (t.sequencedStart <= to && t.sequencedStart + t.FullDuration >= position) t.Goto(to - t.sequencedStart);
            }
            else
            {
                for (int i = children.Count - 1; i >= 0; i--)
                {
                    Tween t = children[i];
                    if (t.sequencedStart <= position && t.sequencedStart + t.FullDuration >= to) t.Goto(to - t.sequencedStart);
                }
            }
            position = to;
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>Delays the first loop. Set it before a tween is appended to a sequence.</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t.parent == null) t.delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>-1 loops for ever; 0 counts as 1.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t.started) return t;
            t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        /// <summary>The end value becomes the start value plus the given value.</summary>
        public static T SetRelative<T>(this T t) where T : Tween
        {
            if (!t.started) t.isRelative = true;
            return t;
        }

        /// <summary>The object that DOTween.Kill(target) finds the tween by.</summary>
        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }

        /// <summary>true: runs on unscaled time, so it plays while Time.timeScale is 0.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.AddChild(t);
            return s;
        }
    }
}

namespace DG.Tweening.Plugins
{
    // Only here because the game's scripts import this namespace; nothing of it is used.
}
