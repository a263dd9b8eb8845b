using UnityEngine;

namespace Common.Utils
{
    public enum EaseType
    {
        InSine,
        InQuad,
        InCubic,
        OutExpo,
        OutBack,
    }

    public static class Easing
    {
        /// <summary>
        /// The eased value between from and to. t is clamped to 0..1, so a t past the end holds
        /// the end value.
        /// </summary>
        public static float Ease(EaseType type, float from, float to, float t)
        {
            return from + (to - from) * Curve(type, Mathf.Clamp01(t));
        }

        /// <summary>
        /// Eases r, g and b at colorSpeed times t, and alpha at alphaSpeed times t when withAlpha
        /// is set (otherwise the alpha of from is kept).
        /// </summary>
        public static Color EaseColor(EaseType type, Color from, Color to, float t, bool withAlpha, float colorSpeed, float alphaSpeed)
        {
            float tc = t * colorSpeed;
            return new Color(
                Ease(type, from.r, to.r, tc),
                Ease(type, from.g, to.g, tc),
                Ease(type, from.b, to.b, tc),
                withAlpha ? Ease(type, from.a, to.a, t * alphaSpeed) : from.a);
        }

        private static float Curve(EaseType type, float t)
        {
            switch (type)
            {
                case EaseType.InSine:
                    return 1f - Mathf.Cos(t * Mathf.PI / 2f);
                case EaseType.InQuad:
                    return t * t;
                case EaseType.InCubic:
                    return t * t * t;
                case EaseType.OutExpo:
                    return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
                case EaseType.OutBack:
                    // Overshoots past 1 near the end and settles back.
                    const float c1 = 1.70158f;
                    const float c3 = c1 + 1f;
                    float u = t - 1f;
                    return 1f + c3 * u * u * u + c1 * u * u;
                default:
                    return t;
            }
        }
    }
}
