// Stand-in for the Firebase Unity SDK's Firebase.Analytics.FirebaseAnalytics: an event is written to the console.
using System;
using System.Globalization;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, string parameterName, long parameterValue) { Log(name, parameterName, parameterValue.ToString(CultureInfo.InvariantCulture)); }
        public static void LogEvent(string name, string parameterName, double parameterValue) { Log(name, parameterName, parameterValue.ToString(CultureInfo.InvariantCulture)); }

        static void Log(string name, string parameterName, string value) { Console.Error.WriteLine("analytics: " + name + " " + parameterName + "=" + value); }
    }
}
