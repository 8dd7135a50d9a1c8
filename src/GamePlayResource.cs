/*
 * A ScriptableObject asset that holds inspector-assigned references to effect, weather and tower
 * prefabs and to UI sprites. Skill buff icons are the exception: they are not fields, and
 * OnGetSkillBuffIcon loads them from the asset bundle on demand.
 */
using UnityEngine;

/// <summary>
/// CreateAssetMenu adds this type to the editor's Create menu, so instances can be made as asset
/// files.
/// </summary>
[CreateAssetMenu]
public class GamePlayResource : ScriptableObject
{
    [Header("Effect")]
    public GameObject PrefabEffectDashStart;
    public GameObject PrefabEffectDashEnd;
    public GameObject PrefabEffectDropInWater;
    public GameObject PrefabEffectIncome;
    public GameObject PrefabEffectEnemyStun;
    public GameObject EffectEnemyStunFrozen;
    public GameObject PrefabEffectSwitchHero;
    public GameObject PrefabEffectIncomeHero;
    public GameObject PrefabEffectOutcomeHero;
    public GameObject PrefabEffectIncomeEnemy;
    public GameObject PrefabEffectCollectCoin;
    public GameObject PrefabEffectCollectHp;
    public GameObject PrefabEffectCollectMp;
    public GameObject PrefabEffectCollectItem;
    public GameObject PrefabEffectTarget;
    public GameObject PrefabActionObject;
    public GameObject PrefabEffectSkill3Garen;
    public GameObject HpLost;
    public GameObject PrefabWrapGate;
    public GameObject PrefabVictoryGate;
    public GameObject TextMiss;
    public GameObject InGameItem;
    public GameObject PrefabEffectFireFlies;

    public GameObject PrefabEffectWeatherRain;
    public GameObject PrefabEffectWeatherSandStorm;
    public GameObject PrefabEffectWeatherSnowStorm;

    public GameObject PrefabEffectDestroyTower;
    public GameObject PrefabEffectTowerAttack;
    public GameObject PrefabEffectTowerBullet;
    public GameObject PrefabTowerNumber;
    public GameObject PrefabKeyNumber;
    public GameObject PrefabEnemySoul;

    public Sprite EnemyHP_bar;

    [Header("UI")]
    public Sprite BtnActionObj;
    public Sprite NormalSkillJoystickBG;
    public Sprite NormalSkillJoystick;
    public Sprite CancelSkillJoystickBG;
    public Sprite CancelSkillJoystick;

    public Sprite ImageCancelNomarl;
    public Sprite ImageCancelHighLight;
    public Sprite ImageHpNomarl;
    public Sprite ImageHpHighLight;
    public Sprite ImageManaNomarl;
    public Sprite ImageManaHighLight;
    public Sprite ImageDefNomarl;
    public Sprite ImageDefHighLight;
    public Sprite SkillBuffIconGarenSkill1;
    public Sprite SkillBuffIconAsheSkill1;
    public GameObject InGameItemStar;

   
    /// <summary>
    /// Builds the bundle key from icons_ plus the enum member's name from ToString, so a SkillID
    /// member named Foo loads icons_Foo. It returns whatever the bundle lookup gives for that key.
    /// </summary>
    public Sprite OnGetSkillBuffIcon(SkillID skillID)
    {
        return AssetBundleController.Instance.LoadFromBundleItem("icons_"+ skillID.ToString());
    }

}
