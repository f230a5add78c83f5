using UnityEngine;

namespace Assets.Code.Utils
{
    public static class Extensions
    {
        public static Vector2 ToVector2(this Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        /// <summary>
        /// Eases 0..1 to 0..1, slow at both ends.
        /// </summary>
        public static float EaseInOutSin(this float t)
        {
            return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
        }

        /// <summary>
        /// Eases 0..1 to 0..1, fast at the start and slowing down exponentially.
        /// </summary>
        public static float EaseOutExpo(this float t)
        {
            return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
        }
    }
}
