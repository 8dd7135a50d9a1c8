/*
 * Drives the astrology mode through its menu as a player would. Each test boots a player against
 * server replies it may change, opens the astrology panel, and checks the level list, buying
 * chances and stars, the temple map, its altars and boss, the win result and the drops. The
 * helpers build on each other in order: Open boots and opens the panel, TapRow picks a row,
 * StartLevel starts level 1 and returns the hero, and StandAt walks that hero to a named child of
 * the map. A test that needs the boss lights both temples first and then stands at both altars.
 */
using System;
using System.Linq;
using GameSparks.Core;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AstrologyTests
{
    /// <summary>Boots a player whose LOAD_DATA_PLAYER and GET_LEVEL_ASTROLOGY replies have these fields changed (and the
    /// server's data by `change`) and opens the astrology panel.</summary>
    static UIAstrology Open(string player = "{}", string levels = "{}", Action<JObject> change = null)
    {
        // The player and levels JSON are merged into their two replies before `change` runs, so
        // `change` sees the merged data and can override it. JObject.Merge merges nested objects
        // field by field, so "{\"player_Data\":{\"Stars\":5}}" changes only Stars and keeps the
        // rest of player_Data.
        Play.StartWithServer(data =>
        {
            ((JObject)data["LOAD_DATA_PLAYER"]).Merge(JObject.Parse(player));
            ((JObject)data["GET_LEVEL_ASTROLOGY"]).Merge(JObject.Parse(levels));
            change?.Invoke(data);
        });
        // The panel is reached through the menu button, and the instance read after the two-second
        // wait is the one returned.
        GameHost.Tap("UIMainMenu/BottomLeftObject/BtnAstrology");
        GameHost.Wait(2);
        return UIAstrology.Instance;
    }

    /// <summary>Taps the level row at this place of the list (the rows share one name).</summary>
    static void TapRow(int index)
    {
        // The index follows ListItem's order, which the list test shows to be levels 1, 2 and 3.
        GameHost.Tap(UIAstrology.Instance.ListItem[index].gameObject);
    }

    /// <summary>Starts level 1 from its row and runs until the hero is on its map.</summary>
    static HeroController StartLevel(Action<JObject> change = null)
    {
        Open(change: change);
        // Row 0 is level 1, which the default data lets the player start; scene 2 is the level
        // scene, waited for with a limit of 30 before 3 more seconds.
        TapRow(0);
        EngineLoop.RunUntil(() => EngineLoop.ActiveScene == 2, 30);
        GameHost.Wait(3);
        return GamePlayController.Instance.CurrentHero;
    }

    /// <summary>Walks the hero with the joystick straight to the map's child (or against it), then waits there.</summary>
    static void StandAt(HeroController hero, string mapChild, float seconds)
    {
        // The drag points along the unit vector toward the target, scaled to 100, and lasts the
        // distance divided by 3.4, so a target 6.8 units away gets a 2-second drag.
        var way = MapAstrologyController.Instance.transform.Find(mapChild).position - hero.transform.position;
        GameHost.Drag(PlayLevel.Joystick, way.normalized.x * 100, way.normalized.y * 100, way.magnitude / 3.4f);
        GameHost.Wait(seconds);
    }

    /// <summary>Lights both temples of level 1, which opens the gate to the altars.</summary>
    static void LightTheTemples(HeroController hero)
    {
        // 5.2 seconds is a little over the five seconds a temple must be held.
        StandAt(hero, "Temple0", 5.2f);
        StandAt(hero, "Temple1", 5.2f);
    }

    [Fact]
    public void TheListShowsEachLevelsStarsTheChancesAndTheLocks()
    {
        var astrology = Open();
        // The default reply gives two chances out of two.
        Assert.Equal("2/2", astrology.txtChance.text);
        var rows = astrology.ListItem.Select(r => r.GetComponent<LevelAstrologyDetail>()).ToList();
        Assert.Equal(new[] { 1, 2, 3 }, rows.Select(r => r.levelAstrologyModel.level));
        // The required-star text holds only the slash and the number, and the current count is a
        // separate text: the player has 3 stars against level 2's 5, which is why the purchase
        // test below asks for 2 more.
        Assert.Equal("/5", rows[1].txtRequiredStar.text);
        Assert.Equal("3", rows[1].txtcurrentStar.text);
        // Level 3 asks for player level 10, and stands above the player's progress (index 1).
        Assert.True(rows[2].BgRequiredLevel.activeSelf);
        // A locked row has its UIButton disabled and is tinted grey, while a reachable row keeps
        // both its UIButton and its Button enabled.
        Assert.False(rows[2].GetComponent<UIButton>().enabled);
        Assert.Equal(Color.grey, rows[2].GetComponent<Image>().color);
        Assert.True(rows[1].GetComponent<UIButton>().enabled && rows[1].GetComponent<Button>().enabled);
        // Opened again, the panel shows the levels once.
        GameHost.Tap("UIMainMenu/UIAstrology/btnBack");
        GameHost.Wait(2);
        GameHost.Tap("UIMainMenu/BottomLeftObject/BtnAstrology");
        GameHost.Wait(2);
        // Three children and not six shows that reopening replaced the rows rather than adding a
        // second set.
        Assert.Equal(3, astrology.levelHoroParent.childCount);
    }

    [Fact]
    public void ARowWithAChanceAndEnoughStarsStartsItsTempleMap()
    {
        StartLevel();
        // Besides the scene change, the game mode, level 1's map and the map controller's instance
        // must all be set.
        Assert.Equal(MODE_GAME.ASTROLOGY, GlobalData.ModeGame);
        Assert.Equal("Astrology1", DataManager.Instance.CurrentMap.name);
        Assert.NotNull(MapAstrologyController.Instance);
    }

    [Fact]
    public void ARowAboveThePlayersProgressIsGreyAndItsTapStartsNothing()
    {
        // Stars 5 meets row 1's star need, so only LevelAstrologyID 0 keeps it locked; the tap
        // must leave the menu, scene 1, in place.
        var astrology = Open("{\"player_Data\":{\"Stars\":5}}", "{\"LevelAstrologyID\":0}");
        Assert.Equal(Color.grey, astrology.ListItem[1].GetComponent<Image>().color);
        TapRow(1);
        GameHost.Wait(3);
        Assert.Equal(1, EngineLoop.ActiveScene);
    }

    [Fact]
    public void ARowWithoutAChanceOffersOneAndBuysItWithDiamonds()
    {
        var astrology = Open("{\"Chance\":0}");
        // With Chance 0 the tap shows a purchase prompt instead of starting the map.
        TapRow(0);
        Assert.True(Play.Shows("No chances left. Buy one for <color=#00FF02FF><b>10</b></color> diamonds?"));
        GameHost.Tap("UIMainMenu/DialogYesNo/btnYes");
        GameHost.Wait(0.5f);
        // The request carries the price 10 shown in the prompt; 40 diamonds left means 50 before
        // the purchase, and no purchase turn remains afterwards.
        Assert.Equal("10", GameSparksServer.Requests.Single(r => r.Key == "BUY_CHANCE").Attributes["price"].ToString());
        Assert.Equal("1/2", astrology.txtChance.text);
        Assert.Equal(40, DataManager.Instance.GetPlayerDiamond());
        Assert.Equal(0, DataManager.Instance.PlayerData.TurnBuyAstrology.get());
        // Buying a chance does not start the level: the menu stays.
        Assert.Equal(1, EngineLoop.ActiveScene);
    }

    [Fact]
    public void ARowShortOfStarsBuysThemWithGold()
    {
        var astrology = Open();
        // Row 1 needs 5 stars and the player has 3, so the prompt asks for 5 - 3 = 2.
        TapRow(1);
        Assert.True(Play.Shows("You need <color=#00FF02FF><b>2</b></color> more stars"));
        GameHost.Tap("UIMainMenu/DialogYesNo/btnYes");
        GameHost.Wait(0.5f);
        var request = GameSparksServer.Requests.Single(r => r.Key == "BUY_STAR_GOLD");
        // The request carries 400 gold for level 2, and the player's 1000 gold falls to 600.
        Assert.Equal("400 2", request.Attributes["gold"] + " " + request.Attributes["level"]);
        // Every row then shows 5, since the star count belongs to the player and not to the row.
        Assert.All(astrology.ListItem, r => Assert.Equal("5", r.GetComponent<LevelAstrologyDetail>().txtcurrentStar.text));
        Assert.Equal(600, DataManager.Instance.GetPlayerGold());
    }

    [Theory]
    [InlineData("{\"Chance\":0,\"player_Data\":{\"Diamond\":5}}", "Not enough diamonds")]
    [InlineData("{\"Chance\":0,\"BuyAstrology\":0}", "No more chances can be bought today")]
    [InlineData("{\"player_Data\":{\"Gold\":100}}", "Not enough gold")]
    public void TooFewDiamondsNoTurnLeftOrTooLittleGoldIsRefused(string player, string refusal)
    {
        Open(player);
        // The gold case taps row 1, the one short of stars; the chance cases tap row 0 with Chance
        // 0. Diamonds 5 is short of the price 10, BuyAstrology 0 leaves no turn, and Gold 100 is
        // short of 400.
        TapRow(player.Contains("Gold") ? 1 : 0);
        GameHost.Tap("UIMainMenu/DialogYesNo/btnYes");
        GameHost.Wait(0.5f);
        Assert.True(Play.Shows(refusal));
        // A refusal must come with no purchase request of either kind.
        Assert.False(Play.Sent("BUY_CHANCE") || Play.Sent("BUY_STAR_GOLD"));
    }

    [Fact]
    public void TemplesHeldFiveSecondsLightAndTheLastOpensTheGate()
    {
        var hero = StartLevel();
        var map = MapAstrologyController.Instance;
        StandAt(hero, "Temple0", 3);
        StandAt(hero, "Temple1", 3);
        // Three seconds at each temple, short of the five needed, lights neither.
        Assert.Equal(0, map.CountTempActive());
        StandAt(hero, "Temple0", 5.2f);
        Assert.True(map.listAstrologyTemp[0].isActive);
        // Child 1 of the gate stays active after one temple and goes off after both, when the
        // screen shows the 2 / 2 count.
        Assert.True(map.ActiveLockgate.transform.GetChild(1).gameObject.activeSelf);
        StandAt(hero, "Temple1", 5.2f);
        Assert.Equal(2, map.CountTempActive());
        Assert.True(Play.Shows("2 / 2"));
        Assert.False(map.ActiveLockgate.transform.GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void AnAltarOpensItsBarrierAndTheLastRevealsTheBoss()
    {
        var hero = StartLevel();
        // The barrier and boss are looked up before the walk so the same objects are checked after
        // it; the first altar turns off the barrier's collider but leaves the boss hidden, and the
        // second shows it.
        var barrier = UnityEngine.Object.FindObjectOfType<BarrierAstrologyScript>();
        var boss = MapAstrologyController.Instance.transform.Find("BossObject");
        LightTheTemples(hero);
        StandAt(hero, "Altar0", 2);
        Assert.False(barrier.GetComponent<BoxCollider2D>().enabled);
        Assert.False(boss.gameObject.activeSelf);
        StandAt(hero, "Altar1", 2);
        Assert.True(boss.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(0, 3)]
    [InlineData(100, 2)]
    [InlineData(190, 1)]
    public void KillingTheBossWinsWithStarsForTheTimeTaken(float seconds, int stars)
    {
        // Stars follow the time taken before the boss dies: with 0 extra seconds the win gives 3
        // stars, with 100 it gives 2 and with 190 it gives 1.
        var hero = StartLevel(PlayLevel.Hits(3000));
        GameHost.Wait(seconds);
        LightTheTemples(hero);
        StandAt(hero, "Altar0", 2);
        StandAt(hero, "Altar1", 2);
        var played = new System.Collections.Generic.List<string>();
        // The listener is added before the fight, so it records every animation the victory
        // skeleton starts; 2 stars expects "victory_2star" among them.
        UIGamePlayController.Instance.skeletonAnimationVictory.AnimationState.Start += e => played.Add(e.Animation.Name);
        var boss = UnityEngine.Object.FindObjectOfType<BossController>();
        Assert.True(PlayLevel.Fight(() => boss.hp == 0, 10));
        GameHost.Wait(5);
        Assert.Equal(GAME_STATE.gameVictory, GamePlayController.Instance.gameState);
        // The result request must name level 1, the level that was played.
        Assert.Equal("1", GameSparksServer.Requests.Single(r => r.Key == "UPDATE_RESULT_ASTROLOGY").Attributes["level"].ToString());
        Assert.Contains("victory_" + stars + "star", played);
    }

    [Fact]
    public void DropsComeFromTheLevelPlayedNotTheNextOne()
    {
        StartLevel();
        // Twenty spawns give the drops many tries; every dropped item type must be in level 1's
        // item list, so a drop table read from level 2 would fail.
        for (int i = 0; i < 20; i++) GamePlayController.Instance.SpawnIngameItem(100, Vector3.zero);
        var level1 = DataManager.Instance.GetLevelAstrologyModelByID(1).ListItem.Select(d => d.ItemType).ToList();
        var dropped = UnityEngine.Object.FindObjectsOfType<Item>().Select(i => i.item.itemType).ToList();
        Assert.NotEmpty(dropped);
        Assert.All(dropped, t => Assert.Contains(t, level1));
    }

    [Fact]
    public void AWinWhoseResultTheServerRefusesStillShowsTheVictory()
    {
        var hero = StartLevel(data =>
        {
            // The ERRORS entry sets an error reply for UPDATE_RESULT_ASTROLOGY after the hits
            // change is applied.
            PlayLevel.Hits(3000)(data);
            data["ERRORS"] = JObject.Parse("{\"UPDATE_RESULT_ASTROLOGY\": {\"error\": \"SCRIPT_ERROR\"}}");
        });
        LightTheTemples(hero);
        StandAt(hero, "Altar0", 2);
        StandAt(hero, "Altar1", 2);
        var boss = UnityEngine.Object.FindObjectOfType<BossController>();
        Assert.True(PlayLevel.Fight(() => boss.hp == 0, 10));
        GameHost.Wait(5);
        // The request must still be sent and the victory panel still be active despite the error
        // reply.
        Assert.True(Play.Sent("UPDATE_RESULT_ASTROLOGY"));
        Assert.True(PlayLevel.UI.Victory.activeInHierarchy);
    }
}
