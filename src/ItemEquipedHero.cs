/*
 * Represents one equipped-item slot on the hero. Its stack type is read from the GameObject's name
 * in Start, after Awake has fetched the UIButton. A click on either the slot itself or the
 * AddEquip button asks RequestData for equipment of that stack, passing the current model, or null
 * when its short code is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ItemEquipedHero : MonoBehaviour, IPointerClickHandler {
	public Image iconStack;
	public HeroEquipItemModel itemModel;
	public GameObject EffectEquip;
	string EquipType;
	private UIButton ItemEquip;
	private bool isDoubleClick;
	public UIButton AddEquip;
	void Awake(){
		ItemEquip	 = GetComponent<UIButton> ();
	}

	// Use this for initialization
	void Start () {
		EquipType = gameObject.name;
		ItemEquip.SetUpEvent(AddItemClick, false);
		AddEquip.SetUpEvent(AddItemClick, false);
	}
	
	void AddItemClick () {
		if (itemModel.shortCode != string.Empty) {
			RequestData.Instance.GetEqipmentByStack (EquipType,itemModel);
		} else {
			RequestData.Instance.GetEqipmentByStack (EquipType,null);
		}
	}
	public void SetData(HeroEquipItemModel item){
		itemModel = item;
		if (isDoubleClick) {
			isDoubleClick = false;
		}
	}

	public void ItemUnEquipClick(){
		if (!string.IsNullOrEmpty (itemModel.stack)) {
		}

	}

	public void OnPointerClick (PointerEventData eventData)
	{
		if (!string.IsNullOrEmpty (itemModel.stack)) {
		}
	}
}
