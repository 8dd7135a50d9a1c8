/*
 * Drives the item picker for one equipment slot. OnShow fills a list with one EquipItemSlot per
 * entry of DataManager.ListTmpEquipItem, and EquipItemSlotDefault shows the slot's current item.
 * Equip and unequip results come back through ResetUIAfterEquipItem and ResetUIAfterUnEquipItem.
 * These edit HeroSelected.listEquip, recompute its parameters and refresh the hero attribute
 * display, then forward to UIEquipment.Instance so the slot icons match. OnShowTheDifferen
 * previews a candidate's stat change on a cloned hero, and OnShow pushes the panel onto
 * UIMainMenu.CurrentUI while OnHide pops it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEquipItemSlot : MonoBehaviour
{
    public GameObject PrefabEquipItemSlot;
    public EquipItemSlot EquipItemSlotDefault;
    public Transform EquipItemSlotContain;
    /// <summary>
    /// The item now in this slot, or null when the slot is empty. It decides whether equipping
    /// swaps the old item into a list entry or removes that entry.
    /// </summary>
    public HeroEquipItemModel currentEquip;
    public EquipItemSlot currentSelected;
    public UIButton bntClose;
    public UIButton bntClose2;
    /// <summary>
    /// Rebuilt on every OnShow. An entry is added on unequip and removed when an item is equipped
    /// into an empty slot.
    /// </summary>
    public List<EquipItemSlot> listEquipItemSlot = new List<EquipItemSlot>();
    private void Start()
    {
        bntClose.SetUpEvent(OnHide);
        bntClose2.SetUpEvent(OnHide);
    }
    public void OnShow(HeroEquipItemModel currentEquip,string stack)
    {
        // The push comes after the skill-detail check, so the panel is on the stack only when it
        // opens, and OnHide pops it.
        if (UIMainMenu.Instance.UISelectHero.PanelSkillDetail.gameObject.activeSelf == true)
        {
            return;
        }
        UIMainMenu.Instance.CurrentUI.Push(HOME_PANEL_UI.panelEquipItem);
        currentSelected = null;
        // Destroys the previous entries before new ones are spawned, so reopening the panel does
        // not show items twice.
        ClearAllOldData();
        listEquipItemSlot = new List<EquipItemSlot>();
        this.gameObject.SetActive(true);
        if (DataManager.Instance.ListTmpEquipItem.Count > 0)
        {
            for (int i = 0; i < DataManager.Instance.ListTmpEquipItem.Count; i++)
            {
                
                GameObject equip = Instantiate(PrefabEquipItemSlot, EquipItemSlotContain);
                equip.transform.localScale = Vector3.one;
                equip.transform.localPosition = Vector3.zero;
                EquipItemSlot equipSlot = equip.GetComponent<EquipItemSlot>();
                equipSlot.SetupData(DataManager.Instance.ListTmpEquipItem[i],string.Empty);
                listEquipItemSlot.Add(equipSlot);
            }
        }
        // An item with a null shortCode stands for an empty slot. In that case currentEquip
        // becomes null and the tutorial hint may run.
        if (currentEquip.shortCode != null)
        {
            this.currentEquip = currentEquip;
        }
        else
        {
            this.currentEquip = null;
            // When TutorialChap is 14, the tutorial hand is bound to the click of every list entry
            // whose shortCode is common_novicesword.
            if (DataManager.Instance.TutorialChap == 14)
            {
                Vector3 position = Vector3.one;
                foreach (var slot in listEquipItemSlot)
                {
                    if (slot.heim.shortCode == "common_novicesword")
                    {
                        UIMainMenu.Instance.uiTutorial.SHowHandOnPotision(position);
                        UIMainMenu.Instance.uiTutorial.SetUIHandAction(slot.OnBtnClick);
                    }
                }
               
            }
        }
        EquipItemSlotDefault.SetupData(this.currentEquip, stack);

    }
    public void ResetUIAfterUnEquipItem(HeroEquipItemModel oldEquip)
    {
        // Clears the slot by stack first and then removes the exact reference, so nothing is left
        // in that stack before the parameters are recomputed.
        RemoveEquiptedItemAtStack(oldEquip.stack);
        DataManager.Instance.HeroSelected.listEquip.Remove(oldEquip);
        DataManager.Instance.HeroSelected.ResetHeroParametter();
        currentEquip = null;
        EquipItemSlotDefault.SetupData(null,oldEquip.stack);
        UIMainMenu.Instance.UISelectHero.SetAttributeHero(DataManager.Instance.HeroSelected.heroParameter);
        GameObject equip = Instantiate(PrefabEquipItemSlot, EquipItemSlotContain);
        equip.transform.localScale = Vector3.one;
        equip.transform.localPosition = Vector3.zero;
        EquipItemSlot equipSlot = equip.GetComponent<EquipItemSlot>();
        equipSlot.SetupData(oldEquip,string.Empty);
        listEquipItemSlot.Add(equipSlot);
        // The Contains check keeps ListTmpEquipItem free of duplicates when the same item is
        // unequipped again.
        if (!DataManager.Instance.ListTmpEquipItem.Contains(oldEquip))
        {
            DataManager.Instance.ListTmpEquipItem.Add(oldEquip);
        }
        // Runs after listEquip is updated, so the hero's slot icon goes back to its default.
        UIEquipment.Instance.ResetUIAfterUnEquipItem(oldEquip);
    }
    /// <summary>
    /// The new item replaces whatever the hero held in the same stack. If an item was already
    /// equipped, the list entry with the new item's idItem is reused to show the old item, which
    /// makes a swap. Otherwise that entry is hidden and dropped from the list.
    /// </summary>
    public void ResetUIAfterEquipItem(HeroEquipItemModel newEquip)
    {
        RemoveEquiptedItemAtStack(newEquip.stack);
        DataManager.Instance.HeroSelected.listEquip.Add(newEquip);
        DataManager.Instance.HeroSelected.ResetHeroParametter();
        if (this.currentEquip != null)
        {
            if (listEquipItemSlot.Count > 0)
            {
                foreach(var slot in listEquipItemSlot)
                {
                    if(slot.heim.idItem == newEquip.idItem)
                    {
                        // Reads currentEquip before the next line overwrites it, which is how the
                        // old item ends up in the list entry.
                        slot.SetupData(currentEquip,string.Empty);
                    }
                }
            }
            this.currentEquip = newEquip.Clone();
        }
        else
        {
            if (listEquipItemSlot.Count > 0)
            {
                // Iterates a copy made by ToArray, because entries are removed from
                // listEquipItemSlot inside the loop.
                foreach (var slot in listEquipItemSlot.ToArray())
                {
                    if (slot.heim.idItem == newEquip.idItem)
                    {
                        slot.gameObject.SetActive(false);
                        listEquipItemSlot.Remove(slot);
                    }
                }
            }
            this.currentEquip = newEquip.Clone();
        }
        EquipItemSlotDefault.SetupData(newEquip,string.Empty);
        UIMainMenu.Instance.UISelectHero.SetAttributeHero(DataManager.Instance.HeroSelected.heroParameter);
        UIEquipment.Instance.ResetUIAfterEquipItem(newEquip);
    }
    /// <summary>
    /// Recomputes and copies the current parameters first. Then newHero, taken from Clone(), drops
    /// its item with the candidate's stack, gains the candidate and recomputes. Both parameter
    /// copies go to SetAttributeHeroDiffrence, upcoming first and current second.
    /// </summary>
    public void OnShowTheDifferen(HeroEquipItemModel currentSellect)
    {
        DataManager.Instance.HeroSelected.ResetHeroParametter();
        HeroParameter YourCurrentParame = DataManager.Instance.HeroSelected.heroParameter.Clone();

        HeroUsingModel newHero = DataManager.Instance.HeroSelected.Clone();
        for (int i = 0; i < newHero.listEquip.Count; i++)
        {
            if (currentSellect.stack == newHero.listEquip[i].stack)
            {
                newHero.listEquip.Remove(newHero.listEquip[i]);
            }
        }
        newHero.listEquip.Add(currentSellect);
        newHero.ResetHeroParametter();
        HeroParameter UpcommingParam = newHero.heroParameter.Clone();
        UIMainMenu.Instance.UISelectHero.SetAttributeHeroDiffrence(UpcommingParam, YourCurrentParame);
    }
    public void RemoveEquiptedItemAtStack(string stack)
    {
        if (DataManager.Instance.HeroSelected.listEquip.Count > 0)
        {
            for (int listIndex = 0; listIndex < DataManager.Instance.HeroSelected.listEquip.Count; listIndex++)
            {
                if (stack == DataManager.Instance.HeroSelected.listEquip[listIndex].stack)
                {
                    DataManager.Instance.HeroSelected.listEquip.Remove(DataManager.Instance.HeroSelected.listEquip[listIndex]);
                }
            }
        }
    }
    /// <summary>
    /// Redraws the attributes from HeroSelected's parameters and pops the entry that OnShow pushed.
    /// </summary>
    public void OnHide()
    {
        this.gameObject.SetActive(false);
        UIMainMenu.Instance.UISelectHero.SetAttributeHero(DataManager.Instance.HeroSelected.heroParameter);
        UIMainMenu.Instance.CurrentUI.Pop();
    }

    private void ClearAllOldData()
    {
        if (listEquipItemSlot.Count > 0)
        {
            foreach (var slot in listEquipItemSlot)
            {
                Destroy(slot.gameObject);
            }
        }
        listEquipItemSlot.Clear();
    }
    /// <summary>
    /// Hides the equip button on every entry except the selected one. With no selection, nothing
    /// changes.
    /// </summary>
    public void HideAllBtnEquip()
    {
        if (currentSelected != null)
        {
            foreach (var slot in listEquipItemSlot)
            {
                if (slot != currentSelected)
                {
                    slot.HideBtnEquip();
                }
            }
        }
    }

}
