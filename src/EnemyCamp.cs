/*
 * A place of a map where creeps come in. When the hero walks into its trigger (or a guide marker
 * starts it, ShowTheWall) its walls close and its creeps come in around it: a bunchEnemy camp
 * brings all its units at once, a wave camp one wave after another, each wave counting down its
 * DelayTime once the previous one is cleared. The HUD shows how many of the creeps that came in
 * are dead. When the last creep dies the camp is passed and its walls open; once every camp of the
 * map is passed the victory ports open. CurrentID and CurrentEnemyCamp name the camp being fought
 * (int.MaxValue and null when none is).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyCamp : MonoBehaviour
{
    public int CampID;
    public TYPE_OF_ENEMY_CAMP typeCamp;
    public Wave[] waves;
    public bool isPassed;

    public static int CurrentID = int.MaxValue;
    public static EnemyCamp CurrentEnemyCamp;
    private static List<EnemyCamp> AllCamp = new List<EnemyCamp>();

    private BoxCollider2D boxCollider;
    private List<BarrierScript> listBarrier = new List<BarrierScript>();
    private bool isStarted;
    private int currentWave;
    private int enemyDead;
    private int enemyTotal;

    void Awake()
    {
        boxCollider = GetComponent<BoxCollider2D>();
        AllCamp.Add(this);
    }

    void OnDestroy()
    {
        AllCamp.Remove(this);
    }

    public static EnemyCamp GetEnemyCampByID(int ID)
    {
        foreach (EnemyCamp camp in AllCamp)
        {
            if (camp.CampID == ID)
            {
                return camp;
            }
        }
        return null;
    }

    /// <summary>Stops every camp (its wave countdown) and forgets them, at the end of a level.</summary>
    public static void ClearALlCamp()
    {
        foreach (EnemyCamp camp in AllCamp)
        {
            camp.StopAllCoroutines();
        }
        AllCamp.Clear();
        CurrentID = int.MaxValue;
        CurrentEnemyCamp = null;
    }

    public static void ShowTextEnemyCount()
    {
        UIGamePlayController.Instance.ShowTextEnemyCamp(CurrentEnemyCamp.enemyDead, CurrentEnemyCamp.enemyTotal);
    }

    public static bool IsAllCampPassed()
    {
        return AllCamp.TrueForAll(camp => camp.isPassed);
    }

    /// <summary>Lets the hero start the camp by walking into it.</summary>
    public void ActiveBoxCollider()
    {
        boxCollider.enabled = true;
    }

    void OnTriggerEnter2D(Collider2D target)
    {
        if (target.tag == "Player")
        {
            ShowTheWall();
        }
    }

    /// <summary>Starts the camp: closes its walls and brings its first creeps in.</summary>
    public void ShowTheWall()
    {
        if (isStarted || isPassed)
        {
            return;
        }
        isStarted = true;
        boxCollider.enabled = false;
        CurrentID = CampID;
        CurrentEnemyCamp = this;
        listBarrier = BarrierScript.GetListBarrierByID(CampID);
        if (listBarrier.Count > 0)
        {
            SoundController.Instance.PlaySound(AssetBundleController.Instance.LoadFromBundleSound("0_closebarrier"));
        }
        foreach (BarrierScript item in listBarrier)
        {
            item.OnShowWall();
        }
        currentWave = 0;
        SpawnWave();
    }

    private void SpawnWave()
    {
        enemyDead = 0;
        enemyTotal = 0;
        for (int i = currentWave; i < waves.Length; i++)
        {
            foreach (CampUnit unit in waves[i].unit)
            {
                for (int n = 0; n < unit.number; n++)
                {
                    SpawnEnemy(unit);
                }
            }
            if (typeCamp == TYPE_OF_ENEMY_CAMP.wave)
            {
                break;
            }
        }
        if (CurrentEnemyCamp == this)
        {
            ShowTextEnemyCount();
        }
    }

    private void SpawnEnemy(CampUnit unit)
    {
        Vector3 pos = transform.position + new Vector3(Random.Range(-2f, 2f), Random.Range(-2f, 2f), 0);
        GamePlayController.Instance.ShowEffectIncomeEnemy(pos, Quaternion.identity);
        EnemyController enemy = DataManager.Instance.IntantiateEnemy(unit.type, pos).GetComponent<EnemyController>();
        enemy.enemyCamp = this;
        enemy.GetDataEnemy(unit.type, unit.level);
        enemyTotal++;
    }

    /// <summary>A creep of this camp has died.</summary>
    public void OnEnemyDie()
    {
        enemyDead++;
        if (CurrentEnemyCamp == this)
        {
            ShowTextEnemyCount();
        }
        if (enemyDead < enemyTotal)
        {
            return;
        }
        if (typeCamp == TYPE_OF_ENEMY_CAMP.wave && currentWave + 1 < waves.Length)
        {
            currentWave++;
            StartCoroutine(NextWave());
        }
        else
        {
            CampPassed();
        }
    }

    private IEnumerator NextWave()
    {
        for (int second = Mathf.RoundToInt(waves[currentWave].DelayTime); second > 0; second--)
        {
            UIGamePlayController.Instance.ShowTextNextWave(second);
            yield return new WaitForSeconds(1f);
        }
        UIGamePlayController.Instance.HideTextEnemyCampImmediately();
        SpawnWave();
    }

    private void CampPassed()
    {
        isPassed = true;
        if (CurrentEnemyCamp == this)
        {
            CurrentID = int.MaxValue;
            CurrentEnemyCamp = null;
        }
        UIGamePlayController.Instance.HideTextEnemyCamp();
        if (listBarrier.Count > 0)
        {
            SoundController.Instance.PlaySound(AssetBundleController.Instance.LoadFromBundleSound("0_closebarrier"));
        }
        foreach (BarrierScript item in listBarrier)
        {
            item.OnHideWall();
        }
        if (IsAllCampPassed())
        {
            TeleportScript.SetActivePortVictory();
        }
    }
}
