// Stand-in for Unity's UnityEngine.Random (plain .NET replacement over System.Random).
namespace UnityEngine
{
    public static class Random
    {
        // Seeded anew at each EngineLoop.Reset, so that a run repeats itself.
        static System.Random rng = new System.Random(0);
        static Random() { EngineLoop.Resetting += () => rng = new System.Random(0); }

        // Integer form: max is exclusive (min when max <= min).
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);

        // Float form: both ends inclusive.
        public static float Range(float min, float max) => min + (max - min) * value;

        public static float value => (float)rng.Next(0, 16777217) / 16777216f;
    }
}
