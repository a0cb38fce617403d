// Stand-in for DOTween (DG.Tweening): the Ease enum and the easing curves it names (standard
// Penner-style formulas over normalized time 0..1).
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Easing curve names as in DOTween, minus its Flash, InFlash, OutFlash and InOutFlash entries,
    /// so code that names those will not compile against this stub.
    /// </summary>
    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint,
        InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce,
    }

    internal static class EaseCurves
    {
        /// <summary>
        /// The Back overshoot and the Elastic constants are fixed here; DOTween's SetEase overloads
        /// can pass an overshoot, or an amplitude and period, and this stub has no way to take
        /// them.
        /// </summary>
        const float Back = 1.70158f, BackInOut = Back * 1.525f;

        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0) return 0;
            if (t >= 1) return 1;
            switch (ease)
            {
                case Ease.Unset:
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -(float)(Math.Cos(Math.PI * t) - 1) / 2;
                case Ease.InQuad: return In(t, 2);
                case Ease.OutQuad: return Out(t, 2);
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.InCubic: return In(t, 3);
                case Ease.OutCubic: return Out(t, 3);
                case Ease.InOutCubic: return InOut(t, 3);
                case Ease.InQuart: return In(t, 4);
                case Ease.OutQuart: return Out(t, 4);
                case Ease.InOutQuart: return InOut(t, 4);
                case Ease.InQuint: return In(t, 5);
                case Ease.OutQuint: return Out(t, 5);
                case Ease.InOutQuint: return InOut(t, 5);
                case Ease.InExpo: return (float)Math.Pow(2, 10 * t - 10);
                case Ease.OutExpo: return 1 - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo: return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2 : (2 - (float)Math.Pow(2, -20 * t + 10)) / 2;
                case Ease.InCirc: return 1 - (float)Math.Sqrt(1 - t * t);
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc:
                    return t < 0.5f ? (1 - (float)Math.Sqrt(1 - 4 * t * t)) / 2
                                    : ((float)Math.Sqrt(1 - (-2 * t + 2) * (-2 * t + 2)) + 1) / 2;
                case Ease.InElastic: return -(float)(Math.Pow(2, 10 * t - 10) * Math.Sin((t * 10 - 10.75) * (2 * Math.PI / 3)));
                case Ease.OutElastic: return (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3))) + 1;
                case Ease.InOutElastic:
                    {
                        double c = 2 * Math.PI / 4.5;
                        return t < 0.5f
                            ? -(float)(Math.Pow(2, 20 * t - 10) * Math.Sin((20 * t - 11.125) * c)) / 2
                            : (float)(Math.Pow(2, -20 * t + 10) * Math.Sin((20 * t - 11.125) * c)) / 2 + 1;
                    }
                case Ease.InBack: return (Back + 1) * t * t * t - Back * t * t;
                case Ease.OutBack: { float u = t - 1; return 1 + (Back + 1) * u * u * u + Back * u * u; }
                case Ease.InOutBack:
                    return t < 0.5f
                        ? (2 * t) * (2 * t) * ((BackInOut + 1) * 2 * t - BackInOut) / 2
                        : ((2 * t - 2) * (2 * t - 2) * ((BackInOut + 1) * (t * 2 - 2) + BackInOut) + 2) / 2;
                case Ease.InBounce: return 1 - OutBounce(1 - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1 - OutBounce(1 - 2 * t)) / 2 : (1 + OutBounce(2 * t - 1)) / 2;
                default: return t;
            }
        }

        static float In(float t, int n) => (float)Math.Pow(t, n);
        static float Out(float t, int n) => 1 - (float)Math.Pow(1 - t, n);
        static float InOut(float t, int n) => t < 0.5f ? (float)(Math.Pow(2, n - 1) * Math.Pow(t, n)) : 1 - (float)Math.Pow(-2 * t + 2, n) / 2;

        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}
