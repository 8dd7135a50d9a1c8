/*
 * Acts as a boss arena trigger: when the player enters, it closes the camp's barriers, switches to
 * boss music and pauses the game for a boss warning. It then spawns the boss prefab at the first
 * child's position and hands the boss a reference back to itself. When the boss calls OnBossDie,
 * the same barriers are opened and one item is rolled from DropItems. The barrier list is looked
 * up by CampID on first use and shared by both paths.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class BossCamp : MonoBehaviour {

    /// <summary>
    /// Its enum name picks both the warning UI name and the boss prefab loaded from the bundle.
    /// </summary>
    public BossType Boss;
    public int CampID;
    Transform SpawnPos;
    [Header("DropItem")]
    [SerializeField] private List<DropItem> DropItems = new List<DropItem>();
    private List<BarrierScript> listBarrier = new List<BarrierScript>();
    // Use this for initialization
    void Start()
    {
        // Requires at least one child; the first child marks the boss spawn point.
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
        UIGamePlayController.Instance.HideTextEnemyCamp(false);
        UIGamePlayController.Instance.PlayBossBackGroundMusic();
        // Disabling the trigger collider makes the encounter start only once.
        this.gameObject.GetComponent<Collider2D>().enabled = false;
        if (listBarrier.Count == 0)
        {
            listBarrier = BarrierScript.GetListBarrierByID(CampID);
        }
        if (listBarrier.Count > 0)
        {
            SoundController.Instance.PlaySound(AssetBundleController.Instance.LoadFromBundleSound("0_closebarrier"));
        }
        foreach (BarrierScript item in listBarrier)
        {
            item.OnShowWall();
        }

        string WarningBoss = "UIWarning" + Boss.ToString();
        Time.timeScale = 0;
        UIGamePlayController.Instance.ShowWarningBoss(WarningBoss);
        // DOVirtual.DelayedCall ignores time scale by default, so this 1.667-second wait still
        // passes while timeScale is 0; the callback restores normal time after the boss exists.
        DOVirtual.DelayedCall(1.667f,delegate {

            GameObject BossPrefab = AssetBundleController.Instance.LoadFromBundleBoss(Boss.ToString());
            GameObject boss = Instantiate(BossPrefab, SpawnPos.position, Quaternion.identity);
            boss.GetComponent<BossController>().SetupBossCamp(this);
            Time.timeScale = 1f;
        });
    }

    void HideTheWall()
    {
        if (listBarrier.Count == 0)
        {
            listBarrier = BarrierScript.GetListBarrierByID(CampID);
        }
        if (listBarrier.Count > 0)
        {
            SoundController.Instance.PlaySound(AssetBundleController.Instance.LoadFromBundleSound("0_closebarrier"));
        }
        foreach (BarrierScript item in listBarrier)
        {
            item.OnHideWall();
        }
    }

    public void OnBossDie()
    {
        HideTheWall();
        int rnd = Random.Range(0, 100);
        float total=0;
        int type=0;
        // Percents are summed in order and the first item whose running total exceeds rnd (0 to
        // 99) is chosen; with percents 30, 50, 20 and rnd 45 the totals are 30 then 80, so index 1
        // drops. If the totals never exceed rnd, type stays 0 and the first item drops.
        if (DropItems.Count > 0)
        {
            for (int i = 0; i < DropItems.Count; i++)
            {
                total += DropItems[i].Percent;
                if (total>rnd)
                {
                    type = i;
                    break;
                }
            }
            GamePlayController.Instance.SpawnItem(DropItems[type].ItemType, this.gameObject.transform.position);
        }
    }
}
