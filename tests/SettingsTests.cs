/*
 * Drives the home menu's settings panel through the host. Each test boots a returning player with
 * Play.Start, opens the panel by its button, then taps, types or calls handlers by name. It checks
 * the sound values, the avatar and name sent to the server and shown, account linking, and the
 * stack of open panels. State is read both from the live objects and from the screen text that
 * Play.Shows searches. Server replies come from the default data unless a test calls SetReply
 * before the tap that sends the request.
 */
using System.Linq;
using GameSparks.Core;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    /// <summary>
    /// Path prefix of the settings panel and its children, as GameHost.Tap and Find take them.
    /// </summary>
    const string Setting = "UIMainMenu/UISetting/";
    /// <summary>
    /// The name dialog lives under the tutorial object, not under the settings panel, so it needs
    /// its own prefix.
    /// </summary>
    const string ChangeName = "UIMainMenu/uiTutorial/uiChangeName/";

    /// <summary>
    /// Read on each use, so after GameHost.Start reboots the game it returns the new menu's panel
    /// and not the old one.
    /// </summary>
    static UISetting Ui { get { return UIMainMenu.Instance.UISetting; } }

    /// <summary>
    /// Every test here starts with this, so each one runs on a fresh boot with default prefs and a
    /// reset server.
    /// </summary>
    static void OpenSettings()
    {
        Play.Start();
        GameHost.Tap("UIMainMenu/BottomLeftObject/BtnSetting");
    }

    /// <summary>
    /// Builds avatar data that never comes from the server, so OnSelectAvatarClick can be fed any
    /// price, currency and level.
    /// </summary>
    static AvatarData Avatar(string id, int price, string currency, int level)
    {
        return new AvatarData(JSON.Parse("{\"avatarId\":\"" + id + "\",\"price\":" + price + ",\"currency\":\"" + currency
            + "\",\"unlockedLevel\":" + level + "}"));
    }

    [Fact]
    public void MusicMuteAndVolumeApplyToTheMusicAndAreKeptAfterARestart()
    {
        OpenSettings();
        // Held across the taps, so the asserts check the same AudioSource the toggle and buttons
        // act on.
        var music = SoundController.Instance.Music;
        GameHost.Tap(Setting + "BGMMute");
        Assert.True(music.mute);
        GameHost.Tap(Setting + "BGMMute");
        Assert.False(music.mute);
        // Two minus taps take the volume to 0.8, which matches steps of a tenth from full volume.
        GameHost.Tap(Setting + "BtnMinusBGM");
        GameHost.Tap(Setting + "BtnMinusBGM");
        Assert.Equal(0.8f, music.volume, 3);
        GameHost.Tap(Setting + "BtnClose");

        // Reboots in place without a new prefs file, so the 0.8 read after the restart must have
        // been saved and loaded, and the slider and toggle must show it.
        GameHost.Start();
        Assert.Equal(0.8f, SoundController.Instance.Music.volume, 3);
        GameHost.Tap("UIMainMenu/BottomLeftObject/BtnSetting");
        Assert.Equal(0.8f, Ui.BGMslider.value, 3);
        Assert.False(Ui.BGMMute.isOn);
    }

    [Fact]
    public void PlusAndMinusStepByATenthAndStopAtTheEnds()
    {
        OpenSettings();
        // Plus at the top leaves 1, and one minus then gives 0.9.
        GameHost.Call("UISetting.OnBtnAddSFXClick");
        Assert.Equal(1f, DataManager.Instance.SFXValue);
        GameHost.Call("UISetting.OnBtnMinusSFXClick");
        Assert.Equal(0.9f, DataManager.Instance.SFXValue, 3);
        // Ten of the twelve taps reach 0 from full volume; the last two must keep it at 0 rather
        // than going below.
        for (int i = 0; i < 12; i++) GameHost.Call("UISetting.OnBtnMinusBGMClick");
        Assert.Equal(0f, DataManager.Instance.BGMValue);
    }

    [Fact]
    public void BuyingAnAvatarWithGoldShowsItOnHome()
    {
        OpenSettings();
        GameHost.Tap(Setting + "BtnChangeAvatar");
        var item = Ui.ChangeAvatarContainer.GetComponentsInChildren<ChangeAvatarItem>().Single(i => i.avatarData.avatarId == "avatar3");
        GameHost.Tap(item.btn.gameObject);
        // Before buying, the gold button shows the 500 price.
        Assert.True(Play.Shows("BtnChangeGold/") && Play.Shows(" = 500"));

        // The scripted reply carries the player's gold after payment, and txtGold is later checked
        // against it.
        GameSparksServer.SetReply("SET_AVATAR", "{\"Gold\":500}");
        GameHost.Tap(Setting + "ChangeAvatar/BtnChangeGold");
        // One frame lets the reply be handled before the request, the home avatar sprite and the
        // Used mark are checked.
        EngineLoop.Step();
        Assert.Equal("avatar3", GameSparksServer.Requests.Last(r => r.Key == "SET_AVATAR").Attributes["avatarId"]);
        Assert.Equal("avatar3_on", UIMainMenu.Instance.PlayerAvatar.sprite.name);
        Assert.True(item.Used.activeSelf);
        Assert.True(Play.Shows("txtGold = 500"));
    }

    [Theory]
    [InlineData("free", 0, "diamond", 1, "BtnChangeFree", true)]
    [InlineData("diamond", 50, "diamond", 1, "BtnChangeDiamond", true)]
    [InlineData("dear", 60, "diamond", 1, "BtnChangeDiamond", false)]
    [InlineData("rich", 5000, "gold", 1, "BtnChangeGold", false)]
    [InlineData("high", 0, "diamond", 5, "BtnChangeFree", false)]
    [InlineData("avatar1", 0, "diamond", 1, "BtnChangeFree", false)]
    public void AnAvatarIsOfferedOnlyWithinThePlayersLevelAndMeans(string id, int price, string currency, int level, string button, bool sold)
    {
        OpenSettings();
        GameHost.Tap(Setting + "BtnChangeAvatar");
        Ui.OnSelectAvatarClick(Avatar(id, price, currency, level));
        // Checks all three buttons, so the expected one is shown and the other two are hidden.
        foreach (var b in new[] { "BtnChangeFree", "BtnChangeGold", "BtnChangeDiamond" })
            Assert.Equal(b == button, GameHost.Find(Setting + "ChangeAvatar/" + b).activeSelf);
        GameHost.Tap(Setting + "ChangeAvatar/" + button);
        Assert.Equal(sold, Play.Sent("SET_AVATAR"));
    }

    [Fact]
    public void ANewNameIsSentAndShownOnHomeAndInSettings()
    {
        OpenSettings();
        GameHost.Tap(Setting + "BtnChangeName");
        // Typing goes through the input field, as a player would enter it.
        GameHost.Type(ChangeName + "InputField", "Neo");
        GameHost.Tap(ChangeName + "btnOk");
        EngineLoop.Step();
        Assert.Equal("Neo", GameSparksServer.Requests.Last(r => r.Key == "UPDATE_DISPLAYNAME").Attributes["displayName"]);
        Assert.True(Play.Shows("txtPlayerName = Neo"));
        Assert.Equal("Neo", Ui.txtName.text);
        Assert.False(UIMainMenu.Instance.uiTutorial.uiChangeName.gameObject.activeSelf);
        // The top of the panel stack must be settings again, so the name dialog does not leave a
        // panel entry behind.
        Assert.Equal(HOME_PANEL_UI.setting, UIMainMenu.Instance.CurrentUI.Peek());
    }

    [Fact]
    public void AnEmptyNameOnlyFlashesItsWarning()
    {
        OpenSettings();
        GameHost.Tap(Setting + "BtnChangeName");
        GameHost.Tap(ChangeName + "btnOk");
        var warning = UIMainMenu.Instance.uiTutorial.uiChangeName.WarningText;
        Assert.True(warning.activeSelf);
        // The warning is gone after 1.1 seconds, so it only flashes, and the dialog stays open for
        // another try.
        GameHost.Wait(1.1f);
        Assert.False(warning.activeSelf);
        Assert.False(Play.Sent("UPDATE_DISPLAYNAME"));
        Assert.True(UIMainMenu.Instance.uiTutorial.uiChangeName.gameObject.activeSelf);
    }

    [Theory]
    [InlineData("BtnLoginFacebook", "FacebookConnectRequest", 2)]
    [InlineData("BtnLoginGoogle", "GooglePlusConnectRequest", 3)]
    public void LinkingAnAccountConnectsItRecordsItAndReloadsTheMenu(string button, string request, int login)
    {
        OpenSettings();
        GameHost.Tap(Setting + button);
        EngineLoop.Step();
        Assert.True(Play.Sent(request));
        Assert.Equal(login, PlayerPrefs.GetInt("PP_LOGIN"));
        // Linking reloads through scene 0 within a second, and the menu scene 1 must come back
        // within 60 seconds.
        Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveScene == 0, 1f));
        Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveScene == 1, 60f));
        EngineLoop.Run(1f);
        GameHost.Tap("UIMainMenu/BottomLeftObject/BtnSetting");
        // After the reload the other provider's button is hidden.
        Assert.False(GameHost.Find(Setting + (login == 2 ? "BtnLoginGoogle" : "BtnLoginFacebook")).activeSelf);
        GameHost.Tap(Setting + button);
        // A second tap on the linked button sends no second request, so exactly one stays in the
        // log.
        Assert.Single(GameSparksServer.Requests.FindAll(r => r.Key == request));
    }

    [Fact]
    public void CreditsOpenOverTheSettingsAndCloseBackToThem()
    {
        OpenSettings();
        GameHost.Tap(Setting + "BtnShowCredits");
        Assert.True(Ui.Credits.activeSelf);
        // Credits are pushed onto the panel stack above settings.
        Assert.Equal(HOME_PANEL_UI.credit, UIMainMenu.Instance.CurrentUI.Peek());
        GameHost.Tap(Setting + "Credits/BtnCloseCredits");
        Assert.False(Ui.Credits.activeSelf);
        Assert.True(Ui.gameObject.activeSelf);
        GameHost.Tap(Setting + "BtnClose");
        Assert.False(Ui.gameObject.activeSelf);
        // Closing both panels pops back down to the home entry alone.
        Assert.Equal(new[] { HOME_PANEL_UI.home }, UIMainMenu.Instance.CurrentUI.ToArray());
    }
}
