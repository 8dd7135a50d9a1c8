/*
 * Shows the six equipped-slot icons of the hero. OnEnable resets every slot to its default sprite
 * and an empty HeroEquipItemModel, then paints each item of DataManager.HeroUsed into the icon
 * that matches the item's stack. Single equip and unequip changes arrive from UIEquipItemSlot
 * through ResetUIAfterEquipItem and ResetUIAfterUnEquipItem, and each touches only one slot. Other
 * scripts reach this class through the static Instance. The stack strings Helmet, Armor, Boot,
 * Neck, Weapon and Ring are the keys shared by the switches and by the notification list.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIEquipment : MonoBehaviour
{
	#region Singleton
	/// <summary>
	/// Set in Awake, so a second instance overwrites it.
	/// </summary>
	public static UIEquipment Instance{ get; private set; }
	void Awake()
	{
		Instance = this;
	}
	#endregion
    [Header("Equip")]
    public GameObject iconHelmet;
    public GameObject iconArmor;
    public GameObject iconBoot;
    public GameObject iconNeck;
    public GameObject iconWeapon;
    public GameObject iconRing;
    public Sprite iconHelmetDefault;
    public Sprite iconArmorDefault;
    public Sprite iconBootDefault;
    public Sprite iconNeckDefault;
    public Sprite iconWeaponDefault;
    public Sprite iconRingDefault;
    /// <summary>
    /// countSetRage and countSetHamony are read by UnEquipPanel.SetData. There, values from 2 to 6
    /// choose which part of the set bonus text is colored.
    /// </summary>
    public int countSetRage;
    public int countSetHamony;
    /// <summary>
    /// Repaints from HeroUsed each time the object becomes active, so the icons reflect equipment
    /// that changed while it was hidden.
    /// </summary>
    void OnEnable()
    {
        SetDataEquipment(DataManager.Instance.HeroUsed);
    }

    /// <summary>
    /// goItem must carry an ItemEquipedHero component.
    /// </summary>
    private void SetDataItem(HeroEquipItemModel item,GameObject goItem)
    {
        ItemEquipedHero equipItem = goItem.GetComponent<ItemEquipedHero>();
        // An item without a shortCode gets the ring default sprite, whatever slot it is in, and
        // the slot's model is set to null.
        if (string.IsNullOrEmpty(item.shortCode))
        {
            equipItem.iconStack.sprite = iconRingDefault;
            equipItem.itemModel = null;
        }
        else
        {
            // Looks the sprite up in the asset bundle by items_ plus shortCode, so shortCode abc
            // loads items_abc. The add-equip marker is hidden because the slot is now filled.
            equipItem.iconStack.sprite = AssetBundleController.Instance.LoadFromBundleItem("items_" + item.shortCode);
			equipItem.AddEquip.gameObject.SetActive (false);
            equipItem.SetData(item);
        }
    }
    public void SetDataEquipment(HeroUsingModel hero)
    {
        // Passes true, so every slot button is enabled and the markers follow the notification
        // list before items are painted over them.
        ResetSpriteEquip(true);
        for (int i = 0; i < hero.listEquip.Count; i++)
        {
          
            SetDataBySlot(hero.listEquip[i]);

        }
    }

    /// <summary>
    /// Resets only the slot of oldEquip's stack and leaves the other slots unchanged.
    /// </summary>
    public void ResetUIAfterUnEquipItem(HeroEquipItemModel oldEquip)
    {
        RemoveItemHero(oldEquip.stack);
    }
    public void ResetUIAfterEquipItem(HeroEquipItemModel newEquip)
    {
        SetDataBySlot(newEquip);
    }

    /// <summary>
    /// Applies the same steps to each of the six slots: default sprite, a new empty model, and a
    /// button that is enabled only when isUnlock is true. The add-equip marker is shown only when
    /// the slot is unlocked and ShowNotificationOnOnBtnHero contains that slot's stack name. With
    /// isUnlock false, every marker is hidden.
    /// </summary>
    public void ResetSpriteEquip(bool isUnlock)
    {
        iconHelmet.GetComponent<ItemEquipedHero>().iconStack.sprite = iconHelmetDefault;
        iconHelmet.GetComponent<ItemEquipedHero>().itemModel = new HeroEquipItemModel();

        iconHelmet.GetComponent<UIButton>().enabled = isUnlock ? true : false;
        if (isUnlock)
            iconHelmet.GetComponent<ItemEquipedHero>().AddEquip.gameObject.SetActive(DataManager.Instance.ShowNotificationOnOnBtnHero.Contains("Helmet"));
        else
            iconHelmet.GetComponent<ItemEquipedHero>().AddEquip.gameObject.SetActive(false);

        iconArmor.GetComponent<ItemEquipedHero>().iconStack.sprite = iconArmorDefault;
        iconArmor.GetComponent<ItemEquipedHero>().itemModel = new HeroEquipItemModel();

		iconArmor.GetComponent<UIButton>().enabled = isUnlock ? true : false;
        if (isUnlock)
            iconArmor.GetComponent<ItemEquipedHero>().AddEquip.gameObject.SetActive(DataManager.Instance.ShowNotificationOnOnBtnHero.Contains("Armor"));
        else
            iconArmor.GetComponent<ItemEquipedHero>().AddEquip.gameObject.SetActive(false);

		iconBoot.GetComponent<ItemEquipedHero>().iconStack.sprite = iconBootDefault;
        iconBoot.GetComponent<ItemEquipedHero>().itemModel = new HeroEquipItemModel();

		iconBoot.GetComponent<UIButton>().enabled = isUnlock ? true : false;
        if (isUnlock)
            iconBoot.GetComponent<ItemEquipedHero>().AddEquip.gameObject.SetActive(DataManager.Instance.ShowNotificationOnOnBtnHero.Contains("Boot"));
        else
            iconBoot.GetComponent<ItemEquipedHero>().AddEquip.gameObject.SetActive(false);

        iconNeck.GetComponent<ItemEquipedHero>().iconStack.sprite = iconNeckDefault;
        iconNeck.GetComponent<ItemEquipedHero>().itemModel = new HeroEquipItemModel();
		iconNeck.GetComponent<UIButton>().enabled = isUnlock ? true : false;
        if (isUnlock)
            iconNeck.GetComponent<ItemEquipedHero>().AddEquip.gameObject.SetActive(DataManager.Instance.ShowNotificationOnOnBtnHero.Contains("Neck"));
        else
            iconNeck.GetComponent<ItemEquipedHero>().AddEquip.gameObject.SetActive(false);

		iconWeapon.GetComponent<ItemEquipedHero>().iconStack.sprite = iconWeaponDefault;
        iconWeapon.GetComponent<ItemEquipedHero>().itemModel = new HeroEquipItemModel();

		iconWeapon.GetComponent<UIButton>().enabled = isUnlock ? true : false;
        if (isUnlock)
            iconWeapon.GetComponent<ItemEquipedHero>().AddEquip.gameObject.SetActive(DataManager.Instance.ShowNotificationOnOnBtnHero.Contains("Weapon"));
        else
            iconWeapon.GetComponent<ItemEquipedHero>().AddEquip.gameObject.SetActive(false);

		iconRing.GetComponent<ItemEquipedHero>().iconStack.sprite = iconRingDefault;
        iconRing.GetComponent<ItemEquipedHero>().itemModel = new HeroEquipItemModel();

		iconRing.GetComponent<UIButton>().enabled = isUnlock ? true : false;
        if (isUnlock)
            iconRing.GetComponent<ItemEquipedHero>().AddEquip.gameObject.SetActive(DataManager.Instance.ShowNotificationOnOnBtnHero.Contains("Ring"));
        else
            iconRing.GetComponent<ItemEquipedHero>().AddEquip.gameObject.SetActive(false);
	}
    /// <summary>
    /// Routes an item to its slot icon by stack. A stack that matches no case is ignored, so that
    /// item is never shown.
    /// </summary>
    private void SetDataBySlot(HeroEquipItemModel item)
    {
        switch (item.stack)
        {
            case "Helmet":
                SetDataItem(item, iconHelmet);
                break;
            case "Armor":
                SetDataItem(item, iconArmor);
                break;
            case "Boot":
                SetDataItem(item, iconBoot);
                break;
            case "Neck":
                SetDataItem(item, iconNeck);
                break;
            case "Weapon":
                SetDataItem(item, iconWeapon);
                break;
            case "Ring":
                SetDataItem(item, iconRing);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Always shows the add-equip marker without checking the notification list, unlike
    /// ResetSpriteEquip. An unknown stack does nothing.
    /// </summary>
    public void RemoveItemHero(string stack)
    {
        ItemEquipedHero itemEquip = null;
        switch (stack)
        {
            case "Helmet":
                itemEquip = iconHelmet.GetComponent<ItemEquipedHero>();
                itemEquip.iconStack.sprite = iconHelmetDefault;
                itemEquip.itemModel = new HeroEquipItemModel();
                itemEquip.AddEquip.gameObject.SetActive(true);
                break;
            case "Armor":
                itemEquip = iconArmor.GetComponent<ItemEquipedHero>();
                itemEquip.iconStack.sprite = iconArmorDefault;
                itemEquip.itemModel = new HeroEquipItemModel();
                itemEquip.AddEquip.gameObject.SetActive(true);
                break;
            case "Boot":
                itemEquip = iconBoot.GetComponent<ItemEquipedHero>();
                itemEquip.iconStack.sprite = iconBootDefault;
                itemEquip.itemModel = new HeroEquipItemModel();
                itemEquip.AddEquip.gameObject.SetActive(true);
                break;
            case "Neck":
                itemEquip = iconNeck.GetComponent<ItemEquipedHero>();
                itemEquip.iconStack.sprite = iconNeckDefault;
                itemEquip.itemModel = new HeroEquipItemModel();
                itemEquip.AddEquip.gameObject.SetActive(true);
                break;
            case "Weapon":
                itemEquip = iconWeapon.GetComponent<ItemEquipedHero>();
                itemEquip.iconStack.sprite = iconWeaponDefault;
                itemEquip.itemModel = new HeroEquipItemModel();
                itemEquip.AddEquip.gameObject.SetActive(true);
                break;
            case "Ring":
                itemEquip = iconRing.GetComponent<ItemEquipedHero>();
                itemEquip.iconStack.sprite = iconRingDefault;
                itemEquip.itemModel = new HeroEquipItemModel();
                itemEquip.AddEquip.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }
}
