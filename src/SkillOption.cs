/*
 * Shows one skill cell in the hero skill grid. SetData shows the skill as unlocked, with its
 * level, when skillLock is 1 and as locked otherwise, and adds an equipped tag. Clicks ask
 * RequestData for the unlocked or the locked skill detail and tell UISelectHero to highlight this
 * index. The ResetUI methods update both the cell and the stored SkillModel after an upgrade or
 * unlock, so later clicks request the right detail.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Object = System.Object;

public class SkillOption : MonoBehaviour
{
    public Image iconSkill;
    public Image bgSkill;
    public Text textLevel;
    public GameObject imgHide;
    public GameObject imgLock;
    public GameObject imgLockNone;
    public GameObject level;
    public GameObject used;
    public SkillModelData SkillModel;
    public int index;
    public UIButton buttonUnlock;
    public UIButton buttonInfo;
    public UIButton buttonShowInfoLockSkill;
    public bool isHeroLock;
    

    void Start()
    {
        buttonUnlock.SetUpEvent(ShowPanelUnlock);
        buttonInfo.SetUpEvent(ShowPanelInfo);
        buttonShowInfoLockSkill.SetUpEvent(ShowPanelInfo);
    }

    private void ShowPanelUnlock()
    {
        RequestData.Instance.GetDetailSkillLock(SkillModel.Hero, SkillModel.SkillID.ToString(), SkillModel,isHeroLock);
        UIMainMenu.Instance.UISelectHero.SeletSkillEff(index);
    }

    public void ShowPanelInfo()
    {
        // Clicking the cell that is already selected does nothing; ShowInforSkill.OnHide resets
        // the selected index to int.MaxValue.
        if (index == UIMainMenu.Instance.UISelectHero.CurrentSelectIndexSkill)
        {
            return;
        }
        // A skillLock of 1 fetches the unlocked detail; any other value fetches the locked detail.
        if (SkillModel.skillLock == 1)
        {
            RequestData.Instance.GetDetailSkill(SkillModel.Hero, SkillModel.SkillID.ToString(), SkillModel,isHeroLock);
        }
        else
        {
            RequestData.Instance.GetDetailSkillLock(SkillModel.Hero, SkillModel.SkillID.ToString(), SkillModel,isHeroLock);
        }
        UIMainMenu.Instance.UISelectHero.SeletSkillEff(index);
    }

    public void SetData(SkillModelData skillModelData, int optionIndex, bool isHeroUnlock = false)
    {
        // The isHeroUnlock argument is stored in isHeroLock and passed on to every detail request.
        isHeroLock = isHeroUnlock;
        index = optionIndex;
        
        SkillModel = skillModelData;
        if (skillModelData.skillLock == 1) //mo khoa
        {
            imgHide.SetActive(false);
            imgLock.SetActive(false);
            level.SetActive(true);
            textLevel.text = skillModelData.Level.ToString();
        }
        else //bi khoa
        {
            imgHide.SetActive(true);
            imgLock.SetActive(true);
            level.SetActive(false);
        }
        // imgLockNone is hidden on every SetData and shown again only by ResetSkill.
        imgLockNone.SetActive(false);
        iconSkill.sprite = AssetBundleController.Instance.LoadFromBundleItem("icons_" + skillModelData.SkillID.ToString());

        // The equipped tag shows only when the flag is true and the skill's Slot is above zero.
        if (!isHeroUnlock)
        {
            used.SetActive(false);
        }
        else
        {
            used.SetActive(skillModelData.Slot > 0 ? true : false);
        }
    }


    public void SetUseTag(bool active)
    {
        used.SetActive(active);
    }
    public void ResetUIAfterUpgradeSkill(int Level)
    {
        textLevel.text = Level.ToString();
        // Keeps SkillModel's level in step with the label.
        SkillModel.Level = Level;
    }

    public void ResetUIAfterUnlockSkill()
    {
        imgHide.SetActive(false);
        imgLock.SetActive(false);
        level.SetActive(true);
        textLevel.text = "1";
        // Setting skillLock to 1 makes later ShowPanelInfo clicks request the unlocked detail.
        SkillModel.skillLock = 1;
    }

    public void ResetSkill()
    {
        imgLockNone.SetActive(true);
        level.SetActive(false);
        used.SetActive(false);
    }

}
