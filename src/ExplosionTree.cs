/*
 * Damageable tree that burns and then explodes. Each hit shows the HP bar, plays the hit animation
 * and subtracts damage; below 60% of the starting HP BurnEffect30 shows, below 30% it is swapped
 * for BurnEffect60. At zero the collider turns off, the explosion prefab spawns, the blow
 * animation plays and the object is destroyed 0.35 s later. Freeze, slow and stun calls do
 * nothing.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;

public class ExplosionTree : MonoBehaviour, IDamage,IShowHP
{
    public float Hp = 200;
    public GameObject Explosion;
    SkeletonAnimation skeletonAnimation;
    private Collider2D treeCollider;
    public GameObject BurnEffect30;
    public GameObject BurnEffect60;
    private float MaxHp;
    public EnemyHpBar ehb;
    // Use this for initialization
    void Start()
    {
        skeletonAnimation = GetComponentInChildren<SkeletonAnimation>();
        treeCollider = GetComponentInChildren<Collider2D>();
        // The inspector HP at Start becomes the maximum that the burn thresholds and the HP-bar
        // ratio scale to.
        MaxHp = Hp;
    }
    public void OnFrozened(float time)
    {
    }
    public bool Onhit(float hp, bool showLostHp = true)
    {
        ehb.OnShow();
        skeletonAnimation.state.SetAnimation(0, "hit", false);
        // Example: with MaxHp 200, a 150 hit leaves 50, which is below 60 (30%), so BurnEffect60
        // replaces BurnEffect30.
        Hp -= hp;
        if (Hp <= 0)
        {
            Hp = 0;
            treeCollider.enabled = false;
            Instantiate(Explosion, gameObject.transform.position, Quaternion.identity);

            skeletonAnimation.state.SetAnimation(0, "blow", false);
            // The delay lets the blow animation start first; passing false keeps the delay on
            // scaled game time.
            DOVirtual.DelayedCall(0.35f, delegate () { Destroy(gameObject); }, false);
        }

        else if (Hp < 0.3f * MaxHp)
        {
            if (BurnEffect30.activeSelf)
            {
                BurnEffect30.SetActive(false);
            }
            if (!BurnEffect60.activeSelf)
            {
                BurnEffect60.SetActive(true);
            }
        }
        else if (Hp < 0.6 * MaxHp)
        {
            if (!BurnEffect30.activeSelf)
            {
                BurnEffect30.SetActive(true);
            }
        }
        // Reports false even on the killing hit.
        return false;
    }

    public bool OnhitCrit(float hp, bool showLostHp = true)
    {
        return Onhit(hp, showLostHp);
    }

    public void OnSlow(float decreaseSpeed)
    {
    }

    public void OnSlow(float time, float decreaseSpeed)
    {
    }

    public void OnStuned(float time)
    {
    }

    public void UnOnSlow(float decreaseSpeed)
    {
    }
    public float OnGetPercentHp()
    {
        // MaxHp of 0, as before Start runs, reports full health instead of dividing by zero.
        if (MaxHp != 0) return Hp / MaxHp;
        return 1;
    }
}
