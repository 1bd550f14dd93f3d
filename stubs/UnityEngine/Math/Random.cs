// Stand-in for the Unity engine (UnityEngine.Random), not the engine itself: a seedable xorshift128 generator
// with a fixed start seed (again after EngineHost.Reset), so runs repeat exactly.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static uint s0, s1, s2, s3;

        static Random()
        {
            InitState(0);
            EngineHost.Resetting += () => InitState(0);
        }

        /// <summary>Seeds the generator; the same seed gives the same sequence.</summary>
        public static void InitState(int seed)
        {
            s0 = (uint)seed;
            s1 = s0 * 1812433253u + 1u;
            s2 = s1 * 1812433253u + 1u;
            s3 = s2 * 1812433253u + 1u;
        }

        static uint Next()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1; s1 = s2; s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        /// <summary>A float in [0, 1], both ends included.</summary>
        public static float value => (Next() & 0x7FFFFFu) / 8388607f;

        /// <summary>A float in [min, max], both ends included.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        /// <summary>An int in [min, max), max excluded (min when max &lt;= min).</summary>
        public static int Range(int min, int max) =>
            max > min ? (int)(min + Next() % (uint)(max - min)) : max < min ? (int)(min - Next() % (uint)(min - max)) : min;

        /// <summary>A point inside (or on) the circle of radius 1.</summary>
        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = value * 2f * Mathf.PI;
                float r = (float)Math.Sqrt(value);
                return new Vector2(r * Mathf.Cos(angle), r * Mathf.Sin(angle));
            }
        }
    }
}
