// Test helpers: each test starts the game through the host with its own PlayerPrefs file and a fresh server.
using System;
using System.IO;
using System.Linq;
using GameSparks.Core;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    /// <summary>Boots the game (or the given scene) for a player at the given tutorial chapter (0: a new player), the server
    /// answering from its data file `serverData` (null: its default one) for the whole test.</summary>
    public static void Start(int tutorialChap = int.MaxValue, bool offline = false, string savedPrefs = null, int scene = 0, string serverData = null)
    {
        Environment.SetEnvironmentVariable(GameSparksServer.DataFileVariable, serverData);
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
        GameHost.Start(offline ? 20f : 120f, scene: scene);
    }

    /// <summary>Boots as Start does, the server answering from a temporary copy of its default data file that `change` alters.</summary>
    public static void StartWithServer(Action<Newtonsoft.Json.Linq.JObject> change)
    {
        Environment.SetEnvironmentVariable(GameSparksServer.DataFileVariable, null);
        var data = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(GameSparksServer.DataPath));
        change(data);
        var file = Path.Combine(Path.GetTempPath(), "server-" + Guid.NewGuid() + ".json");
        File.WriteAllText(file, data.ToString());
        Start(serverData: file);
    }

    public static bool Shows(string text) { return GameHost.Screen().Any(l => l.Contains(text)); }

    public static bool Sent(string key) { return GameSparksServer.Requests.Any(r => r.Key == key); }
}

public static class PlayLevel
{
    /// <summary>Boots a returning player whose server holds one campaign level, map `map` with the given enemy types
    /// (a boss among them on a boss map), opens the campaign, starts that map and runs until the hero is in.</summary>
    public static HeroController Start(int map, params string[] enemies) { return Start(map, null, enemies); }

    /// <summary>Starts as Start(map, enemies) does, the server's data changed first by `change` (see Hero).</summary>
    public static HeroController Start(int map, Action<Newtonsoft.Json.Linq.JObject> change, params string[] enemies)
    {
        Play.StartWithServer(data =>
        {
            data["GET_LEVEL_CAMPAIGN"] = Newtonsoft.Json.Linq.JObject.FromObject(new System.Collections.Generic.Dictionary<string, object> { ["0"] = new
            {
                TotalLevel = 44, levels = new { level = map + 1, stars = 0, exp = 10, Stamina = 5, Chapter = ToolsHelper.GetMapChapter(map),
                    isWin = 0, TypeEnemy = enemies, Item = new[] { "gold_100" }, BonusBasic = new[] { "gold_100" }, FirstBonus = new[] { "gold_200" } }
            } });
            change?.Invoke(data);
        });
        GameHost.Tap("UIMainMenu/BottomLeftObject/BtnCampaign");
        GameHost.Wait(2);
        GameHost.Call("UICampaign.LoadMap", map.ToString());
        EngineLoop.RunUntil(() => EngineLoop.ActiveScene == 2, 30);
        GameHost.Wait(3);
        return GamePlayController.Instance.CurrentHero;
    }

    public static UIGamePlayController UI { get { return UIGamePlayController.Instance; } }

    /// <summary>The active clones of the prefab `name` (bullets, effects) in the level.</summary>
    public static System.Collections.Generic.List<Transform> Shown(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == name + "(Clone)" && t.gameObject.activeInHierarchy).ToList();
    }

    public const string Joystick = "UIGamePlayController/BottomLeft/joystick", Attack = "UIGamePlayController/BottomRight/BtnAttack";

    /// <summary>The hero's hp as the HUD shows it.</summary>
    public static int HeroHp() { return int.Parse(GameHost.Screen().First(l => l.Contains("PlayerHp")).Split('=')[1].Split('/')[0]); }

    /// <summary>Taps Attack every half second until the condition holds (or the seconds run out); says whether it holds.</summary>
    public static bool Fight(Func<bool> done, float seconds = 60)
    {
        for (float t = 0; t < seconds && !done(); t += 0.5f)
        {
            GameHost.Tap(Attack);
            if (EngineLoop.RunUntil(done, 0.5f)) return true;
        }
        return done();
    }

    /// <summary>Plays the started map to its victory: walks up into the enemy camp, fights until every camp is passed and
    /// walks on up into the victory port.</summary>
    public static void Win()
    {
        GameHost.Drag(Joystick, 0, 100, 2);
        Fight(EnemyCamp.IsAllCampPassed);
        GameHost.Drag(Joystick, 0, 100, 6);
    }

    /// <summary>A change of the server's data: the player's heroes with `hero` in Ashe's place, so it is the hero in use (with
    /// Ashe's stats, these of them changed, and its own skills).</summary>
    public static Action<Newtonsoft.Json.Linq.JObject> Hero(string hero, object stats = null)
    {
        return data =>
        {
            var heroes = data["GET_ALL_HEROES_OF_PLAYER"].ToString().Replace("Ashe", "#").Replace(hero, "Ashe").Replace("#", hero);
            data["GET_ALL_HEROES_OF_PLAYER"] = Newtonsoft.Json.Linq.JObject.Parse(heroes);
            if (stats != null) ((Newtonsoft.Json.Linq.JObject)data["GET_ALL_HEROES_OF_PLAYER"]["detailUsingHero"]["attribute"]["hero"])
                .Merge(Newtonsoft.Json.Linq.JObject.FromObject(stats));
        };
    }

    /// <summary>A change of the server's data: Ashe, in use, hits this hard, so a few shots bring a boss down.</summary>
    public static Action<Newtonsoft.Json.Linq.JObject> Hits(int damage) { return Hero("Ashe", new { MinDmg = damage, MaxDmg = damage }); }
}
