// Stand-in for EasingCore (namespace EasingCore), the easing functions FancyScrollView ships: Ease names an
// easing, Easing.Get gives it as a function of t in 0..1.
using System;

namespace EasingCore
{
    public enum Ease
    {
        Linear,
        InCubic,
        OutCubic,
        InOutCubic,
    }

    public static class Easing
    {
        public static Func<float, float> Get(Ease type)
        {
            switch (type)
            {
                case Ease.InCubic: return t => t * t * t;
                case Ease.OutCubic: return t => { t -= 1f; return t * t * t + 1f; };
                case Ease.InOutCubic: return t => t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 3) / 2f;
                default: return t => t;
            }
        }
    }
}
