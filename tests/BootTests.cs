/*
 * Checks the paths from startup to play: a returning player reaching the menu with data loaded, a
 * new player sent to the tutorial, an offline login and its retry, queued offline results, drop
 * chances read under a decimal-comma culture, a second login after a lost server and a UI bundle
 * that fails to download. DebugComponentTests starts in scenes 3 and 4 instead. Across these tests
 * scene 0 holds the login, 1 the menu and 2 a level.
 */
using Xunit;
using UnityEngine;
using GameSparks.Core;

public class BootTests
{
    [Fact]
    public void ReturningPlayerLogsInLoadsTheDataAndReachesTheMenu()
    {
        Play.Start();
        Assert.Equal(1, EngineLoop.ActiveScene);
        Assert.Equal("Tester", DataManager.Instance.PlayerData.PlayerName);
        Assert.Equal(1000, DataManager.Instance.GetPlayerGold());
        Assert.NotEmpty(DataManager.Instance.ListHeroUnlockModel);
        Assert.NotEmpty(DataManager.Instance.ListDataMap);
        Assert.NotNull(DataManager.Instance.dataGameConfig);
    }

    [Fact]
    public void NewPlayerGoesStraightIntoTheTutorialLevel()
    {
        // With 0 passed to Play.Start, the first scene reached is the level scene with the
        // tutorial map.
        Play.Start(0);
        Assert.Equal(2, EngineLoop.ActiveScene);
        Assert.Equal("0_MapTutorial", DataManager.Instance.CurrentMap.name);
    }

