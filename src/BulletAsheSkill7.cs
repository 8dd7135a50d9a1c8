/*
 * Homing missile. SetUpSkillData launches it forward; after 0.3 seconds, if it has a target, the
 * missile is stopped and Update steers it toward that target for FollowTime seconds, turning
 * faster and faster. Once following ends or the target is gone, it flies straight along
 * transform.up. The first Enemy-tagged collider it touches takes scaled damage and may be stunned,
 * and the missile explodes and returns to the pool; otherwise DelayDestroy removes it after
 * TimeLive.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletAsheSkill7 : MonoBehaviour
{
    protected Rigidbody2D _bulletrb;
    protected float Damage = 25;
    protected float _timedestroy;
    protected float TimeLive;
    public Transform target;
    public GameObject Explosion;
    public float FollowTime = 2;
    private float turn = 2.5f;
    private Vector3 pos;
    private float lastTurn;
    private SkillModelData skill = new SkillModelData();

    private float countTime;
    private bool isReflect;
    Collider2D targetCollider;

    public void Awake()
    {
        _bulletrb = GetComponent<Rigidbody2D>();
    }
    private void Start()
    {
        // Start runs only once per instance, so this child offset is not reset when the pool
        // reuses the object.
        gameObject.transform.GetChild(0).localPosition = Vector3.zero;
    }
    public void OnTriggerEnter2D(Collider2D target)
    {
        if (target.gameObject.GetComponent<Collider2D>())
        {
            if (target.gameObject.tag == "Enemy")
            {
                ExcuteDamage(target);
            }
        }
    }
    public virtual void ExcuteDamage(Collider2D target)
    {
        IDamage hitTarget = target.GetComponent<IDamage>();
        if (hitTarget != null && hitTarget.Onhit(skill.Damage* GamePlayController.Instance.CurrentHero.GetDame(), true))
        {
            hitTarget.OnStuned(2);
        }
        SmartPool.Instance.Spawn(Explosion, target.gameObject.transform.position, Quaternion.identity);
        SmartPool.Instance.Despawn(gameObject);
        TrailRenderer trailRenderer = gameObject.GetComponentInChildren<TrailRenderer>(true);
        if (trailRenderer != null)
        {
            trailRenderer.Clear();
        }
    }
    private void OnEnable()
    {
        StopAllCoroutines();
        // Defaults the target to the current hero. SetUpSkillData replaces it, setting null when
        // no target is passed.
        target = GamePlayController.Instance.CurrentHero.gameObject.transform;
    }
    public void SetUpSkillData(SkillModelData skill, Transform target = null)
    {
        this.target = target;
        this.skill = skill;
        TimeLive = 10;
        StartCoroutine(DelayDestroy());
        countTime = 0;
        // isReflect holds off steering in Update for the first 0.3 seconds.
        isReflect = true;
        FollowTime = 10;
        DOVirtual.DelayedCall(0.3f, () =>
        {
            isReflect = false;
            if (target != null)
            {
                _bulletrb.velocity = Vector2.zero;
            }
        });
        _bulletrb.AddForce(transform.up * skill.BulletSpeed, ForceMode2D.Force);
        if (target != null)
            targetCollider = target.GetComponent<Collider2D>();
    }
    private IEnumerator DelayDestroy()
    {

        yield return new WaitForSeconds(TimeLive);
        SmartPool.Instance.Despawn(gameObject);
    }
    private void Update()
    {
        if (!isReflect)
        {
            // A missing, inactive or collider-disabled target ends following at once and leaves
            // the missile in straight flight.
            if (target == null || !target.gameObject.activeSelf || !targetCollider.enabled)
            {
                countTime = FollowTime;
            }
            if (countTime < FollowTime)
            {
                pos = target.position;

                Quaternion targetRotation = Quaternion.LookRotation(transform.position - pos, Vector3.forward);
                targetRotation.x = 0;
                targetRotation.y = 0;
                transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * turn);
                _bulletrb.velocity = transform.up * skill.BulletSpeed;
                if (turn < 40f)

                {
                    // The turn rate grows quadratically. At 60 fps each frame adds about 0.014 to
                    // lastTurn, so turn climbs from 2.5 past the cap of 40 after roughly 73
                    // frames, about 1.2 seconds, and then stops growing.
                    lastTurn += Time.deltaTime * Time.deltaTime * 50;
                    turn += lastTurn;

                }
                countTime += Time.deltaTime;

            }
            else
            {
                _bulletrb.velocity = transform.up * skill.BulletSpeed;
            }
        }
    }
}
