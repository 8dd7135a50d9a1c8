/*
 * Fills one side of the promotion comparison with a hero's name, stats and stars. SetupData stores
 * the skill slot count in DataManager, colors the name by hero color, writes the stats through
 * SetAttributeHero and shows one star per promotion level. SetAttributeHero compares each stat
 * with the old hero held by UISelectHero.UpdatePromoteDetail and turns changed values green. The
 * panel showing the old hero therefore stays all white, and the new panel marks what changed.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class UpdatePromoteDetailShowHeroInfo : MonoBehaviour
{
    [Header("Hero")] public Text HeroName;
    public Text HeroDamage;
    public Text HeroDef;
    public Text HeroDefRegen;
    public Text HeroMana;
    public Text HeroManaRegen;
    public Text HeroHP;
    public Text HeroAgi;
    public Text HeroCrit;
    public Image[] ListStar;


    public void SetAttributeHero(HeroParameter heroParameter)
    {
        // oldHero must already be set on UpdatePromoteDetail; that screen assigns it before
        // calling SetupData.
        var heroParameterOld = UIMainMenu.Instance.UISelectHero.UpdatePromoteDetail.oldHero.heroParameter;
        // Every color is reset to white first, because the same text fields are reused between
        // showings.
        HeroDamage.color = Color.white;
        HeroHP.color = Color.white;
        HeroMana.color = Color.white;
        HeroDef.color = Color.white;
        HeroDefRegen.color = Color.white;
        HeroManaRegen.color = Color.white;
        HeroAgi.color = Color.white;
        HeroCrit.color = Color.white;
        // Values are cut to int for display, but the change checks compare raw values. A change
        // smaller than 1 can therefore show green next to an unchanged number.
        HeroDamage.text = $"{(int) (heroParameter.MinDamage)} - {(int) (heroParameter.MaxDamage)}";
        if (heroParameter.MinDamage != heroParameterOld.MinDamage || heroParameter.MaxDamage != heroParameterOld.MaxDamage)
            HeroDamage.color = Color.green;
        HeroHP.text = ((int) (heroParameter.Hp)).ToString();
        if (heroParameter.Hp != heroParameterOld.Hp)
            HeroHP.color = Color.green;
        HeroMana.text = ((int) (heroParameter.Mana)).ToString();
        if (heroParameter.Mana != heroParameterOld.Mana)
            HeroMana.color = Color.green;
        HeroDef.text = ((int) (heroParameter.Def)).ToString();
        if (heroParameter.Def != heroParameterOld.Def)
            HeroDef.color = Color.green;
        HeroDefRegen.text = ((int) (heroParameter.DefRegen)).ToString();
        if (heroParameter.DefRegen != heroParameterOld.DefRegen)
            HeroDefRegen.color = Color.green;
        HeroManaRegen.text = ((int) (heroParameter.ManaRegen)).ToString();
        if (heroParameter.ManaRegen != heroParameterOld.ManaRegen)
            HeroManaRegen.color = Color.green;
        HeroAgi.text = heroParameter.Agi.ToString();
        if (heroParameter.Agi != heroParameterOld.Agi)
            HeroAgi.color = Color.green;
        HeroCrit.text = heroParameter.Crit.ToString();
        if (heroParameter.Crit != heroParameterOld.Crit)
            HeroCrit.color = Color.green;
    }

    public void SetupData(HeroUsingModel hero)
    {
        // Writes the skill slot count into shared DataManager state. With two panels the last call
        // wins, which in UpdatePromoteDetail is the new hero.
        DataManager.Instance.numberSlotSkill = hero.numberSlotSkill;
        // A positive levelColor appends " +N", so 2 gives "Name +2".
        HeroName.text = hero.Name + (hero.levelColor > 0 ? " +" + hero.levelColor : string.Empty);
        SetAttributeHero(hero.heroParameter);
        // A color value not listed here keeps the name's previous color.
        switch (hero.color)
        {
            case (int) COLOR_HERO.NORMAL:
                HeroName.color = new Color(1f, 1f, 1f, 1f);
                break;
            case (int) COLOR_HERO.GREEN:
                HeroName.color = new Color(0f, 1f, 0f, 1f);
                break;
            case (int) COLOR_HERO.BLUE:
                HeroName.color = new Color(0f, .5f, 1f, 1f);
                break;
            case (int) COLOR_HERO.SPURPLE:
                HeroName.color = new Color(1f, 0f, 1f, 1f);
                break;
            case (int) COLOR_HERO.RED:
                HeroName.color = new Color(1f, .5f, 0f, 1f);
                break;
            case (int) COLOR_HERO.PURPLE:
                HeroName.color = new Color(1f, 0f, 0f, 1f);
                break;
        }

        var index = 0;
        // Promotion levels 1 to 3 share the first star sprite, and 4, 5 and 6 use the next three.
        // Any other level uses index 0.
        switch (hero.levelPromote)
        {
            case 1:
            case 2:
            case 3:
                index = 0;
                break;
            case 4:
                index = 1;
                break;
            case 5:
                index = 2;
                break;
            case 6:
                index = 3;
                break;
        }

        // Every star gets the same sprite, and the first levelPromote stars are shown. Level 4,
        // for example, shows four stars.
        for (var i = 0; i < ListStar.Length; ++i)
        {
            ListStar[i].sprite = UIMainMenu.Instance.UISelectHero.ListStarSprire[index];
            if (i < hero.levelPromote)
            {
                ListStar[i].gameObject.SetActive(true);
            }
            else
            {
                ListStar[i].gameObject.SetActive(false);
            }
        }
    }
}
