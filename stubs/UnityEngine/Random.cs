// Stand-in for the Unity engine, written from this project's calls: the Random number source.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random();

        public static void InitState(int seed) => rng = new System.Random(seed);

        // In [0, 1], both ends included.
        public static float value => rng.Next(0, 0x1000001) / (float)0x1000000;

        public static float Range(float min, float max) => min + (max - min) * value;

        // max is excluded; an empty range gives min.
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
    }
}
