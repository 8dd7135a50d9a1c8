/*
 * Pickup on the map. SetUpdata sets the item type and spawns a matching Spine visual from the pool
 * as a child. When an object tagged Player touches it, the item is either applied at once (health,
 * mana, gold) or added to DataManager's collected list. Either way the visual plays "collect", and
 * when that ends the visual and the pickup both go back to SmartPool. SetUpdata must run before
 * any contact, because go and item are set there. ItemIngame carries the type, use mode, short
 * code and amount.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Spine;
using Spine.Unity;

public class Item : MonoBehaviour
{
    GameObject go;
    public ItemIngame item = new ItemIngame();

    void Awake()
    {
    }

    public void SetUpdata(string itemType)
    {
        // The trigger handler turns this collider off on pickup, and a pooled pickup is set up
        // again here, so it has to be turned back on.
        gameObject.GetComponent<Collider2D>().enabled = true;
        item.itemType = itemType;
        item.shortCode = itemType.ToString();
        // The game config supplies the use mode and amount. A type it does not know falls back to
        // a collectable worth 1.
        ItemIngame temp = DataManager.Instance.dataGameConfig.GetItemOnGameDefault(itemType);
        if (temp != null)
        {
            item.itemTypeUse = temp.itemTypeUse;
            item.value = temp.value;
        }
        else
        {
            item.itemTypeUse = ItemTypeUse.Collect;
            item.value = 1;
        }
        // "uncommon" contains "common", so the first test has to exclude it; "chest_uncommon"
        // skips this branch and matches the next. The branch order decides which chest asset
        // loads, and a type with no rarity word loads "InGameItem_" followed by the type.
        if (itemType.ToString().Contains("common") && !itemType.ToString().Contains("uncommon"))
        {
            go = SmartPool.Instance.Spawn(AssetBundleController.Instance.LoadGameObjectFromBundleItem("chest_common"), Vector3.zero, Quaternion.identity);
        }
        else if (itemType.ToString().Contains("uncommon"))
        {
            go = SmartPool.Instance.Spawn(AssetBundleController.Instance.LoadGameObjectFromBundleItem("chest_uncommon"), Vector3.zero, Quaternion.identity);
        }
        else if (itemType.ToString().Contains("rare"))
        {
            go = SmartPool.Instance.Spawn(AssetBundleController.Instance.LoadGameObjectFromBundleItem("chest_rare"), Vector3.zero, Quaternion.identity);
        }
        else if (itemType.ToString().Contains("epic"))
        {
            go = SmartPool.Instance.Spawn(AssetBundleController.Instance.LoadGameObjectFromBundleItem("chest_epic"), Vector3.zero, Quaternion.identity);
        }
        else if (itemType.ToString().Contains("legendary"))
        {
            go = SmartPool.Instance.Spawn(AssetBundleController.Instance.LoadGameObjectFromBundleItem("chest_legendary"), Vector3.zero, Quaternion.identity);
        }
        else if (itemType.ToString().Contains("divine"))
        {
            go = SmartPool.Instance.Spawn(AssetBundleController.Instance.LoadGameObjectFromBundleItem("chest_divine"), Vector3.zero, Quaternion.identity);
        }
        else
        {
            go = SmartPool.Instance.Spawn(AssetBundleController.Instance.LoadGameObjectFromBundleItem("InGameItem_" + itemType.ToString()), Vector3.zero, Quaternion.identity);
        }
        // The visual is parented to the pickup and placed at its origin, so it draws where the
        // pickup is.
        go.transform.SetParent(gameObject.transform);
        go.transform.localPosition = Vector3.zero;
        go.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "idle", true);
    }

    public void OnTriggerEnter2D(Collider2D target)
    {
        if (target.tag == "Player")
        {
            // The collider goes off before anything is applied, so further contact during the
            // collect animation cannot apply the item again.
            gameObject.GetComponent<Collider2D>().enabled = false;
            switch (item.itemTypeUse)
            {
                case ItemTypeUse.UseOngame:
                    UseItemOngame();
                    break;
                case ItemTypeUse.Collect:
                    CollectItem();
                    break;
                default:
                    break;
            }
        }
    }
    public void UseItemOngame()
    {
        // Health types add value to the current hero, and mana types add it to the hero's mana.
        // The effect for both is parented to the hero so it moves with them. Gold adds value cut
        // to an int, so 2.7 adds 2. A type not listed here applies nothing but still plays the
        // collect animation below.
        switch (item.itemType)
        {
            case "mau1":
            case "mau2":
            case "mau3":
                GamePlayController.Instance.CurrentHero.AddCurrentHP(item.value);
                GameObject effect = GamePlayController.Instance.ShowEffectCollectHP(gameObject.transform.position, Quaternion.identity);
                effect.transform.SetParent(GamePlayController.Instance.CurrentHero.gameObject.transform);
                effect.transform.localPosition = Vector3.zero;
                break;
            case "mana1":
            case "mana2":
            case "mana3":
                GamePlayController.Instance.CurrentHero.AddCurrentMana(item.value);
                GameObject effect2 = GamePlayController.Instance.ShowEffectCollectMP(gameObject.transform.position, Quaternion.identity);
                effect2.transform.SetParent(GamePlayController.Instance.CurrentHero.gameObject.transform);
                effect2.transform.localPosition = Vector3.zero;
                GamePlayController.Instance.ShowLostHp(item.value, GamePlayController.Instance.CurrentHero.gameObject.transform, Color.blue);
                break;
            case "gold":
                SoundController.Instance.PlaySound(AssetBundleController.Instance.LoadFromBundleSound("0_gold"), false);
                GamePlayController.Instance.gold += (int)item.value;
                GamePlayController.Instance.ShowEffectCollectCoin(gameObject.transform.position, Quaternion.identity);
                break;
        }
        // Despawning waits for the Complete event of the one-shot "collect" animation. go is
        // unparented before both objects go back to the pool, so each is returned on its own.
        go.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "collect", false).Complete += delegate (TrackEntry trackEntry)
        {

            go.transform.parent = null;
            SmartPool.Instance.Despawn(go);
            SmartPool.Instance.Despawn(gameObject);
        };
    }

    public void CollectItem()
    {
        // int.MaxValue means no entry with this itemType was found.
        int index = int.MaxValue;
        if (DataManager.Instance.itemOngames.Count > 0)
        {
            for (int i = 0; i < DataManager.Instance.itemOngames.Count; i++)
            {
                if (DataManager.Instance.itemOngames[i].itemType == item.itemType)
                {
                    index = i;
                    break;
                }
            }
        }

        if (index != int.MaxValue)
        {
            // Entries are merged by itemType: picking up a second item of a type already held with
            // 1 makes that entry 2, and no second entry is added.
            DataManager.Instance.itemOngames[index].value += item.value;
        }
        else
        {
            // A new ItemIngame is stored, so later changes to this pickup's item do not alter the
            // collected entry.
            DataManager.Instance.itemOngames.Add(new ItemIngame(item.itemType, item.itemTypeUse, item.shortCode, item.value));
        }

        go.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "collect", false).Complete += delegate (TrackEntry trackEntry)
        {
            go.transform.parent = null;
            SmartPool.Instance.Despawn(go);
            SmartPool.Instance.Despawn(gameObject);
        };
        SoundController.Instance.PlaySound(AssetBundleController.Instance.LoadFromBundleSound("0_pass"), false);
        GamePlayController.Instance.ShowEffectCollectItem(gameObject.transform.position, Quaternion.identity);
    }
}

[System.Serializable]
public class ItemIngame
{
    public string itemType;
    public ItemTypeUse itemTypeUse;
    public string shortCode;
    public float value;

    public ItemIngame() { }
    public ItemIngame(string itemType, ItemTypeUse itemTypeUse, string shortCode, float value) {
        this.itemType = itemType;
        this.itemTypeUse = itemTypeUse;
        this.shortCode = shortCode;
        this.value = value;
    }
    /// <summary>
    /// This constructor leaves itemTypeUse at its enum default.
    /// </summary>
    public ItemIngame(string itemType, float value)
    {
        this.itemType = itemType;
        this.shortCode = itemType.ToString();
        this.value = value;
    }
}
