/*
 * Fills the material detail panel from a JSON node. It shows the name, its color, the description
 * and the icon. The shop link is shown unless source.shop reads "null". Map sources are grouped by
 * chapter into one pooled MDContainTab per chapter, in ascending chapter order, each with its
 * levels beneath it. Previous tabs are reset and despawned before the new ones are built.
 * comingSoon appears only when there is neither a shop link nor any map source.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine.UI;
using System;

public class MaterialDetail : MonoBehaviour {

	public string CurrentSelectedShorcode;
	public Transform Contain;

	[Header("Info")]
	public Text txtName;
	public Text txtDes;
	public Image Icon;

	[Header("Shop")]
	public GameObject shopNavigate;
	public UIButton goShop;
	[Header("Prefabs")]
	public GameObject TopTabNavigate;
	public GameObject MapNavigate;
	public GameObject comingSoon;
	public Sprite[] mapIcon;
	public List<MDContainTab> listMDContainTabs = new List<MDContainTab>();

	void Start(){
		goShop.SetUpEvent(GoShop);
	}


	public void SetUpdata(JSONNode jSONNode,string shortCode){
		

		// Clearing first returns the previous material's tabs and their map entries to the pool
		// before new ones are spawned into the same container.
		ResetData ();

		CurrentSelectedShorcode = shortCode;
		txtName.text = Language.GetKey (shortCode);
        txtName.color = ToolsHelper.GetItemNameColor(shortCode);
		txtDes.text = Language.GetKey (shortCode + "_DES");
		Icon.sprite = AssetBundleController.Instance.LoadFromBundleItem ("items_" + shortCode);

		Debug.Log (jSONNode ["source"] ["shop"].Value);
		// The check is against the literal text "null", so any other value, including an empty
		// one, shows the shop link.
		if (jSONNode ["source"] ["shop"].Value.ToString() == "null") {
			shopNavigate.SetActive (false);
		} else {
			shopNavigate.SetActive (true);
		}

		JSONArray js = jSONNode ["source"] ["map"].AsArray;
		// Groups levels by chapter: entries {chapter 2, level 7}, {chapter 1, level 3}, {chapter
		// 2, level 8} become 1 → [3] and 2 → [7, 8], with levels kept in JSON order.
		Dictionary<int,List<int>> mapSortDic = new Dictionary<int, List<int>> ();
		if (js.Count > 0) {
			for (int i = 0; i < js.Count; i++) {
				// add chapter
				int chapter = js [i] ["chapter"].AsInt;
				int mapIndex = js [i] ["level"].AsInt;
				if (!mapSortDic.ContainsKey (chapter)) {
					mapSortDic.Add (chapter,new List<int>());
				}
				mapSortDic [chapter].Add (mapIndex);
			}
		}

		// Dictionary key order is not guaranteed, so the keys are copied and sorted to lay out
		// chapters in ascending order.
		List<int> mapSortKeys = new List<int>(mapSortDic.Keys);
		mapSortKeys.Sort();

		for (int i = 0; i < mapSortKeys.Count; i++) {
			GameObject tab = SmartPool.Instance.Spawn (TopTabNavigate,Vector3.zero,Quaternion.identity);
			tab.transform.SetParent (Contain);
			tab.transform.localScale = Vector3.one;

			MDContainTab mdct = tab.GetComponent<MDContainTab>();
			listMDContainTabs.Add (mdct);

			// Each tab is appended to Contain before its map entries are spawned into the same
			// Contain, so the children end up ordered tab, its levels, next tab, its levels.
			mdct.SetUpdata (mapSortKeys[i], mapSortDic[mapSortKeys[i]],Contain);
		}

		if (!shopNavigate.activeSelf && mapSortDic.Count == 0) {
			comingSoon.SetActive (true);
		} else {
			comingSoon.SetActive (false);
		}
	}

	private void ResetData(){
		for (int i = 0; i < listMDContainTabs.Count; i++) {
			listMDContainTabs [i].ResetData ();
			SmartPool.Instance.Despawn (listMDContainTabs[i].gameObject);
		}
		listMDContainTabs = new List<MDContainTab> ();
	}

	private void GoShop(){
		// The coroutine runs on this MonoBehaviour, so it stops if this object is disabled or
		// destroyed before it finishes.
		StartCoroutine(UIMainMenu.Instance.ShowShopFromTransmuteUI (CurrentSelectedShorcode));
	}

}
