/*
 * One skill button of the level HUD (slot 1 to n, as UIGamePlayController numbers them). Its mask
 * shows the hero's cooldown of the slot. A Touch skill (and any skill while auto-target is on) is
 * cast on press. A Drag or Joystick skill is aimed: the press shows the hero's drag target or
 * direction, the cancel area and markers on the enemies in range, and takes the hero's turning
 * from the movement stick; dragging aims with the button's own small joystick; the release casts
 * it, or cancels it when the aim was dropped on the cancel area. A cast that the hero accepts
 * starts the slot's cooldown. A Passive skill does nothing on press.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SkillButtonController : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public Image Icon;
    public Image MaskCoolDown;
    public Image JoystickBG;
    public Image JoystickHandle;

    private int slot;
    private TYPE_OF_SKILL_CONTROLL typeControll;
    private SkillModelData skillModel;
    private bool isLock;
    private bool isAiming;
    private Sprite joystickBGSprite;
    private Sprite joystickSprite;

    void Awake()
    {
        joystickBGSprite = JoystickBG.sprite;
        joystickSprite = JoystickHandle.sprite;
        JoystickBG.gameObject.SetActive(false);
    }

    public void SetupData(int slot, TYPE_OF_SKILL_CONTROLL typeControll, SkillModelData skillModel)
    {
        this.slot = slot;
        this.typeControll = typeControll;
        this.skillModel = skillModel;
        gameObject.SetActive(true);
        Icon.sprite = GamePlayController.Instance.CurrentHero.OnGetIconSkill(slot);
    }

    public void HideBtn()
    {
        gameObject.SetActive(false);
    }

    public void OnLockBtn(bool bLock)
    {
        isLock = bLock;
    }

    public void OnChangeJoyStickImage(bool cancel)
    {
        if (cancel)
        {
            JoystickBG.sprite = DataManager.Instance.GamePlayResource.CancelSkillJoystickBG;
            JoystickHandle.sprite = DataManager.Instance.GamePlayResource.CancelSkillJoystick;
        }
        else
        {
            JoystickBG.sprite = joystickBGSprite;
            JoystickHandle.sprite = joystickSprite;
        }
    }

    void Update()
    {
        if (skillModel == null || GamePlayController.Instance.CurrentHero == null)
        {
            return;
        }
        if (isLock)
        {
            MaskCoolDown.fillAmount = 1;
        }
        else if (skillModel.Cooldown > 0)
        {
            MaskCoolDown.fillAmount = GamePlayController.Instance.CurrentHero.cooldownSkill[slot - 1] / skillModel.Cooldown;
        }
        else
        {
            MaskCoolDown.fillAmount = 0;
        }
    }

    bool CanUseSkill()
    {
        HeroController hero = GamePlayController.Instance.CurrentHero;
        return skillModel != null && !isLock && hero != null && hero.cooldownSkill[slot - 1] <= 0 && hero.CanDoSkill();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (typeControll == TYPE_OF_SKILL_CONTROLL.Passive || !CanUseSkill())
        {
            return;
        }
        if (DataManager.Instance.AutoTargetSkill)
        {
            CastSkill(true);
            return;
        }
        if (typeControll != TYPE_OF_SKILL_CONTROLL.Drag && typeControll != TYPE_OF_SKILL_CONTROLL.Joystick)
        {
            CastSkill(false);
            return;
        }

        HeroController hero = GamePlayController.Instance.CurrentHero;
        isAiming = true;
        UIGamePlayController.Instance.SelectedSkill = slot;
        UIGamePlayController.Instance.CancelSkill = false;
        UIGamePlayController.Instance.joystick.IsRotation = true;
        hero.seekZoneController._isUsingSkill = true;
        hero.lockRotateByJoystick = false;
        ShowAim(true);
        UIGamePlayController.Instance.OnShowCancelSkill(true);
        GamePlayController.Instance.OnShowTargetInRange(hero.transform.position, skillModel.Range);

        OnChangeJoyStickImage(false);
        JoystickBG.gameObject.SetActive(true);
        JoystickHandle.rectTransform.anchoredPosition = Vector2.zero;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!isAiming)
        {
            return;
        }
        Vector2 point;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(JoystickBG.rectTransform, eventData.position, eventData.pressEventCamera, out point))
        {
            // Offset from the stick's centre in stick widths, at most 1 long.
            Vector2 input = new Vector2(point.x / JoystickBG.rectTransform.sizeDelta.x, point.y / JoystickBG.rectTransform.sizeDelta.y) * 2;
            if (input.magnitude > 1)
            {
                input = input.normalized;
            }
            JoystickHandle.rectTransform.anchoredPosition = new Vector2(input.x * JoystickBG.rectTransform.sizeDelta.x / 2, input.y * JoystickBG.rectTransform.sizeDelta.y / 2);

            HeroController hero = GamePlayController.Instance.CurrentHero;
            if (input != Vector2.zero)
            {
                hero.RotatePlayerByJoystick(ToolsHelper.CalculateAngle(input.normalized));
            }
            if (typeControll == TYPE_OF_SKILL_CONTROLL.Drag)
            {
                hero.MoveSkillDragTarget(input.magnitude);
            }
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!isAiming)
        {
            return;
        }
        isAiming = false;
        ShowAim(false);
        UIGamePlayController.Instance.OnShowCancelSkill(false);
        GamePlayController.Instance.OnHideTargetInRange();
        JoystickBG.gameObject.SetActive(false);

        if (UIGamePlayController.Instance.CancelSkill)
        {
            UIGamePlayController.Instance.OnCalcelSkillClick();
            OnChangeJoyStickImage(false);
        }
        else
        {
            CastSkill(false);
        }
    }

    void ShowAim(bool active)
    {
        HeroController hero = GamePlayController.Instance.CurrentHero;
        if (typeControll == TYPE_OF_SKILL_CONTROLL.Drag)
        {
            hero.OnShowSkillDrag(skillModel.SkillID, active);
        }
        else
        {
            hero.OnShowSkillDirection(skillModel.SkillID, active);
        }
    }

    void CastSkill(bool autoTarget)
    {
        HeroController hero = GamePlayController.Instance.CurrentHero;
        bool isCast = autoTarget ? hero.OnAutoCastSkill(skillModel.SkillID) : hero.OnSkill(skillModel.SkillID);
        if (isCast)
        {
            hero.cooldownSkill[slot - 1] = skillModel.Cooldown;
        }
    }
}
