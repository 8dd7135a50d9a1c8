/*
 * Drives the settings panel: name and avatar display, music and sound volume and mute, credits,
 * avatar purchase or selection, and Facebook or Google account linking through GameSparks.
 * SetupData opens the panel and pushes it on UIMainMenu's CurrentUI stack. Each sub-panel pushes
 * its own entry when shown and pops it when hidden. Picking an avatar item calls
 * OnSelectAvatarClick, which stores the id and shows exactly one of three apply buttons; applying
 * sends that id through RequestData, and RefreshUIAfterSetAvatar redraws the panel afterwards. A
 * successful account link stores the login type in PlayerPrefs under PP_LOGIN and reloads the
 * scene, and SetupData reads that key to lock the login buttons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Api.Responses;
using GameSparks.Api.Requests;
using Facebook.Unity;

[System.Serializable]
public class AvatarData
{
    public string avatarId;
    public int price;
    public string currency;
    public int unlockedLevel;

    /// <summary>
    /// Reads the four fields by key from a SimpleJSON node; currency is compared against "gold"
    /// elsewhere, so any other value is handled as diamonds.
    /// </summary>
    public AvatarData(SimpleJSON.JSONNode data)
    {
        this.avatarId = data["avatarId"].Value;
        this.price = data["price"].AsInt;
        this.currency = data["currency"].Value;
        this.unlockedLevel = data["unlockedLevel"].AsInt;
    }
}

    /// <summary>
    /// Settings panel controller; avatar list items report selections back to it through
    /// OnSelectAvatarClick.
    /// </summary>
    public class UISetting : MonoBehaviour
{
    [SerializeField] public Image Avatar;
    [SerializeField] public Text txtName;
    [SerializeField] public UIButton BtnChangeName;
    [SerializeField] public UIButton BtnChangeAvatar;
    [SerializeField] public UIButton BtnClose;
    [SerializeField] public UIButton BtnClose2;

    [SerializeField] public UIButton BtnLoginFacebook;
    [SerializeField] public UIButton BtnLoginGoogle;
    [SerializeField] public Slider BGMslider;
    [SerializeField] public Slider SFXslider;
    [SerializeField] public Toggle BGMMute;
    [SerializeField] public Toggle SFXMute;
    [SerializeField] public UIButton BtnShowCredits;
    [SerializeField] public UIButton BtnCloseCredits;
    [SerializeField] public UIButton BtnCloseCredits2;
    [SerializeField] public UIButton BtnCloseCredits3;
    [SerializeField] public GameObject Credits;
    [SerializeField] public UIButton BtnHideChangeAvatar;
    [SerializeField] public UIButton BtnHideChangeAvatar2;
    [SerializeField] public UIButton BtnApplyChangeAvatar;
    [SerializeField] public GameObject ChangeAvatar;
    [SerializeField] public GameObject ChangeAvatarItem;
    [SerializeField] public Transform ChangeAvatarContainer;
    [SerializeField] public UIButton BtnChangeGold;
    [SerializeField] public UIButton BtnChangeDiamond;
    [SerializeField] public UIButton BtnChangeFree;

    /// <summary>
    /// Filled once, on the first SetupData call, and used to move the selected and in-use
    /// highlights between items.
    /// </summary>
    private List<ChangeAvatarItem> ListChangeAvatarItems = new List<ChangeAvatarItem>();
    /// <summary>
    /// Set only by OnSelectAvatarClick; the apply buttons stay suspended until a selection has
    /// enabled one of them.
    /// </summary>
    private string selectedAvatarId = string.Empty;
    /// <summary>
    /// Keeps SetupData from spawning the avatar items again each time the panel reopens.
    /// </summary>
    private bool firstime = true;

    private void Start()
    {
        // Both close buttons share OnHide, so the stack pop and the saving of volume values happen
        // the same way for either one.
        BtnClose.SetUpEvent(OnHide);        
        BtnClose2.SetUpEvent(OnHide);
        BtnChangeName.SetUpEvent(OnBtnChangeNameClick);
        txtName.text = GameManager.Instance.PlayerName;
        
        BtnChangeAvatar.SetUpEvent(OnBtnChangeAvatarClick);

        BtnShowCredits.SetUpEvent(ShowCredits);
        BtnCloseCredits.SetUpEvent(HideCredits);
        BtnCloseCredits2.SetUpEvent(HideCredits);
        BtnCloseCredits3.SetUpEvent(HideCredits);

        BtnHideChangeAvatar.SetUpEvent(HideChangeAvatar);
        BtnHideChangeAvatar2.SetUpEvent(HideChangeAvatar);
        // All three apply buttons run the same handler; which one is visible only changes the
        // price and currency shown to the player.
        BtnChangeGold.SetUpEvent(OnApplyChangeAvatarClick);
        BtnChangeDiamond.SetUpEvent(OnApplyChangeAvatarClick);
        BtnChangeFree.SetUpEvent(OnApplyChangeAvatarClick);
        BtnLoginFacebook.SetUpEvent(ConnectFacebookToGameSparks);
        BtnLoginGoogle.SetUpEvent( GoogleConnect);

    }

        public void OnApplyChangeAvatarClick()
    {
        // Nothing on screen changes here; RefreshUIAfterSetAvatar updates the sprites and
        // highlights from GameManager.Instance.PlayerAvatar.
        RequestData.Instance.SetAvatar(selectedAvatarId);
    }   

    /// <summary>
    /// Marks only the item whose id matches as in use. It then leaves a disabled Free button as the
    /// only apply button, because the chosen avatar is now the current one; this is the same state
    /// OnSelectAvatarClick gives the current avatar.
    /// </summary>
    public void RefreshUIAfterSetAvatar(string avatarID)
    {
        Avatar.sprite = GameManager.Instance.PlayerAvatar;
        UIMainMenu.Instance.PlayerAvatar.sprite = GameManager.Instance.PlayerAvatar;

        for (int i = 0; i < ListChangeAvatarItems.Count; i++)
        {
            if (ListChangeAvatarItems[i].avatarData.avatarId == avatarID)
            {
                ListChangeAvatarItems[i].ActiveUsedBg(true);
            }
            else
            {
                ListChangeAvatarItems[i].ActiveUsedBg(false);
            }
        }

        BtnChangeGold.gameObject.SetActive(false);
        BtnChangeDiamond.gameObject.SetActive(false);
        BtnChangeFree.gameObject.SetActive(true);
        BtnChangeFree.OnDisableButton();
        BtnChangeFree.SuspendClick(true);
    }   

    /// <summary>
    /// Opens the avatar panel with a disabled, click-suspended Free button, so nothing can be
    /// applied until an item is picked. HideChangeAvatar pops the entry pushed here.
    /// </summary>
    void OnBtnChangeAvatarClick()
    {
        BtnChangeGold.gameObject.SetActive(false);
        BtnChangeDiamond.gameObject.SetActive(false);
        BtnChangeFree.gameObject.SetActive(true);
        BtnChangeFree.OnDisableButton();
        BtnChangeFree.SuspendClick(true);
        ChangeAvatar.SetActive(true);
        UIMainMenu.Instance.CurrentUI.Push(HOME_PANEL_UI.changeAvatar);
    }

    /// <summary>
    /// Chooses the one apply button to show. The current avatar gets a disabled Free button. An
    /// unlocked avatar gets Free enabled at price 0, or a gold or diamond button enabled only if
    /// the player can pay. A locked avatar gets its button disabled whatever its price. Example:
    /// 500 gold, unlockedLevel 10, player level 12 with 300 gold shows the gold button reading 500,
    /// disabled; at player level 8 it is disabled regardless of gold.
    /// </summary>
    public void OnSelectAvatarClick(AvatarData avatarData)
    {
        selectedAvatarId = avatarData.avatarId;

        // All three buttons are hidden and suspended first, so at most one ends up visible and
        // clickable after the branches below.
        BtnChangeGold.gameObject.SetActive(false);
        BtnChangeDiamond.gameObject.SetActive(false);
        BtnChangeFree.gameObject.SetActive(false);
        BtnChangeDiamond.SuspendClick(true);
        BtnChangeFree.SuspendClick(true);
        BtnChangeGold.SuspendClick(true);

        if (avatarData.avatarId == DataManager.Instance.PlayerData.avataType)
        {
            BtnChangeFree.gameObject.SetActive(true);
            BtnChangeFree.OnDisableButton();
            BtnChangeFree.SuspendClick(true);
        }
        else if (avatarData.unlockedLevel <= DataManager.Instance.PlayerData.Level)
        {
            if(avatarData.price == 0)
            {
                BtnChangeFree.gameObject.SetActive(true);
                BtnChangeFree.OnEnableButton();
                BtnChangeFree.SuspendClick(false);
            }
            else if(avatarData.currency == "gold")
            {
                // The price label is expected at child index 2 of the button's transform.
                BtnChangeGold.transform.GetChild(2).GetComponent<Text>().text = avatarData.price.ToString();
                BtnChangeGold.gameObject.SetActive(true);
                // Having exactly the price is enough: a price of 300 with 300 gold enables the
                // button.
                if (avatarData.price <= DataManager.Instance.PlayerData.Gold)
                {
                    BtnChangeGold.OnEnableButton();
                    BtnChangeGold.SuspendClick(false);
                }
                else
                {
                    BtnChangeGold.OnDisableButton();
                    BtnChangeGold.SuspendClick(true);
                }
            }
            else
            {
                BtnChangeDiamond.transform.GetChild(2).GetComponent<Text>().text = avatarData.price.ToString();
                BtnChangeDiamond.gameObject.SetActive(true);
                if (avatarData.price <= DataManager.Instance.PlayerData.Diamond)
                {
                    BtnChangeDiamond.OnEnableButton();
                    BtnChangeDiamond.SuspendClick(false);
                }
                else
                {
                    BtnChangeDiamond.OnDisableButton();
                    BtnChangeDiamond.SuspendClick(true);
                }
            }
        }
        else
        {
            if(avatarData.price == 0)
            {
                BtnChangeFree.gameObject.SetActive(true);
                BtnChangeFree.OnDisableButton();
                BtnChangeFree.SuspendClick(true);
            }
            else if(avatarData.currency == "gold")
            {
                BtnChangeGold.transform.GetChild(2).GetComponent<Text>().text = avatarData.price.ToString();
                BtnChangeGold.gameObject.SetActive(true);
                BtnChangeGold.OnDisableButton();
                BtnChangeGold.SuspendClick(true);
            }
            else
            {
                BtnChangeDiamond.transform.GetChild(2).GetComponent<Text>().text = avatarData.price.ToString();
                BtnChangeDiamond.gameObject.SetActive(true);
                BtnChangeDiamond.OnDisableButton();
                BtnChangeDiamond.SuspendClick(true);
                Debug.Log($" BtnChangeDiamond.SuspendClick(true);");
            }
        }

        // Moves the selection highlight to the picked item; the in-use highlight set by
        // RefreshUIAfterSetAvatar is left as it is.
        for (int i = 0; i < ListChangeAvatarItems.Count; i++)
        {
            if (ListChangeAvatarItems[i].avatarData.avatarId == avatarData.avatarId)
            {
                ListChangeAvatarItems[i].ActiveSelectedBg(true);
            }
            else
            {
                ListChangeAvatarItems[i].ActiveSelectedBg(false);
            }
        }
    }

    /// <summary>
    /// Pops the entry pushed by OnBtnChangeAvatarClick; the push and pop must stay paired to keep
    /// CurrentUI in step with the visible panels.
    /// </summary>
    public void HideChangeAvatar()
    {
        ChangeAvatar.SetActive(false);
        UIMainMenu.Instance.CurrentUI.Pop();
    }

    /// <summary>
    /// Paired with ShowCredits, which pushes the credit entry.
    /// </summary>
    public void HideCredits()
    {
        Credits.SetActive(false);
        UIMainMenu.Instance.CurrentUI.Pop();
    }

    void ShowCredits()
    {
        Credits.SetActive(true);

        UIMainMenu.Instance.CurrentUI.Push(HOME_PANEL_UI.credit);
    }

    /// <summary>
    /// Opens the panel, pushes the setting entry that OnHide pops, and copies the saved mute flags,
    /// volumes and avatar into the controls.
    /// </summary>
    public void SetupData()
    {
        UIMainMenu.Instance.CurrentUI.Push(HOME_PANEL_UI.setting);
        gameObject.SetActive(true);
        BGMMute.isOn = DataManager.Instance.BGMMute;
        SFXMute.isOn = DataManager.Instance.SFXMute;
		
        Debug.Log("SetupData "+DataManager.Instance.BGMValue);
        BGMslider.value = DataManager.Instance.BGMValue;
        SFXslider.value = DataManager.Instance.SFXValue;
        Avatar.sprite =  GameManager.Instance.PlayerAvatar;

        if(firstime)
        {
            // Items are spawned through SmartPool and re-parented under the container, with their
            // local position and scale reset so the container's layout places them.
            for(int i = 0; i < DataManager.Instance.ListAvatarData.Count; i++)
            {
                GameObject avatarItem = SmartPool.Instance.Spawn(ChangeAvatarItem, Vector3.zero, Quaternion.identity);
                var changeAvatarItem = avatarItem.GetComponent<ChangeAvatarItem>();
                changeAvatarItem.SetUpdata(DataManager.Instance.ListAvatarData[i]);

                ListChangeAvatarItems.Add(changeAvatarItem);

                avatarItem.transform.SetParent(ChangeAvatarContainer);
                avatarItem.transform.localPosition = Vector3.zero;
                avatarItem.transform.localScale = Vector3.one;
            }
        }
        // Cleared whether or not the loop ran, so the list is built at most once per panel
        // instance.
        firstime = false;
        

        // PP_LOGIN is 2 after a Facebook link and 3 after a Google link; each value disables its
        // own button and hides the other one. Value 1, another value, or a missing key leaves both
        // buttons as they are.
        if( PlayerPrefs.HasKey("PP_LOGIN"))
        {
            switch(PlayerPrefs.GetInt("PP_LOGIN"))
            {
                case 1:
                    break;
                case 2:
                    BtnLoginFacebook.OnDisableButton();
                    BtnLoginFacebook.SuspendClick(true);
                    BtnLoginGoogle.gameObject.SetActive(false);
                    break;
                case 3:
                    BtnLoginGoogle.OnDisableButton();
                    BtnLoginGoogle.SuspendClick(true);
                    BtnLoginFacebook.gameObject.SetActive(false);
                break;
            }
        }
    }
    void OnBtnChangeNameClick()
    {
        UIMainMenu.Instance.uiTutorial.uiChangeName.OnShow();
    }

    /// <summary>
    /// Steps by 0.1 and clamps at 1, e.g. 0.95 becomes 1.05, then 1, before the value is saved.
    /// </summary>
    public void OnBtnAddBGMClick()
    {
        BGMslider.value += 0.1f;
        if (BGMslider.value > 1)
        {
            BGMslider.value = 1;
        }
        DataManager.Instance.BGMValue = BGMslider.value;
    }
    /// <summary>
    /// Mirror of the add step, clamping at 0, e.g. 0.05 becomes -0.05, then 0.
    /// </summary>
    public void OnBtnMinusBGMClick()
    {
        BGMslider.value -= 0.1f;
        if (BGMslider.value < 0)
        {
            BGMslider.value = 0;
        }
        DataManager.Instance.BGMValue = BGMslider.value;
    }
    public void OnBtnAddSFXClick()
    {
        SFXslider.value += 0.1f;
        if (SFXslider.value > 1)
        {
            SFXslider.value = 1;
        }
        DataManager.Instance.SFXValue = SFXslider.value;
    }
    public void OnBtnMinusSFXClick()
    {
        SFXslider.value -= 0.1f;
        if (SFXslider.value < 0)
        {
            SFXslider.value = 0;
        }
        DataManager.Instance.SFXValue = SFXslider.value;
    }

    /// <summary>
    /// Slider callbacks save every change straight away; OnHide saves the final values again.
    /// </summary>
    public void BGMsliderOnValueChange(float value)
    {        
        DataManager.Instance.BGMValue = value;
    }

    public void SFXsliderOnValueChange(float value)
    {
        DataManager.Instance.SFXValue = value;
    }

    /// <summary>
    /// Pops the setting entry pushed in SetupData before the panel is deactivated.
    /// </summary>
    public void OnHide()
    {
        UIMainMenu.Instance.CurrentUI.Pop();
        gameObject.SetActive(false);
        DataManager.Instance.BGMValue = BGMslider.value;
        DataManager.Instance.SFXValue = SFXslider.value;
    }

    /// <summary>
    /// Unmuting restarts the home music track through SoundController, while muting turns music
    /// off. Sound effects only have their flag stored.
    /// </summary>
    public void OnBGMMuteClick(bool vaule)
    {
        DataManager.Instance.BGMMute = vaule;
        if(!vaule)
        {
			SoundController.Instance.PlayMusic(AssetBundleController.Instance.LoadFromBundleSound("0_Home"),1, true);
        }
        else
        {
            SoundController.Instance.TurnOffMusic();
        }
    }
    public void OnSFXMuteClick(bool vaule)
    {
        DataManager.Instance.SFXMute = vaule;
    }

    /// <summary>
    /// If the Facebook SDK is not yet initialized, FacebookConnect is passed as the callback for
    /// FB.Init, so the login always runs after initialization.
    /// </summary>
    private void ConnectFacebookToGameSparks()
    {
        if(FB.IsInitialized)
        {
            FacebookConnect();
        }
        else
        {
            FB.Init(FacebookConnect);
        }
    }

    #region FB
    /// <summary>
    /// Requests public_profile and email. Only when the login leaves the player logged in is the
    /// access token sent to GameSparks, with linking to the current player allowed and switching
    /// permitted. On success it records PP_LOGIN 2 and reloads the scene; GameSparks errors are
    /// only logged, and a cancelled or failed Facebook login does nothing.
    /// </summary>
    public void FacebookConnect()
    {
        FB.ActivateApp();
        Debug.Log("Logging Into Facebook...");
        var perms = new List<string>() { "public_profile", "email" };
        FB.LogInWithReadPermissions(perms, delegate (ILoginResult result)
        {
            if (FB.IsLoggedIn)
            {
                Debug.Log("Logged In, Connecting GS via FB..");

                new FacebookConnectRequest()
                    .SetAccessToken(AccessToken.CurrentAccessToken.TokenString)
                    .SetDoNotLinkToCurrentPlayer(false)
                    .SetSwitchIfPossible(true)
                    .Send((fbauth_response) =>
                    {
                        if (!fbauth_response.HasErrors)
                        {
                            Debug.Log(Newtonsoft.Json.JsonConvert.SerializeObject(fbauth_response));
                            PlayerPrefs.SetInt("PP_LOGIN", 2);
                            PlayerPrefs.Save();
                            UIMainMenu.Instance.ReloadScene();

                        }
                        else
                        {
                            Debug.Log(fbauth_response.Errors.JSON);
                        }
                    });
            }
        });
    }
    #endregion
    #region GOOGLE
    /// <summary>
    /// Configures Google Play Games to request an ID token and a server auth code, then makes it
    /// the active Social platform.
    /// </summary>
    public void GoogleConnect()
    {
        var config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder()
            .RequestServerAuthCode(false)
            .RequestIdToken()
            .Build();

        GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
        // recommended for debugging:
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;

        GooglePlayGames.PlayGamesPlatform.Activate();

        // The callback does not check the success flag. It passes the server auth code to a
        // GameSparks Google connect request; only a response without errors is handled, by storing
        // PP_LOGIN 3 and reloading the scene.
        Social.localUser.Authenticate((bool success) =>
        {
            string code = ((GooglePlayGames.PlayGamesLocalUser)Social.localUser).mPlatform.GetServerAuthCode();
            new GooglePlusConnectRequest()
            .SetCode(code)
            .SetRedirectUri("http://www.gamesparks.com/oauth2callback")
            .SetDoNotLinkToCurrentPlayer(false)
            .SetSwitchIfPossible(true)
            .Send((googleAuthResponse) =>
            {
                if (!googleAuthResponse.HasErrors)
                {
                    Debug.Log(googleAuthResponse.ScriptData.JSON);
                    PlayerPrefs.SetInt("PP_LOGIN", 3);
                    PlayerPrefs.Save();
                    UIMainMenu.Instance.ReloadScene();
                }
            });
        });
    }
    #endregion
}
