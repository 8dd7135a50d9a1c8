/*
 * Displays an inventory item's icon and class marker and can request equipping it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class ItemEquipment : MonoBehaviour
{
	[SerializeField]
	private Image IconItem;
	[SerializeField]
	private Image IconClass;
	public Image IconBackground;
	public InventoryModel inventoryModel;
	private UIButton ItemEquip;
	private bool isDoubleClick;

	void Awake ()
	{
		ItemEquip = GetComponent<UIButton> ();
	}

	// Use this for initialization
	void Start ()
	{
		ItemEquip.SetUpEvent(OneClick, false);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void SetData (InventoryModel itemInventortParameter)
	{
		inventoryModel = itemInventortParameter;
		// An empty short code clears the icon instead of loading a bundle sprite named only
		// "items_".
		if (itemInventortParameter.shortCode != string.Empty) {
			IconItem.sprite = AssetBundleController.Instance.LoadFromBundleItem ("items_" + itemInventortParameter.shortCode);
		} else {
			IconItem.sprite = null;
		}
		// Only class "All" changes IconClass, by hiding it; the named classes and unknown values
		// leave it as it was.
		switch (itemInventortParameter.classHero) {
		case "Archer":
			break;
		case "Warrior":
			break;
		case "Mage":
			break;
		case "All":
			IconClass.gameObject.SetActive (false);
			break;
		}
	}

	public void OnPointerClick (PointerEventData eventData)
	{
	}

	public void OneClick ()
	{
	}

	/// <summary>
	/// Either sends an equip request for the hero in currentHeroSelected or shows the
	/// not-enough-level dialog, whose OK only closes it.
	/// </summary>
	public void DoubleClick ()
	{
		int heroLevel = 0;
		if (heroLevel >= inventoryModel.requiredLevel) {
			RequestData.Instance.EquipItem (DataManager.Instance.currentHeroSelected, inventoryModel);	
		} else {
			isDoubleClick = false;
			UIMainMenu.Instance.ShowDialogOk (Language.GetKey ("NOT_ENOUGH_LEVEL_REQUIRED"), delegate {
				UIMainMenu.Instance.HideDialogOk ();
			});
		}
	}
}
