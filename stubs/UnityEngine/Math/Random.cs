// Stand-in for the Unity engine: Random, a seedable generator (value and Range(float, float) include both ends).
namespace UnityEngine
{
    public static class Random
    {
        private const int Steps = 1 << 24;

        private static System.Random generator = new System.Random();

        /// <summary>
        /// A seed feeds System.Random, so a seed does not give the same numbers that Unity gives
        /// for that seed.
        /// </summary>
        public static void InitState(int seed) { generator = new System.Random(seed); }

        public static float value { get { return generator.Next(Steps + 1) / (float)Steps; } }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive)
                return minInclusive;
            if (maxExclusive < minInclusive)
                return generator.Next(maxExclusive + 1, minInclusive + 1);
            return generator.Next(minInclusive, maxExclusive);
        }
    }
}
