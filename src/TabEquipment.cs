/*
 * Fetches the GameObject's UIButton in Awake and, in Start, registers TabOnclick as its click
 * handler.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TabEquipment : MonoBehaviour {
	private UIButton TabEquip;

	void Awake(){
		TabEquip	 = GetComponent<UIButton> ();
	}
	// Use this for initialization
	void Start () {
		TabEquip.SetUpEvent(TabOnclick, false);
	}
	public void TabOnclick () {
	}
}
