/*
 * Collapsible chapter header in the material-source panel. SetUpdata spawns one pooled
 * MDMapNavigate per level into the shared container, starting hidden. OnClick alternates between
 * showing and hiding them, based on whether clickCount is odd or even. ResetData returns the
 * entries to the pool. The entries are parented to the container passed in, not to this tab, so
 * they sit as siblings right after it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class MDContainTab : MonoBehaviour {
	public Text Name;
	public Text Count;
	public GameObject Up;
	public GameObject Down;
	public int clickCount;
	public UIButton button;
	private Transform contain;
	public List<MDMapNavigate> listItem = new List<MDMapNavigate>(); 

	// Use this for initialization
	void Start () {
		// Starting at 1 makes the first click an odd count, which expands the list.
		clickCount = 1;
		Up.SetActive(false);
		Down.SetActive(true);
		button = this.gameObject.GetComponent<UIButton>();
		button.SetUpEvent (OnClick);
	}

	void OnEnable(){
		// Re-enabling resets only the counter, so the next click expands again; the arrows and
		// entries are not changed here.
		clickCount = 1;
	}

	public void SetUpdata(int chapter,List<int> map,Transform contain){

		this.contain = contain;

		Name.text = Language.GetKey ("CHAPTER_NAME_" + chapter);
		Count.text = "("+map.Count+")";

		for (int i = 0; i < map.Count; i++) {
			GameObject navigate = SmartPool.Instance.Spawn (UITransmute.Instance.materialDetail.MapNavigate,Vector3.zero,Quaternion.identity);
			navigate.transform.SetParent (contain);
			navigate.transform.localScale = Vector3.one;
			MDMapNavigate mdmn = navigate.GetComponent<MDMapNavigate> ();
			listItem.Add (mdmn);
			// Entries start inactive and only appear when the header is expanded by OnClick.
			navigate.SetActive (false);
			mdmn.SetUpData (map[i], chapter);
		}

		Up.SetActive(false);
		Down.SetActive(true);
	}
		
	public void OnClick(){
		Debug.Log (clickCount % 2);
		// Odd counts expand and even counts collapse: count 1 shows the entries, count 2 hides
		// them, count 3 shows them again.
		if (clickCount % 2 == 1) {
			Up.SetActive(true);
			Down.SetActive(false);
			for (int i = 0; i < listItem.Count; i++) {
				listItem[i].gameObject.SetActive(true);
			}
		} else {
			Up.SetActive(false);
			Down.SetActive(true);
			for (int i = 0; i < listItem.Count; i++) {
				listItem[i].gameObject.SetActive(false);
			}
		}
		clickCount++;
	}

	public void ResetData(){
		for (int i = 0; i < listItem.Count; i++) {
			SmartPool.Instance.Despawn (listItem [i].gameObject);
		}
		// A fresh list after despawning keeps a later SetUpdata from appending to entries that are
		// already back in the pool.
		listItem = new List<MDMapNavigate> ();
	}
}
