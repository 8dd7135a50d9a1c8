/*
 * Runs a scripted first-boss intro: on player entry it logs an analytics event, closes the camp's
 * barriers, pauses the game, moves the camera to the spawn point and plays tutorial effects before
 * spawning a tutorial boss. OnBossDie only reopens the barriers; no item is dropped, and the
 * spawned boss is not given a reference to this camp.
 */
using UnityEngine;
using DG.Tweening;
using Firebase.Analytics;
using System.Collections.Generic;

public class BossCampTutorial : MonoBehaviour {
    public BossType Boss;
    public int CampID;
    Transform SpawnPos;
    private List<BarrierScript> listBarrier = new List<BarrierScript>();
    // Use this for initialization
    void Start()
    {
        SpawnPos = this.gameObject.transform.GetChild(0);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D target)
    {
        if (target.tag == "Player")
        {
            ShowTheWall();
        }
    }

    public void ShowTheWall()
    {
        FirebaseAnalytics.LogEvent("after_fight_first_boss", "number", 1);
        UIGamePlayController.Instance.PlayBossBackGroundMusic();
        this.gameObject.GetComponent<Collider2D>().enabled = false;
        if (listBarrier.Count == 0)
        {
            listBarrier = BarrierScript.GetListBarrierByID(CampID);
        }
        foreach (BarrierScript item in listBarrier)
        {
            item.OnShowWall();
        }
        Time.timeScale = 0;
        // Keeps the camera's z at -10 while centring it on the spawn point.
        SmoothCamera2D.instance.mainCamera.gameObject.transform.position = new Vector3(SpawnPos.position.x, SpawnPos.position.y, -10);
        Instantiate(AssetBundleController.Instance.LoadGameObjectFromBundleGameConfig("weather_tutorial"), SpawnPos.position, Quaternion.identity);
        Instantiate(AssetBundleController.Instance.LoadGameObjectFromBundleGameConfig("boss1_tutorial"), SpawnPos.position, Quaternion.identity);
        // The nested delays run 3 seconds and then 0.5 more; DOVirtual.DelayedCall ignores time
        // scale by default, so they advance although timeScale was set to 0 above.
        DOVirtual.DelayedCall(3, delegate {
            Instantiate(AssetBundleController.Instance.LoadGameObjectFromBundleGameConfig("boss1_income"), SpawnPos.position, Quaternion.identity);
            DOVirtual.DelayedCall(0.5f, delegate {
                GameObject BossPrefab = AssetBundleController.Instance.LoadFromBundleBoss("Boss1Tutorial");
                // The boss spawns rotated 180 degrees around z.
                Instantiate(BossPrefab, SpawnPos.position, Quaternion.Euler(0, 0, 180));
            });

        });
    }

    void HideTheWall()
    {
        if (listBarrier.Count == 0)
        {
            listBarrier = BarrierScript.GetListBarrierByID(CampID);
        }
        foreach (BarrierScript item in listBarrier)
        {
            item.OnHideWall();
        }
    }

    public void OnBossDie()
    {
        HideTheWall();
    }
}
