/*
 * Handles consumable mana and health items during play. Each instance adds itself to the static
 * AllUIInventoryIngameItem list on Start. A click applies the item's effect to the current hero,
 * lowers or removes the stack and reports one use to the server. It also starts a 30-second
 * cooldown on every listed item of the same kind. Update drains that cooldown and drives the
 * icon's fill overlay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIInventoryIngameItem : MonoBehaviour
{
    public InventoryModel im;

    public Image ItemIcon;
    public Image ItemIconCoolDown;

    public float coolDown = 30;

    public Text number;

    public Text itemName;

    /// <summary>
    /// Cleared by OnCoolDown and set again by Update when the cooldown runs out.
    /// </summary>
    public bool CanClick = true;
    /// <summary>
    /// Static list shared by every instance; SetAllCoolDown walks it, so an item must have run
    /// Start to take part in shared cooldowns.
    /// </summary>
    public static List<UIInventoryIngameItem> AllUIInventoryIngameItem = new List<UIInventoryIngameItem>();
    // Use this for initialization
    void Start ()
    {
        AllUIInventoryIngameItem.Add(this);
        ItemIcon.gameObject.GetComponent<UIButton>().SetUpEvent(OnItemClick);
    }

    public void OnItemClick()
    {
        // The effect is applied before the stack changes, so SetAllCoolDown runs while this item
        // is still in the list. A stack of one is destroyed rather than decremented.
        if (im.number >= 1 && CanClick)
        {
            OnActiveItem();
            if (im.number == 1)
            {
                AllUIInventoryIngameItem.Remove(this);
                Destroy(gameObject);
            }
            else
            {
                im.number--;
                number.text = im.number.ToString();
            }

            // Each successful use reports one consumed unit with an empty callback.
            RequestData.Instance.UpdateInGameInventory(im.shortCode, 1, ()=> { });
        }
    }

    public void OnActiveItem()
    {
		// Short codes outside these six apply no effect but still start a cooldown through
		// SetAllCoolDown.
		switch (im.shortCode) {
        case "largemana":
        case "mediummana":
        case "smallmana":
            {
                SoundController.Instance.PlaySound (AssetBundleController.Instance.LoadFromBundleSound ("0_drinkui"));
                GamePlayController.Instance.CurrentHero.AddCurrentMana(im.Mana);
                var effect = GamePlayController.Instance.ShowEffectCollectMP(gameObject.transform.position, Quaternion.identity);
                // The pickup effect is parented to the hero at its local origin, so it follows the
                // hero.
                effect.transform.SetParent(GamePlayController.Instance.CurrentHero.gameObject.transform);
                effect.transform.localPosition = Vector3.zero;
                GamePlayController.Instance.ShowLostHp(im.Mana,
                    GamePlayController.Instance.CurrentHero.gameObject.transform, Color.blue);
                break;
            }
            case "largepotion":
            case "mediumpotion":
            case "smallpotion":
            {
                SoundController.Instance.PlaySound (AssetBundleController.Instance.LoadFromBundleSound ("0_drinkui"));
                GamePlayController.Instance.CurrentHero.AddCurrentHP(im.HP);

                var effect = GamePlayController.Instance.ShowEffectCollectHP(gameObject.transform.position, Quaternion.identity);
                effect.transform.SetParent(GamePlayController.Instance.CurrentHero.gameObject.transform);
                effect.transform.localPosition = Vector3.zero;
                break;
            }
        }
        SetAllCoolDown(im.shortCode);
    }

    public void OnCoolDown()
    {
        // Always restarts at 30 seconds, whatever the field held before.
        coolDown = 30;
        CanClick = false;
    }
    

    // Update is called once per frame
    void Update()
    {
        if (!CanClick)
        {
            // Counts down by frame time, and the fill goes from 1 toward 0; for example, 15
            // seconds left gives 0.5. At zero or below, the item becomes clickable and the overlay
            // hides.
            coolDown -= Time.deltaTime;
            if (coolDown > 0)
            {
                if (!ItemIconCoolDown.gameObject.activeSelf)
                {
                    ItemIconCoolDown.gameObject.SetActive(true);
                }
                ItemIconCoolDown.fillAmount = coolDown / 30;
            }
            else
            {
                CanClick = true;
                ItemIconCoolDown.gameObject.SetActive(false);
            }
        }
        
     }

    public void SetUpData(InventoryModel im)
    {
        this.im = im;
        number.text = im.number.ToString();
        ItemIcon.sprite = AssetBundleController.Instance.LoadFromBundleItem("itemsInGame_" + im.shortCode);
        ItemIconCoolDown.sprite = AssetBundleController.Instance.LoadFromBundleItem("itemsInGame_" + im.shortCode);
    }
    /// <summary>
    /// Any code containing "mana" cools all mana items, and every other code cools all items whose
    /// code contains "potion". Each listed item must have im set, since its shortCode is read.
    /// </summary>
    public static void SetAllCoolDown(string shortCode)
    {
        if (shortCode.Contains("mana"))
        {
            foreach(UIInventoryIngameItem ig in AllUIInventoryIngameItem)
            {
                if (ig.im.shortCode.Contains("mana"))
                {
                    ig.OnCoolDown();
                }
            }
        }
        else
        {
            foreach (UIInventoryIngameItem ig in AllUIInventoryIngameItem)
            {
                if (ig.im.shortCode.Contains("potion"))
                {
                    ig.OnCoolDown();
                }
            }
        }
    }
}
