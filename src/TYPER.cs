/*
 * Declares the shared enums, one serializable struct and small interfaces that gameplay, UI and
 * shop code pass around in place of raw numbers or strings. The enums cover enemy kinds, hero and
 * skill identities, hero and game states, trap firing patterns, gates, levers, map and item
 * categories, panels and ad reward types. The interfaces are the contracts that combat objects
 * implement to take damage, report health, be switched on and off, or explode. None of these types
 * holds state or logic, so all behaviour lives in the classes that implement them or switch on
 * them.
 */
using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// Enum members here and below have no explicit values unless shown, so each gets its position as
/// its integer: wave is 0 and bunchEnemy is 1.
/// </summary>
public enum TYPE_OF_ENEMY_CAMP
{
    wave,
    bunchEnemy
}

public enum TowerStatus
{
    tower1,
    tower2,
    tower3,
    tower4,
    die
}

public enum TYPE_ACTION_COOLDOWN
{
    NORMAL_TRANSMUTE,
    HERO_UPGRADE,
    SKILL_UPGRADE
}

public enum TYPE_OF_SKILL_CONTROLL
{
    Touch,
    Drag,
    Joystick,
    Skill3Garen,
    Passive,
}

/// <summary>
/// Members are numbered by position, so none sits at 18, between the mini-bosses and Riki. Unity
/// serializes enum fields by integer, so inserting or reordering members changes what already-saved
/// values resolve to.
/// </summary>
public enum Enemy_TYPE
{
    Goblin,
    Kobold,
    Wizard,
    Minion,
    GoblinBom,
    Orge,
    Hellbears,
    GreenTroll,
    MiniBossGoblin,
    MiniBossKobold,
    MiniBossWizard,
    MiniBossMinion,
    MiniBossGoblinBom,
    MiniBossOrge,
    MiniBossHellbears,
    MiniBossGreenTroll,
    WarTroll,
    MiniBossWarTroll,
    none,
    Riki,
    Treant,
    Boss1,
    Boss2,
    Boss3,
    Mommy,
}

public enum STATE_LIFE
{
    None,
    Live,
    Die
}

/// <summary>
/// Being a struct, it is copied on assignment, so editing a copy taken from an array or list leaves
/// the stored entry unchanged. The attribute lets Unity serialize it and show it in the Inspector.
/// </summary>
[System.Serializable]
public struct UiHeroResource
{
    public string Descreption;
    public HERO_TYPE type;
    public Sprite HeroSprite;
    public Sprite HeroIcon;
    public Sprite HeroLock;
    public Spine.Unity.SkeletonDataAsset UiHeroSkAnimation;
    public Spine.Unity.SkeletonDataAsset UiHeroMainSkAnimation;
}

/// <summary>
/// The comments inside group panels by screen. Values are positional, so home is 0 and loadingScene
/// is the last value.
/// </summary>
[System.Serializable]
public enum HOME_PANEL_UI
{
    home,
    hero, 
    shop,
    showOption,
    campaign,
    astrology,
    tutorial,
    inventory,
    transmute,
    // Option
    setting,
    changeName,
    changeAvatar,
    credit,
    //Item system
    panelEquipItem,

    //Skill Detail
    popUpDetailSkill,

    //Promote Hero
    updatePromoteDetail,

    //dialog
    dialogYesNo,
    dialogOK,

    // Shop
    popUpBuyItem,
    popUpSellItem,
    popUpConfirmOpenChest,
    panelOpenChestAnimation,
    panelOpenedChest,

    // TRANSMUTE
    panelTransmuteToolTip,
    panelTransmuteSussces,

    //Panel Detail Level Select
    levelDetail,

    // First recharge
    firstRecharge,

    loadingScene
}
public enum MODE_GAME
{
    CAMPAIGN,
    ASTROLOGY
}

public interface ISubcribeText
{
    void OnUpdateGoldText();
    void OnUpdateDiamondText();
}

public enum TELEPORT_TYPE
{
    type_in,
    type_out,
    type_2way,
    type_victory,
    type_dungeon,
}

public interface IActiveable
{
    void OnActive();
    void OnDeactive();
}

public interface IShowHP
{
    float OnGetPercentHp();
}
public interface IMeleHero
{
    void OnStopAttackPlayer();
}
public interface IHurtable
{
    bool Onhit();
}

public interface IExplosion
{
    void ForcedExplosion();
}

/// <summary>
/// The untimed OnSlow is paired with UnOnSlow, which takes the same decreaseSpeed, while the timed
/// overload takes a duration first. Both hit methods return a bool and take a showLostHp flag that
/// defaults to true.
/// </summary>
public interface IDamage
{
    bool Onhit(float hp, bool showLostHp = true);
    bool OnhitCrit(float hp, bool showLostHp = true);
    void OnStuned(float time);
    void OnFrozened(float time);
    void OnSlow(float decreaseSpeed);
    void UnOnSlow(float decreaseSpeed);
    void OnSlow(float time, float decreaseSpeed);
}

public enum HERO_STATUS
{
    None,
    Lock,
    Unlock,
    Equiped
}

public enum TYPE_SHOP
{
    TYPE_ITEM,
    TYPE_IAP,
    TYPE_MATERIAL
}

