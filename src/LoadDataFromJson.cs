/*
 * Loads the game's configuration and per-player data through GameSparks log-event requests and
 * stores the parsed results on DataManager.Instance. RequestAllData sends every request at once.
 * Each response callback parses the ScriptData JSON with SimpleJSON, rebuilds the matching
 * DataManager lists or fields, and on success increments CountFinishRequestAllData. Responses come
 * back in no fixed order, so callers poll FinishRequestAllData or FinishRequestData to learn when
 * loading is done. The component is a singleton that survives scene loads and is reached through
 * Instance.
 */
using System.Collections.Generic;
using SimpleJSON;

using UnityEngine;

using GameSparks.Api.Responses;
using GameSparks.Api.Requests;
using GameSparks.Core;

using System;

using System.Text;

public class LoadDataFromJson : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake to run; any later copy destroys itself, so this keeps pointing at the
    /// first instance.
    /// </summary>
    public static LoadDataFromJson Instance;

    public int gainTime;

    public int equiped;

    /// <summary>
    /// Eight success callbacks increment this: exchange, chest rate, player, bonus set name,
    /// campaign, IAP, heroes and enemies. A response with errors logs and leaves it unchanged, so
    /// nothing here counts failures.
    /// </summary>
    public int CountFinishRequestAllData;

    public bool FinishRequestAllData
    {
        get
        {
            // Eight matches the eight counted callbacks, so this is true only after every one of
            // them has succeeded in the current round. A single failed request keeps it false
            // until RequestAllData is called again and all eight succeed.
            return CountFinishRequestAllData >= 8;
        }
    }

    public bool FinishRequestData
    {
        get
        {
            // True once any one counted request has succeeded; it does not say which one.
            return CountFinishRequestAllData >= 1;
        }
    }

    public void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // A second copy, for example from reloading the scene that holds this object, removes
            // its whole GameObject.
            Destroy(gameObject);
            // Returning here keeps the destroyed duplicate from being marked DontDestroyOnLoad.
            return;
        }
        DontDestroyOnLoad(this.gameObject);
    }

    public void RequestAllData()
    {
        // Reset before any request is sent, so the completion checks count only responses that
        // arrive after this call.
        CountFinishRequestAllData = 0;

        LoadDataExchange();

        LoadChestRate();

        LoadDataPlayer();

        GetBonusSetName();

        LoadLevelCampaign();

        LoadIAPItem();

        RequestDataHero();

        RequestDataEnemy();

        // GetEquipmentByHero is a coroutine, so it must be started through StartCoroutine on this
        // MonoBehaviour rather than called directly.
        StartCoroutine(RequestData.Instance.GetEquipmentByHero());

        RequestData.Instance.GetAvaiableAvatar();

        RequestData.Instance.GetLevelAstrology();

        RequestData.Instance.GetCashShop();

        RequestData.Instance.GetInGameInventoryData();

        RequestData.Instance.GetListTransmuteNormal();
    }

    private void LoadChestRate()
    {
        new LogEventRequest().SetEventKey("GET_CHEST_RATE").Send((response) =>
        {
            if (!response.HasErrors)
            {
                Debug.Log("LoadChestRate " + response.ScriptData.JSON);
                JSONNode node = JSON.Parse(response.ScriptData.JSON);
                JSONArray nodeArray = node["ChestRate"].AsArray;
                // The list is replaced rather than appended to, so a repeated load does not
                // duplicate entries. An empty ChestRate array leaves it empty but still counts as
                // success.
                DataManager.Instance.ListItemChestRate = new List<ItemChestRateModel>();
                for (int i = 0; i < nodeArray.Count; i++)
                {
                    DataManager.Instance.ListItemChestRate.Add(new ItemChestRateModel(nodeArray[i]));
                }
                CountFinishRequestAllData++;
            }
            else
            {
                Debug.LogError(response.Errors.JSON);
            }

        });
    }

    private void LoadDataExchange()
    {
        new LogEventRequest().SetEventKey("DATA_EXCHANGE").Send((response) =>
        {
            if (!response.HasErrors)
            {
                Debug.Log("LoadDataExchange " + response.ScriptData.JSON);
                JSONNode node = JSON.Parse(response.ScriptData.JSON);
                JSONArray nodeArray = node["Exchange"].AsArray;
                // Replaced on each successful load for the same reason as the chest rate list.
                DataManager.Instance.ListItemExchange = new List<ItemExchangeModel>();
                for (int i = 0; i < nodeArray.Count; i++)
                {
                    DataManager.Instance.ListItemExchange.Add(new ItemExchangeModel(nodeArray[i]));
                }
                CountFinishRequestAllData++;
            }
            else
            {
                Debug.LogError(response.Errors.JSON);
            }

        });
    }

    public void RequestDataEnemy()
    {

        new LogEventRequest().SetEventKey("GET_ALL_DATA_ENEMY").Send((response) =>
        {
            if (!response.HasErrors)
            {
                Debug.Log("GET_ALL_DATA_ENEMY  " + response.ScriptData.JSON);
                var node = JSON.Parse(response.ScriptData.JSON);
                // Parsing of the enemy payload is left to dataEnemyDefault; this callback only
                // forwards the parsed root node and counts the success.
                DataManager.Instance.dataEnemyDefault.SetUpEnemyList(node);
                CountFinishRequestAllData++;
            }
            else
            {
                Debug.LogError(response.Errors.JSON);
            }

        });
    }

    public void RequestDataHero()
    {
        // The lists are emptied before the request goes out. If the request fails, the hero lists
        // stay empty instead of showing the previous data.
        ClearDataHero();


        GetAllHero();

    }

    public void ClearDataHero()
    {
        DataManager.Instance.ListHeroLockModel.Clear();
        DataManager.Instance.ListHeroUnlockModel.Clear();
        // Only HeroSelected is reset here; HeroUsed is set later from the response in GetAllHero.
        DataManager.Instance.HeroSelected = new HeroUsingModel();
    }

    public void GetAllHero()
    {

        new LogEventRequest().SetEventKey("GET_ALL_HEROES_OF_PLAYER").Send((response) =>
        {
            // These two steps run before the error check, so the connecting flag and the loading
            // panel are cleared whether or not the request succeeded.
            if (DataManager.Instance.isConnectingServer)
            {
                DataManager.Instance.isConnectingServer = false;
            }
            if (UIMainMenu.Instance != null)
            {
                // The null check lets this run when no main menu is loaded.
                UIMainMenu.Instance.PanelLoading.SetActive(false);
            }
            if (!response.HasErrors)
            {
                Debug.Log(response.ScriptData.JSON);
                JSONNode node = JSON.Parse(response.ScriptData.JSON);
                JSONArray unlockHeroes = node["listUnlockHeroes"].AsArray;

                DataManager.Instance.ListHeroUnlockModel = new List<HeroUnlockModel>();
                for (int i = 0; i < unlockHeroes.Count; i++)
                {
                    DataManager.Instance.ListHeroUnlockModel.Add(new HeroUnlockModel(unlockHeroes[i]));
                }

                JSONArray lockHeroes = node["listLockHeroes"].AsArray;

                DataManager.Instance.ListHeroLockModel = new List<HeroModelData>();
                for (int i = 0; i < lockHeroes.Count; i++)
                {
                    DataManager.Instance.ListHeroLockModel.Add(new HeroModelData(lockHeroes[i]));
                }

                // detailUsingHero is read as an object and becomes HeroUsed, separate from the
                // HeroSelected value that ClearDataHero resets.
                var heroNode = node["detailUsingHero"].AsObject;
                DataManager.Instance.HeroUsed = new HeroUsingModel(heroNode);
                CountFinishRequestAllData++;
            }
            else
            {
                Debug.Log("GET_ALL_HEROES_OF_PLAYER..." + response.Errors.JSON);
            }
        });
    }

    //-------Load Data Player-----
    public void LoadDataPlayer()
    {
        new LogEventRequest().SetEventKey("LOAD_DATA_PLAYER").Send((response) =>
        {
            if (!response.HasErrors)
            {
                Debug.Log("LoadDataPlayer " + response.ScriptData.JSON);
                JSONNode node = JSON.Parse(response.ScriptData.JSON);
                SetDataPlayer(node);
                CountFinishRequestAllData++;
            }
            else
            {
                Debug.Log(response.Errors.JSON);
            }

        });
    }

    /// <summary>
    /// Profile values such as name, level, XP and currencies sit under player_Data. Stamina and the
    /// purchase and exchange counters sit at the top level of the node. Missing keys fall back to
    /// SimpleJSON's defaults, 0 for numbers and an empty value for strings.
    /// </summary>
    public void SetDataPlayer(JSONNode node)
    {
        DataManager.Instance.PlayerData.GainTime = node["gainTime"].AsInt;
        DataManager.Instance.PlayerData.PlayerName = node["player_Data"]["DisplayName"].Value;
        DataManager.Instance.PlayerData.avataType = node["player_Data"]["Avatar"].Value;
        DataManager.Instance.PlayerData.Level.set(node["player_Data"]["Level"].AsInt);
        DataManager.Instance.PlayerData.MaxEXP.set(node["player_Data"]["MaxXP"].AsInt);
        DataManager.Instance.PlayerData.PlayerExp.set(node["player_Data"]["CurrentXP"].AsInt);
        DataManager.Instance.PlayerData.Gold.set(node["player_Data"]["Gold"].AsInt);
        DataManager.Instance.PlayerData.Diamond.set(node["player_Data"]["Diamond"].AsInt);
        DataManager.Instance.PlayerData.Rank.set(node["player_Data"]["Rank"].AsInt);
        DataManager.Instance.PlayerData.Stars.set(node["player_Data"]["Stars"].AsInt);
        // The key is spelled CurentStamina in the payload, unlike the currentStamina key read by
        // GetStamina.
        DataManager.Instance.PlayerData.Energy.set(node["CurentStamina"].AsFloat);
        DataManager.Instance.PlayerData.MaxStamina = node["MaxStamina"].AsInt;
        DataManager.Instance.PlayerData.Chance.set(node["Chance"].AsInt);
        DataManager.Instance.PlayerData.NumberBuyIAP.set(node["NumberBuyIAP"].AsInt);
        DataManager.Instance.PlayerData.TurnExchangeGold.set(node["TurnExchangeGold"].AsInt);
        DataManager.Instance.PlayerData.TurnExchangeStamina.set(node["TurnExchangeStamina"].AsInt);
        DataManager.Instance.PlayerData.TurnBuyAstrology.set(node["BuyAstrology"].AsInt);
        // GetStamina sends a second request whose response arrives later, passing its
        // currentStamina to SetPlayerStamina and replacing MaxStamina. StartCountDown on the next
        // line therefore runs first, using the values from this node.
        GetStamina();
        DataManager.Instance.StartCountDown();
    }

    //---------Load Data Campaign----------
    public void LoadLevelCampaign()
    {

        new LogEventRequest().SetEventKey("GET_LEVEL_CAMPAIGN").Send((response) =>
        {
            if (!response.HasErrors)
            {
                Debug.Log("LoadLevelCampaign " + response.ScriptData.JSON);
                JSONNode node = JSON.Parse(response.ScriptData.JSON);
                // The response is an object keyed by campaign entry. It is indexed by position, so
                // the first entry, whatever its key, must carry TotalLevel.
                JSONNode levelNodes = node.AsObject;
                int count = levelNodes.Count;

                int totalLevel = levelNodes[0]["TotalLevel"].AsInt;
                DataManager.Instance.TotalLevel = levelNodes[0]["TotalLevel"].AsInt;

                // One blank DataMapModel is created per level before any entry is applied.
                // SetDataCampaign can then write directly into slot level - 1. For example,
                // TotalLevel 30 with entries for levels 1 to 5 gives 30 slots, and only the first
                // five are filled and unlocked.
                DataManager.Instance.ListDataMap = new List<DataMapModel>();
                for (int i = 0; i < totalLevel; i++)
                {
                    DataManager.Instance.ListDataMap.Add(new DataMapModel());
                }
                for (int i = 0; i < count; i++)
                {
                    SetDataCampaign(levelNodes[i]);
                }

                // With more than three campaign entries, TutorialChap is pushed to int.MaxValue.
                if (count > 3)
                {
                    DataManager.Instance.TutorialChap = int.MaxValue;
                }

                CountFinishRequestAllData++;

            }
            else
            {
                Debug.Log("Error Loading level campaign Data..." + response.Errors.JSON);
            }
        });
    }

    public void SetDataCampaign(JSONNode node)
    {
        // Server levels are 1-based, so level 1 maps to index 0. The value must lie between 1 and
        // TotalLevel, or the indexing below throws.
        int level = node["levels"]["level"].AsInt - 1;
        int star = node["levels"]["stars"].AsInt;
        DataManager.Instance.ListDataMap[level].exp = node["levels"]["exp"].AsInt;
        // Enum.Parse with a numeric string returns the Star value whose underlying number matches,
        // so stars 2 becomes (Star)2.
        DataManager.Instance.ListDataMap[level].Star = (Star)Enum.Parse(typeof(Star), star.ToString());
        // Only levels present in the response are unlocked; the remaining slots keep the state the
        // DataMapModel constructor gave them.
        DataManager.Instance.ListDataMap[level].MapStatus = MapStatus.Unlock;
        DataManager.Instance.ListDataMap[level].Stamina = node["levels"]["Stamina"].AsInt;
        DataManager.Instance.ListDataMap[level].Chapter = node["levels"]["Chapter"].AsInt;
        // isWin is applied only when the key is present, so otherwise the slot keeps its default.
        if (!node["levels"]["isWin"].IsNull)
        {
            DataManager.Instance.ListDataMap[level].isWin = node["levels"]["isWin"].AsInt;
        }

        JSONArray listTypeEnemy = node["levels"]["TypeEnemy"].AsArray;
        // Each list is filled only while empty, so applying the same entry twice to one slot does
        // not add duplicates. Because ListDataMap is rebuilt on every campaign load, the lists
        // start empty each time.
        if (DataManager.Instance.ListDataMap[level].typesEnemy.Count == 0)
        {
            for (int i = 0; i < listTypeEnemy.Count; i++)
            {
                // Each TypeEnemy string must match an Enemy_TYPE member name, or Enum.Parse
                // throws.
                DataManager.Instance.ListDataMap[level].typesEnemy.Add((Enemy_TYPE)Enum.Parse(typeof(Enemy_TYPE), listTypeEnemy[i].Value));
            }
        }

        JSONArray listDropItem = node["levels"]["Item"].AsArray;
        if (DataManager.Instance.ListDataMap[level].ListDropItem.Count == 0)
        {
            for (int i = 0; i < listDropItem.Count; i++)
            {
                // Item strings are split on underscores. A rarity prefix means the first two parts
                // form the name and the third part is the second argument. For example, rare_X_2
                // becomes DropItem("rare_X", "2"), while gold_100 becomes DropItem("gold", "100").
                // A string with fewer parts than its branch reads throws an index error.
                string[] dropItem = listDropItem[i].Value.Trim().Split('_');
                if (dropItem[0] == "common" || dropItem[0] == "uncommon" || dropItem[0] == "rare" || dropItem[0] == "epic" || dropItem[0] == "legendary" || dropItem[0] == "divine")
                {
                    StringBuilder itemName = new StringBuilder();
                    itemName.Append(dropItem[0]);
                    itemName.Append("_");
                    itemName.Append(dropItem[1]);

                    DataManager.Instance.ListDataMap[level].ListDropItem.Add(new DropItem(itemName.ToString(), dropItem[2]));
                }
                else
                {
                    DataManager.Instance.ListDataMap[level].ListDropItem.Add(new DropItem(dropItem[0], dropItem[1]));
                }

            }
        }


        // Same parsing rule as the drop items, applied to the BonusBasic array.
        JSONArray listBonusBasicItem = node["levels"]["BonusBasic"].AsArray;
        if (DataManager.Instance.ListDataMap[level].ListBonusBasicItem.Count == 0)
        {
            for (int i = 0; i < listBonusBasicItem.Count; i++)
            {
                string[] dropItem = listBonusBasicItem[i].Value.Trim().Split('_');
                if (dropItem[0] == "common" || dropItem[0] == "uncommon" || dropItem[0] == "rare" || dropItem[0] == "epic" || dropItem[0] == "legendary" || dropItem[0] == "divine")
                {
                    StringBuilder itemName = new StringBuilder();
                    itemName.Append(dropItem[0]);
                    itemName.Append("_");
                    itemName.Append(dropItem[1]);

                    DataManager.Instance.ListDataMap[level].ListBonusBasicItem.Add(new DropItem(itemName.ToString(), dropItem[2]));
                }
                else
                {
                    DataManager.Instance.ListDataMap[level].ListBonusBasicItem.Add(new DropItem(dropItem[0], dropItem[1]));
                }

            }
        }

        // Same parsing rule again, applied to the FirstBonus array.
        JSONArray listFirstBonusItem = node["levels"]["FirstBonus"].AsArray;
        if (DataManager.Instance.ListDataMap[level].ListFirstBonusItem.Count == 0)
        {
            for (int i = 0; i < listFirstBonusItem.Count; i++)
            {
                string[] dropItem = listFirstBonusItem[i].Value.Trim().Split('_');
                if (dropItem[0] == "common" || dropItem[0] == "uncommon" || dropItem[0] == "rare" || dropItem[0] == "epic" || dropItem[0] == "legendary" || dropItem[0] == "divine")
                {
                    StringBuilder itemName = new StringBuilder();
                    itemName.Append(dropItem[0]);
                    itemName.Append("_");
                    itemName.Append(dropItem[1]);

                    DataManager.Instance.ListDataMap[level].ListFirstBonusItem.Add(new DropItem(itemName.ToString(), dropItem[2]));
                }
                else
                {
                    DataManager.Instance.ListDataMap[level].ListFirstBonusItem.Add(new DropItem(dropItem[0], dropItem[1]));
                }


            }
        }

    }

    public void GetStamina()
    {

        // This request is not counted in CountFinishRequestAllData, and an error response is
        // ignored without logging.
        new LogEventRequest().SetEventKey("GET_STAMINA").Send((response) =>
        {
            if (!response.HasErrors)
            {
                JSONNode node = JSON.Parse(response.ScriptData.JSON);
                DataManager.Instance.PlayerData.SetPlayerStamina(node["currentStamina"].AsFloat);
                DataManager.Instance.PlayerData.MaxStamina = node["maxStamina"].AsInt;
            }
            else
            {

            }
        });
    }
    public void LoadIAPItem()
    {
        new LogEventRequest().SetEventKey("GET_IAP").Send((response) =>
        {
            if (!response.HasErrors)
            {
                Debug.Log(response.ScriptData.JSON);
                JSONNode node = JSON.Parse(response.ScriptData.JSON);
                JSONArray nodeArray = node["IAP"].AsArray;
                DataManager.Instance.ListItemIAP = new List<ItemIAPModel>();
                for (int i = 0; i < nodeArray.Count; i++)
                {
                    ItemIAPModel itemIAPModel = new ItemIAPModel(nodeArray[i]);
                    // IAP_START and IAP_PRE are kept out of the general list. IAP_START is stored
                    // separately in ItemIAPStart; if several entries share that code, the last one
                    // wins. IAP_PRE is not stored anywhere.
                    if (itemIAPModel.shortCode != "IAP_START" && itemIAPModel.shortCode != "IAP_PRE")
                    {
                        DataManager.Instance.ListItemIAP.Add(itemIAPModel);
                    }
                    if (itemIAPModel.shortCode == "IAP_START")
                    {
                        DataManager.Instance.ItemIAPStart = itemIAPModel;
                    }
                }
                CountFinishRequestAllData++;
            }
            else
            {
                Debug.LogError(response.Errors.JSON);
            }

        });
    }

    //Get BonusSetName
    public void GetBonusSetName()
    {
        new LogEventRequest().SetEventKey("GET_BONUS_SETNAME").Send((response) =>
        {
            if (!response.HasErrors)
            {
                Debug.Log("GetBonusSetName " + response.ScriptData.JSON);
                JSONNode node = JSON.Parse(response.ScriptData.JSON);
                JSONArray nodeArray = node["BonusSetName"].AsArray;
                // Rebuilt from scratch on each success, like the other list loaders, and counted
                // toward the eight completions.
                DataManager.Instance.ListBonusSetNameModel = new List<BonusSetNameModel>();
                for (int i = 0; i < nodeArray.Count; i++)
                {
                    DataManager.Instance.ListBonusSetNameModel.Add(new BonusSetNameModel(nodeArray[i]));
                }
                CountFinishRequestAllData++;
            }
            else
            {
                Debug.LogError(response.Errors.JSON);
            }

        });
    }
}
