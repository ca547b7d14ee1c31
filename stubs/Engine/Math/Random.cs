// Part of the plain stand-in of the Unity engine (math types): UnityEngine.Random, seedable.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random();

        public static void InitState(int seed) { rng = new System.Random(seed); }

        // max is exclusive; an empty range gives min.
        public static int Range(int min, int max) { return min < max ? rng.Next(min, max) : min; }

        // Both ends inclusive.
        public static float Range(float min, float max) { return min + (max - min) * value; }

        public static float value { get { return (float)(rng.Next() / (double)(int.MaxValue - 1)); } }
    }
}
