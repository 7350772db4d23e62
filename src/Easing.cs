using UnityEngine;

/// <summary>
/// Easing curves: k runs from 0 to 1 and the eased value starts at 0 and ends at 1.
/// </summary>
public static class Easing
{
    public static class Quadratic
    {
        public static float In(float k)
        {
            return k * k;
        }

        public static float Out(float k)
        {
            return k * (2f - k);
        }
    }

    public static class Cubic
    {
        public static float Out(float k)
        {
            k -= 1f;
            return k * k * k + 1f;
        }
    }

    public static class Elastic
    {
        /// <summary>
        /// Overshoots past 1 before it settles, so callers lerp unclamped.
        /// </summary>
        public static float Out(float k)
        {
            if (k <= 0f)
                return 0f;
            if (k >= 1f)
                return 1f;
            return Mathf.Pow(2f, -10f * k) * Mathf.Sin((k - 0.1f) * 5f * Mathf.PI) + 1f;
        }
    }
}
