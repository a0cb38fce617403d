// Stand-in for DOTween (DG.Tweening): Transform shortcut tweens (DOMove, DOLocalMove, DOLocalMoveY,
// DOScale, DOScaleX, DOPunchScale, DOPunchRotation) plus the few internal ones DOTweenAnimation needs.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Transform shortcuts built on ValueTweener and PunchTweener; unlike DOTween, the move
    /// shortcuts here take no snapping argument.
    /// </summary>
    public static class ShortcutExtensions
    {
        static readonly Func<Vector3, Vector3, float, Vector3> V3Lerp = Vector3.LerpUnclamped;
        static readonly Func<Vector3, Vector3, Vector3> V3Add = (a, b) => a + b;
        static readonly Func<float, float, float, float> FLerp = (a, b, t) => a + (b - a) * t;
        static readonly Func<float, float, float> FAdd = (a, b) => a + b;

        internal static Tweener Make<T>(object target, Func<T> getter, Action<T> setter, T end, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            var t = new ValueTweener<T>(getter, setter, end, duration, lerp, add) { target = target };
            return TweenManager.Add(t);
        }

        internal static Tweener V3(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration)
            => Make(target, getter, setter, end, duration, V3Lerp, V3Add);

        internal static Tweener F(object target, Func<float> getter, Action<float> setter, float end, float duration)
            => Make(target, getter, setter, end, duration, FLerp, FAdd);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
            => V3(target, () => target.position, v => target.position = v, endValue, duration);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
            => V3(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
            => F(target, () => target.localPosition.y, y => { var p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration);

        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => V3(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
            => F(target, () => target.localScale.x, x => { var s = target.localScale; s.x = x; target.localScale = s; }, endValue, duration);

        /// <summary>
        /// The punch here is a single sine wave fading out over the duration; DOTween builds a
        /// punch from a chain of keyframe steps of shrinking strength, so the motion differs.
        /// </summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
            => TweenManager.Add(new PunchTweener(() => target.localScale, v => target.localScale = v, punch, duration, vibrato, elasticity) { target = target });

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
            => TweenManager.Add(new PunchTweener(() => target.localEulerAngles, v => target.localRotation = Quaternion.Euler(v), punch, duration, vibrato, elasticity) { target = target });

        // Used by DOTweenAnimation only.
        internal static Tweener PunchPosition(Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
            => TweenManager.Add(new PunchTweener(() => target.localPosition, v => target.localPosition = v, punch, duration, vibrato, elasticity) { target = target });

        internal static Tweener Scale(Transform target, Vector3 endValue, float duration)
            => V3(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        // Turns the short way round on each axis.
        static readonly Func<Vector3, Vector3, float, Vector3> AngleLerp = (a, b, t) =>
            a + new Vector3(Wrap(b.x - a.x), Wrap(b.y - a.y), Wrap(b.z - a.z)) * t;
        static float Wrap(float d) { d %= 360f; if (d > 180f) d -= 360f; if (d < -180f) d += 360f; return d; }

        internal static Tweener Rotate(Transform target, Vector3 endValue, float duration, bool local)
            => local
                ? Make(target, () => target.localEulerAngles, v => target.localRotation = Quaternion.Euler(v), endValue, duration, AngleLerp, V3Add)
                : Make(target, () => target.eulerAngles, v => target.rotation = Quaternion.Euler(v), endValue, duration, AngleLerp, V3Add);
    }
}
