// Stand-in for UnityEngine.Mathf (the members the game calls).
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
        public static int Abs(int value) { return Math.Abs(value); }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static int Min(int a, int b) { return a < b ? a : b; }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int Clamp(int value, int min, int max) { return value < min ? min : (value > max ? max : value); }
    }
}
