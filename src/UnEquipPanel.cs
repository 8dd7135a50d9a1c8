/*
 * Fills a detail panel for one equipped item: icon, localized name, required level, stack, sell
 * price, gem sockets, the nine stats, the class badge and the set bonus line. Each stat row is
 * shown only when its value is above zero. The set line comes from
 * DataManager.ListBonusSetNameModel and is colored according to how many pieces of that set
 * UIEquipment counts. The unequip button sends a request through RequestData, using the item kept
 * in itemModel by the last SetData call.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UnEquipPanel : MonoBehaviour {
    public Image IconItem;
    public Image ClassHero;
    public Text txtName;
    public Text txtRequiredLevel;
    public Text txtStack;
    public Text txtPrice;
    public Text txtSlotGem;

    public Text txtHP;
    public Text txtMana;
    public Text txtDef;
    public Text txtAtk;
    public Text txtCrit;
    public Text txtAgi;
    public Text txtSpeed;
    public Text txtDefRegen;
    public Text txtManaRegen;
    public GameObject goHP;
    public GameObject goAtk;
    public GameObject goMana;
    public GameObject goDef;
    public GameObject goCrit;
    public GameObject goAgi;
    public GameObject goSpeed;
    public GameObject goDefRegen;
    public GameObject goManaRegen;
    // var for set equip line
    public Text lblSetname;
    public Text lblSetLine;
    public UIButton BtnUnEquip;


    /// <summary>
    /// The item from the last SetData call. UnEquipOnclick reads it, so SetData must run before the
    /// button is used.
    /// </summary>
    public HeroEquipItemModel itemModel;
    private void Start()
    {
        BtnUnEquip.SetUpEvent(UnEquipOnclick);
    }
    /// <summary>
    /// Overwrites every text field on each call, so the panel can be reused for another item.
    /// </summary>
    public void SetData(HeroEquipItemModel item)
    {
        itemModel = item;
        // An empty shortCode clears the icon instead of loading a bundle sprite.
        if (itemModel.shortCode != string.Empty)
            IconItem.sprite = AssetBundleController.Instance.LoadFromBundleItem("items_" + itemModel.shortCode);
        else
            IconItem.sprite = null;
        txtName.text = Language.GetKey(item.shortCode);
        txtRequiredLevel.text = "("+Language.GetKey("INVENTORY_TEXT_REQUIRE_LEVEL") + item.requiredLevel + ")";
        txtStack.text = item.stack;
        long price = item.sellGold;
        // Prices above 10000 go through ConvertMoney.FormatMoney. Prices of 10000 and below print
        // as plain digits, so 9500 shows 9500.
        if (price > 10000)
            txtPrice.text = ConvertMoney.FormatMoney(price);
        else
            txtPrice.text = price.ToString();
        // Shows sockets as used over max: 1 of 3 reads as the SLOT_GEM text followed by (1/3).
        txtSlotGem.text = Language.GetKey("SLOT_GEM") + "(" + item.currentSocket + "/"+item.maxSocket+")";
		// Casts each stat to int, which drops the fraction, so 12.7 shows 12. A value of zero or
		// less hides the whole row.
		txtHP.text = ((int)item.HP).ToString();
        if (item.HP <= 0) goHP.SetActive(false);
        else goHP.SetActive(true);

		txtMana.text = ((int)item.Mana).ToString();
        if (item.Mana <= 0) goMana.SetActive(false);
        else goMana.SetActive(true);

		txtDef.text = ((int)item.Def).ToString();
        if (item.Def <= 0) goDef.SetActive(false);
        else goDef.SetActive(true);

        txtAtk.text = ((int)item.Atk).ToString();
        if (item.Atk <= 0) goAtk.SetActive(false);
        else goAtk.SetActive(true);

		// Crit keeps two decimals instead, so 0.156 shows 0.16.
		txtCrit.text = ((float)Math.Round(item.Crit, 2)).ToString();
		 if (item.Crit <= 0) goCrit.SetActive(false);
        else goCrit.SetActive(true);

		// Agi is printed as it is, with no cast or rounding.
		txtAgi.text = item.Agi.ToString();
        if (item.Agi <= 0) goAgi.SetActive(false);
        else goAgi.SetActive(true);

        txtSpeed.text = ((int)item.Speed).ToString();
        if (item.Speed <= 0) goSpeed.SetActive(false);
        else goSpeed.SetActive(true);
        txtDefRegen.text = ((int)item.DefRegen).ToString();
        if (item.DefRegen <= 0) goDefRegen.SetActive(false);
        else goDefRegen.SetActive(true);
        txtManaRegen.text = ((int)item.ManaRenge ).ToString();
        if (item.ManaRenge <= 0) goManaRegen.SetActive(false);
        else goManaRegen.SetActive(true);
        // Shows the class badge for Archer, Warrior and Mage and hides it for All. Any other value
        // leaves the badge as it was.
        switch (item.classHero)
        {
            case "Archer":
                ClassHero.gameObject.SetActive(true);
               
                break;
            case "Warrior":
                ClassHero.gameObject.SetActive(true);
                
                break;
            case "Mage":
                ClassHero.gameObject.SetActive(true);
                break;
            case "All":
                ClassHero.gameObject.SetActive(false);
                break;
            default:
                break;
        }

        // set equip line
        lblSetname.text = item.setname;
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        string tmpEquipSet = string.Empty;
        // Every bonus entry whose setName equals the item's set adds its line to the builder, between
        // the placeholders of its piece count, and overwrites tmpEquipSet with all lines so far, so
        // the last matching entry's text holds them all. With no match, the label is cleared.
        for (int j = 0; j < DataManager.Instance.ListBonusSetNameModel.Count; j++)
        {
            BonusSetNameModel bsnm = DataManager.Instance.ListBonusSetNameModel[j];
            if (bsnm.setName == item.setname)
            {
                sb.Append("$" + (2 * bsnm.number - 3).ToString("x") + bsnm.GetBunusSetString() + bsnm.GetBunusSetValue() + "$" + (2 * bsnm.number - 2).ToString("x") + "\n");
                tmpEquipSet = sb.ToString();
                // Counts pieces only for the Rage and Hamony sets. The text carries the
                // placeholders $1 to $9 and $a. $1 opens the color tag, and the closing tag goes
                // at $2, $4, $6, $8 or $a for 2, 3, 4, 5 or 6 pieces; every other placeholder is
                // removed. For example, with 3 Rage pieces the text from $1 up to $4 is colored.
                if ((bsnm.setName == "Rage" && UIEquipment.Instance.countSetRage == 2)
                || (bsnm.setName == "Hamony" && UIEquipment.Instance.countSetHamony == 2))
                {
                    tmpEquipSet = tmpEquipSet
                        .Replace("$1","<color=#00FF02FF> ")
                        .Replace("$2","</color>")
                        .Replace("$3", "")
                        .Replace("$4", "")
                        .Replace("$5", "")
                        .Replace("$6", "")
                        .Replace("$7", "")
                        .Replace("$8", "")
                        .Replace("$9", "")
                        .Replace("$a", "");
                   
                }
                else
                if ((bsnm.setName == "Rage" && UIEquipment.Instance.countSetRage == 3)
                || (bsnm.setName == "Hamony" && UIEquipment.Instance.countSetHamony == 3))
                {
                    tmpEquipSet = tmpEquipSet
                        .Replace("$1", "<color=#00FF02FF> ")
                        .Replace("$2", "")
                        .Replace("$3", "")
                        .Replace("$4", "</color>")
                        .Replace("$5", "")
                        .Replace("$6", "")
                        .Replace("$7", "")
                        .Replace("$8", "")
                        .Replace("$9", "")
                        .Replace("$a", "");
                   
                }
                else
                if ((bsnm.setName == "Rage" && UIEquipment.Instance.countSetRage == 4)
               || (bsnm.setName == "Hamony" && UIEquipment.Instance.countSetHamony == 4))
                {
                    tmpEquipSet = tmpEquipSet
                        .Replace("$1", "<color=#00FF02FF> ")
                        .Replace("$2", "")
                        .Replace("$3", "")
                        .Replace("$4", "")
                        .Replace("$5", "")
                        .Replace("$6", "</color>")
                        .Replace("$7", "")
                        .Replace("$8", "")
                        .Replace("$9", "")
                        .Replace("$a", "");

                }
                else
                if ((bsnm.setName == "Rage" && UIEquipment.Instance.countSetRage == 5)
               || (bsnm.setName == "Hamony" && UIEquipment.Instance.countSetHamony == 5))
                {
                    tmpEquipSet = tmpEquipSet
                        .Replace("$1", "<color=#00FF02FF> ")
                        .Replace("$2", "")
                        .Replace("$3", "")
                        .Replace("$4", "")
                        .Replace("$5", "")
                        .Replace("$6", "")
                        .Replace("$7", "")
                        .Replace("$8", "</color>")
                         .Replace("$9", "")
                        .Replace("$a", "");

                }
                else
                if ((bsnm.setName == "Rage" && UIEquipment.Instance.countSetRage == 6)
               || (bsnm.setName == "Hamony" && UIEquipment.Instance.countSetHamony == 6))
                {
                    tmpEquipSet = tmpEquipSet
                        .Replace("$1", "<color=#00FF02FF> ")
                        .Replace("$2", "")
                        .Replace("$3", "")
                        .Replace("$4", "")
                        .Replace("$5", "")
                        .Replace("$6", "")
                        .Replace("$7", "")
                        .Replace("$8", "")
                        .Replace("$9", "")
                        .Replace("$a", "</color>");

                }
                else
                {
                    // Counts outside 2 to 6, and any other set, leave the text uncolored. $1
                    // becomes a space and the other placeholders are removed.
                    tmpEquipSet = tmpEquipSet
                      .Replace("$1", " ")
                      .Replace("$2", "")
                      .Replace("$3", "")
                      .Replace("$4", "")
                      .Replace("$5", "")
                      .Replace("$6", "")
                      .Replace("$7", "")
                      .Replace("$8", "")
                      .Replace("$9", "")
                      .Replace("$a", "");

                }
                
            }
        }
        lblSetLine.text = tmpEquipSet;
    }

    /// <summary>
    /// Sends the request only when the item's stackRoot is not empty. Otherwise the click does
    /// nothing.
    /// </summary>
    public void UnEquipOnclick()
    {
        if(itemModel.stackRoot != string.Empty)
        {
            RequestData.Instance.UnEquipItem(DataManager.Instance.currentHeroSelected,itemModel);
        }
    }

}
