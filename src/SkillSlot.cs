/*
 * Shows one skill slot on the hero selection screen. SetData fills the slot with a skill icon and
 * level. The ResetSlotSkill overloads empty it and show the add button again. Start routes clicks
 * on either button to ChangeSlotSkill, which either picks skillToPick into this slot or shows info
 * about the skill it holds.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillSlot : MonoBehaviour
{
    public Image bgSlot;
    public Image iconLock;
    public UIButton iconSkill;
    public UIButton iconAdd;
    public bool isSelect;
    public GameObject LevelSkill;
    public Text RequireUnlock;
    public int slot;
    public bool flag;
    public bool isUnLock;
    public string SkillID;

    public string hero, skillToPick;
    public int heroLevel;

    void Awake()
	{
		isSelect = false;
		flag = false;
		isUnLock = false;
	}

    void Start()
    {
		if (iconSkill != null)
		{
			iconSkill.SetUpEvent(ChangeSlotSkill);
		}
		if (iconAdd != null)
		{
			iconAdd.SetUpEvent(ChangeSlotSkill);
		}
	}

	public void SetData(string SkillID,int Level){
		iconSkill.GetComponent<Image>().sprite = AssetBundleController.Instance.LoadFromBundleItem("icons_"+SkillID);
		iconAdd.gameObject.SetActive (false);
		this.SkillID = SkillID;

        LevelSkill.SetActive(true);
        LevelSkill.GetComponentInChildren<Text>().text = Level.ToString();
	}

	void ChangeSlotSkill(){
        // A pick is requested only when the slot holds a skill other than skillToPick and the
        // detail panel is open after a use click; otherwise a filled slot just shows its own skill
        // info.
        if (SkillID != skillToPick && UIMainMenu.Instance.UISelectHero.PanelSkillDetail.gameObject.activeSelf && UIMainMenu.Instance.UISelectHero.IsClickUseSkill)
        {
            RequestData.Instance.PickSlotSkill(slot, SkillID, skillToPick, hero);
        }
        else if (SkillID != string.Empty)
		{
			UIMainMenu.Instance.UISelectHero.ShowSkillInfoByClickInSlotSkill(SkillID);
		}

        if(DataManager.Instance.TutorialChap == 18)
        {
            UIMainMenu.Instance.uiTutorial.HideTutorialOnBtnPickSlotSkill();
        }
    }

	void AddSlot(){
		UIMainMenu.Instance.UISelectHero.OpentabSkill ();
	}

	public void ResetSlotSkill(){
		if (iconAdd != null)
		{
			iconAdd.gameObject.SetActive(true);
			SkillID = string.Empty;
		}
        LevelSkill.SetActive(false);
	}

    /// <summary>
    /// int.MaxValue marks that no level was given, so ResetSlotSkill("h") keeps the stored
    /// heroLevel while ResetSlotSkill("h", 5) sets it to 5.
    /// </summary>
    public void ResetSlotSkill(string hero, int heroLevel = int.MaxValue)
    {
        this.hero = hero;
        if (heroLevel != int.MaxValue) this.heroLevel = heroLevel;

        if (iconAdd != null)
        {
            iconAdd.gameObject.SetActive(true);
            SkillID = string.Empty;
        }

        if (RequireUnlock != null)
        {
            RequireUnlock.gameObject.SetActive(false);
        }

        LevelSkill.SetActive(false);
    }
}
