// Stand-in for Unity's engine (part of the UnityEngine stand-in): Random, written from the game's calls.
// Seeded with a fixed value (and again on Host.Reset) so that runs are repeatable.
using System;

namespace UnityEngine
{
    public static class Random
    {
        internal const int DefaultSeed = 12345;
        static int s_seed = DefaultSeed;
        static System.Random s_rng = new System.Random(DefaultSeed);

        public static int seed
        {
            get { return s_seed; }
            set { s_seed = value; s_rng = new System.Random(value); }
        }

        /// <summary>A float in [0, 1], both ends included.</summary>
        public static float value { get { return (float)(s_rng.Next(0, 0x1000001) / (double)0x1000000); } }

        /// <summary>Float range: max included.</summary>
        public static float Range(float min, float max) { return min + (max - min) * value; }

        /// <summary>Int range: max excluded (min when max &lt;= min).</summary>
        public static int Range(int min, int max) { return max <= min ? min : s_rng.Next(min, max); }
    }
}
