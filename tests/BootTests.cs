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
        Play.Start(0);
        Assert.Equal(2, EngineLoop.ActiveScene);
        Assert.Equal("0_MapTutorial", DataManager.Instance.CurrentMap.name);
    }

    [Fact]
    public void OfflineLoginShowsTheNetworkErrorAndItsRetryGetsThroughOnceBack()
    {
        Play.Start(offline: true);
        Assert.Equal(0, EngineLoop.ActiveScene);
        Assert.True(Play.Shows("UILogin/NetworkError/txtNetWork = " + Language.GetKey("DISCONNECT")));
        Assert.Contains("hidden", Assert.Throws<System.ArgumentException>(() => GameHost.Tap("UILogin/PanelButton/BtnTouchToPlay")).Message);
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
        Play.Start(savedPrefs: Newtonsoft.Json.JsonConvert.SerializeObject(new { PP_SAVE_DATA_END_GAME = queued }));
        Assert.Equal(2, GameSparksServer.Requests.FindAll(r => r.Key == "UPDATE_RESULT_CAMPAIGN").Count);
        Assert.Equal("[]", PlayerPrefs.GetString("PP_SAVE_DATA_END_GAME"));
        // The replies keep the chances of LOAD_DATA_PLAYER, and its one stamina countdown runs.
        GameHost.Tap("UIMainMenu/BottomLeftObject/BtnAstrology");
        GameHost.Wait(61);
        Assert.True(Play.Shows("txtChance = 2/2"));
        Assert.Single(GameSparksServer.Requests.FindAll(r => r.Key == "UPDATE_STAMINA"));
    }
}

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
        Play.Start(scene: 4);
        Assert.Equal(1, EngineLoop.ActiveScene);
        Assert.NotNull(UIMainMenu.Instance);
    }
}
