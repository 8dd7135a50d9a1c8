// Stand-in for Unity's UnityEngine.Screen and Application: a fixed phone screen.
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
        public const int SystemSetting = -2;
    }
    public enum RuntimePlatform { Android, IPhonePlayer, WindowsEditor }
    public static class Application
    {
        public static bool isPlaying = true;
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string version = "1.0.1";
        public static int targetFrameRate = 60;
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static void Quit() { Debug.Log("Application.Quit"); }
    }
}
