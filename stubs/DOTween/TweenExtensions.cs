// Stand-in for DOTween (DG.Tweening): the chained settings (SetEase, SetLoops, SetRelative, OnPlay,
// OnStart, OnComplete, Sequence.Append) and the controls (Play, Kill, Complete, IsPlaying).
// Controls are extension methods as in DOTween, so calling them on a null tween does nothing.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) { t.ease = ease; t.easeCurve = null; }
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            if (t != null) t.easeCurve = animCurve;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null && !t.started && t.parent == null) t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && !t.started && t.parent == null) { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; }
            return t;
        }

        /// <summary>End value counts from the start value. No effect on a Sequence or a started tween.</summary>
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            if (t is Tweener && !t.started) t.isRelative = isRelative;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onStart = action;
            return t;
        }

        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onPlay = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null && s.active && !s.started) s.AppendTween(t);
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            t?.PlayCore();
            return t;
        }

        public static void Kill(this Tween t, bool complete = false) => t?.KillCore(complete);

        public static void Complete(this Tween t) => t?.CompleteCore();

        public static bool IsPlaying(this Tween t) => t != null && t.active && t.playing && !t.complete;
    }
}
