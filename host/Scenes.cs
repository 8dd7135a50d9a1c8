// The scenes' declarations: which root components each scene holds and which objects start hidden. Their other
// content is filled with placeholders by the engine stand-in.
using UnityEngine;

public static class Scenes
{
    static GameObject Root(string name, params System.Type[] components)
    {
        return EngineLoop.NewObject(name, null, components);
    }

    public static void Build(int index)
    {
        Root("SmartPool", typeof(SmartPool));
        Root("SoundController", typeof(SoundController));
        switch (index)
        {
            case 0:
                Root("DataManager", typeof(DataManager));
                Root("AssetBundleController", typeof(AssetBundleController));
                Root("LoadDataFromJson", typeof(LoadDataFromJson));
                Root("RequestData", typeof(RequestData));
                Root("GameManager", typeof(GameManager));
                Root("AdsManager", typeof(AdsManager));
                Root("UILogin", typeof(UILogin));
                break;
            case 1:
                // UIMainMenu first: its fields make the panels under it.
                Root("UIMainMenu", typeof(UIMainMenu));
                Root("Fading", typeof(Fading));
                Root("CountDownTime", typeof(CountDownTime));
                break;
            case 2:
                Root("SmoothCamera2D", typeof(SmoothCamera2D));
                Root("UIGamePlayController", typeof(UIGamePlayController));
                Root("GamePlayController", typeof(GamePlayController));
                break;
        }
    }

    static void Hide(GameObject go) { go.SetActive(false); }

    public static void Built(int index)
    {
        switch (index)
        {
            case 0:
                var login = Object.FindObjectOfType<UILogin>();
                Hide(login.NetworkError);
                Hide(login.PanelLoading);
                // The data assets come from the config bundle (DataManager.LoadAsset); the loading screens' art is the scene's.
                var data = Object.FindObjectOfType<DataManager>();
                data.dataBossDefault = null;
                data.dataEnemyDefault = null;
                data.dataGameConfig = null;
                data.GamePlayResource = null;
                data.dataTutorial.SpritesLoading = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
                break;
            case 1:
                MainMenu(Object.FindObjectOfType<UIMainMenu>());
                break;
        }
    }

    static void Under(GameObject parent, params Component[] children)
    {
        foreach (var c in children) c.transform.SetParent(parent.transform, false);
    }

    // Scene 1, the menu's frame: the home buttons, the dialogs and the panels that start hidden. UIInventory, UIAstrology,
    // UITransmute, LoadingSceneController, Fading and the tutorial start active and hide themselves.
    static void MainMenu(UIMainMenu menu)
    {
        Under(menu.BottomLeftObject, menu.BtnHero, menu.BtnCampaign, menu.BtnInventory, menu.BtnShop, menu.BtnTransmute,
            menu.BtnAstrology, menu.BtnSetting, menu.BtnFirstRecharge);
        Under(menu.DialogYesNo, menu.TxtDialogYesNo, menu.btnYes, menu.btnNo);
        Under(menu.DialogOk, menu.TxtDialogOk, menu.btnOk);
        Under(menu.PanelFirstRecharge, menu.BtnCloseFirstRecharge, menu.ToolTipFirstRecharge);
        var setting = menu.UISetting;
        Under(setting.Credits, setting.BtnCloseCredits, setting.BtnCloseCredits2, setting.BtnCloseCredits3);
        Under(setting.ChangeAvatar, setting.BtnHideChangeAvatar, setting.BtnHideChangeAvatar2, setting.BtnApplyChangeAvatar,
            setting.ChangeAvatarContainer, setting.BtnChangeGold, setting.BtnChangeDiamond, setting.BtnChangeFree);
        menu.uiTutorial.BtnHero = menu.BtnHero.gameObject;
        menu.uiTutorial.BtnCampain = menu.BtnCampaign.gameObject;
        menu.UISelectHero.type = HOME_PANEL_UI.hero;
        menu.UICampaign.type = HOME_PANEL_UI.campaign;
        menu.UIInventory.type = HOME_PANEL_UI.inventory;
        menu.UIShopManager.type = HOME_PANEL_UI.shop;
        menu.UITransmute.type = HOME_PANEL_UI.transmute;
        menu.UIAstrology.type = HOME_PANEL_UI.astrology;
        foreach (var go in new[] { menu.UISelectHero.gameObject, menu.UICampaign.gameObject, menu.UIShopManager.gameObject,
            menu.uiLevelDetail.gameObject, menu.UISetting.gameObject, menu.OpenChestAnimation.gameObject, menu.PanelReward.gameObject,
            menu.PanelLoading, menu.DialogYesNo, menu.DialogOk, menu.PanelFirstRecharge, menu.uiTutorial.uiChangeName.gameObject,
            menu.uiTutorial.NPC, menu.uiTutorial.hand.gameObject, menu.uiTutorial.PanelMask,
            menu.UISelectHero.PanelSkillDetail.gameObject, menu.UISelectHero.uiEquipItemSlot.gameObject,
            menu.UISelectHero.UpdatePromoteDetail.gameObject, menu.UIInventory.PanelSellItem, menu.UIInventory.PanelConfirmOpenChest,
            menu.UITransmute.panelToolTip, menu.UITransmute.UITransmuteItemDetail.gameObject, menu.UISetting.Credits,
            menu.UISetting.ChangeAvatar })
            Hide(go);
    }
}
