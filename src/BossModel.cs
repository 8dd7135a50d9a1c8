/*
 * One boss's stats in DataBossDefault.bossModels, indexed by (int)BossType and read by
 * BossController.GetdataBoss.
 */
using System.Collections.Generic;

[System.Serializable]
public class BossModel
{
    public float Hp;
    public float Speed;
    public float DelaySkill1;
    public float DelaySkill2;
    public float DelaySkill3;
    public float DelaySkill4;
    public float NomarAttackDelay;
    public float DamNormal;
    public float DamSkill1;
    public float DamSkill2;
    public float DamSkill3;
    public float DamSkill4;
    public List<BossSkill> listBossSkill;
}
