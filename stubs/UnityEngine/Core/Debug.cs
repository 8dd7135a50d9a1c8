// Stand-in for Unity's UnityEngine.Debug: the log goes to standard error, so that standard output holds what the host shows.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool Quiet = Environment.GetEnvironmentVariable("UNITY_LOG") == "0";
        static void Write(string kind, object message) { if (!Quiet) Console.Error.WriteLine(kind + message); }
        public static void Log(object message) { Write("", message); }
        public static void LogError(object message) { Write("error: ", message); }
        public static void LogException(Exception e) { Write("exception: ", e); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
