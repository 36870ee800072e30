// Small working replacement for DOTween (DG.Tweening): tweens, sequences, eases, loops, delays and
// callbacks over the engine stand-in's frame loop, with the shortcut methods the scripts use. Written from
// the scripts' calls; not DOTween's code.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        /// <summary>
        /// The ease list is shorter than DOTween's. The Circ, Elastic and Flash kinds, among
        /// others, are absent, so a script naming them will not compile against this stub.
        /// </summary>
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InExpo, OutExpo, InOutExpo, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce
    }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    /// <summary>An ease as a function of the elapsed time and the duration, giving the eased 0-1 value.</summary>
    public delegate float EaseFunction(float time, float duration, float overshootOrAmplitude, float period);

    public static class EaseFactory
    {
        /// <summary>Holds each value for a frame of the given rate, as stop-motion animation does.</summary>
        public static EaseFunction StopMotion(int motionFps, Ease? ease = null)
        {
            Ease inner = ease ?? Ease.Linear;
            float step = 1f / motionFps;
            return (time, duration, overshoot, period) =>
            {
                float stepped = time < duration ? time - time % step : duration;
                return Tween.Evaluate(inner, duration > 0f ? stepped / duration : 1f);
            };
        }
    }

    public abstract class Tween
    {
        internal float duration;
        internal float delay, delayLeft;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal EaseFunction customEase;
        internal bool autoKill = true;
        internal bool playing = true;
        internal bool active = true;
        internal bool complete;
        internal bool started;
        internal float position;
        internal int completedLoops;
        internal Sequence owner;
        public object target;
        public TweenCallback onComplete, onUpdate, onStepComplete;

        protected Tween() { DOTween.Add(this); }

        public static float Evaluate(Ease ease, float t)
        {
            t = Mathf.Clamp01(t);
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
                case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2f);
                case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
                case Ease.InQuad: return t * t;
                case Ease.Unset:
                case Ease.OutQuad: return 1f - (1f - t) * (1f - t);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - Mathf.Pow(-2f * t + 2f, 2f) / 2f;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - Mathf.Pow(1f - t, 3f);
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(-2f * t + 2f, 3f) / 2f;
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: return 1f - Mathf.Pow(1f - t, 4f);
                case Ease.InOutQuart: return t < 0.5f ? 8f * t * t * t * t : 1f - Mathf.Pow(-2f * t + 2f, 4f) / 2f;
                case Ease.InExpo: return t == 0f ? 0f : Mathf.Pow(2f, 10f * t - 10f);
                case Ease.OutExpo: return t == 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
                case Ease.InOutExpo: return t == 0f || t == 1f ? t : t < 0.5f ? Mathf.Pow(2f, 20f * t - 10f) / 2f : (2f - Mathf.Pow(2f, -20f * t + 10f)) / 2f;
                case Ease.InBack: return (s + 1f) * t * t * t - s * t * t;
                case Ease.OutBack: return 1f + (s + 1f) * Mathf.Pow(t - 1f, 3f) + s * Mathf.Pow(t - 1f, 2f);
                case Ease.InOutBack: return t < 0.5f ? Evaluate(Ease.InBack, t * 2f) / 2f : 0.5f + Evaluate(Ease.OutBack, t * 2f - 1f) / 2f;
                case Ease.OutBounce: return Bounce(t);
                case Ease.InBounce: return 1f - Bounce(1f - t);
                case Ease.InOutBounce: return t < 0.5f ? (1f - Bounce(1f - 2f * t)) / 2f : (1f + Bounce(2f * t - 1f)) / 2f;
            }
            return t;
        }
        static float Bounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d) return n * t * t;
            if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d; return n * t * t + 0.984375f;
        }

        internal float Eased(float time)
        {
            if (customEase != null) return customEase(time, duration, 1.70158f, 0f);
            return Evaluate(ease, duration > 0f ? time / duration : 1f);
        }

        /// <summary>Sets the values for a time within the current loop.</summary>
        internal abstract void Apply(float time, bool yoyoBack);
        internal virtual void Startup() { }
        internal virtual void Rewind() { }
        internal virtual void Finish() { }
        internal float Duration(bool includeLoops = true) { return includeLoops && loops > 1 ? duration * loops : duration; }

        internal void Kill(bool completeFirst)
        {
            if (!active) return;
            if (completeFirst) Complete();
            active = false;
            DOTween.Remove(this);
        }

        internal void Complete()
        {
            if (!active || complete) return;
            if (!started) { started = true; Startup(); }
            completedLoops = loops < 0 ? completedLoops : loops;
            position = duration;
            Apply(duration, loopType == LoopType.Yoyo && completedLoops % 2 == 0 && completedLoops > 0);
            Finish();
            complete = true; playing = false;
            onComplete?.Invoke();
        }

        /// <summary>Moves the tween on by dt seconds: delay, loops, callbacks, completion.</summary>
        internal void Advance(float dt)
        {
            if (!active || !playing || complete) return;
            if (delayLeft > 0f)
            {
                delayLeft -= dt;
                if (delayLeft > 0f) return;
                dt = -delayLeft; delayLeft = 0f;
            }
            if (!started) { started = true; Startup(); }
            if (TargetGone()) { Kill(false); return; }
            position += dt;
            while (position >= duration)
            {
                if (TargetGone()) { Kill(false); return; }
                Apply(duration, loopType == LoopType.Yoyo && completedLoops % 2 == 1);
                Finish();
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops)
                {
                    position = duration; complete = true; playing = false;
                    onUpdate?.Invoke();
                    onStepComplete?.Invoke();
                    onComplete?.Invoke();
                    if (autoKill && owner == null) Kill(false);
                    return;
                }
                position -= duration;
                if (loopType == LoopType.Restart) Rewind();
                onStepComplete?.Invoke();
                if (!active || !playing) return;
                if (duration <= 0f) { position = 0f; break; }
            }
            Apply(position, loopType == LoopType.Yoyo && completedLoops % 2 == 1);
            onUpdate?.Invoke();
        }

        bool TargetGone() { return target is UnityEngine.Object o && o == null; }

        internal void GotoPosition(float to, bool andPlay)
        {
            if (!started) { started = true; Startup(); }
            delayLeft = 0f;
            complete = false;
            if (duration > 0f && loops != 1)
            {
                int loop = (int)(to / duration);
                if (loops > 0) loop = Math.Min(loop, loops - 1);
                completedLoops = loop;
                position = to - loop * duration;
            }
            else position = Mathf.Min(to, duration);
            Apply(position, loopType == LoopType.Yoyo && completedLoops % 2 == 1);
            playing = andPlay;
        }

        internal void RestartFromStart(bool includeDelay)
        {
            if (!started) { started = true; Startup(); }
            complete = false; position = 0f; completedLoops = 0;
            delayLeft = includeDelay ? delay : 0f;
            Rewind();
            Apply(0f, false);
            playing = true; active = true;
            DOTween.Add(this);
        }
    }

    /// <summary>A tween of one value from its start to an end value.</summary>
    public class Tweener : Tween
    {
        internal Action<float, bool> applier;
        internal Action startup;
        internal Action from;
        internal override void Apply(float time, bool yoyoBack)
        {
            float t = Eased(time);
            applier(yoyoBack ? 1f - t : t, yoyoBack);
        }
        internal override void Startup() { startup?.Invoke(); }
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
        internal readonly List<KeyValuePair<float, TweenCallback>> callbacks = new List<KeyValuePair<float, TweenCallback>>();
        float lastAppendStart;
        float applied = -1f;
        bool appliedBack;
        readonly HashSet<Tween> begun = new HashSet<Tween>();

        internal Sequence() { ease = Ease.Linear; }

        internal void Add(float at, Tween t, bool isAppend)
        {
            DOTween.Remove(t);
            t.owner = this;
            items.Add(new KeyValuePair<float, Tween>(at, t));
            if (isAppend) lastAppendStart = at;
            duration = Math.Max(duration, at + t.delay + t.Duration());
        }
        internal float LastAppendStart { get { return lastAppendStart; } }

        internal override void Startup() { applied = -1f; }
        internal override void Rewind()
        {
            foreach (var item in items.OrderByDescending(i => i.Key)) if (begun.Contains(item.Value)) item.Value.Apply(0f, false);
            begun.Clear();
            foreach (var item in items) { item.Value.completedLoops = 0; item.Value.complete = false; item.Value.position = 0f; }
            applied = -1f;
        }

        /// <summary>Sets every nested tween for the sequence's time, in order, and fires the callbacks passed.</summary>
        internal override void Apply(float time, bool yoyoBack)
        {
            float t = customEase != null || ease != Ease.Linear ? Eased(time) * duration : time;
            if (yoyoBack) t = duration - t;
            var events = new List<KeyValuePair<float, Action>>();
            foreach (var item in items)
            {
                Tween tw = item.Value;
                float start = item.Key + tw.delay;
                if (t < start && !begun.Contains(tw)) continue;
                if (!begun.Contains(tw))
                {
                    if (t < start) continue;
                    begun.Add(tw);
                    if (!tw.started) { tw.started = true; tw.Startup(); }
                }
                float local = Mathf.Clamp(t - start, 0f, tw.Duration());
                events.Add(new KeyValuePair<float, Action>(start, () => SetNested(tw, local)));
            }
            // Callbacks passed fire in the direction of play; a new loop (or the turn of a yoyo) fires the one at its start too.
            bool fresh = applied < 0f || yoyoBack != appliedBack;
            foreach (var cb in callbacks)
                if (yoyoBack ? cb.Key >= t && (fresh || cb.Key < applied) : cb.Key <= t && (fresh || cb.Key > applied))
                    events.Add(new KeyValuePair<float, Action>(cb.Key, () => cb.Value()));
            foreach (var e in events.OrderBy(e => yoyoBack ? -e.Key : e.Key)) e.Value();
            applied = t; appliedBack = yoyoBack;
        }

        static void SetNested(Tween tw, float local)
        {
            float d = tw.duration;
            int loop = d > 0f ? Math.Min((int)(local / d), Math.Max(tw.loops, 1) - 1) : 0;
            float inLoop = d > 0f ? local - loop * d : 0f;
            bool back = tw.loopType == LoopType.Yoyo && loop % 2 == 1;
            tw.Apply(inLoop >= d ? d : inLoop, back);
            if (local >= tw.Duration() && !tw.complete)
            {
                tw.complete = true;
                tw.onComplete?.Invoke();
            }
            tw.onUpdate?.Invoke();
        }

        internal override void Finish() { }
    }

    public class TweenParams
    {
        internal Ease? ease;
        internal EaseFunction customEase;
        internal bool? autoKill;
        internal int? loops;
        internal LoopType loopType;
        internal float? delay;
        internal TweenCallback onStepComplete, onComplete, onUpdate;
        public TweenParams SetEase(Ease e) { ease = e; return this; }
        public TweenParams SetEase(EaseFunction f) { customEase = f; return this; }
        public TweenParams SetAutoKill(bool value = true) { autoKill = value; return this; }
        public TweenParams SetLoops(int count, LoopType type = LoopType.Restart) { loops = count; loopType = type; return this; }
        public TweenParams SetDelay(float value) { delay = value; return this; }
        public TweenParams OnStepComplete(TweenCallback action) { onStepComplete = action; return this; }
        public TweenParams OnComplete(TweenCallback action) { onComplete = action; return this; }
        public TweenParams OnUpdate(TweenCallback action) { onUpdate = action; return this; }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        internal static void Add(Tween t)
        {
            if (!hooked)
            {
                hooked = true;
                EngineHost.frameTasks.Add(() => Update(Time.deltaTime));
                EngineHost.resetTasks.Add(() => tweens.Clear());
            }
            if (!tweens.Contains(t)) tweens.Add(t);
        }
        internal static void Remove(Tween t) { tweens.Remove(t); }
        static void Update(float dt)
        {
            foreach (Tween t in tweens.ToArray()) if (t.owner == null) t.Advance(dt);
        }

        /// <summary>
        /// This does nothing and returns nothing here. DOTween's Init sets up its settings and
        /// returns an object for chained options. This stub instead hooks itself into the frame
        /// loop the first time any tween is made, in Add.
        /// </summary>
        public static void Init() { }
        public static Sequence Sequence() { return new Sequence(); }
        public static int KillAll(bool complete = false)
        {
            Tween[] all = tweens.ToArray();
            foreach (Tween t in all) t.Kill(complete);
            return all.Length;
        }
        /// <summary>
        /// Here only tweens whose target is the given object match, and tweens nested in a sequence
        /// are left alone. DOTween also matches tweens whose id was set to that object.
        /// </summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            Tween[] hit = tweens.Where(t => t.owner == null && t.target == targetOrId).ToArray();
            foreach (Tween t in hit) t.Kill(complete);
            return hit.Length;
        }

        internal static Tweener Make<T>(Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> lerp)
        {
            var tw = new Tweener { duration = duration };
            T start = default(T);
            T to = end;
            tw.startup = () => start = getter();
            tw.applier = (t, back) => setter(lerp(start, to, t));
            tw.from = () => { T current = getter(); to = current; start = end; setter(end); };
            return tw;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Make(() => getter(), v => setter(v), endValue, duration, (a, b, t) => a + (b - a) * t);
        }
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Make(() => getter(), v => setter(v), endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * t));
        }
        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Make(() => getter(), v => setter(v), endValue, duration, Vector3.LerpUnclamped);
        }
        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Make(() => getter(), v => setter(v), endValue, duration, (a, b, t) => a + (b - a) * t);
        }
        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Make(() => getter(), v => setter(v), endValue, duration, (a, b, t) => a + (b - a) * t);
        }
        internal static Tweener ToAlpha(Func<Color> getter, Action<Color> setter, float endValue, float duration)
        {
            return Make(() => getter().a, a => { Color c = getter(); c.a = a; setter(c); }, endValue, duration, (a, b, t) => a + (b - a) * t);
        }
        internal static Tweener Target(this Tweener t, object target) { t.target = target; return t; }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; t.customEase = null; return t; }
        public static T SetEase<T>(this T t, EaseFunction f) where T : Tween { t.customEase = f; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay; t.delayLeft = delay;
            if (t.owner != null) t.owner.duration = Math.Max(t.owner.duration, t.owner.items.First(i => i.Value == t).Key + delay + t.Duration());
            return t;
        }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
        public static T SetAs<T>(this T t, TweenParams p) where T : Tween
        {
            if (p.ease.HasValue) { t.ease = p.ease.Value; t.customEase = null; }
            if (p.customEase != null) t.customEase = p.customEase;
            if (p.autoKill.HasValue) t.autoKill = p.autoKill.Value;
            if (p.loops.HasValue) { t.loops = p.loops.Value; t.loopType = p.loopType; }
            if (p.delay.HasValue) t.SetDelay(p.delay.Value);
            if (p.onStepComplete != null) t.onStepComplete = p.onStepComplete;
            if (p.onComplete != null) t.onComplete = p.onComplete;
            if (p.onUpdate != null) t.onUpdate = p.onUpdate;
            return t;
        }
        /// <summary>Plays from the given value to the current one.</summary>
        public static Tweener From(this Tweener t) { t.from?.Invoke(); t.startup = null; return t; }

        public static Sequence Append(this Sequence s, Tween t) { s.Add(s.duration, t, true); return s; }
        public static Sequence Join(this Sequence s, Tween t) { s.Add(s.LastAppendStart, t, false); return s; }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { s.Add(atPosition, t, false); return s; }
        public static Sequence Prepend(this Sequence s, Tween t)
        {
            float d = t.delay + t.Duration();
            for (int i = 0; i < s.items.Count; i++) s.items[i] = new KeyValuePair<float, Tween>(s.items[i].Key + d, s.items[i].Value);
            for (int i = 0; i < s.callbacks.Count; i++) s.callbacks[i] = new KeyValuePair<float, TweenCallback>(s.callbacks[i].Key + d, s.callbacks[i].Value);
            s.duration += d;
            s.Add(0f, t, false);
            return s;
        }
        public static Sequence AppendInterval(this Sequence s, float interval) { s.duration += interval; return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.callbacks.Add(new KeyValuePair<float, TweenCallback>(s.duration, callback)); return s; }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) { t.Kill(complete); }
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
        public static T Play<T>(this T t) where T : Tween { if (t.active && !t.complete) t.playing = true; return t; }
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1f)
        {
            if (changeDelayTo >= 0f) t.delay = changeDelayTo;
            t.RestartFromStart(includeDelay);
        }
        public static void Goto(this Tween t, float to, bool andPlay = false) { t.GotoPosition(to, andPlay); }
        public static void Complete(this Tween t) { t.Complete(); if (t.autoKill) t.Kill(false); }
        public static int CompletedLoops(this Tween t) { return t.completedLoops; }
        public static bool IsPlaying(this Tween t) { return t.active && t.playing && !t.complete; }
        public static float Duration(this Tween t, bool includeLoops = true) { return t.Duration(includeLoops); }
        public static float Elapsed(this Tween t, bool includeLoops = true) { return includeLoops ? t.completedLoops * t.duration + t.position : t.position; }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The snapping flag is ignored here and in every other shortcut that takes it. In DOTween,
        /// passing true rounds each tweened value to a whole number.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => t.position, v => t.position = v, endValue, duration).Target(t);
        }
        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => t.position.y, v => t.position = new Vector3(t.position.x, v, t.position.z), endValue, duration).Target(t);
        }
        public static Tweener DOMoveZ(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => t.position.z, v => t.position = new Vector3(t.position.x, t.position.y, v), endValue, duration).Target(t);
        }
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => t.localPosition, v => t.localPosition = v, endValue, duration).Target(t);
        }
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => t.localPosition.x, v => t.localPosition = new Vector3(v, t.localPosition.y, t.localPosition.z), endValue, duration).Target(t);
        }
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.To(() => t.localScale, v => t.localScale = v, endValue, duration).Target(t);
        }
        public static Tweener DOScale(this Transform t, float endValue, float duration) { return t.DOScale(new Vector3(endValue, endValue, endValue), duration); }
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Quaternion end = Quaternion.Euler(endValue);
            // The rotate mode is ignored here. The rotation is always a Quaternion.Lerp from the
            // current rotation to the end, which takes the shortest way round. DOTween's
            // FastBeyond360 and axis-add modes can instead turn past 360 degrees.
            return DOTween.Make(() => t.rotation, v => t.rotation = v, end, duration, Quaternion.Lerp).Target(t);
        }
        public static Tweener DOOrthoSize(this Camera c, float endValue, float duration)
        {
            return DOTween.To(() => c.orthographicSize, v => c.orthographicSize = v, endValue, duration).Target(c);
        }
        public static Tweener DOFade(this Material m, float endValue, float duration)
        {
            return DOTween.ToAlpha(() => m.color, c => m.color = c, endValue, duration).Target(m);
        }
        public static Tweener DOColor(this Material m, Color endValue, float duration)
        {
            return DOTween.To(() => m.color, c => m.color = c, endValue, duration).Target(m);
        }
    }

    public static class DOTweenModuleSprite
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return DOTween.ToAlpha(() => target.color, c => target.color = c, endValue, duration).Target(target);
        }
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return DOTween.To(() => target.color, c => target.color = c, endValue, duration).Target(target);
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.To(() => target.alpha, v => target.alpha = v, endValue, duration).Target(target);
        }
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.ToAlpha(() => target.color, c => target.color = c, endValue, duration).Target(target);
        }
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.To(() => target.color, c => target.color = c, endValue, duration).Target(target);
        }
        public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => target.anchoredPosition3D, v => target.anchoredPosition3D = v, endValue, duration).Target(target);
        }
    }
}
