/*
 * Plays short levels to their end and checks the victory, level-up, defeat and revive screens
 * together with the results sent to the server. PlayLevel starts a level with an optional edit of
 * the server data or of the hero, then joystick drags and button taps move and attack.
 * WalkIntoTheGate ends a level in a win and DieInABlast ends it in a death, after which each test
 * checks what was sent through Last or Play.Sent and what is on screen through PlayLevel.UI. Scene
 * changes are awaited with EngineLoop.RunUntil, and offline or error cases are made through
 * GameSparksServer before the action.
 */
using System.Linq;
using Xunit;
using UnityEngine;
using GameSparks.Core;

public class LevelEndTests
{
    /// <summary>
    /// Path prefix of the end-of-level panels under the gameplay UI.
    /// </summary>
    const string End = "UIGamePlayController/UIEndGame/";

    /// <summary>Walks the hero up into the open victory port of map 1 (no creeps), over the coin on the way.</summary>
    static void WalkIntoTheGate()
    {
        // Holds the joystick straight up for nine seconds.
        GameHost.Drag("UIGamePlayController/BottomLeft/joystick", 0, 100, 9f);
        GameHost.Wait(1);
    }

    /// <summary>Starts map 2 with this hero in use, its hp 40, walks it to the barrel and shoots: the blast kills it.</summary>
    static HeroController DieInABlast(string hero = "Ashe")
    {
        // Level index 1 is map 2, and the hero's HP is overridden to 40.
        var h = PlayLevel.Start(1, PlayLevel.Hero(hero, new { HP = 40 }));
        // Drags the joystick down and to the left for three seconds, then taps attack.
        GameHost.Drag("UIGamePlayController/BottomLeft/joystick", -100, -100, 3);
        GameHost.Tap("UIGamePlayController/BottomRight/BtnAttack");
        // Steps the game until the hero's HP reaches 0, or five seconds pass.
        EngineLoop.RunUntil(() => h.OnGetPercentCurrentHP() == 0, 5);
        return h;
    }

    /// <summary>
    /// Enumerable.Last throws when no request has the key, so a missing send fails the test.
    /// </summary>
    static GameSparksServer.Request Last(string key)
    {
        return GameSparksServer.Requests.Last(r => r.Key == key);
    }

