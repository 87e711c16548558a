using System;

namespace Fx
{
    /// <summary>
    /// Easing curves for Effect.transitionFunction: each maps the 0..1 progress of an effect.
    /// </summary>
    public static class Transitions
    {
        public delegate float TransitionFunction(float t);

        public static float easeIn(float t)
        {
            return t * t;
        }

        public static float easeOut(float t)
        {
            return t * (2f - t);
        }

        public static float easeInOut(float t)
        {
            return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
        }

        /// <summary>
        /// Pulls back a little at the start and overshoots a little before the end.
        /// </summary>
        public static float easeInOutBack(float t)
        {
            const float s = 1.70158f * 1.525f;
            t *= 2f;
            if (t < 1f)
                return 0.5f * (t * t * ((s + 1f) * t - s));
            t -= 2f;
            return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
        }

        /// <summary>
        /// 0 -> 1 -> 0: a pulse that ends where it started.
        /// </summary>
        public static float sin00(float t)
        {
            return (float)Math.Sin(t * Math.PI);
        }
    }
}
