// Stand-in for Unity's UnityEngine.Screen: a fixed phone screen.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
        public static int sleepTimeout;
    }
    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }
}