    [Fact]
    public void OfflineLoginShowsTheNetworkErrorAndItsRetryGetsThroughOnceBack()
    {
        Play.Start(offline: true);
        Assert.Equal(0, EngineLoop.ActiveScene);
        // Offline, the network error covers the login, and tapping the play button behind it
        // throws an ArgumentException whose message says it is hidden.
        Assert.True(Play.Shows("UILogin/NetworkError/txtNetWork = " + Language.GetKey("DISCONNECT")));
        Assert.Contains("hidden", Assert.Throws<System.ArgumentException>(() => GameHost.Tap("UILogin/PanelButton/BtnTouchToPlay")).Message);
        // The server comes back before OK is tapped, so the retry reaches the menu within a limit
        // of 60.
        GameSparksServer.Offline = false;
        GameHost.Tap("UILogin/NetworkError/btnNetworkErrorOk");
        Assert.False(Play.Shows("txtNetWork"));
        Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveScene == 1, 60f));
    }

    [Fact]
    public void QueuedOfflineResultsAreAllSentOnceAndRemoved()
    {
        var queued = "[{\"Level\":1,\"Result\":1,\"Gold\":10,\"Items\":\"[]\",\"Star\":3,\"UserName\":\"Tester\",\"isCampainGame\":true},"
            + "{\"Level\":2,\"Result\":1,\"Gold\":20,\"Items\":\"[]\",\"Star\":2,\"UserName\":\"Tester\",\"isCampainGame\":true}]";
        // The queue is a JSON array of two campaign results saved under PP_SAVE_DATA_END_GAME;
        // each must be sent once and the key left holding an empty array.
        Play.Start(savedPrefs: Newtonsoft.Json.JsonConvert.SerializeObject(new { PP_SAVE_DATA_END_GAME = queued }));
        Assert.Equal(2, GameSparksServer.Requests.FindAll(r => r.Key == "UPDATE_RESULT_CAMPAIGN").Count);
        Assert.Equal("[]", PlayerPrefs.GetString("PP_SAVE_DATA_END_GAME"));
        // The replies keep the chances of LOAD_DATA_PLAYER, and its one stamina countdown runs.
        GameHost.Tap("UIMainMenu/BottomLeftObject/BtnAstrology");
        // After 61 seconds exactly one UPDATE_STAMINA is expected, and the panel still shows both
        // chances.
        GameHost.Wait(61);
        Assert.True(Play.Shows("txtChance = 2/2"));
        Assert.Single(GameSparksServer.Requests.FindAll(r => r.Key == "UPDATE_STAMINA"));
    }

    [Fact]
    public void DropChancesReadAlikeUnderADecimalCommaLocale()
    {
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        // de-DE writes 12.5 as 12,5, so reading the drop string "smallpotion_12.5" by the current
        // culture would give a different number.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            Play.StartWithServer(data => data["GET_LEVEL_CAMPAIGN"]["0"]["levels"]["Item"] = new Newtonsoft.Json.Linq.JArray("smallpotion_12.5"));
        }
        finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
        // The culture is restored in finally even if startup throws, so only the loading runs
        // under de-DE and the assertion runs under the original culture.
        Assert.Equal(12.5f, DataManager.Instance.ListDataMap[0].ListDropItem[0].Percent);
    }

    [Fact]
    public void LoggingInAgainAfterALostServerReloadsTheCampaignInPlaceOfAddingToIt()
    {
        Play.Start();
        GameSparksServer.Offline = true;
        // One frame offline brings up the OK dialog, and its tap returns to login within a limit
        // of 2.
        EngineLoop.Step();
        GameHost.Tap("UIMainMenu/DialogOk/btnOk");
        Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveScene == 0, 2f));
        GameHost.Wait(1);
        // The campaign reply is replaced with one whose TotalLevel is 44 and whose enemy type is
        // Wizard.
        GameSparksServer.SetReply("GET_LEVEL_CAMPAIGN", "{\"0\": {\"TotalLevel\": 44, \"levels\": {\"level\": 1, \"stars\": 3, \"exp\": 10,"
            + " \"Stamina\": 5, \"Chapter\": 1, \"isWin\": 1, \"TypeEnemy\": [\"Wizard\"], \"Item\": [], \"BonusBasic\": [], \"FirstBonus\": []}}}");
        GameSparksServer.Offline = false;
        GameHost.Tap("UILogin/NetworkError/btnNetworkErrorOk");
        Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveScene == 1, 60f));
        // 44 maps, not 44 added to the first login's maps, shows the second load replaced the
        // list, and map 0 takes the new Wizard type.
        Assert.Equal(44, DataManager.Instance.ListDataMap.Count);
        Assert.Equal(new[] { Enemy_TYPE.Wizard }, DataManager.Instance.ListDataMap[0].typesEnemy);
    }

    [Fact]
    public void AUIBundleThatFailsToDownloadStillLetsALevelLoad()
    {
        // assetsUI points at a bundle that does not exist; the campaign still opens and map 0
        // loads under the name ToolsHelper.GetMapBundleName(0) gives.
        Play.StartWithServer(data => data["GET_CONFIG_GAME"]["ConfigGame"]["assetsUI"] = "bundle://missing");
        GameHost.Tap("UIMainMenu/BottomLeftObject/BtnCampaign");
        GameHost.Wait(2);
        GameHost.Call("UICampaign.LoadMap", "0");
        Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveScene == 2, 30));
        Assert.Equal(ToolsHelper.GetMapBundleName(0), DataManager.Instance.CurrentMap.name);
    }
}

/// <summary>
/// Starting in scene 3 is expected to request the game config twice, and each of its three buttons
/// to send its own request.
/// </summary>
public class DebugComponentTests
{
    [Fact]
    public void DebugSceneButtonsSendTheirRequestsToTheServer()
    {
        Play.Start(scene: 3);
        Assert.Equal(2, GameSparksServer.Requests.FindAll(r => r.Key == "GET_CONFIG_GAME").Count);
        GameHost.Tap("Debug/BtnInventory");
        GameHost.Tap("Debug/BtnHero");
        GameHost.Tap("Debug/BtnAdd");
        Assert.True(Play.Sent("INVENTORY") && Play.Sent("GET_HEROES") && Play.Sent("ADD_HERO"));
    }

    [Fact]
    public void LoaderSceneLoadsTheMenu()
    {
        // Scene 4 leads straight to the menu, scene 1.
        Play.Start(scene: 4);
        Assert.Equal(1, EngineLoop.ActiveScene);
        Assert.NotNull(UIMainMenu.Instance);
    }
}
