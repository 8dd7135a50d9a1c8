/*
 * Builds the hover tooltip for an equipment set: one row per set bonus, ordered by the piece count
 * the bonus needs, with rows the selected hero already qualifies for coloured as met. Hovering
 * shows the panel. It is optionally moved under UISelectHero while shown and returned to the
 * parent captured in Start when the pointer leaves.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;

public class TooltipsSetItem : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler {
	public List<Text> listText = new List<Text>();
	public List<Text> listTextValue = new List<Text>();
	public GameObject panelTooltip;
	private Transform startparent;
	public bool ChangepanelTooltipParent = true;
	// Use this for initialization
	void Start () {
		startparent = panelTooltip.transform.parent;
	}
	public void SetupData(string SetName){
		List<BonusSetNameModel> listBonusSNillter = new List<BonusSetNameModel> ();
		for (int i = 0; i < DataManager.Instance.ListBonusSetNameModel.Count; i++) {
			if (DataManager.Instance.ListBonusSetNameModel [i].setName == SetName)
				listBonusSNillter.Add (DataManager.Instance.ListBonusSetNameModel [i]);
		}
		// Rows are sorted by piece count, e.g. bonuses for 4, 2 and 3 pieces fill rows in the
		// order 2, 3, 4. listText and listTextValue need at least as many entries as the set has
		// bonuses.
		List<BonusSetNameModel> listBonusSNOrder =  (from o in listBonusSNillter orderby o.number select o).ToList ();
		int itemsInSet = DataManager.Instance.HeroSelected.CountItemInset (SetName);
		// Every row is hidden first, so rows left over from a larger set do not stay visible.
		for (int i = 0; i <listText.Count ; i++) {
			listText [i].transform.parent.gameObject.SetActive (false);
		}
		for (int i = 0; i < listBonusSNOrder.Count; i++) {
			listText [i].transform.parent.gameObject.SetActive (true);
			listText [i].text = listBonusSNOrder [i].GetBunusSetString ();
			listTextValue [i].text = listBonusSNOrder [i].GetBunusSetValue ();
			// A bonus counts as met when the hero wears at least its piece count, e.g. 3 worn
			// pieces light the 2 and 3 rows and leave the 4 row grey. If the HTML colours fail to
			// parse, plain green and yellow are used.
			if (itemsInSet >= listBonusSNOrder [i].number) {
				Color color;
				if (ColorUtility.TryParseHtmlString("#3CE210FF", out color)) {

				} else {
					color = Color.green;
				}
				listText [i].color = color;
				if (ColorUtility.TryParseHtmlString("#FFDE78FF", out color)) {
					
				} else {
					color = Color.yellow;
				}
				listTextValue [i].color = color;
			} else {
				Color colorNotEnoug = new Color (0.6431373f, 0.6627451f, 0.63529414f);
				listText [i].color = colorNotEnoug;
				listTextValue [i].color = colorNotEnoug;
			}
		}
		panelTooltip.SetActive (false);
	}
	public void OnPointerEnter (PointerEventData eventData)
	{
		if (ChangepanelTooltipParent) {
			// While shown, the panel is moved under UISelectHero's transform instead of staying
			// inside this slot; OnPointerExit puts it back under startparent.
			panelTooltip.transform.SetParent (UIMainMenu.Instance.UISelectHero.gameObject.transform);
		}
		panelTooltip.SetActive (true);
	}

	public void OnPointerExit (PointerEventData eventData)
	{
		if (ChangepanelTooltipParent) {
			panelTooltip.transform.SetParent (startparent);
		}
		panelTooltip.SetActive (false);
	}
}
