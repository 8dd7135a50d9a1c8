// Stand-in for Unity's UnityEngine.Time: a simulated clock stepped by EngineLoop; nothing sleeps.
namespace UnityEngine
{
    public static class Time
    {
        static float scaledDelta, unscaledDelta;
        internal static bool inFixedStep;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// This equals simulated unscaled time, not wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : scaledDelta; } }
        public static float unscaledDeltaTime { get { return unscaledDelta; } }
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float unscaled)
        {
            frameCount++;
            unscaledDelta = unscaled;
            scaledDelta = unscaled * timeScale;
            unscaledTime += unscaled;
            time += scaledDelta;
        }
        internal static void Reset()
        {
            time = unscaledTime = scaledDelta = unscaledDelta = 0;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
