// Stand-in for DOTween (DG.Tweening): Tween, Tweener, Sequence and the manager that advances every
// playing tween once per frame on the engine clock (UnityEngine.EngineLoop.OnUpdate, Time.deltaTime
// or Time.unscaledDeltaTime), applying the eased value and calling the tween's callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only two loop types here; DOTween's LoopType also has Incremental, which adds the change
    /// again on each loop.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    /// <summary>Base of every tween. Time runs: delay, then loops × one-loop duration.</summary>
    public abstract class Tween
    {
        // Public field as in DOTween: callers may invoke it by hand.
        public TweenCallback onComplete;
        /// <summary>
        /// Only these callbacks exist here; DOTween tweens also have OnUpdate, OnStepComplete,
        /// OnPause and OnRewind, which this stub never fires.
        /// </summary>
        internal TweenCallback onPlay, onStart, onKill;

        internal object id, target;
        internal float delay;
        /// <summary>
        /// Loop type and auto-kill start at fixed defaults here, whereas DOTween takes them from
        /// the settable DOTween.defaultLoopType and DOTween.defaultAutoKill.
        /// </summary>
        internal int loops = 1;                 // -1 = infinite
        internal LoopType loopType = LoopType.Restart;
        internal bool autoKill = true, isRelative, unscaled;
        internal Ease ease;
        internal AnimationCurve easeCurve;
        internal Sequence parent;

        internal bool active = true, playing = true, started, complete, playPending = true;
        internal float delayElapsed, position;
        internal int completedLoops;

        internal abstract float Duration { get; }           // one loop, without delay
        internal abstract void Startup();                  // first time it runs: capture start values
        internal abstract void Render(float loopTime, bool backwards, bool callbacks);
        internal virtual void ResetLoop() { }               // a new Restart loop begins

        internal bool Infinite => loops < 0;
        internal int LoopCount => loops == 0 ? 1 : loops;
        internal float FullDuration => Infinite ? float.PositiveInfinity : Duration * LoopCount;
        bool Backwards(int loop) => loopType == LoopType.Yoyo && (loop & 1) == 1;

        internal static void Call(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); } catch (Exception e) { Debug.LogException(e); }
        }

        internal void Begin(bool callbacks)
        {
            if (!started)
            {
                started = true;
                Startup();
                if (callbacks) Call(onStart);
            }
            if (playPending)
            {
                playPending = false;
                if (callbacks) Call(onPlay);
            }
        }

        /// <summary>Top-level tick from the manager.</summary>
        internal void Advance(float dt)
        {
            if (!active || !playing || complete) return;
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = delayElapsed - delay;
                delayElapsed = delay;
            }
            Begin(true);
            if (!active || !playing) return;
            Goto(position + dt, true);
        }

        /// <summary>Moves to a position (after the delay, across loops), rendering and firing callbacks on the way.</summary>
        internal void Goto(float pos, bool callbacks)
        {
            float d = Duration;
            if (d <= 0 && Infinite) { Render(0, false, callbacks); return; }
            while (pos >= (completedLoops + 1) * d)
            {
                Render(d, Backwards(completedLoops), callbacks);
                if (!active) return;
                completedLoops++;
                if (!Infinite && completedLoops >= LoopCount)
                {
                    position = d * LoopCount;
                    Finish(callbacks);
                    return;
                }
                ResetLoop();
            }
            position = pos;
            Render(pos - completedLoops * d, Backwards(completedLoops), callbacks);
        }

        void Finish(bool callbacks)
        {
            complete = true;
            playing = false;
            if (callbacks) Call(onComplete);
            if (active && autoKill && parent == null) KillCore(false);
        }

        /// <summary>Used by a parent Sequence: goes to a time measured from the start of this tween's delay.</summary>
        internal void GotoFromParent(float time, bool callbacks)
        {
            float t = time - delay;
            if (t < 0 || complete) return;
            Begin(callbacks);
            Goto(Math.Min(t, FullDuration), callbacks);
        }

        /// <summary>Puts the tween back to its start (as a parent's new loop or a Restart does).</summary>
        internal void Rewind(bool includeDelay)
        {
            position = 0;
            completedLoops = 0;
            complete = false;
            delayElapsed = includeDelay ? 0 : delay;
            if (started)
            {
                ResetLoop();
                Render(0, false, false);
            }
        }

        internal void PlayCore()
        {
            if (!active || parent != null || complete || playing) return;
            playing = true;
            playPending = true;
        }

        internal void PauseCore()
        {
            if (parent == null) playing = false;
        }

        internal void RestartCore(bool includeDelay)
        {
            if (!active || parent != null) return;
            bool wasPlaying = playing;
            Rewind(includeDelay);
            playing = true;
            if (!wasPlaying) playPending = true;
        }

        internal void CompleteCore()
        {
            // As DOTween: no effect on a tween with infinite loops.
            if (!active || parent != null || complete || Infinite) return;
            delayElapsed = delay;
            Begin(true);
            if (!active) return;
            Goto(FullDuration, true);
        }

        internal void KillCore(bool completeFirst)
        {
            if (!active || parent != null) return;
            if (completeFirst) { CompleteCore(); if (!active) return; }
            MarkKilled();
            TweenManager.Remove(this);
            Call(onKill);
        }

        internal virtual void MarkKilled()
        {
            active = false;
            playing = false;
        }

        internal float Eased(float p)
        {
            // A curve with no keys (a blank serialized field) falls back to the Ease value.
            if (easeCurve != null && easeCurve.length > 0) return easeCurve.Evaluate(p);
            return EaseCurves.Evaluate(ease, p);
        }
    }

    /// <summary>A tween that moves one value from its start to an end value.</summary>
    public abstract class Tweener : Tween
    {
        internal float duration;
        internal override float Duration => duration;

        /// <summary>
        /// OutQuad is fixed here; DOTween takes the starting ease from the settable
        /// DOTween.defaultEaseType.
        /// </summary>
        internal Tweener() { ease = Ease.OutQuad; }

        internal bool TargetGone => target is UnityEngine.Object o && o == null;

        internal override void Render(float loopTime, bool backwards, bool callbacks)
        {
            if (TargetGone) return;
            float t = backwards ? duration - loopTime : loopTime;
            float p = duration > 0 ? Mathf.Clamp01(t / duration) : 1f;
            Apply(Eased(p));
        }

        internal abstract void Apply(float eased);
    }

    /// <summary>Tween of any value through a getter, a setter and an interpolation.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, T> add;
        readonly T endSetting;
        T start, end;

        internal ValueTweener(Func<T> getter, Action<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            this.getter = getter; this.setter = setter; endSetting = endValue;
            this.duration = duration; this.lerp = lerp; this.add = add;
        }

        internal override void Startup()
        {
            if (TargetGone) return;
            start = getter();
            end = isRelative && add != null ? add(start, endSetting) : endSetting;
        }

        internal override void Apply(float eased) => setter(lerp(start, end, eased));
    }

    /// <summary>Punch: moves away from the start value by a vector and vibrates back to it.</summary>
    internal sealed class PunchTweener : Tweener
    {
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly Vector3 punch;
        readonly int vibrato;
        readonly float elasticity;
        Vector3 start;

        internal PunchTweener(Func<Vector3> getter, Action<Vector3> setter, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            this.getter = getter; this.setter = setter; this.punch = punch; this.duration = duration;
            this.vibrato = Math.Max(1, vibrato); this.elasticity = Mathf.Clamp01(elasticity);
        }

        internal override void Startup() { if (!TargetGone) start = getter(); }

        internal override void Apply(float eased)
        {
            float p = Mathf.Clamp01(eased);
            float wave = (float)Math.Sin(p * Math.PI * vibrato);
            if (wave < 0) wave *= elasticity;
            setter(start + punch * (wave * (1f - p)));
        }
    }

    /// <summary>A timeline of tweens played one after another.</summary>
    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        float length, lastTime = -1;

        internal Sequence() { ease = Ease.Linear; }

        internal override float Duration => length;

        /// <summary>
        /// Tweens can only be appended at the end of the timeline here; DOTween sequences also
        /// offer Insert, Join, Prepend and interval or callback steps.
        /// </summary>
        internal void AppendTween(Tween t)
        {
            if (t == null || !t.active || t.parent != null) return;
            TweenManager.Remove(t);
            t.parent = this;
            if (t.Infinite) t.loops = 1;
            items.Add((length, t));
            length += t.delay + t.FullDuration;
        }

        internal override void Startup() { }

        internal override void ResetLoop()
        {
            lastTime = -1;
            for (int i = items.Count - 1; i >= 0; i--) items[i].tween.Rewind(true);
        }

        internal override void Render(float loopTime, bool backwards, bool callbacks)
        {
            // The sequence's own ease maps its time (Linear by default).
            float t = length > 0 ? Eased(loopTime / length) * length : loopTime;
            if (backwards)
            {
                float m = length - t;
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    var (at, tw) = items[i];
                    tw.complete = false;
                    if (!tw.started) { tw.started = true; tw.Startup(); }
                    tw.completedLoops = 0;
                    tw.Goto(Mathf.Clamp(m - at - tw.delay, 0, tw.FullDuration), false);
                }
                return;
            }
            foreach (var (at, tw) in items.ToArray())
            {
                if (!active) return;
                float end = at + tw.delay + tw.FullDuration;
                if (t >= at && lastTime < end) tw.GotoFromParent(t - at, callbacks);
            }
            lastTime = t;
        }

        internal override void MarkKilled()
        {
            base.MarkKilled();
            foreach (var (_, tw) in items) tw.MarkKilled();
        }
    }

    /// <summary>Holds the playing top-level tweens and advances them on the engine clock.</summary>
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        internal static T Add<T>(T t) where T : Tween
        {
            if (!hooked) { hooked = true; EngineLoop.OnUpdate += Update; }
            tweens.Add(t);
            return t;
        }

        internal static void Remove(Tween t) => tweens.Remove(t);

        internal static List<Tween> Matching(object targetOrId, object id, bool both)
        {
            var list = new List<Tween>();
            foreach (var t in tweens)
            {
                if (!t.active) continue;
                bool ok = both
                    ? Equals(t.target, targetOrId) && Equals(t.id, id)
                    : Equals(t.target, targetOrId) || Equals(t.id, targetOrId);
                if (ok) list.Add(t);
            }
            return list;
        }

        static void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.active) continue;
                if (t is Tweener tw && tw.TargetGone) { t.KillCore(false); continue; }
                t.Advance(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// Only Sequence and Restart are public here; DOTween's static class also creates generic
    /// tweens with To and controls tweens with Kill, Pause, Play and Complete.
    /// </summary>
    public static class DOTween
    {
        public static Sequence Sequence() => TweenManager.Add(new Sequence());

        /// <summary>Restarts every tween with this id or target; returns how many.</summary>
        public static int Restart(object targetOrId, bool includeDelay = true, float changeDelayTo = -1)
        {
            var list = TweenManager.Matching(targetOrId, null, false);
            foreach (var t in list)
            {
                if (changeDelayTo >= 0) t.delay = changeDelayTo;
                t.RestartCore(includeDelay);
            }
            return list.Count;
        }

        internal static int PlayMatching(object target, object id, bool both)
        {
            var list = TweenManager.Matching(target, id, both);
            foreach (var t in list) t.PlayCore();
            return list.Count;
        }

        internal static int RestartMatching(object target, object id, bool both)
        {
            var list = TweenManager.Matching(target, id, both);
            foreach (var t in list) t.RestartCore(true);
            return list.Count;
        }
    }
}
