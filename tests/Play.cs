// Test helpers: each test starts the game through the host with its own PlayerPrefs file and a fresh server.
using System;
using System.IO;
using System.Linq;
using GameSparks.Core;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    /// <summary>Boots the game for a player at the given tutorial chapter (0: a new player).</summary>
    public static void Start(int tutorialChap = int.MaxValue, bool offline = false, string savedPrefs = null)
    {
        var prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
        var values = new Newtonsoft.Json.Linq.JObject();
        if (tutorialChap != 0) values["PP_TUTORIAL_CHAP"] = tutorialChap;
        if (savedPrefs != null) values.Merge(Newtonsoft.Json.Linq.JObject.Parse(savedPrefs));
        File.WriteAllText(prefs, values.ToString());
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        Environment.SetEnvironmentVariable("UNITY_LOG", "0");
        Debug.Quiet = true;
        GameSparksServer.Reset();
        GameSparksServer.Offline = offline;
        GameHost.Start(offline ? 20f : 120f);
    }

    public static bool Shows(string text) { return GameHost.Screen().Any(l => l.Contains(text)); }

    public static bool Sent(string key) { return GameSparksServer.Requests.Any(r => r.Key == key); }
}
