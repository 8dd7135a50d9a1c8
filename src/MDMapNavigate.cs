/*
 * One map entry under a chapter tab. SetUpData turns the 1-based Level into the 0-based lv, shows
 * the chapter icon and level name, and hides the button when lv is beyond the current unlock. A
 * click opens the campaign at lv.
 */
using UnityEngine;
using UnityEngine.UI;

public class MDMapNavigate : MonoBehaviour {

	public Image Icon;
	public Text Name;
	public int mapIndex;
	public UIButton button;

    int lv;
	// Use this for initialization
	void Start () {
		button.SetUpEvent (OnClick);
	}
		
	public void SetUpData(int Level,int chapter){
		
        // Level 5 gives lv 4, which is used for the display name, the unlock check and the
        // campaign call; chapter 1 uses mapIcon[0].
        lv = Level - 1;
		Icon.sprite = UITransmute.Instance.materialDetail.mapIcon[chapter - 1];
		Name.text = ToolsHelper.GetMapDisplayName (lv) + ": " + Language.GetKey ("lv" + Level.ToString () + "_NAME");

		Debug.Log (Level);
		if (lv > DataManager.Instance.GetCurrentUnlockMap ()) {
			button.gameObject.SetActive (false);
		} else {
			button.gameObject.SetActive (true);
		}
	}
		
	public void OnClick(){
        UIMainMenu.Instance.ShowCampaignFromTransmuteUI(lv);
    }
}
