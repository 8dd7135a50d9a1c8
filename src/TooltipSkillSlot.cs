/*
 * Shows panelTooltip while a pointer is pressed on this object and hides it again on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TooltipSkillSlot : MonoBehaviour,IPointerDownHandler,IPointerUpHandler
{
	public GameObject panelTooltip;

	public void OnPointerDown(PointerEventData eventData)
	{
		panelTooltip.SetActive (true);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		panelTooltip.SetActive (false);
	}
}
