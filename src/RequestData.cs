/*
 * The game's gateway to the GameSparks backend. Each member sends one LogEventRequest, copies the
 * reply into DataManager and calls the screen that shows it. Callers that set
 * DataManager.isConnectingServer before a request get it cleared by the reply, with the loading
 * panel of the menu hidden again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using Newtonsoft.Json;
using SimpleJSON;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RequestData : MonoBehaviour
{
    public static RequestData Instance;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Sends one event; a reply without errors hands its script data to onDone, an error is
    /// logged. Either way the waiting flag and the menu's loading panel are cleared.
    /// </summary>
    private void Send(LogEventRequest request, Action<JSONNode> onDone)
    {
        request.Send((response) =>
        {
            DataManager.Instance.isConnectingServer = false;
            if (UIMainMenu.Instance != null)
            {
                UIMainMenu.Instance.PanelLoading.SetActive(false);
            }
            if (!response.HasErrors)
            {
                onDone(JSON.Parse(response.ScriptData.JSON));
            }
            else
            {
                Debug.LogError(response.Errors.JSON);
            }
        });
    }

    private LogEventRequest Event(string key)
    {
        return new LogEventRequest().SetEventKey(key);
    }

    /// <summary>Copies the gold and diamond a reply carries into the player's data and the menu's figures.</summary>
    private void UpdateMoney(JSONNode node)
    {
        if (node["Gold"] != null)
        {
            DataManager.Instance.PlayerData.SetPlayerGold(node["Gold"].AsLong);
        }
        if (node["Diamond"] != null)
        {
            DataManager.Instance.PlayerData.SetPlayerDiamon(node["Diamond"].AsLong);
        }
        if (UIMainMenu.Instance != null)
        {
            UIMainMenu.Instance.OnUpdateGoldText();
            UIMainMenu.Instance.OnUpdateDiamondText();
        }
    }

    private List<InventoryModel> ParseInventory(JSONNode array)
    {
        List<InventoryModel> list = new List<InventoryModel>();
        for (int i = 0; i < array.Count; i++)
        {
            list.Add(new InventoryModel(array[i]));
        }
        return list;
    }

    private List<MaterialNormal> ParseMaterials(JSONNode array)
    {
        List<MaterialNormal> list = new List<MaterialNormal>();
        for (int i = 0; i < array.Count; i++)
        {
            list.Add(new MaterialNormal(array[i]["type"].Value, array[i]["number"].Value));
        }
        return list;
    }

    #region Login and results

    public void DeviceAuthentication()
    {
        new DeviceAuthenticationRequest().Send((response) =>
        {
            if (response.HasErrors)
            {
                Debug.LogError(response.Errors.JSON);
                return;
            }
            // The tutorial level is over: the menu's guided chapters start at 1 (Skip has already ended them).
            if (DataManager.Instance.TutorialChap == 0)
            {
                DataManager.Instance.TutorialChap = 1;
            }
            StartCoroutine(GoToMainMenu());
        });
    }

    private IEnumerator GoToMainMenu()
    {
        LoadDataFromJson.Instance.RequestAllData();
        yield return new WaitWhile(() => !LoadDataFromJson.Instance.FinishRequestAllData);
        if (AssetBundleController.Instance.bundleUI == null)
        {
            yield return StartCoroutine(AssetBundleController.Instance.DownloadAssetBundleUI());
        }
        SceneManager.LoadScene(1);
    }

    public void SendSaveResult2Server(SaveDataEndgame data)
    {
        Send(Event(data.isCampainGame ? "UPDATE_RESULT_CAMPAIGN" : "UPDATE_RESULT_ASTROLOGY")
                .SetEventAttribute("level", data.Level)
                .SetEventAttribute("gold", data.Gold)
                .SetEventAttribute("Items", data.Items)
                .SetEventAttribute("stars", data.Star)
                .SetEventAttribute("result", data.Result), (node) =>
        {
            // The reply carries the player's figures after the result (as GamePlayController reads it), Chance after an astrology level.
            PlayerDataModel player = DataManager.Instance.PlayerData;
            player.Gold.set(node["player_Data"]["Gold"].AsInt);
            player.Energy.set(node["CurrentStamina"].AsFloat);
            player.MaxStamina = node["MaxStamina"].AsInt;
            player.PlayerExp.set(node["player_Data"]["CurrentXP"].AsInt);
            player.MaxEXP.set(node["player_Data"]["MaxXP"].AsInt);
            player.Level.set(node["player_Data"]["Level"].AsInt);
            if (node["Chance"] != null)
            {
                player.Chance.set(node["Chance"].AsInt);
            }
        });
    }

    /// <summary>
    /// Reloads the player's data at a level's end, before the result's reply; the campaign maps
    /// are brought up to date by that reply (GamePlayController.UpdateResultCampaign).
    /// </summary>
    public IEnumerator LoadPlayerData(bool isWin)
    {
        bool done = false;
        Send(Event("LOAD_DATA_PLAYER"), (node) =>
        {
            LoadDataFromJson.Instance.SetDataPlayer(node);
            done = true;
        });
        yield return new WaitUntil(() => done);
    }

    public IEnumerator LoadPlayerDataAstrology(bool isWin)
    {
        yield return LoadPlayerData(isWin);
        GetLevelAstrology();
    }

    public void UpdateDiamond(int number, Action onDone)
    {
        Send(Event("UPDATE_DIAMOND").SetEventAttribute("diamond", number), (node) =>
        {
            UpdateMoney(node);
            onDone();
        });
    }

    #endregion

    #region Heroes and skills

    /// <summary>The hero a reply brings becomes the selected one; the equipped hero's data follows when it is that hero.</summary>
    private void SetHeroSelected(HeroUsingModel hero)
    {
        DataManager.Instance.HeroSelected = hero;
        if (hero.type == DataManager.Instance.HeroUsed.type)
        {
            DataManager.Instance.HeroUsed = hero;
        }
    }

    /// <summary>isRefresh false: the player browsed to the hero, whose detail and equipment the hero screen shows.</summary>
    public void GetDetailHeroSelect(HERO_TYPE type, bool isRefresh)
    {
        Send(Event("GET_DETAIL_HERO").SetEventAttribute("shortCode", type.ToString()), (node) =>
        {
            HeroUsingModel hero = new HeroUsingModel(node["hero"]);
            SetHeroSelected(hero);
            if (!isRefresh && UIMainMenu.Instance != null)
            {
                UIMainMenu.Instance.UISelectHero.SetHeroUnlockDetail(hero);
                UIEquipment.Instance.SetDataEquipment(hero);
            }
        });
    }

    public void UpgradeHero(HERO_TYPE type)
    {
        Send(Event("UPGRADE_HERO").SetEventAttribute("shortCode", type.ToString()), (node) =>
        {
            UpdateMoney(node);
            SetHeroSelected(new HeroUsingModel(node["hero"]));
            UIMainMenu.Instance.UISelectHero.EffectUpgradeHero.SetActive(true);
            UIMainMenu.Instance.UISelectHero.SetHeroUnlockDetail(DataManager.Instance.HeroSelected);
        });
    }

    public void PromoteHero(HERO_TYPE type)
    {
        Send(Event("PROMOTE_HERO").SetEventAttribute("shortCode", type.ToString()), (node) =>
        {
            UpdateMoney(node);
            HeroUsingModel oldHero = DataManager.Instance.HeroSelected;
            HeroUsingModel newHero = new HeroUsingModel(node["hero"]);
            SetHeroSelected(newHero);
            UIMainMenu.Instance.UISelectHero.SetHeroUnlockDetail(newHero);
            UIMainMenu.Instance.UISelectHero.UpdatePromoteDetail.SetUpData(oldHero, newHero);
            UIMainMenu.Instance.UISelectHero.ResetUiAfterProtmoteHero(newHero);
        });
    }

    public void UsingHero(HERO_TYPE type, bool isRefresh)
    {
        Send(Event("USING_HERO").SetEventAttribute("shortCode", type.ToString()), (node) =>
        {
            // The list and the Use button read the equipped flag when the screen opens again.
            DataManager.Instance.HeroUsed.equiped = 0;
            DataManager.Instance.HeroSelected.equiped = 1;
            DataManager.Instance.ListHeroUnlockModel.ForEach((hero) => hero.equiped = hero.type == type ? 1 : 0);
            DataManager.Instance.HeroUsed = DataManager.Instance.HeroSelected;
            UIMainMenu.Instance.UISelectHero.UpdateLabelUsed(type);
            UIMainMenu.Instance.UISelectHero.CheckButtonUse(1);
        });
    }

    /// <summary>The detail of a learned skill: this level, the next, the upgrade's gold and pieces.</summary>
    private void ShowSkillDetail(JSONNode node, bool isHeroLock)
    {
        UIMainMenu.Instance.UISelectHero.PanelSkillDetail.SetData(new SkillModelData(node["skill"]), new SkillModelData(node["nextSkill"]),
            node["requireGold"].AsLong, node["availablePiece"].AsInt, node["requirePiece"].AsInt, isHeroLock);
    }

    public void GetDetailSkill(string hero, string skillID, SkillModelData skill, bool isHeroLock)
    {
        Send(Event("GET_DETAIL_SKILL").SetEventAttribute("hero", hero).SetEventAttribute("skillID", skillID), (node) =>
        {
            ShowSkillDetail(node, isHeroLock);
        });
    }

    public void GetDetailSkillLock(string hero, string skillID, SkillModelData skill, bool isHeroLock)
    {
        Send(Event("GET_DETAIL_SKILL_LOCK").SetEventAttribute("hero", hero).SetEventAttribute("skillID", skillID), (node) =>
        {
            UIMainMenu.Instance.UISelectHero.PanelSkillDetail.SetDataSkillLock(skill, new SkillModelData(node["skill"]), node["allowUnlock"].AsInt, isHeroLock);
        });
    }

    public void UnlockSkillBySecret(SkillModelData skill, string skillID, bool isHeroLock)
    {
        Send(Event("UNLOCK_SKILL").SetEventAttribute("hero", skill.Hero).SetEventAttribute("skillID", skillID), (node) =>
        {
            UIMainMenu.Instance.UISelectHero.UnlockSkill(skillID);
            UIMainMenu.Instance.UISelectHero.ResetUIAfterUnlockSkill(skillID);
            // The learned skill's detail replaces its lock page, with Upgrade and Use (the tutorial's next steps).
            ShowSkillDetail(node, isHeroLock);
        });
    }

    public void UpgradeLevelSkill(string hero, string skillID)
    {
        Send(Event("UPGRADE_SKILL").SetEventAttribute("hero", hero).SetEventAttribute("skillID", skillID), (node) =>
        {
            UpdateMoney(node);
            UIMainMenu.Instance.UISelectHero.ResetUIAfterUpgradeSkill(skillID, node["level"].AsInt);
            UIMainMenu.Instance.UISelectHero.RecheckGold();
        });
    }

    public void PickSlotSkill(int slot, string slotSkillID, string skillToPick, string hero)
    {
        Send(Event("PICK_SLOT_SKILL").SetEventAttribute("hero", hero).SetEventAttribute("slot", slot)
                .SetEventAttribute("skillID", skillToPick), (node) =>
        {
            UIMainMenu.Instance.UISelectHero.UpdateListSkillInfo(slotSkillID, skillToPick);
            UIMainMenu.Instance.UISelectHero.UpdateSlotSkill(slot, skillToPick, node["level"].AsInt);
        });
    }

    #endregion

    #region Equipment and inventory

    public IEnumerator GetEquipmentByHero()
    {
        bool done = false;
        Send(Event("GET_EQUIPMENT"), (node) =>
        {
            DataManager.Instance.ListHeroEquipItem = new List<HeroEquipItemModel>();
            for (int i = 0; i < node["equipments"].Count; i++)
            {
                DataManager.Instance.ListHeroEquipItem.Add(new HeroEquipItemModel(node["equipments"][i]));
            }
            DataManager.Instance.ListEquipmentData = ParseInventory(node["inventory"]);
            done = true;
        });
        yield return new WaitUntil(() => done);
    }

    public void GetInventory()
    {
        Send(Event("INVENTORY").SetEventAttribute("type", "All"), (node) =>
        {
            DataManager.Instance.ListItemInventory = ParseInventory(node["inventory"]);
            if (UIInventory.Instance != null)
            {
                UIInventory.Instance.InitItemInventory();
            }
        });
    }

    public void GetInGameInventoryData()
    {
        Send(Event("GET_INGAME_INVENTORY"), (node) =>
        {
            DataManager.Instance.ListItemInventoryInGame = ParseInventory(node["inventory"]);
            if (UIGamePlayController.Instance != null)
            {
                UIGamePlayController.Instance.SetUpInventoryIngame();
            }
        });
    }

    public void UpdateInGameInventory(string shortCode, int number, Action onDone)
    {
        Send(Event("UPDATE_INGAME_INVENTORY").SetEventAttribute("shortCode", shortCode).SetEventAttribute("number", number), (node) =>
        {
            onDone();
        });
    }

    public void GetItemByShortCode(string shortCode, Action<InventoryModel> onDone)
    {
        Send(Event("GET_ITEM_BY_SHORTCODE").SetEventAttribute("shortCode", shortCode), (node) =>
        {
            onDone(new InventoryModel(node["item"]));
        });
    }

    public void EquipItemToHero(string hero, HeroEquipItemModel item)
    {
        Send(Event("EQUIP_ITEM").SetEventAttribute("hero", hero).SetEventAttribute("id", item.idItem), (node) =>
        {
            UIMainMenu.Instance.UISelectHero.uiEquipItemSlot.ResetUIAfterEquipItem(item);
        });
    }

    public void UnEquipItemHero(string hero, HeroEquipItemModel item)
    {
        Send(Event("UNEQUIP_ITEM").SetEventAttribute("hero", hero).SetEventAttribute("id", item.idItem), (node) =>
        {
            UIMainMenu.Instance.UISelectHero.uiEquipItemSlot.ResetUIAfterUnEquipItem(item);
        });
    }

    public void EquipItem(string hero, InventoryModel item)
    {
        Send(Event("EQUIP_ITEM").SetEventAttribute("hero", hero).SetEventAttribute("id", item.idItem), (node) =>
        {
            StartCoroutine(GetEquipmentByHero());
            GetInventory();
        });
    }

    public void UnEquipItem(string hero, HeroEquipItemModel item)
    {
        Send(Event("UNEQUIP_ITEM").SetEventAttribute("hero", hero).SetEventAttribute("id", item.idItem), (node) =>
        {
            StartCoroutine(GetEquipmentByHero());
            GetInventory();
        });
    }

    /// <summary>
    /// The player's free items for one slot; an empty slot comes as null and is shown as an item with no shortCode.
    /// </summary>
    public void GetEqipmentByStack(string stack, HeroEquipItemModel current)
    {
        Send(Event("GET_EQUIPMENT_BY_STACK").SetEventAttribute("stack", stack), (node) =>
        {
            DataManager.Instance.ListTmpEquipItem = new List<HeroEquipItemModel>();
            for (int i = 0; i < node["equipments"].Count; i++)
            {
                DataManager.Instance.ListTmpEquipItem.Add(new HeroEquipItemModel(node["equipments"][i]));
            }
            UIMainMenu.Instance.UISelectHero.uiEquipItemSlot.OnShow(current ?? new HeroEquipItemModel(), stack);
        });
    }

    /// <summary>
    /// A sale (number below 0, the gold earned) or a purchase (number above 0, the gold or diamond paid as negative
    /// values). Once the server takes it, the player's gold, diamond and count of the item change by what was sent.
    /// </summary>
    public void UpdateSellBuyItemInventory(string shortCode, int number, long gold, long diamond, string kind, string idItem)
    {
        Send(Event("SELL_BUY_ITEM").SetEventAttribute("shortCode", shortCode).SetEventAttribute("number", number)
                .SetEventAttribute("gold", gold).SetEventAttribute("diamond", diamond).SetEventAttribute("kind", kind)
                .SetEventAttribute("id", idItem), (node) =>
        {
            PlayerDataModel player = DataManager.Instance.PlayerData;
            if (gold != 0)
            {
                player.SetPlayerGold(player.Gold.get() + gold);
                UIMainMenu.Instance.OnUpdateGoldText();
            }
            if (diamond != 0)
            {
                player.SetPlayerDiamon(player.Diamond.get() + diamond);
                UIMainMenu.Instance.OnUpdateDiamondText();
            }
            if (kind == "SellEquipment")
            {
                DataManager.Instance.ListItemInventory.RemoveAll((item) => item.idItem == idItem);
                UIInventory.Instance.UpdateListEquipment(shortCode, idItem);
            }
            else if (kind == "SellInventory")
            {
                UpdateInventoryNumber(shortCode, number);
            }
            else
            {
                // A bought item is for use in a level: it joins the shop's row of the items the player takes in.
                ItemCashShopModel bought = DataManager.Instance.ListItemCashShop.Find((item) => item.shortCode == shortCode);
                if (bought != null && bought.type == "Item")
                {
                    UIMainMenu.Instance.UIShopManager.UpdateChestInGame(shortCode, AddNumber(DataManager.Instance.ListItemInventoryInGame, shortCode, number));
                }
            }
        });
    }

    /// <summary>Adds to the count of an item in the list (a new entry if it has none, removed at 0) and returns the count.</summary>
    private int AddNumber(List<InventoryModel> list, string shortCode, int number)
    {
        InventoryModel item = list.Find((i) => i.shortCode == shortCode);
        if (item == null)
        {
            item = new InventoryModel { shortCode = shortCode };
            list.Add(item);
        }
        item.number += number;
        if (item.number <= 0)
        {
            list.Remove(item);
        }
        return item.number;
    }

    /// <summary>Changes the count of an inventory item and shows it; the screen's list drops the item at 0, as the data does.</summary>
    private void UpdateInventoryNumber(string shortCode, int number)
    {
        UIInventory.Instance.UpdateNumberInventory(shortCode, AddNumber(DataManager.Instance.ListItemInventory, shortCode, number));
    }

    /// <summary>
    /// Opens number chests with as many keys, the drops rolled by the caller. The rewarded video opens the copper chest
    /// without a key: that call gives the chest in the key's place and no chest.
    /// </summary>
    public void UpdateOpenChest(List<ItemIngame> drops, string keyCode, string chestCode, int number)
    {
        if (string.IsNullOrEmpty(chestCode))
        {
            chestCode = keyCode;
            keyCode = string.Empty;
        }
        Send(Event("OPEN_CHEST").SetEventAttribute("keyCode", keyCode).SetEventAttribute("chestCode", chestCode)
                .SetEventAttribute("number", number).SetEventAttribute("Items", JsonConvert.SerializeObject(drops)), (node) =>
        {
            UIMainMenu.Instance.OpenChestAnimation.SetUpData(node["type"].AsInt, drops);
            UpdateInventoryNumber(chestCode, -number);
            if (keyCode != string.Empty)
            {
                UpdateInventoryNumber(keyCode, -number);
            }
        });
    }

    /// <summary>The cash shop's items, loaded with the player's data; the shop builds its tiles from them when it opens.</summary>
    public void GetCashShop()
    {
        Send(Event("GET_CASH_SHOP"), (node) =>
        {
            DataManager.Instance.ListItemCashShop = new List<ItemCashShopModel>();
            for (int i = 0; i < node["CashShop"].Count; i++)
            {
                DataManager.Instance.ListItemCashShop.Add(new ItemCashShopModel(node["CashShop"][i]));
            }
        });
    }

    #endregion

    #region Transmute

    /// <summary>The items the normal transmute crafts, and those whose materials the player holds (the list's badges).</summary>
    public void GetListTransmuteNormal()
    {
        Send(Event("GET_LIST_TRANSMUTE"), (node) =>
        {
            DataManager.Instance.ListItemNormalTransmuteModel = new List<ItemNormalTransmuteModel>();
            for (int i = 0; i < node["items"].Count; i++)
            {
                DataManager.Instance.ListItemNormalTransmuteModel.Add(new ItemNormalTransmuteModel(node["items"][i]));
            }
            SetEnoughMaterial(node["enoughMaterial"]);
        });
    }

    private void SetEnoughMaterial(JSONNode array)
    {
        DataManager.Instance.ListItemEnoughMaterial = new List<string>();
        for (int i = 0; i < array.Count; i++)
        {
            DataManager.Instance.ListItemEnoughMaterial.Add(array[i].Value);
        }
    }

    /// <summary>The materials held for the item, in the order of its recipe; flag 0: not enough to craft it.</summary>
    public void GetMaterialNormalTransmute(string shortCode)
    {
        Send(Event("GET_MATERIAL_TRANSMUTE").SetEventAttribute("shortCode", shortCode), (node) =>
        {
            UITransmute.Instance.UpdateCurrentMaterial(ParseMaterials(node["materials"]), node["flag"].AsInt, node["item"]);
        });
    }

    public void ApplyNormalTransmute(string shortCode)
    {
        Send(Event("APPLY_TRANSMUTE").SetEventAttribute("shortCode", shortCode), (node) =>
        {
            UpdateMoney(node);
            UITransmute.Instance.ApplyNormalTransmuteSuccess(node["coolDown"].AsFloat);
            UITransmute.Instance.UpdateRemainMaterial(ParseMaterials(node["materials"]));
            UITransmute.Instance.ShowTransmuteFinish();
            // The materials spent may leave other items without enough: the badges follow.
            SetEnoughMaterial(node["enoughMaterial"]);
            UITransmute.Instance.HideAllNotification();
            UITransmute.Instance.ShowAllNotification();
        });
    }

    public void DeleteTimeCoolDown(string type)
    {
        Send(Event("DELETE_COOLDOWN").SetEventAttribute("type", type), (node) =>
        {
            UpdateMoney(node);
            UITransmute.Instance.UpdateTimeCooldown(0);
        });
    }

    public void GetMapDropMaterial(string shortCode)
    {
        Send(Event("GET_MAP_DROP_MATERIAL").SetEventAttribute("shortCode", shortCode), (node) =>
        {
            UITransmute.Instance.materialDetail.SetUpdata(node, shortCode);
            UITransmute.Instance.OnShowPanelToolTip(1);
        });
    }

    #endregion

    /// <summary>Grants a paid in-app pack as the server answers: diamond, gold, stamina and items.</summary>
    public void BuyIAP(string shortCode)
    {
        Send(Event("BUY_IAP").SetEventAttribute("shortCode", shortCode), (node) =>
        {
            UpdateMoney(node);
            DataManager.Instance.PlayerData.SetPlayerStamina(node["Stamina"].AsFloat);
            DataManager.Instance.PlayerData.NumberBuyIAP.set(node["NumberBuyIAP"].AsInt);
            GetInventory();
        });
    }

    #region Avatar and astrology

    public void GetAvaiableAvatar()
    {
        Send(Event("GET_AVATAR"), (node) =>
        {
            DataManager.Instance.ListAvatarData = new List<AvatarData>();
            for (int i = 0; i < node["avatars"].Count; i++)
            {
                DataManager.Instance.ListAvatarData.Add(new AvatarData(node["avatars"][i]));
            }
        });
    }

    public void SetAvatar(string avatarID)
    {
        Send(Event("SET_AVATAR").SetEventAttribute("avatarId", avatarID), (node) =>
        {
            UpdateMoney(node);
            DataManager.Instance.PlayerData.avataType = avatarID;
            UIMainMenu.Instance.UISetting.RefreshUIAfterSetAvatar(avatarID);
        });
    }

    public void GetLevelAstrology()
    {
        Send(Event("GET_LEVEL_ASTROLOGY"), (node) =>
        {
            DataManager.Instance.ListLevelAstrology = new List<LevelAstrologyModel>();
            for (int i = 0; i < node["levels"].Count; i++)
            {
                DataManager.Instance.ListLevelAstrology.Add(new LevelAstrologyModel(node["levels"][i]));
            }
            // The player's progress: rows above this index are locked while the server's rule is on.
            SaveDataInfo.LevelAstrologyID = node["LevelAstrologyID"].AsInt;
            GlobalData.isUnLockLevelAstrology = node["isUnLockLevelAstrology"].AsBool;
        });
    }

    public void BuyChance(long price)
    {
        Send(Event("BUY_CHANCE").SetEventAttribute("price", price), (node) =>
        {
            UpdateMoney(node);
            DataManager.Instance.PlayerData.Chance.set(node["Chance"].AsInt);
            DataManager.Instance.PlayerData.TurnBuyAstrology.set(node["BuyAstrology"].AsInt);
            UIMainMenu.Instance.UIAstrology.OnUpdateChance();
        });
    }

    public void BuyStarGold(long gold, int level)
    {
        Send(Event("BUY_STAR_GOLD").SetEventAttribute("gold", gold).SetEventAttribute("level", level), (node) =>
        {
            UpdateMoney(node);
            DataManager.Instance.PlayerData.Stars.set(node["Stars"].AsInt);
            UIMainMenu.Instance.UIAstrology.UpdateStarsDetail();
        });
    }

    #endregion
}