/// <summary>
/// gold and star are pinned to 0 and 1, and blood1 and mana1 follow implicitly as 2 and 3.
/// </summary>
public enum INGAME_ITEM_TYPE
{
    gold = 0,
    star = 1,
    blood1,
    mana1,

}

/// <summary>
/// Values are pinned from 0 to 4, so reordering the members keeps their integers.
/// </summary>
public enum GAME_STATE
{
    playing = 0,
    pause = 1,
    gameOver = 2,
    gameVictory = 3,
    switchHero = 4,
}

public enum HERO_TYPE
{
    None,
    Ashe,
    Garen,
    Lux,
    Invoker,
    Graves,
}

public enum TowerType
{
    BehindTower,
    FrontTower,
    SideTowerLeft,
    SideTowerRight
}

public enum StatueState
{
    On = 0,
    Off = 1,
    Idle = 2,
    Loop = 3,
}

public enum HERO_STATE
{
    none,
    income,
    idle,
    attack,
    run,
    skill1,
    skill2,
    skill3,
    skill4,
    skill5,
    skill6,
    skill7,
    skill8,
    skill9,
    hurt,
    dash, 
    fall,
    fallIntoWater,
    die,
    knockBack,
    stuned,
    reborn,
}

/// <summary>
/// Each hero has a block of nine in a fixed order, so an ID's integer is block times nine plus
/// skill number minus one: GarenSkill1 is 9, InvokerSkill3 is 20 and GravesSkill9 is 35.
/// </summary>
public enum SkillID
{
    AsheSkill1,
    AsheSkill2,
    AsheSkill3,
    AsheSkill4,
    AsheSkill5,
    AsheSkill6,
    AsheSkill7,
    AsheSkill8,
    AsheSkill9,

    GarenSkill1,
    GarenSkill2,
    GarenSkill3,
    GarenSkill4,
    GarenSkill5,
    GarenSkill6,
    GarenSkill7,
    GarenSkill8,
    GarenSkill9,

    InvokerSkill1,
    InvokerSkill2,
    InvokerSkill3,
    InvokerSkill4,
    InvokerSkill5,
    InvokerSkill6,
    InvokerSkill7,
    InvokerSkill8,
    InvokerSkill9,

    GravesSkill1,
    GravesSkill2,
    GravesSkill3,
    GravesSkill4,
    GravesSkill5,
    GravesSkill6,
    GravesSkill7,
    GravesSkill8,
    GravesSkill9,

}

public enum SKILL_USE
{
    None,
    NormalAttack,
    Skill1,
    Skill2,
    Skill3,
    Skill4,
    Skill5,
    FireLaser,
    EndAction,
}
public enum LeverState
{
    None,
    Left,
    Right
}
public enum TRAPCANNONMINI
{
    BotAtk,
    LeftAtk,
    RightAtk,
    UpAtk,
}
public enum TRAPCANNONMINI2
{
    HorAtk,
    VerAtk,
}
public enum TRAPPIKETARGET
{
    None,
    Player,
    Enemy,
}
public enum TRAPBOW
{
    TopAtk,
    LeftAtk,
    BotAtk,
    RightAtk,
}
public enum TRAPCROSSBOW
{
    atk41,
    atk42,
    atkall,
}
/// <summary>
/// The state of an explosive barrel (Barrel): standing, hit, breaking. Idle is first, so a barrel
/// that was never hit counts as standing. Declared here because a file named BARREL.cs would clash
/// with Barrel.cs where file names are compared without case.
/// </summary>
public enum BARREL
{
    Idle,
    Hurt,
    Break
}
public enum TRAPCANNON
{
    AtkL,
    AtkR,
    AtkLR,
    AtkTopBot,
    AtkTop,
    AtkBot,
    AtkAll
}
public enum SetID
{
    None,
    Set1
}
public enum EquipmentID
{
    None,
    Set1ES1
}
public enum KeyLoad
{
    Lock,
    Unlock
}
public enum LOckGateType
{
    Lock,
    Unlocked,
    HLock,
    VLock,
    Opent,
    OpentRight,
    OpentLeft,
    OpentDown,
    OpentUp
}

public enum Star
{
    NoStar,
    Star1,
    Star2,
    Star3
}
public enum Languages
{
    vn,
    en
}
public enum MapStatus
{
    Lock,
    Unlock
}

public enum SignDirection
{
    d12h, 
    d1h30,
    d3h, 
    d4h30, 
    d6h,
    d7h30, 
    d9h,
    d10h30
}

public enum LeverType
{
    Action,
    LockGate,
    None
}
public enum OrganType
{
    LockGate,
    Action,
    None
}

public enum RarelyTabTop
{
    Uncom,
    Rare, 
    Epic,
    Legend,
    Divine
}

public enum StackTabTop
{
    Helmet,
    Mage,
    Armor,
    Boot,
    Neck,
    Weapon,
    Ring
}
public enum ItemTypeUse
{
    UseOngame,
    Collect
}

public enum VideoAdsType
{
    reborn, rewardMain, doubleReward, notEnoughResource, openCopperChset,
}

public enum RightTabEnum
{
    Equipment, Gem, Book
    , Skill
}

public enum RewardMainType
{
    none,
    stamina,
    gold,
    diamond,
}
