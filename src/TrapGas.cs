/*
 * Damages the player by 15 HP on entering the gas and again every two seconds while inside. The
 * quick-sand slow is applied on the first hit and removed on exit. Update counts Timer down while
 * timed is set, and reaching zero lets the next damage tick fire.
 */
using UnityEngine;
using DG.Tweening;

public class TrapGas : MonoBehaviour
{

    float Timer;
    float Damage = 15;
    bool timed;
    bool onGas;

    void OnTriggerEnter2D(Collider2D target)
    {

        if (target.gameObject.tag == "Player")
        {
            onGas = true;
            // Exit resets Timer to 0, so every new entry hits at once.
            if (Timer == 0)
            {
                Timer = 2.0f;
                timed = true;
                GamePlayController.Instance.CurrentHero.OnHitIntoHP(-Damage);
                GamePlayController.Instance.CurrentHero.OnSLowByQuickSand(DataManager.Instance.dataEnemyDefault.QuickSandEffect);
            }
        }
    }

    void OnTriggerExit2D(Collider2D target)
    {
        if (target.gameObject.tag == "Player")
        {
            onGas = false;
            timed = false;
            Timer = 0;
            GamePlayController.Instance.CurrentHero.OnUnSLowByQuickSand(DataManager.Instance.dataEnemyDefault.QuickSandEffect);
        }
    }

    void Update()
    {
        if (Timer >= 0 && timed)
        {
            Timer -= Time.deltaTime;
            if (Timer <= 0)
            {
                Timer = 0;
                timed = false;
            }
        }

        // Fires once the cooldown has reached zero while the player is still inside, then restarts
        // the two-second cooldown.
        if (onGas && Timer == 0)
        {
            GamePlayController.Instance.CurrentHero.OnHitIntoHP(-Damage);
            Timer = 2.0f;
            timed = true;
        }

    }
}
