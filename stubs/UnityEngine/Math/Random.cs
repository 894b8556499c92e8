// Stand-in for UnityEngine's Random: a seeded System.Random (settable through Random.seed so runs repeat exactly).
using System;

namespace UnityEngine
{
    public sealed class Random
    {
        internal const int DefaultSeed = 12345;
        static int s_seed = DefaultSeed;
        /// <summary>
        /// Fixed seed 12345 and System.Random: runs repeat, but the numbers differ from Unity's,
        /// whose generator differs and is seeded afresh at startup.
        /// </summary>
        static System.Random s_rng = new System.Random(DefaultSeed);

        public static int seed
        {
            get => s_seed;
            set { s_seed = value; s_rng = new System.Random(value); }
        }

        public static float value => s_rng.Next(0, 0x1000001) / (float)0x1000000;

        public static float Range(float min, float max) => min + (max - min) * value;

        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (min < max) return s_rng.Next(min, max);
            return min - s_rng.Next(min - max);
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    var v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }
    }
}
