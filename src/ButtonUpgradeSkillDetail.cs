/*
 * Holds the hero, short code and skill data set through SetData, and on click checks the player's
 * gold against the skill's GoldCost. Awake stores the newest instance in Instance, and Start wires
 * the click handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonUpgradeSkillDetail : MonoBehaviour {
	public string Hero;
    public string ShortCode;
    public SkillModelData SkillModelData;

    public GameObject PanelUpGradeSkill;

    private UIButton BtnUpgradeSkill;

    public static ButtonUpgradeSkillDetail Instance
    {
        get;
        private set;
    }
    // Use this for initialization
    void Awake()
    {
        Instance = this;
        BtnUpgradeSkill = GetComponent<UIButton>();
    }

    public void Start()
    {
        BtnUpgradeSkill.SetUpEvent(OnUpgradeSkill);
        
    }

    public void SetData(string hero, string shortCode, SkillModelData skillModelData)
    {
        Hero = hero;
        ShortCode = shortCode;
        SkillModelData = skillModelData;

    }
    public void OnUpgradeSkill()
    {
        // Nothing happens while a server request is in progress. With too little gold, a yes/no
        // popup offers to add gold and the connecting flag stays unchanged; otherwise the flag is
        // raised.
        if (!DataManager.Instance.isConnectingServer)
        {
            if (GameManager.Instance.gold < SkillModelData.GoldCost)
            {
                UIMainMenu.Instance.ShowPopupYesNo(Language.GetKey("NOT_ENOUGH_GOLD"),
                    UIMainMenu.Instance.AddGold);
                return;
            }
            DataManager.Instance.isConnectingServer = true;
        }
    }
}
