// Stand-in for Unity's Mathf and Random: plain, only what the game calls.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int Min(int a, int b) { return a < b ? a : b; }
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }

        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static int Clamp(int value, int min, int max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static float Clamp01(float value)
        {
            return Clamp(value, 0f, 1f);
        }
    }

    public static class Random
    {
        private static readonly System.Random _rnd = new System.Random();

        // Max exclusive (returns min when max <= min), as Unity's int overload.
        public static int Range(int min, int max)
        {
            return max <= min ? min : _rnd.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)_rnd.NextDouble() * (max - min);
        }
    }
}