    [Fact]
    public void ClearingTheLevelSendsTheResultShowsLevelUpAndVictoryAndNextGoesToTheNextMap()
    {
        // A first-clear bonus of smallpotion_2 appears on the victory screen as an item with
        // number 2.
        PlayLevel.Start(0, data => data["GET_LEVEL_CAMPAIGN"]["0"]["levels"]["FirstBonus"] = new Newtonsoft.Json.Linq.JArray("smallpotion_2"));
        WalkIntoTheGate();
        var sent = Last("UPDATE_RESULT_CAMPAIGN").Attributes;
        // The win sends level 1, result 1 for victory, the hero in use and the 10 gold picked up.
        Assert.Equal(1, System.Convert.ToInt32(sent["level"]));
        Assert.Equal(1, System.Convert.ToInt32(sent["result"]));
        Assert.Equal("Ashe", sent["heroShortCode"]);
        Assert.Equal(10, System.Convert.ToInt32(sent["gold"]));
        GameHost.Wait(1);
        // The exp gained raises the player to level 2, so the level-up panel comes before the
        // victory screen.
        Assert.True(Play.Shows("txtLevelUpLevel = 2"));
        GameHost.Tap(End + "UILevelUp/btnLevelUpOk");
        GameHost.Wait(4);
        Assert.True(PlayLevel.UI.Victory.activeInHierarchy);
        Assert.True(Play.Shows("txtVictoryGold = 10"));
        Assert.True(Play.Shows("txtVictoryCurrentExp = 10/200"));
        Assert.True(Play.Shows("txtVictoryHeroEXP = 10/150"));
        Assert.True(Play.Shows("VictoryUIItem(Clone)/number = 2"));
        Assert.True(PlayLevel.UI.btnVictoryVideoAds.gameObject.activeInHierarchy);
        GameHost.Tap(End + "Victory/ListButtonVictoryCampain/btnVictoryNext");
        Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveScene == 1, 10));
        Assert.Equal(1, GameManager.Instance.CurrentSelectedMap);
        // Clearing map 0 unlocks map 1, which Next then loads.
        Assert.Equal(MapStatus.Unlock, DataManager.Instance.ListDataMap[1].MapStatus);
    }

    [Fact]
    public void RestartSpendsTheMapsStaminaAndPlaysAgain()
    {
        PlayLevel.Start(0);
        WalkIntoTheGate();
        GameHost.Tap(End + "UILevelUp/btnLevelUpOk");
        GameHost.Wait(3);
        // Kept so the check below can see that a new controller replaced it after the reload.
        var before = GamePlayController.Instance;
        GameHost.Tap(End + "Victory/ListButtonVictoryCampain/btnVictoryRestart");
        // A restart charges the map's 5 stamina.
        Assert.Equal(-5, System.Convert.ToInt32(Last("UPDATE_STAMINA").Attributes["stamina"]));
        Assert.True(EngineLoop.RunUntil(() => GamePlayController.Instance != null && GamePlayController.Instance != before, 10));
        Assert.Equal(2, EngineLoop.ActiveScene);
    }

    [Fact]
    public void ARestartThatTimesOutOffersTheNetworkPopupWhoseButtonGoesBackToTheStart()
    {
        PlayLevel.Start(0);
        WalkIntoTheGate();
        GameHost.Tap(End + "UILevelUp/btnLevelUpOk");
        GameHost.Wait(3);
        // With the server offline, the restart's request can't complete and the network popup
        // opens.
        GameSparksServer.Offline = true;
        GameHost.Tap(End + "Victory/ListButtonVictoryCampain/btnVictoryRestart");
        Assert.True(PlayLevel.UI.PosUpErrorNetWork.activeSelf);
        GameHost.Tap("UIGamePlayController/PosUpErrorNetWork/btnErrornetWork");
        // The popup's button returns to scene 0.
        Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveScene == 0, 10));
    }

    [Fact]
    public void TheDoubleRewardVideoAddsItsGoldAndExp()
    {
        PlayLevel.Start(0);
        WalkIntoTheGate();
        GameHost.Tap(End + "UILevelUp/btnLevelUpOk");
        GameHost.Wait(3);
        // Exp is read before the video so the gain can be measured.
        var exp = DataManager.Instance.PlayerData.PlayerExp.get();
        GameHost.Tap(End + "Victory/btnVictoryVideoAds");
        GameHost.Tap("UIGamePlayController/DialogYesNo/btnYes");
        GameHost.Wait(0.5f);
        // Worked numbers: the 10 gold shown rises to 60 and exp rises by 5.
        Assert.True(Play.Shows("txtVictoryGold = 60"));
        Assert.Equal(exp + 5, DataManager.Instance.PlayerData.PlayerExp.get());
    }

    [Theory]
    [InlineData(HERO_TYPE.Ashe)]
    [InlineData(HERO_TYPE.Garen)]
    [InlineData(HERO_TYPE.Invoker)]
    [InlineData(HERO_TYPE.Graves)]
    public void TenDiamondsReviveTheDeadHeroAndPlayGoesOn(HERO_TYPE type)
    {
        var hero = DieInABlast(type.ToString());
        GameHost.Wait(1.5f);
        Assert.True(PlayLevel.UI.DialogReborn.activeSelf);
        GameHost.Tap("UIGamePlayController/DialogReborn/btnDiamon");
        GameHost.Wait(1.5f);
        // Reviving costs 10 diamonds.
        Assert.Equal(-10, System.Convert.ToInt32(Last("UPDATE_DIAMOND").Attributes["diamond"]));
        Assert.False(PlayLevel.UI.DialogReborn.activeSelf);
        Assert.Equal(GAME_STATE.playing, GamePlayController.Instance.gameState);
        // Play resumes with the hero above 30% HP.
        Assert.True(hero.OnGetPercentCurrentHP() > 0.3f);
        var x = hero.transform.position.x;
        GameHost.Drag("UIGamePlayController/BottomLeft/joystick", -100, 0, 1);
        // Moving left for one second must carry the hero more than 2 units, proving it can still
        // move.
        Assert.True(hero.transform.position.x < x - 2);
        GameHost.Wait(5);
        // Five more seconds pass without the end-of-game panel opening.
        Assert.False(PlayLevel.UI.UIEndGame.activeSelf);
    }

    [Fact]
    public void AWatchedVideoRevivesTheHero()
    {
        var hero = DieInABlast();
        GameHost.Wait(1.5f);
        GameHost.Tap("UIGamePlayController/DialogReborn/btnVideos");
        GameHost.Wait(1.5f);
        Assert.True(hero.gameObject.activeSelf);
        Assert.Equal(HERO_STATE.idle, hero.heroState);
        // The video revive spends no diamonds.
        Assert.False(Play.Sent("UPDATE_DIAMOND"));
    }

    [Theory]
    [InlineData(HERO_TYPE.Ashe)]
    [InlineData(HERO_TYPE.Graves)]
    public void LettingTheOfferRunOutShowsGameOverSendsTheLossAndHomeReturns(HERO_TYPE type)
    {
        DieInABlast(type.ToString());
        // Eight seconds let the revive offer run out untouched.
        GameHost.Wait(8);
        Assert.False(PlayLevel.UI.DialogReborn.activeSelf);
        Assert.True(PlayLevel.UI.Lose.activeInHierarchy);
        // The loss is sent as result 0.
        Assert.Equal(0, System.Convert.ToInt32(Last("UPDATE_RESULT_CAMPAIGN").Attributes["result"]));
        GameHost.Tap(End + "Lose/ListButtonLoseCampain/btnLoseHome");
        Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveScene == 1, 10));
    }

    [Fact]
    public void AWinOffLineShowsTheVictoryIsQueuedAndSentAtTheNextStart()
    {
        PlayLevel.Start(0);
        // Going offline before the win means its result can't be sent.
        GameSparksServer.Offline = true;
        WalkIntoTheGate();
        Assert.False(Play.Sent("UPDATE_RESULT_CAMPAIGN"));
        Assert.True(PlayLevel.UI.PosUpErrorNetWork.activeSelf);
        GameHost.Wait(3);
        Assert.True(PlayLevel.UI.Victory.activeInHierarchy);
        // The unsent result is stored in player prefs with Result 1.
        var queued = PlayerPrefs.GetString("PP_SAVE_DATA_END_GAME");
        Assert.Contains("\"Result\":1", queued);
        // Restarting with that stored value sends the queued result, for level 1.
        Play.Start(savedPrefs: Newtonsoft.Json.JsonConvert.SerializeObject(new { PP_SAVE_DATA_END_GAME = queued }));
        Assert.Equal(1, System.Convert.ToInt32(Last("UPDATE_RESULT_CAMPAIGN").Attributes["level"]));
    }

    [Fact]
    public void AWinWhoseResultTheServerRefusesStillShowsTheVictory()
    {
        // The result request gets a script error reply, yet the victory screen must still open.
        PlayLevel.Start(0, data => data["ERRORS"] = Newtonsoft.Json.Linq.JObject.Parse("{\"UPDATE_RESULT_CAMPAIGN\": {\"error\": \"SCRIPT_ERROR\"}}"));
        WalkIntoTheGate();
        GameHost.Wait(3);
        Assert.True(Play.Sent("UPDATE_RESULT_CAMPAIGN"));
        Assert.True(PlayLevel.UI.Victory.activeInHierarchy);
    }
}
