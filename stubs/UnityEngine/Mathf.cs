// Stand-in for the Unity engine, written from this project's calls: the Mathf float helpers.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Holds only a few of Unity's Mathf members. Sqrt, Lerp and Approximately, among others, are
    /// absent.
    /// </summary>
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI * 2f / 360f;
        public const float Rad2Deg = 1f / Deg2Rad;
        public static readonly float Epsilon = float.Epsilon;

        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);

        public static float Abs(float f) => Math.Abs(f);

        public static float Min(float a, float b) => a < b ? a : b;

        public static float Max(float a, float b) => a > b ? a : b;

        // Round, like Unity, goes half to even.
        public static float Floor(float f) => (float)Math.Floor(f);
        public static float Ceil(float f) => (float)Math.Ceiling(f);
        public static float Round(float f) => (float)Math.Round(f);

        public static float Clamp(float value, float min, float max)
        {
            if (value < min) return min;
            if (value > max) return max;
            return value;
        }
        public static float Clamp01(float value) => value < 0f ? 0f : value > 1f ? 1f : value;
    }
}
