/*
 * Runs a shrine that the player switches on by staying in contact with it for five seconds.
 * Entering contact shows the here marker, the active-count text and the minimap, and starts a
 * countdown if the shrine is still off. Update fills the progress bar from that countdown. On
 * finishing, it marks the shrine active, swaps its minimap icon and asks MapAstrologyController
 * whether every shrine is now on. Leaving contact before then cancels and resets the countdown.
 */
using System;
using UnityEngine;

public class AstrologyTemp : MonoBehaviour
{
    Spine.Unity.SkeletonAnimation skeletonAnimation;
    private const string active = "active";
    private const string idle_on = "idle_on";
    private const string idle_off = "idle_off";

    private bool startcount;
    private float countdown;
    public GameObject countDownBar;
    public GameObject progress;

    public bool isActive;
    public Action ActiveCallBack;

    public GameObject miniMapDisable;
    public GameObject miniMapActive;
    public GameObject yourHere;
    public bool IsShowMiniMap;
    // Use this for initialization
    void Start()
    {
        // Takes the bar sprite from the shared gameplay resources before the bar is hidden below.
        countDownBar.GetComponent<SpriteRenderer>().sprite = DataManager.Instance.GamePlayResource.EnemyHP_bar;
        this.skeletonAnimation = this.gameObject.GetComponent<Spine.Unity.SkeletonAnimation>();
        // Every shrine starts unlit, playing idle_off once without looping.
        this.skeletonAnimation.state.SetAnimation(0, idle_off, false);
        if (this.countDownBar.activeSelf)
        {
            this.countDownBar.SetActive(false);
        }
        isActive = false;

        // Unassigned icons fall back to fixed child positions: child 2 is the off icon, 1 the on
        // icon and 3 the marker, so reordering the children breaks this.
        if(miniMapDisable==null)
        {
            miniMapDisable =this.transform.GetChild(2).gameObject;
        }
        if (miniMapActive == null)
        {
            miniMapActive = this.transform.GetChild(1).gameObject;
        }
        if (yourHere == null)
        {
            yourHere = this.transform.GetChild(3).gameObject;
        }
        yourHere.SetActive(false);
        miniMapDisable.SetActive(true);
        miniMapActive.SetActive(false);
        IsShowMiniMap = false;
    }
    void OnCollisionEnter2D(Collision2D target)
    {
        if (target.gameObject.tag == "Player")
        {
            yourHere.SetActive(true);
            UIGamePlayController.Instance.HideTextEnemyCamp(true);
            // Shows active shrines over total, read from the controller's list, so this shrine is
            // counted only once Update has switched it on.
            UIGamePlayController.Instance.ShowTextTempCount(MapAstrologyController.Instance.CountTempActive(), MapAstrologyController.Instance.listAstrologyTemp.Length);
            // Each new contact on an unlit shrine restarts from zero, so progress never carries
            // over between visits.
            if (!isActive)
            {
                this.skeletonAnimation.state.SetAnimation(0, active, true);
                startcount = true;
                this.countDownBar.SetActive(true);
                countdown = 0;
            }
            // IsShowMiniMap keeps repeated enters from calling ShowMiniMap again.
            if (!IsShowMiniMap)
            {
                IsShowMiniMap = true;
                MapAstrologyController.Instance.ShowMiniMap(true);
            }
        }
        
    }
    void OnCollisionStay2D(Collision2D target)
    {
        if (target.gameObject.tag == "Player")
        {
            // If something else turned the minimap camera off while the player is still touching,
            // it is switched back on every contact frame.
            if(!SmoothCamera2D.instance.MiniMapCamera.gameObject.activeSelf)
            {
                MapAstrologyController.Instance.ShowMiniMap(true);
            }
           
        }

    }
    void OnCollisionExit2D(Collision2D target)
    {
        if(target.gameObject.tag=="Player")
        {
            // Brings back the enemy count text only when there is a current camp (ID not
            // int.MaxValue) of bunchEnemy type that is not yet passed.
            if(EnemyCamp.CurrentID!=int.MaxValue && EnemyCamp.CurrentEnemyCamp.typeCamp==TYPE_OF_ENEMY_CAMP.bunchEnemy && !EnemyCamp.CurrentEnemyCamp.isPassed)
            {
                EnemyCamp.ShowTextEnemyCount();
            }
            UIGamePlayController.Instance.HideTextTextTempCount();
            
            yourHere.SetActive(false);
            // Once a shrine is active, leaving no longer resets its animation or bar.
            if (!isActive)
            {
                this.skeletonAnimation.state.SetAnimation(0, idle_off, false);
                startcount = false;
                this.countDownBar.SetActive(false);
                countdown = 0;
            }
            if(IsShowMiniMap)
            {
                IsShowMiniMap = false;
                MapAstrologyController.Instance.ShowMiniMap(false);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (startcount)
        {
            countdown += Time.deltaTime;
            // The bar's x scale is countdown over five seconds, e.g. 2.5 s gives 0.5; the last
            // frame can slightly exceed 1.
            progress.transform.localScale = new Vector3(countdown / 5, 1, 1);
            if (countdown >= 5f)
            {
                // Clearing startcount here makes the completion steps run once.
                startcount = false;

                this.skeletonAnimation.state.SetAnimation(0, idle_on, true);
                isActive = true;
                this.countDownBar.SetActive(false);
                // isActive is set first so CheckAllActive counts this shrine.
                MapAstrologyController.Instance.CheckAllActive();

                miniMapDisable.SetActive(false);
                miniMapActive.SetActive(true);
                UIGamePlayController.Instance.ShowTextTempCount(MapAstrologyController.Instance.CountTempActive(), MapAstrologyController.Instance.listAstrologyTemp.Length);
            }
        }
    }
}
