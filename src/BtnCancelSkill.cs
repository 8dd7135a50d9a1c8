/*
 * The cancel area shown while a skill is aimed. Dragging the aim onto it marks the skill as
 * cancelled (the aim's joystick turns to the cancel look); dragging off it unmarks it. The skill
 * button reads the mark when it is released.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BtnCancelSkill : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        UIGamePlayController.Instance.OnCancelSkill(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        UIGamePlayController.Instance.OnCancelSkill(false);
    }
}
