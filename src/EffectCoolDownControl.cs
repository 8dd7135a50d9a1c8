/*
 * Counts a skill cooldown down from the time given to SetupData, updating the text and the fill of
 * lightCoolDown every frame. When the time is up, it returns its object to SmartPool.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class EffectCoolDownControl : MonoBehaviour {

    public Image lightCoolDown;
    public Text txtCoolDown;
    public Image Icon;
    public float coolDown;
    private float currentCoolDown;
    private bool isSetupData = false;
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (isSetupData)
        {
            currentCoolDown -= Time.deltaTime;
            if (currentCoolDown <= 0)
            {
                currentCoolDown = 0;
            }
            // Shows one decimal place, so 2.34 seconds left reads 2.3s.
            txtCoolDown.text = currentCoolDown.ToString("0.#")+"s";
            lightCoolDown.fillAmount = currentCoolDown / coolDown;
        }
	}

    public void SetupData(float CoolDown,Sprite icon)
    {
        Icon.sprite = icon;
        coolDown = CoolDown;
        currentCoolDown = CoolDown;
        isSetupData = true;
        lightCoolDown.fillAmount = 1;
        // Passing false makes the delay follow Time.timeScale, matching the Time.deltaTime
        // countdown in Update.
        DOVirtual.DelayedCall(coolDown, delegate {
            OnHide();
        }, false);
    }

    public void OnHide()
    {
        SmartPool.Instance.Despawn(this.gameObject);
    }
}
