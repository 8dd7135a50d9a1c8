// The scenes' declarations: which root components each scene holds and which objects start hidden. Their other
// content is filled with placeholders by the engine stand-in.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Creates an object at the scene's top level, since the parent passed is null, with the listed
    /// components added.
    /// </summary>
    static GameObject Root(string name, params System.Type[] components)
    {
        return EngineLoop.NewObject(name, null, components);
    }

    /// <summary>
    /// Creates a scene's root objects. Every index first gets SmartPool and SoundController, and an
    /// index outside 0-4 gets only those two. The switch then adds each scene's own roots in the
    /// order written, so that is the order they are created.
    /// </summary>
    public static void Build(int index)
    {
        Root("SmartPool", typeof(SmartPool));
        Root("SoundController", typeof(SoundController));
        switch (index)
        {
            case 0:
                // The login scene (0) holds the data, bundle, JSON and request managers,
                // GameManager, AdsManager and the login UI.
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
                Root("ResolutionUI", typeof(ResolutionUI));
                break;
            case 2:
                // The level scene (2) holds the camera follower, the HUD controller and the
                // level's controller. Level and KeyRow later find the last two by type.
                Root("SmoothCamera2D", typeof(SmoothCamera2D));
                Root("UIGamePlayController", typeof(UIGamePlayController));
                Root("GamePlayController", typeof(GamePlayController));
                break;
            case 3:
                // The debug scene, which no code loads: its buttons call the debug requests.
                Root("Debug", typeof(LoadingResource), typeof(TestGetDataGS));
                break;
            case 4:
                // The loader scene, which no code loads: it loads the menu with its bar.
                Root("LoadSceneMenu", typeof(LoadSceneMenu));
                break;
        }
    }

    /// <summary>
    /// Deactivates the object. It stays in the hierarchy, so the fields that point at it still
    /// reach it and the game's code can show it again.
    /// </summary>
    static void Hide(GameObject go) { go.SetActive(false); }

    /// <summary>
    /// Finishes a scene after Build: it finds the scene's components by type, reparents their
    /// parts, wires listeners, fills arrays and hides what must start hidden. It relies on the
    /// objects that Build made for the same index, and an unknown index does nothing.
    /// </summary>
    public static void Built(int index)
    {
        switch (index)
        {
            case 0:
                // FindObjectOfType returns one UILogin. The login scene holds only the one that
                // Build(0) creates.
                var login = Object.FindObjectOfType<UILogin>();
                // Puts the touch-to-play button inside PanelButton, and the network text and OK
                // button inside NetworkError, so hiding a parent also hides its children.
                Under(login.PanelButton, login.BtnTouchToPlay);
                Under(login.NetworkError, login.txtNetWork, login.btnNetworkErrorOk);
                Hide(login.NetworkError);
                Hide(login.PanelLoading);
                // The data assets come from the config bundle (DataManager.LoadAsset); the loading screens' art is the scene's.
                // The scene's own DataManager: on a return to the login scene the kept one comes first.
                var managers = Object.FindObjectsOfType<DataManager>();
                // Needs at least one DataManager, which Build(0) provides. With none, the index
                // would be -1 and the access would throw.
                var data = managers[managers.Length - 1];
                data.dataBossDefault = null;
                data.dataEnemyDefault = null;
                data.dataGameConfig = null;
                data.GamePlayResource = null;
                // The tutorial's loading art is four blank sprites.
                data.dataTutorial.SpritesLoading = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
                // Fills the tutorial's dialog lines and adds one hero-screen entry per hero type
                // before any scene code reads them.
                TutorialTexts(data.dataTutorial);
                HeroUiResources(data.uiResource);
                // The tutorial's hero (DataManager.OnGetDataTutorial): Ashe at level 1, whose shots bring the tutorial's
                // dragon (10000 hp) down in some twenty hits.
                data.config_default_hero = "{\"type\":\"Ashe\",\"Name\":\"Ashe\",\"level\":1,\"numberSlotSkill\":3,\"RangeAtk\":4,"
                    + "\"heroParameter\":{\"Name\":\"Ashe\",\"HeroClass\":\"Archer\",\"levelHero\":1,\"MinDamage\":400,\"MaxDamage\":500,"
                    + "\"Hp\":600,\"Def\":5,\"DefRegen\":1,\"Agi\":100,\"Crit\":10,\"CritValue\":1.5,\"Mana\":100,\"ManaRegen\":2,"
                    + "\"SeekRange\":4,\"BulletSpeed\":10}}";
                // Settings: the avatars' art, "<avatarId>_on" and "_off".
                foreach (var id in new[] { "avatar1", "avatar2", "avatar3" })
                    foreach (var state in new[] { "_on", "_off" })
                        data.dataPlayer.PlayerData.avataPlayers.Add(new Sprite { name = id + state });
                break;
            case 1:
                // MainMenu runs first because it calls HeroPanel, and HeroPanel fills listSkill
                // and listSlotSkill2. TutorialButtons, last in this list, reads index 1 of both
                // lists and would be out of range if it ran earlier.
                MainMenu(Object.FindObjectOfType<UIMainMenu>());
                InventoryAndShop(Object.FindObjectOfType<UIMainMenu>());
                AstrologyPanel(Object.FindObjectOfType<UIMainMenu>().UIAstrology);
                CampaignPanel(Object.FindObjectOfType<UIMainMenu>());
                TransmutePanel(Object.FindObjectOfType<UIMainMenu>().UITransmute);
                TutorialButtons(Object.FindObjectOfType<UIMainMenu>());
                // A screen twice as wide as high scales the home buttons and the panels they open.
                var menu = Object.FindObjectOfType<UIMainMenu>();
                // Seven transforms: the home-button frame and the six panels those buttons open.
                Object.FindObjectOfType<ResolutionUI>().UIChange = new[] { menu.BottomLeftObject.transform, menu.UISelectHero.transform,
                    menu.UICampaign.transform, menu.UIInventory.transform, menu.UIShopManager.transform, menu.UITransmute.transform,
                    menu.UIAstrology.transform };
                break;
            case 2:
                // Level builds the HUD, then KeyRow swaps in an empty key row. Both use the
                // UIGamePlayController that Build(2) made.
                Level(Object.FindObjectOfType<UIGamePlayController>(), Object.FindObjectOfType<GamePlayController>());
                KeyRow(Object.FindObjectOfType<UIGamePlayController>());
                break;
            case 3:
                var debug = Object.FindObjectOfType<TestGetDataGS>();
                // Each debug button calls its handler on the TestGetDataGS component that Build(3)
                // put on the Debug root.
                New<Button>("BtnInventory", debug.transform).onClick.AddListener(debug.InventoryBtnClick);
                New<Button>("BtnHero", debug.transform).onClick.AddListener(debug.HeroBtnClick);
                New<Button>("BtnAdd", debug.transform).onClick.AddListener(debug.AddBtnClick);
                New<Button>("BtnEquip", debug.transform).onClick.AddListener(debug.EquipBtnClick);
                break;
            case 4:
                var loader = Object.FindObjectOfType<LoadSceneMenu>();
                // The loading text and slider are put inside LoadingBar, so hiding the bar hides
                // them too until the loader shows it.
                Put(loader.LoadingBar, loader.LoadingText.gameObject, loader.slider.gameObject);
                Hide(loader.LoadingBar);
                break;
        }
    }

    // Map objects (keys and locked gates): the HUD's key row holds only the keys picked up, as LockGate finds a key's
    // icon there by its number.
    static void KeyRow(UIGamePlayController ui)
    {
        // The new row takes the old one's name and parent. Destroying the old object also drops
        // any children it had, so the row starts empty and fills only as keys are picked up.
        var row = new GameObject("DoorKeyConten").transform;
        row.SetParent(ui.DoorKeyConten.parent, false);
        Object.DestroyImmediate(ui.DoorKeyConten.gameObject);
        ui.DoorKeyConten = row;
    }

    /// <summary>
    /// Reparents each component's object. Passing false keeps each child's local position, rotation
    /// and scale, not its world ones.
    /// </summary>
    static void Under(GameObject parent, params Component[] children)
    {
        foreach (var c in children) c.transform.SetParent(parent.transform, false);
    }

    // Texts each in a row of its own, the row being what the code shows or hides.
    static Text[] Rows(Transform parent, int count, string name)
    {
        // For a count of 3 and the name "Text", this makes Row0/Text, Row1/Text and Row2/Text
        // under the parent. Each Text has its own row object, and the array holds the Texts in row
        // order.
        var texts = new Text[count];
        for (int i = 0; i < count; i++)
            texts[i] = EngineLoop.NewObject(name, EngineLoop.NewObject("Row" + i, parent).transform, typeof(Text)).GetComponent<Text>();
        return texts;
    }

    // Scene 1, the menu's frame: the home buttons, the dialogs and the panels that start hidden. UIInventory, UIAstrology,
    // UITransmute, LoadingSceneController, Fading and the tutorial start active and hide themselves.
    static void MainMenu(UIMainMenu menu)
    {
        // The eight home buttons go inside BottomLeftObject, so ResolutionUI's scaling of that
        // frame reaches all of them.
        Under(menu.BottomLeftObject, menu.BtnHero, menu.BtnCampaign, menu.BtnInventory, menu.BtnShop, menu.BtnTransmute,
            menu.BtnAstrology, menu.BtnSetting, menu.BtnFirstRecharge);
        Under(menu.DialogYesNo, menu.TxtDialogYesNo, menu.btnYes, menu.btnNo);
        Under(menu.DialogOk, menu.TxtDialogOk, menu.btnOk);
        Under(menu.PanelFirstRecharge, menu.BtnCloseFirstRecharge, menu.ToolTipFirstRecharge);
        var setting = menu.UISetting;
        Under(setting.Credits, setting.BtnCloseCredits, setting.BtnCloseCredits2, setting.BtnCloseCredits3);
        Under(setting.ChangeAvatar, setting.BtnHideChangeAvatar, setting.BtnHideChangeAvatar2, setting.BtnApplyChangeAvatar,
            setting.ChangeAvatarContainer, setting.BtnChangeGold, setting.BtnChangeDiamond, setting.BtnChangeFree);
        // Each slider and toggle forwards its new value to the settings handler of the same name.
        setting.BGMslider.onValueChanged.AddListener(setting.BGMsliderOnValueChange);
        setting.SFXslider.onValueChanged.AddListener(setting.SFXsliderOnValueChange);
        setting.BGMMute.onValueChanged.AddListener(setting.OnBGMMuteClick);
        setting.SFXMute.onValueChanged.AddListener(setting.OnSFXMuteClick);
        // Four step buttons are created under the settings panel, each calling its add or minus
        // handler for music or effects.
        New<Button>("BtnAddBGM", setting.transform).onClick.AddListener(setting.OnBtnAddBGMClick);
        New<Button>("BtnMinusBGM", setting.transform).onClick.AddListener(setting.OnBtnMinusBGMClick);
        New<Button>("BtnAddSFX", setting.transform).onClick.AddListener(setting.OnBtnAddSFXClick);
        New<Button>("BtnMinusSFX", setting.transform).onClick.AddListener(setting.OnBtnMinusSFXClick);
        // The tutorial's hand button is put inside the hand, so hiding the hand hides the button
        // too.
        Under(menu.uiTutorial.hand.gameObject, menu.uiTutorial.uIButtonHand);
        // The tutorial's hand points at the real home buttons' objects for the hero and campaign
        // chapters.
        menu.uiTutorial.BtnHero = menu.BtnHero.gameObject;
        menu.uiTutorial.BtnCampain = menu.BtnCampaign.gameObject;
        // Each home panel is tagged with the HOME_PANEL_UI value of the button that opens it.
        menu.UISelectHero.type = HOME_PANEL_UI.hero;
        menu.UICampaign.type = HOME_PANEL_UI.campaign;
        menu.UIInventory.type = HOME_PANEL_UI.inventory;
        menu.UIShopManager.type = HOME_PANEL_UI.shop;
        menu.UITransmute.type = HOME_PANEL_UI.transmute;
        menu.UIAstrology.type = HOME_PANEL_UI.astrology;
        // The first-recharge tooltip: its bonus-set lines and its item prefab's six attribute rows.
        var tip = menu.ToolTipFirstRecharge;
        // Three set lines go under the tooltip. Each Value Text is created under the same row as
        // its listText entry, so listText[i] and listTextValue[i] share Row i.
        tip.listText = new System.Collections.Generic.List<Text>(Rows(tip.transform, 3, "Text"));
        tip.listTextValue = tip.listText.ConvertAll(t => EngineLoop.NewObject("Value", t.transform.parent, typeof(Text)).GetComponent<Text>());
        // A fresh prefab whose six attribute Texts sit in Row0 to Row5 and fill txtAttribute in
        // that order.
        var item = EngineLoop.NewPrefab("EquipItem1stRechargeToolTip").AddComponent<EquipItem1stRechargeToolTip>();
        item.txtAttribute = Rows(item.transform, 6, "Value");
        tip.pfEquipItem1stRechargeToolTip = item.gameObject;
        HeroPanel(menu.UISelectHero);
        // These objects start inactive. Panels not in this list, such as the inventory and
        // astrology panels, start active and hide themselves.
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

    // Scene 1, the astrology panel: its level row prefab, a button whose image and first text grey out when locked.
    static void AstrologyPanel(UIAstrology astrology)
    {
        // The row prefab carries an Image, a UIButton and a LevelAstrologyDetail. The panel's
        // previous prefab is destroyed before the field is pointed at the new one.
        var row = EngineLoop.NewPrefab("levelHoroPrf", typeof(Image), typeof(UIButton));
        row.AddComponent<LevelAstrologyDetail>();
        Object.DestroyImmediate(astrology.levelHoroPrf);
        astrology.levelHoroPrf = row;
    }

    // Scene 1, the inventory, equipment and shop panels: the arrays their code indexes, the hero screen's six equipment
    // slots (named by stack) and the prefabs whose parts the code reaches by field.
    static void InventoryAndShop(UIMainMenu menu)
    {
        var inventory = menu.UIInventory;
        // Index 0 is the off background and index 1 the on one, going by their names.
        inventory.OnOfBg = new[] { new Sprite { name = "bgItemOff" }, new Sprite { name = "bgItemOn" } };
        // The tabs are named by the isMaterial value they list: items, materials, equipment.
        inventory.TabButton = System.Array.ConvertAll(new[] { "0", "1", "2" },
            n => EngineLoop.NewObject(n, inventory.transform, typeof(UIButton), typeof(TabTopIventory)));
        Hide(inventory.PanelConfirmOpenChest.AddComponent<PanelUseChest>().txtNotEnoughKeyChest.gameObject);
        // An entry of the item list: its button shows the item's detail.
        var field = typeof(UIInventory).GetField("ItemInventoryPrf", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        Object.DestroyImmediate((GameObject)field.GetValue(inventory));
        var entry = Prefab<ItemInventory>("ItemInventory");
        // A tap on the entry calls its ItemClick through Wired. Wired is a component on the
        // prefab, so copies made from it keep the wiring.
        Wired.To(entry.gameObject, entry, "ItemClick");
        field.SetValue(inventory, entry.gameObject);
        // The sell and chest panels' number fields, wired in the inspector: a typed number is kept within what the player holds.
        var sell = inventory.PanelSellItem.AddComponent<PanelSellItem>();
        // The typed text is ignored and OnValueChange is called on each change, both for the sell
        // panel and for the chest panel.
        sell.Number.onValueChanged.AddListener(text => sell.OnValueChange());
        var chest = inventory.PanelConfirmOpenChest.GetComponent<PanelUseChest>();
        chest.Number.onValueChanged.AddListener(text => chest.OnValueChange());

        var shop = menu.UIShopManager;
        // Three shop tabs, each with an On child and an Off child. ButtonTabON[i] and
        // ButtonTabOFF[i] belong to ButtonTab[i].
        shop.ButtonTab = System.Array.ConvertAll(new[] { "TabCashShop", "TabIAP", "TabMaterial" },
            n => EngineLoop.NewObject(n, shop.transform, typeof(UIButton)).GetComponent<UIButton>());
        shop.ButtonTabON = System.Array.ConvertAll(shop.ButtonTab, b => EngineLoop.NewObject("On", b.transform));
        shop.ButtonTabOFF = System.Array.ConvertAll(shop.ButtonTab, b => EngineLoop.NewObject("Off", b.transform));
        // Two scroll panels, each with a Content child. ParentItem[i] belongs to ScrollPanel[i],
        // and ItemShopPrf[i] is the entry prefab for that panel: cash-shop items for 0 and IAP
        // items for 1.
        shop.ScrollPanel = new[] { EngineLoop.NewObject("ScrollCashShop", shop.transform).transform, EngineLoop.NewObject("ScrollIAP", shop.transform).transform };
        shop.ParentItem = System.Array.ConvertAll(shop.ScrollPanel, p => EngineLoop.NewObject("Content", p).transform);
        shop.ItemShopPrf = new[] { Prefab<ItemCashShop>("ItemCashShop").gameObject, Prefab<ItemIAP>("ItemIAP").gameObject };

        // The equipment view lives under the hero panel, so it shows and hides with it.
        var equipment = EngineLoop.NewObject("UIEquipment", menu.UISelectHero.transform, typeof(UIEquipment)).GetComponent<UIEquipment>();
        // Each slot object is named after its stack, carries a UIButton and an ItemEquipedHero,
        // and has that component passed to EngineLoop.FillPlaceholders before it is returned.
        GameObject Slot(string stack)
        {
            var slot = EngineLoop.NewObject(stack, equipment.transform, typeof(UIButton), typeof(ItemEquipedHero));
            EngineLoop.FillPlaceholders(slot.GetComponent<ItemEquipedHero>());
            return slot;
        }
        equipment.iconHelmet = Slot("Helmet");
        equipment.iconArmor = Slot("Armor");
        equipment.iconBoot = Slot("Boot");
        equipment.iconNeck = Slot("Neck");
        equipment.iconWeapon = Slot("Weapon");
        equipment.iconRing = Slot("Ring");
        // Called only after the six icon fields have been assigned their slots.
        EngineLoop.FillPlaceholders(equipment);
        var picker = menu.UISelectHero.uiEquipItemSlot;
        // The picker's default entry is flagged isDefault. It and the prefab on the next line get
        // the same rows and wiring from EquipItemRows.
        picker.EquipItemSlotDefault.isDefault = true;
        EquipItemRows(picker.EquipItemSlotDefault);
        // EquipItemRows returns the slot it was given, so the call can be chained to reach the
        // prefab's object.
        picker.PrefabEquipItemSlot = EquipItemRows(Prefab<EquipItemSlot>("EquipItemSlot")).gameObject;

    }

    /// <summary>An item's child holding the item tooltip with its three panels.</summary>
    static ToolTipItem ItemTooltip(Transform item, string name, params System.Type[] components)
    {
        // Builds a named child of the item holding a ToolTipItem. The name, level and set texts go
        // under Full, and the no-set and normal texts under their own panels. Full and Noset each
        // get six attribute rows, and Full also gets three set lines with a value beside each. All
        // three panels start hidden.
        var tip = EngineLoop.NewObject(name, item, components).AddComponent<ToolTipItem>();
        Under(tip.Full, tip.txtName, tip.levelRequire, tip.txtSetName);
        Under(tip.Noset, tip.NosettxtName, tip.NosetlevelRequire);
        Under(tip.Normal, tip.NormaltxtName, tip.NormallevelRequire);
        tip.txtAttribute = Rows(tip.Full.transform, 6, "Value");
        tip.NosettxtAttribute = Rows(tip.Noset.transform, 6, "Value");
        tip.listText = new System.Collections.Generic.List<Text>(Rows(tip.Full.transform, 3, "Text"));
        tip.listTextValue = tip.listText.ConvertAll(t => EngineLoop.NewObject("Value", t.transform.parent, typeof(Text)).GetComponent<Text>());
        foreach (var panel in new[] { tip.Full, tip.Noset, tip.Normal }) Hide(panel);
        return tip;
    }

    static T Prefab<T>(string name) where T : Component
    {
        // Makes a prefab holding T, runs EngineLoop.FillPlaceholders on the component and returns
        // the component, not the object.
        var c = EngineLoop.NewPrefab(name, typeof(T)).GetComponent<T>();
        EngineLoop.FillPlaceholders(c);
        return c;
    }

    // An equipment entry's six attribute rows (Atk, HP, Def, Mana, Crit, Agi), its set-name row and its set tooltip's lines.
    static EquipItemSlot EquipItemRows(EquipItemSlot slot)
    {
        // Six attribute rows in order Row0 to Row5. The set name is moved into a row of its own,
        // so showing or hiding that row shows or hides the set name.
        slot.txtAttribute = Rows(slot.transform, 6, "Value");
        slot.SetName.transform.SetParent(EngineLoop.NewObject("SetNameRow", slot.transform).transform, false);
        var tip = slot.TooltipsSetItem;
        tip.listText = new System.Collections.Generic.List<Text>(Rows(tip.panelTooltip.transform, 3, "Text"));
        tip.listTextValue = tip.listText.ConvertAll(t => EngineLoop.NewObject("Value", t.transform.parent, typeof(Text)).GetComponent<Text>());
        // Three wired taps: the entry itself, its Equip button and its UnEquip button, each
        // calling the slot's handler of that name.
        Wired.To(slot.gameObject, slot, "OnBtnClick");
        Wired.To(slot.btnEquip, slot, "OnBtnEquipClick");
        Wired.To(slot.btnUnEquip, slot, "OnBtnUnEquipClick");
        return slot;
    }

    /// <summary>A button's inspector-wired OnClick, which Instantiate keeps: a tap calls the target's named handler.</summary>
    public class Wired : MonoBehaviour, UnityEngine.EventSystems.IPointerClickHandler
    {
        /// <summary>
        /// The component whose method a tap calls.
        /// </summary>
        public MonoBehaviour target;
        /// <summary>
        /// The method's name, looked up only when a tap arrives.
        /// </summary>
        public string handler;

        /// <summary>
        /// Adds one Wired to the button for each call. Two calls on the same button add two
        /// components, so one tap calls both handlers.
        /// </summary>
        public static void To(GameObject button, MonoBehaviour target, string handler)
        {
            var wired = button.AddComponent<Wired>();
            wired.target = target;
            wired.handler = handler;
        }

        /// <summary>
        /// GetMethod with only a name finds public methods alone, and the handler is called with no
        /// arguments. If no public method has that name, GetMethod returns null and the Invoke
        /// throws a NullReferenceException.
        /// </summary>
        public void OnPointerClick(UnityEngine.EventSystems.PointerEventData e) { target.GetType().GetMethod(handler).Invoke(target, null); }
    }

    // The hero screen's art per hero (DataManager.uiResource): list icons and the preview's skeleton, blank.
    static void HeroUiResources(UIResource ui)
    {
        // One entry per HERO_TYPE value except None. A value named X gets sprites named "X_icon"
        // and "X_lock" and an empty SkeletonDataAsset.
        foreach (HERO_TYPE type in System.Enum.GetValues(typeof(HERO_TYPE)))
            if (type != HERO_TYPE.None)
                ui.ListUiHeroResources.Add(new UiHeroResource { type = type, HeroIcon = new Sprite { name = type + "_icon" },
                    HeroLock = new Sprite { name = type + "_lock" }, UiHeroMainSkAnimation = ScriptableObject.CreateInstance<Spine.Unity.SkeletonDataAsset>() });
    }

    /// <summary>
    /// Names get the index appended: Sprites(4, "Star") gives Star0, Star1, Star2 and Star3.
    /// </summary>
    static Sprite[] Sprites(int count, string name)
    {
        var sprites = new Sprite[count];
        for (int i = 0; i < count; i++) sprites[i] = new Sprite { name = name + i };
        return sprites;
    }

    /// <summary>
    /// Makes a named child of the parent and adds a T to it.
    /// </summary>
    static T New<T>(string name, Transform parent) where T : Component
    {
        return EngineLoop.NewObject(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// Six Images, Star0 to Star5, under the given parent.
    /// </summary>
    static Image[] Stars(Transform parent)
    {
        var stars = new Image[6];
        for (int i = 0; i < 6; i++) stars[i] = New<Image>("Star" + i, parent);
        return stars;
    }

    // The hero panel (UISelectHero): its sprite sets (stars by promotion, soul stone by HERO_TYPE, class, on/off pairs), the
    // list button prefab, four skill options in the skill tab, skill slots 1-4 in each tab (a tooltip on each lock), and
    // the Use and promotion OK buttons as the objects the code shows and hides.
    static void HeroPanel(UISelectHero hero)
    {
        // The panel's six star images, with four star sprites to choose from.
        hero.ListStar = Stars(hero.transform);
        hero.ListStarSprire = Sprites(4, "Star");
        hero.SoulStoneSprite = Sprites(6, "SoulStone");
        hero.ClassHeroes = Sprites(3, "Class");
        hero.bgSkillOnOff = Sprites(2, "bgSkill");
        hero.SoulStoneLevelOnOff = Sprites(2, "SoulStoneLevel");
        hero.ProcessSSlevelOnOff = Sprites(2, "ProcessSSlevel");
        hero.TabButtonOnOff = Sprites(2, "Tab");
        hero.bgButton = Sprites(2, "bgButton");
        // ButtonUse and BtnOk point at the objects of existing buttons, so the code can show and
        // hide those buttons as objects.
        hero.ButtonUse = hero.btnUseHero.gameObject;
        hero.UpdatePromoteDetail.BtnOk = hero.UpdatePromoteDetail.btnOk.gameObject;
        // For i = 0, this makes the option Skill0 and, in both tabs, a slot named Slot1 whose slot
        // number is 1. So listSkill[i] pairs with listSlotSkill[i] and listSlotSkill2[i], whose
        // slot numbers run 1 to 4.
        for (int i = 0; i < 4; i++)
        {
            var option = New<SkillOption>("Skill" + i, hero.PanelSkill);
            Under(option.level, option.textLevel);
            Under(option.imgLock, option.buttonUnlock);
            Under(option.imgHide, option.buttonShowInfoLockSkill);
            hero.listSkill.Add(option);
            // listSlotSkill holds the attribute tab's slots and listSlotSkill2 the skill tab's.
            // Each lock icon gets a TooltipSkillSlot whose panel starts hidden.
            foreach (var (tab, slots) in new[] { (hero.PanelAttribute, hero.listSlotSkill), (hero.PanelSkill, hero.listSlotSkill2) })
            {
                var slot = New<SkillSlot>("Slot" + (i + 1), tab);
                slot.slot = i + 1;
                Hide(slot.iconLock.gameObject.AddComponent<TooltipSkillSlot>().panelTooltip);
                slots.Add(slot);
            }
        }
        var detail = hero.PanelSkillDetail;
        // The next-level texts, the progress bar with its count, the gold cost and the book count
        // are put inside the objects the detail shows or hides.
        Under(detail.nextSkill, detail.NextLevel, detail.NextDamage, detail.NextManaCost, detail.NextCoolDown);
        Under(detail.progressSkill, detail.ProgressBarItemSkill, detail.NumberItemSkill);
        Under(detail.BtnUpgrade.gameObject, detail.GoldUpgrade, detail.IconGold);
        Under(detail.BtnLearn.gameObject, detail.NumberBookUnlock);
        // The hero list's button prefab: six stars, six background sprites and six promotion
        // sprites, with the level text inside a LevelBg image.
        var button = EngineLoop.NewPrefab("BtnSelectHero");
        var select = button.AddComponent<BtnSelectHero>();
        button.AddComponent<UIButton>();
        select.ListStar = Stars(button.transform);
        select.ListbgNormal = Sprites(6, "bgNormal");
        select.ListLevelPromote = Sprites(6, "LevelPromote");
        Under(New<Image>("LevelBg", button.transform).gameObject, select.txtLevel);
        hero.PrefabUiHero = button;
    }

    // The menu tutorial's hand targets: the hero panel's buttons that its chapters point at (skill 2 and its slot).
    static void TutorialButtons(UIMainMenu menu)
    {
        var t = menu.uiTutorial;
        var hero = menu.UISelectHero;
        // Index 1 is the second skill option and the skill tab's Slot2, matching the tutorial's
        // "skill 2" chapter.
        t.BtnUpgradeHero = hero.btnUpGradeHero.gameObject;
        t.BtnTapSkill = hero.TabSkill.gameObject;
        t.BtnSkillHero2 = hero.listSkill[1].gameObject;
        t.BtnLearnSkill2 = hero.PanelSkillDetail.BtnLearn.gameObject;
        t.BtnUseSkill2 = hero.PanelSkillDetail.BtnUse.gameObject;
        t.BtnSelectSlotUseSkill2 = hero.listSlotSkill2[1].gameObject;
    }

    // The tutorial's dialog lines (DataTutorial): the level's steps 0-4 (TutorialText1-5), then the menu's chapters;
    // the first lines of 7, 14, 15 and 16 take the player's name.
    static void TutorialTexts(DataTutorial t)
    {
        // Makes a new list from the given lines.
        System.Collections.Generic.List<string> L(params string[] lines) { return new System.Collections.Generic.List<string>(lines); }
        t.TutorialText1 = L("Wake up, hero! The dragon is near.", "Drag the joystick to walk. Follow the arrows.");
        t.TutorialText2 = L("The dragon is here!", "Tap Attack to strike it.");
        t.TutorialText3 = L("It is weakened...", "Wait, it is gathering its power!");
        t.TutorialText4 = L("You fell... but this is only the beginning.");
        t.TutorialText5 = L("You are awake. Let us go on.");
        t.TutorialText6 = L("You are safe now, in the camp.", "Where am I?", "Among friends. What is your name?");
        // The first line's {0} is where the player's name goes.
        t.TutorialText7 = L("{0}, the dragon still threatens us.", "Go to the campaign and fight.", "I am ready.", "Choose the first map.");
        t.TutorialText10 = L("Well fought! Now open your hero.");
        t.TutorialText11 = L("Equip the novice sword in the weapon slot.");
        t.TutorialText12 = L("You grow stronger. Open your hero.");
        t.TutorialText13 = L("Upgrade your hero.");
        t.TutorialText14 = L("{0}, it is time to learn a skill. Open your hero.");
        t.TutorialText15 = L("{0}, now use the new skill.", "Put it in a skill slot.");
        t.TutorialText16 = L("{0}, tap the skills tab.");
    }

    // Scene 2, the level's HUD: the joystick bottom left; attack, dash, three skill buttons and the cancel area bottom
    // right; the pause panel with its sliders, toggles, Resume and Home; the dialogs and end screens with their buttons
    // inside them, hidden until shown. The hero is the level's own (GamePlayController.InitCurrentHero).
    static void Level(UIGamePlayController ui, GamePlayController level)
    {
        // The level's own hero is destroyed and the field set to null, so the level's code creates
        // the hero itself.
        Object.DestroyImmediate(level.CurrentHero.gameObject);
        level.CurrentHero = null;
        Put(ui.BottomLeft, ui.joystick.gameObject);
        // The joystick's background is set to 200 by 200.
        ui.joystick._bgjtimager.rectTransform.sizeDelta = new Vector2(200, 200);
        // The attack button holds its image and highlight, and the dash button holds its cooldown
        // mask and highlight, so each button's parts move and hide with it.
        var attack = New<BtnAttack>("BtnAttack", ui.BottomRight.transform);
        Put(attack.gameObject, ui.imgButtonAttack.gameObject, ui.HighLightBtnAttack);
        var dash = New<Button>("BtnDash", ui.BottomRight.transform);
        dash.onClick.AddListener(ui.OnDashClick);
        Put(dash.gameObject, ui.imgCoolDownDashMash.gameObject, ui.HighLightBtnDash);
        // Three skill buttons, BtnSkill1 to BtnSkill3, each with EngineLoop.FillPlaceholders run
        // on it by Filled and a 200 by 200 joystick background.
        ui.sbcSkill = new SkillButtonController[3];
        for (int i = 0; i < 3; i++)
        {
            ui.sbcSkill[i] = Filled(New<SkillButtonController>("BtnSkill" + (i + 1), ui.BottomRight.transform));
            ui.sbcSkill[i].JoystickBG.rectTransform.sizeDelta = new Vector2(200, 200);
        }
        Put(ui.BottomRight, ui.btnCancelSkill.gameObject);
        Put(ui.TopLeft, ui.HeroIcon.gameObject, ui.HeroHPBar.gameObject, ui.HeroManaBar.gameObject, ui.HeroDefBar.gameObject,
            ui.PlayerLevel.gameObject, ui.PlayerHp.gameObject, ui.PlayerMana.gameObject, ui.BuffCoolDownConten.gameObject);
        // Three collected-star images under TopRight. All three start hidden through the list
        // below.
        ui.imgStarCollect = new[] { New<Image>("Star1", ui.TopRight.transform), New<Image>("Star2", ui.TopRight.transform), New<Image>("Star3", ui.TopRight.transform) };
        Put(ui.TopRight, ui.txtGold.gameObject, ui.StarContain);
        Put(ui.TextShow, ui.txtShow.gameObject);
        Put(ui.enemyCount, ui.txtNumberEnemy.gameObject);

        var pause = ui.Pause;
        pause.BGMslider.onValueChanged.AddListener(pause.BGMsliderOnValueChange);
        pause.SFXslider.onValueChanged.AddListener(pause.SFXsliderOnValueChange);
        pause.BGMMute.onValueChanged.AddListener(pause.OnBGMMuteClick);
        pause.SFXMute.onValueChanged.AddListener(pause.OnSFXMuteClick);
        New<Button>("BtnResume", pause.transform).onClick.AddListener(ui.OnBtnResumePauseClick);
        New<Button>("BtnHome", pause.transform).onClick.AddListener(pause.OnbtnHomeClick);

        // The revive dialog holds its video and diamond buttons, the diamond mask and its two
        // texts. Each button also holds its own countdown.
        Put(ui.DialogReborn, ui.btnVideos.gameObject, ui.btnDiamon.gameObject, ui.btnDiamonMask, ui.TxtDialogReborn.gameObject, ui.TxtDialogRebornCountTime.gameObject);
        Put(ui.btnVideos.gameObject, ui.countDownbtnVideos.gameObject);
        Put(ui.btnDiamon.gameObject, ui.countDownbtnDiamon.gameObject);
        Put(ui.DialogYesNo, ui.btnYes.gameObject, ui.btnNo.gameObject, ui.TxtDialogYesNo.gameObject);
        Put(ui.DialogOk, ui.btnOk.gameObject, ui.TxtDialogOk.gameObject);
        Put(ui.PosUpErrorNetWork, ui.btnErrornetWork.gameObject);
        Put(ui.PotUpStamina, ui.btnStaminaYes.gameObject, ui.btnStaminaNo.gameObject);

        // The end screens: the skeletons' parents are the panels the code opens; level-up rows 0-2 are fixed, 3-5 unlocks.
        Put(ui.ListButtonVictoryCampain, ui.btnVictoryNext.gameObject, ui.btnVictoryRestart.gameObject, ui.btnVictoryHome.gameObject);
        // Each end screen's button group holds its buttons. The group is later put inside the
        // Victory or Lose panel.
        Put(ui.ListButtonVictoryAstrology, ui.btnVictoryAstrologyHome.gameObject);
        Put(ui.ListButtonLoseCampain, ui.btnLoseRestart.gameObject, ui.btnLoseHome.gameObject);
        Put(ui.ListButtonLoseAstrology, ui.btnLoseAstrologyHome.gameObject);
        // Six hero-star images on the victory screen, with six background and six promotion
        // sprites to pair with them.
        ui.VictoryListStar = new Image[6];
        for (int i = 0; i < 6; i++) ui.VictoryListStar[i] = New<Image>("HeroStar" + i, ui.Victory.transform);
        ui.VictoryListbgNormal = Sprites(6, "bgNormal");
        ui.VictoryListLevelPromote = Sprites(6, "LevelPromote");
        ui.ListStarSprire = Sprites(4, "Star");
        Put(ui.VictoryExp, ui.txtVictoryExp.gameObject, ui.txtVictoryUserLevel.gameObject, ui.txtVictoryCurrentExp.gameObject,
            ui.VictoryCurrentExpProgress.gameObject, ui.txtVictoryPlayerAddedEXP.gameObject);
        Put(ui.VictoryGold, ui.txtVictoryGold.gameObject);
        // Every part of the victory screen goes inside Victory, so hiding Victory hides the whole
        // screen.
        Put(ui.Victory, ui.VictoryExp, ui.VictoryGold, ui.VictoryUIItemContain, ui.ListButtonVictoryCampain, ui.ListButtonVictoryAstrology,
            ui.btnVictoryVideoAds.gameObject, ui.VictoryHeroIcon.gameObject, ui.VictoryHerobgNormal.gameObject, ui.VictoryHerobgSelected.gameObject,
            ui.VictoryHerobgLevelPromote.gameObject, ui.txtVictoryHeroLevel.gameObject, ui.txtVictoryHeroEXP.gameObject,
            ui.txtVictoryHeroAddedEXP.gameObject, ui.VictoryCurrentHeroExpProgress.gameObject, ui.VictoryHeroLevelUp, ui.Victorylayout.gameObject);
        Put(ui.Lose, ui.ListButtonLoseCampain, ui.ListButtonLoseAstrology);
        Put(ui.UIComplete, ui.BtnCompleteBackHome.gameObject);
        Put(ui.UIFail, ui.BtnFailBackHome.gameObject);
        // Six level-up rows. Rows 3 to 5 start hidden in the list below, while rows 0 to 2 stay
        // visible.
        var rows = new System.Collections.Generic.List<LevelUpItemContent>();
        for (int i = 0; i < 6; i++) rows.Add(Filled(New<LevelUpItemContent>("Row" + i, ui.UILevelUp.transform)));
        ui.listLevelUpItemContent = rows;
        Put(ui.UILevelUp, ui.btnLevelUpOk.gameObject, ui.txtLevelUpLevel.gameObject);
        // Both panels are created under UIEndGame, and each holds its own skeleton. The defeat
        // skeleton sits directly under UIEndGame.
        var victoryPanel = EngineLoop.NewObject("PanelVictory", ui.UIEndGame.transform);
        var levelUpPanel = EngineLoop.NewObject("PanelLevelUp", ui.UIEndGame.transform);
        Put(victoryPanel, ui.skeletonAnimationVictory.gameObject);
        Put(levelUpPanel, ui.skeletonAnimationLevelUp.gameObject);
        // Victory, Lose, LevelUp, Complete and Fail all go under UIEndGame, so hiding it hides
        // every end screen at once.
        Put(ui.UIEndGame, ui.skeletonAnimationDefeat.gameObject, ui.Victory, ui.Lose, ui.UILevelUp, ui.UIComplete, ui.UIFail);

        // Everything in this list starts inactive. The HUD buttons, bars and joystick outside it
        // stay visible from the start.
        foreach (var go in new[] { ui.UIEndGame, victoryPanel, levelUpPanel, ui.skeletonAnimationLevelUp.gameObject, ui.skeletonAnimationDefeat.gameObject,
            ui.Victory, ui.Lose, ui.UILevelUp, ui.UIComplete, ui.UIFail, ui.VictoryHeroLevelUp, ui.btnVictoryVideoAds.gameObject,
            rows[3].gameObject, rows[4].gameObject, rows[5].gameObject, ui.DialogReborn, ui.btnDiamonMask, ui.DialogYesNo, ui.DialogOk,
            ui.PosUpErrorNetWork, ui.PotUpStamina, pause.gameObject, ui.map1Tutorial.gameObject, ui.btnCancelSkill.gameObject,
            ui.imgCoolDownDashMash.gameObject, ui.HighLightBtnAttack, ui.HighLightBtnDash, ui.HeroDieImg, ui.BossHP, ui.enemyCount,
            ui.tempCount, ui.TextShow, ui.Hand, ui.BlinkEyes.gameObject, ui.LoadingSceneController.gameObject, ui.imgStarCollect[0].gameObject,
            ui.imgStarCollect[1].gameObject, ui.imgStarCollect[2].gameObject, ui.VictoryUIItem, ui.BuffCoolDown, ui.PrefabKeyUI,
            ui.UIInventoryIngameItemPrefab })
            Hide(go);
        // A reward item of the victory screen: its icon carries the item's tooltip.
        ui.VictoryUIItem.AddComponent<VictoryUIItem>();
        // The tooltip is a child of the reward item named Icon, carrying an Image. Its three
        // panels are already hidden by ItemTooltip.
        ItemTooltip(ui.VictoryUIItem.transform, "Icon", typeof(Image));
    }

    /// <summary>
    /// Works like Under, but for GameObjects, and also keeps each child's local transform values.
    /// </summary>
    static void Put(GameObject parent, params GameObject[] children)
    {
        foreach (var c in children) c.transform.SetParent(parent.transform, false);
    }

    /// <summary>
    /// Runs EngineLoop.FillPlaceholders on the component and returns it, so a new component can be
    /// filled inside an expression.
    /// </summary>
    static T Filled<T>(T c) where T : Component
    {
        EngineLoop.FillPlaceholders(c);
        return c;
    }

    // ---- Campaign and transmute (issues 5 and 8) ----

    // Scene 1, the campaign: four chapter pages side by side in a swiped panel (the fourth is "coming soon"), the 44 map
    // buttons named by map index on their chapter's page (the bosses' at 9, 24 and 43 with the boss's skeleton), the
    // tutorial's first three maps, and the level detail's item prefab (frame, icon, ToolTipItem).
    static void CampaignPanel(UIMainMenu menu)
    {
        var campaign = menu.UICampaign;
        // The prefab is a single Text.
        campaign.prefabCampNumber = EngineLoop.NewPrefab("CampNumber", typeof(Text));
        // The Chapters object carries the snap script and ChapterScroll. ChapterScroll reads
        // ScrollRectSnap_CS from the same object on every pointer event.
        var snap = EngineLoop.NewObject("Chapters", campaign.transform, typeof(ScrollRectSnap_CS), typeof(ChapterScroll)).GetComponent<ScrollRectSnap_CS>();
        EngineLoop.FillPlaceholders(snap);
        // Page c sits at x = 1280 * c, so the four pages start at 0, 1280, 2560 and 3840.
        snap.bttn = new Transform[4];
        for (int c = 0; c < 4; c++)
        {
            snap.bttn[c] = EngineLoop.NewObject("Chapter" + (c + 1), snap.panel).transform;
            ((RectTransform)snap.bttn[c]).anchoredPosition = new Vector2(1280 * c, 0);
        }
        // For c = 1 to 3, this makes Hover1 to Hover3 and Active1 to Active3 at list index c - 1.
        // Each Active object starts hidden.
        for (int c = 1; c < 4; c++)
        {
            campaign.listHoverPosChapter.Add(EngineLoop.NewObject("Hover" + c, campaign.transform));
            campaign.listActivePosChapter.Add(EngineLoop.NewObject("Active" + c, campaign.transform));
            Hide(campaign.listActivePosChapter[c - 1]);
        }
        // Each map is named by its index and placed on page GetMapChapter(i) - 1. GetMapChapter
        // must return 1 to 4 for every index 0 to 43, or the page lookup goes out of range.
        var maps = new GameObject[44];
        for (int i = 0; i < maps.Length; i++)
        {
            maps[i] = EngineLoop.NewObject(i.ToString(), snap.bttn[ToolsHelper.GetMapChapter(i) - 1], typeof(UIButton), typeof(BtnSelectMap));
            var map = maps[i].GetComponent<BtnSelectMap>();
            EngineLoop.FillPlaceholders(map);
            Hide(map.effect);
            Hide(map.objectLocked);
            // Maps 9, 24 and 43 give indices 0, 1 and 2, and any other map gives -1. So map 24
            // gets the boss icon and the enum value one past Boss1, while other maps lose their
            // boss skeleton and the field is set to null.
            int boss = System.Array.IndexOf(new[] { 9, 24, 43 }, i);
            map.icon.sprite = boss < 0 ? campaign.enemyOff : campaign.bossOff;
            if (boss >= 0) map.enemyType = Enemy_TYPE.Boss1 + boss;
            else { Object.DestroyImmediate(map.boss.gameObject); map.boss = null; }
        }
        // The tutorial's first three level targets are maps 0, 1 and 2.
        menu.uiTutorial.BtnLevel1 = maps[0];
        menu.uiTutorial.BtnLevel2 = maps[1];
        menu.uiTutorial.BtnLevel3 = maps[2];

        // The level detail's item is an Image frame with an Icon child and a ToolTip child whose
        // panel starts hidden. It replaces the previous item, which is destroyed.
        var item = EngineLoop.NewPrefab("LevelDetailItem", typeof(Image));
        EngineLoop.NewObject("Icon", item.transform, typeof(Image));
        Hide(ItemTooltip(item.transform, "ToolTip").panelTooltip);
        Object.DestroyImmediate(menu.uiLevelDetail.LevelDetailItem);
        menu.uiLevelDetail.LevelDetailItem = item;
    }

    /// <summary>The campaign's ScrollRect with its EventTrigger: a drag moves the pages and calls StartDrag/EndDrag.</summary>
    public class ChapterScroll : MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler, UnityEngine.EventSystems.IDragHandler,
        UnityEngine.EventSystems.IPointerUpHandler
    {
        /// <summary>
        /// The pointer's position when pressed and the panel's position at that moment. Each drag
        /// measures from these two.
        /// </summary>
        Vector2 start, from;

        /// <summary>
        /// Records both positions before StartDrag, so OnDrag always measures from the press.
        /// </summary>
        public void OnPointerDown(UnityEngine.EventSystems.PointerEventData e)
        {
            var snap = GetComponent<ScrollRectSnap_CS>();
            start = e.position;
            from = snap.panel.anchoredPosition;
            snap.StartDrag();
        }

        /// <summary>
        /// The drag moves the panel only sideways. For example, with the panel at -1280 and a press
        /// at x = 500, moving the pointer to 300 puts the panel at -1480, with y unchanged.
        /// </summary>
        public void OnDrag(UnityEngine.EventSystems.PointerEventData e)
        {
            GetComponent<ScrollRectSnap_CS>().panel.anchoredPosition = new Vector2(from.x + e.position.x - start.x, from.y);
        }

        /// <summary>
        /// Releasing the pointer calls EndDrag.
        /// </summary>
        public void OnPointerUp(UnityEngine.EventSystems.PointerEventData e) { GetComponent<ScrollRectSnap_CS>().EndDrag(); }
    }

    // Scene 1, the transmute panel: the tabs named as the code compares them (types, classes, stacks with "Weapon" first,
    // rarities "2" to "6"), four material pieces each in a clickable frame with its counts, the cooldown overlay
    // (ModeNormal), the tooltip panel with the centre item's tooltip, the material detail and a close button, and the
    // prefabs of the list entry and of the material detail's chapter tabs and map rows.
    static void TransmutePanel(UITransmute t)
    {
        // Each tab is named by the string the code compares and holds a Text showing that string.
        // Its UIButton's notification starts hidden, and EngineLoop.FillPlaceholders runs on both
        // the button and the tab component.
        GameObject[] Tabs(GameObject parent, System.Type tab, params string[] names)
        {
            return System.Array.ConvertAll(names, name =>
            {
                var go = EngineLoop.NewObject(name, parent.transform, typeof(UIButton), tab);
                EngineLoop.NewObject("Text", go.transform, typeof(Text)).GetComponent<Text>().text = name;
                EngineLoop.FillPlaceholders(go.GetComponent<UIButton>());
                Hide(go.GetComponent<UIButton>().notification);
                EngineLoop.FillPlaceholders(go.GetComponent(tab));
                return go;
            });
        }
        // This local version shadows the class's Sprites, takes the name before the count, and
        // gives every sprite the same name with no index.
        Sprite[] Sprites(string name, int count)
        {
            return System.Array.ConvertAll(new Sprite[count], s => new Sprite { name = name });
        }
        // The old Gem and Skill tab objects are destroyed. btnGem and btnSkill then point at
        // entries 1 and 3 of the four right tabs.
        t.btnTabRight = Tabs(t.gameObject, typeof(TabRight), "Equipment", "Gem", "Book", "Skill");
        Object.DestroyImmediate(t.btnGem);
        Object.DestroyImmediate(t.btnSkill);
        t.btnGem = t.btnTabRight[1];
        t.btnSkill = t.btnTabRight[3];
        // Class tabs start with All, stack tabs start with Weapon, and the advance tabs are
        // rarities "2" to "6".
        t.NormarlTopButton = Tabs(t.ListButtonNormal, typeof(TabClassNormal), "All", "Archer", "Warrior", "Mage");
        t.NormarlStackTopButton = Tabs(t.ListButtonNormalStack, typeof(TabClassNormalStack), "Weapon", "Helmet", "Armor", "Boot", "Neck", "Ring");
        t.AdvanceTopButton = Tabs(t.ListButtonAdvance, typeof(TabReralyAdvance), "2", "3", "4", "5", "6");
        t.IconRightTabOn = Sprites("RightTabOn", 4);
        t.IconRightTabOff = Sprites("RightTabOff", 4);
        t.IconStackTopOn = Sprites("StackTopOn", 6);
        t.IconStackTopOff = Sprites("StackTopOff", 6);
        t.OnOfBg = new[] { new Sprite { name = "bgItemOff" }, new Sprite { name = "bgItemOn" } };
        // Four parallel arrays: piece i's icon, current count, max count and craft effect all sit
        // under the object Piece i.
        t.ListItemPieces = new Image[4];
        t.ListCurrentItems = new Text[4];
        t.ListMaxItems = new Text[4];
        t.ListCraftEffect = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Each piece is a button, and its ToolTipItemTransmute is given that same UIButton.
            var piece = EngineLoop.NewObject("Piece" + i, t.transform, typeof(UIButton), typeof(ToolTipItemTransmute));
            piece.GetComponent<ToolTipItemTransmute>().button = piece.GetComponent<UIButton>();
            t.ListItemPieces[i] = EngineLoop.NewObject("Icon", piece.transform, typeof(Image)).GetComponent<Image>();
            t.ListCurrentItems[i] = EngineLoop.NewObject("Current", piece.transform, typeof(Text)).GetComponent<Text>();
            t.ListMaxItems[i] = EngineLoop.NewObject("Max", piece.transform, typeof(Text)).GetComponent<Text>();
            t.ListCraftEffect[i] = EngineLoop.NewObject("CraftEffect", piece.transform);
        }
        // The cooldown text, reset button and diamond cost go inside ModeNormal, which starts
        // hidden. The advance mode's amulet box and rate texts go inside ModeAdvance.
        Under(t.ModeNormal, t.CoolDownTime, t.btnResetTime, t.txtDiamondCooldown);
        Hide(t.ModeNormal);
        Hide(t.EffectSucces.gameObject);
        Under(t.ModeAdvance, t.cbxUseAmulet, t.txtAmulet, t.txtPercent, t.txtSuccessRate);

        // The list entry's ItemNormal is given the entry's own UIButton before both are filled,
        // and the button's notification starts hidden.
        var entry = EngineLoop.NewPrefab("ItemNormal", typeof(UIButton), typeof(ItemNormal));
        entry.GetComponent<ItemNormal>().BtnItemClick = entry.GetComponent<UIButton>();
        EngineLoop.FillPlaceholders(entry.GetComponent<ItemNormal>());
        EngineLoop.FillPlaceholders(entry.GetComponent<UIButton>());
        Hide(entry.GetComponent<UIButton>().notification);
        t.itemNormalTransmutePrf = entry;

        // MaterialDetail is replaced by the object of materialDetail, so both fields name the same
        // object.
        Object.DestroyImmediate(t.MaterialDetail);
        t.MaterialDetail = t.materialDetail.gameObject;
        // The centre item's tooltip and the material detail go inside the tooltip panel. The added
        // close button calls OnHidePanelToolTip.
        Under(t.panelToolTip, t.tooltipTransmuteItemCenter, t.materialDetail);
        EngineLoop.NewObject("BtnClose", t.panelToolTip.transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(t.OnHidePanelToolTip);
        var center = t.tooltipTransmuteItemCenter;
        // The centre tooltip gets six attribute rows, a set-name row of its own, and three set
        // lines with a value beside each in the same row.
        center.txtAttribute = Rows(center.transform, 6, "Value");
        center.SetName.transform.SetParent(EngineLoop.NewObject("SetNameRow", center.transform).transform, false);
        var sets = center.TooltipsSetItem;
        sets.listText = new System.Collections.Generic.List<Text>(Rows(sets.panelTooltip.transform, 3, "Text"));
        sets.listTextValue = sets.listText.ConvertAll(x => EngineLoop.NewObject("Value", x.transform.parent, typeof(Text)).GetComponent<Text>());
        // The result detail gets six attribute rows, its set name in a row of its own, and three
        // set-bonus rows.
        var done = t.UITransmuteItemDetail;
        done.txtAttribute = Rows(done.transform, 6, "Value");
        done.SetName.transform.SetParent(EngineLoop.NewObject("SetNameRow", done.transform).transform, false);
        done.listSetSubAttText = new System.Collections.Generic.List<Text>(Rows(done.transform, 3, "SetBonus"));

        var md = t.materialDetail;
        // Three map icons, all named mapIcon.
        md.mapIcon = Sprites("mapIcon", 3);
        Under(md.shopNavigate, md.goShop);
        Hide(md.comingSoon);
        // The chapter-tab prefab's MDContainTab is given the prefab's own UIButton, and then
        // EngineLoop.FillPlaceholders runs on it.
        md.TopTabNavigate = EngineLoop.NewPrefab("TopTabNavigate", typeof(UIButton), typeof(MDContainTab));
        md.TopTabNavigate.GetComponent<MDContainTab>().button = md.TopTabNavigate.GetComponent<UIButton>();
        EngineLoop.FillPlaceholders(md.TopTabNavigate.GetComponent<MDContainTab>());
        // The map-row prefab holds an MDMapNavigate, with EngineLoop.FillPlaceholders run on it.
        md.MapNavigate = EngineLoop.NewPrefab("MapNavigate", typeof(MDMapNavigate));
        EngineLoop.FillPlaceholders(md.MapNavigate.GetComponent<MDMapNavigate>());
    }
}
