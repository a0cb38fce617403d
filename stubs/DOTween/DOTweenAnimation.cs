// Stand-in for DOTween Pro's inspector tween components (DG.Tweening.DOTweenAnimation and
// DOTweenPath, with their base DG.Tweening.Core.ABSAnimationComponent and DOTweenAnimationType):
// the configured tween is built on Start (or on the first DO* call), targets this GameObject,
// plays on the engine clock and invokes onComplete when it ends.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening.Core
{
    public enum DOTweenAnimationType
    {
        None, Move, LocalMove, Rotate, LocalRotate, Scale, Fade, PunchPosition, PunchRotation, PunchScale
    }

    /// <summary>Settings and controls shared by DOTweenAnimation and DOTweenPath.</summary>
    public abstract class ABSAnimationComponent : MonoBehaviour
    {
        public float delay;
        public float duration = 1f;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        public string id = "";
        public bool isRelative;
        public bool autoPlay = true;
        public bool autoKill = true;
        public UnityEvent onComplete = new UnityEvent();

        internal Tween tween;
        bool tweenCreated;

        internal abstract Tween BuildTween();
        internal virtual object TweenTarget => gameObject;
        internal virtual bool RelativeEndValue => true;

        void Start() => CreateTween();

        void OnDestroy()
        {
            tween?.KillCore(false);
            tween = null;
        }

        internal void CreateTween()
        {
            if (tweenCreated) return;
            tweenCreated = true;
            var t = BuildTween();
            t.target = TweenTarget;
            t.id = id;
            t.delay = delay;
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            t.autoKill = autoKill;
            t.ease = easeType;
            if (t is Tweener && RelativeEndValue) t.isRelative = isRelative;
            t.onComplete = () => onComplete?.Invoke();
            t.onKill = () => tween = null;
            tween = t;
            if (!autoPlay) t.PauseCore();
        }

        /// <summary>Plays every tween that targets this (its GameObject's tweens).</summary>
        public void DOPlay()
        {
            CreateTween();
            DOTween.PlayMatching(TweenTarget, null, false);
        }

        public void DORestart()
        {
            CreateTween();
            DOTween.RestartMatching(TweenTarget, null, false);
        }
    }
}

namespace DG.Tweening
{
    public partial class DOTweenAnimation : ABSAnimationComponent
    {
        public DOTweenAnimationType animationType;
        public Vector3 endValueV3;
        public float endValueFloat;
        public int optionalInt0;
        public float optionalFloat0;
        public bool optionalBool0;

        internal override Tween BuildTween()
        {
            var tr = transform;
            Tweener fade = null;
            switch (animationType)
            {
                case DOTweenAnimationType.Move:
                    // Here a RectTransform moves by localPosition, while the library's component
                    // tweens its anchoredPosition3D.
                    return tr is RectTransform
                        ? ShortcutExtensions.V3(tr, () => tr.localPosition, v => tr.localPosition = v, endValueV3, duration)
                        : tr.DOMove(endValueV3, duration);
                case DOTweenAnimationType.LocalMove:
                    return tr.DOLocalMove(endValueV3, duration);
                case DOTweenAnimationType.Rotate:
                    return ShortcutExtensions.Rotate(tr, endValueV3, duration, false);
                case DOTweenAnimationType.LocalRotate:
                    return ShortcutExtensions.Rotate(tr, endValueV3, duration, true);
                case DOTweenAnimationType.Scale:
                    // optionalBool0: uniform scale to endValueFloat.
                    return ShortcutExtensions.Scale(tr, optionalBool0 ? new Vector3(endValueFloat, endValueFloat, endValueFloat) : endValueV3, duration);
                case DOTweenAnimationType.Fade:
                    FadeTween(endValueFloat, ref fade);
                    return fade ?? Interval();
                case DOTweenAnimationType.PunchPosition:
                    return ShortcutExtensions.PunchPosition(tr, endValueV3, duration, optionalInt0, optionalFloat0);
                case DOTweenAnimationType.PunchRotation:
                    return tr.DOPunchRotation(endValueV3, duration, optionalInt0, optionalFloat0);
                case DOTweenAnimationType.PunchScale:
                    return tr.DOPunchScale(endValueV3, duration, optionalInt0, optionalFloat0);
                // The library's component builds no tween for None, while this stub runs an empty
                // one.
                default:
                    // Nothing to animate: still runs for its duration so delays and onComplete work.
                    return Interval();
            }
        }

        Tweener Interval()
        {
            float v = 0;
            return ShortcutExtensions.F(null, () => v, x => v = x, 1f, duration);
        }

        // The Fade target (UI Graphic, CanvasGroup, SpriteRenderer) lives in DOTweenUI.cs.
        partial void FadeTween(float endValue, ref Tweener tween);

        public void DOPlayById(string id)
        {
            CreateTween();
            DOTween.PlayMatching(gameObject, id, true);
        }

        public void DORestartById(string id)
        {
            CreateTween();
            DOTween.RestartMatching(gameObject, id, true);
        }
    }

    /// <summary>Moves this object through its waypoints (straight segments, at constant speed).</summary>
    public class DOTweenPath : ABSAnimationComponent
    {
        public List<Vector3> wps = new List<Vector3>();
        public bool isLocal;

        internal override object TweenTarget => this;
        internal override bool RelativeEndValue => false;   // isRelative applies to the waypoints

        internal override Tween BuildTween()
        {
            var tr = transform;
            Vector3[] points = null;
            float[] lengths = null;
            float total = 0;
            Func<Vector3> get = () => isLocal ? tr.localPosition : tr.position;
            Action<Vector3> set = v => { if (isLocal) tr.localPosition = v; else tr.position = v; };
            float progress = 0;
            var t = ShortcutExtensions.F(tr, () => progress, p =>
            {
                progress = p;
                if (points == null)
                {
                    // Path starts where the object is when the tween first runs.
                    var start = get();
                    points = new Vector3[wps.Count + 1];
                    points[0] = start;
                    for (int i = 0; i < wps.Count; i++) points[i + 1] = isRelative ? start + wps[i] : wps[i];
                    lengths = new float[points.Length];
                    for (int i = 1; i < points.Length; i++) { total += Vector3.Distance(points[i - 1], points[i]); lengths[i] = total; }
                }
                set(PointAt(points, lengths, total, p));
            }, 1f, duration);
            return t;
        }

        static Vector3 PointAt(Vector3[] points, float[] lengths, float total, float p)
        {
            if (points.Length == 1 || total <= 0) return points[points.Length - 1];
            float d = p * total;
            for (int i = 1; i < points.Length; i++)
            {
                if (d <= lengths[i] || i == points.Length - 1)
                {
                    float seg = lengths[i] - lengths[i - 1];
                    return Vector3.LerpUnclamped(points[i - 1], points[i], seg > 0 ? (d - lengths[i - 1]) / seg : 1f);
                }
            }
            return points[points.Length - 1];
        }
    }
}
