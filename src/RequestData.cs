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

    /// <summary>Copies the gold and diamond a reply carries into the player's data.</summary>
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
            // The tutorial level is over: the menu's guided chapters start at 1.
            DataManager.Instance.TutorialChap = 1;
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
            LoadDataFromJson.Instance.SetDataPlayer(node);
        });
    }

    /// <summary>Reloads the player's data after a level; counts one step of GamePlayController.countLoad.</summary>
    public IEnumerator LoadPlayerData(bool isWin)
    {
        bool done = false;
        Send(Event("LOAD_DATA_PLAYER"), (node) =>
        {
            LoadDataFromJson.Instance.SetDataPlayer(node);
            done = true;
        });
        yield return new WaitUntil(() => done);
        LoadDataFromJson.Instance.LoadLevelCampaign();
    }

    public IEnumerator LoadPlayerDataAstrology(bool isWin)
    {
        bool done = false;
        Send(Event("LOAD_DATA_PLAYER"), (node) =>
        {
            LoadDataFromJson.Instance.SetDataPlayer(node);
            done = true;
        });
        yield return new WaitUntil(() => done);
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

    public void GetDetailHeroSelect(HERO_TYPE type, bool isRefresh)
    {
        Send(Event("GET_DETAIL_HERO").SetEventAttribute("shortCode", type.ToString()), (node) =>
        {
            HeroUsingModel hero = new HeroUsingModel(node["hero"]);
            DataManager.Instance.HeroSelected = hero;
            if (hero.type == DataManager.Instance.HeroUsed.type)
            {
                DataManager.Instance.HeroUsed = hero;
            }
            if (!isRefresh && UIMainMenu.Instance != null)
            {
                UIMainMenu.Instance.UISelectHero.SetHeroUnlockDetail(hero);
            }
        });
    }

    public void UpgradeHero(HERO_TYPE type)
    {
        Send(Event("UPGRADE_HERO").SetEventAttribute("shortCode", type.ToString()), (node) =>
        {
            UpdateMoney(node);
            DataManager.Instance.HeroSelected = new HeroUsingModel(node["hero"]);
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
            DataManager.Instance.HeroSelected = newHero;
            UIMainMenu.Instance.UISelectHero.UpdatePromoteDetail.SetUpData(oldHero, newHero);
            UIMainMenu.Instance.UISelectHero.ResetUiAfterProtmoteHero(newHero);
        });
    }

    public void UsingHero(HERO_TYPE type, bool isRefresh)
    {
        Send(Event("USING_HERO").SetEventAttribute("shortCode", type.ToString()), (node) =>
        {
            DataManager.Instance.HeroUsed = DataManager.Instance.HeroSelected;
            UIMainMenu.Instance.UISelectHero.UpdateLabelUsed(type);
            UIMainMenu.Instance.UISelectHero.CheckButtonUse(1);
        });
    }

    public void GetDetailSkill(string hero, string skillID, SkillModelData skill, bool isHeroLock)
    {
        Send(Event("GET_DETAIL_SKILL").SetEventAttribute("hero", hero).SetEventAttribute("skillID", skillID), (node) =>
        {
            UIMainMenu.Instance.UISelectHero.PanelSkillDetail.SetData(new SkillModelData(node["skill"]), new SkillModelData(node["nextSkill"]),
                node["requireGold"].AsLong, node["availablePiece"].AsInt, node["requirePiece"].AsInt, isHeroLock);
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

    public void GetEqipmentByStack(string stack, HeroEquipItemModel current)
    {
        Send(Event("GET_EQUIPMENT_BY_STACK").SetEventAttribute("stack", stack), (node) =>
        {
            DataManager.Instance.ListTmpEquipItem = new List<HeroEquipItemModel>();
            for (int i = 0; i < node["equipments"].Count; i++)
            {
                DataManager.Instance.ListTmpEquipItem.Add(new HeroEquipItemModel(node["equipments"][i]));
            }
            UIMainMenu.Instance.UISelectHero.uiEquipItemSlot.OnShow(current, stack);
        });
    }

    public void UpdateSellBuyItemInventory(string shortCode, int number, long gold, long diamond, string kind, string idItem)
    {
        Send(Event("SELL_BUY_ITEM").SetEventAttribute("shortCode", shortCode).SetEventAttribute("number", number)
                .SetEventAttribute("gold", gold).SetEventAttribute("diamond", diamond).SetEventAttribute("kind", kind)
                .SetEventAttribute("id", idItem), (node) =>
        {
            UpdateMoney(node);
            if (UIInventory.Instance == null)
            {
                return;
            }
            if (kind == "SellEquipment")
            {
                UIInventory.Instance.UpdateListEquipment(shortCode, idItem);
            }
            else
            {
                UIInventory.Instance.UpdateNumberInventory(shortCode, number);
            }
        });
    }

    public void UpdateOpenChest(List<ItemIngame> drops, string codeA, string codeB, int number)
    {
        Send(Event("OPEN_CHEST").SetEventAttribute("codeA", codeA).SetEventAttribute("codeB", codeB)
                .SetEventAttribute("number", number).SetEventAttribute("Items", JsonConvert.SerializeObject(drops)), (node) =>
        {
            UpdateMoney(node);
            UIMainMenu.Instance.OpenChestAnimation.SetUpData(node["type"].AsInt, drops);
            UIInventory.Instance.UpdateNumberInventory(codeA, -number);
            if (!string.IsNullOrEmpty(codeB))
            {
                UIInventory.Instance.UpdateNumberInventory(codeB, -number);
            }
        });
    }

    #endregion

    #region Transmute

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
        });
    }

    public void BuyChance(long price)
    {
        Send(Event("BUY_CHANCE").SetEventAttribute("price", price), (node) =>
        {
            UpdateMoney(node);
            DataManager.Instance.PlayerData.Chance.set(node["Chance"].AsInt);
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
