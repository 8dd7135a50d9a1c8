// The prefabs of the enemy and boss bundles: creeps, bosses and their skeleton data.
using System;
using Spine.Unity;
using UnityEngine;

public static class EnemyPrefabs
{
    /// <summary>A skeleton on the object, with its animations as "name:length:event@time".</summary>
    static SkeletonAnimation Skin(GameObject go, params string[] animations)
    {
        // Adds a new SkeletonAnimation, unlike MapPrefabs.Skin, which fills one already on the
        // object.
        var skeleton = go.AddComponent<SkeletonAnimation>();
        skeleton.skeletonDataAsset = (SkeletonDataAsset)Bundles.Skeleton(animations)();
        return skeleton;
    }

    /// <summary>A shot: a body, a trigger and its script; Force-mode shots reach their speed in one step.</summary>
    public static GameObject Bullet(string name, Type script)
    {
        var bullet = EngineLoop.NewPrefab(name);
        // The shot gets a body and a small trigger of radius 0.2, then the given script.
        bullet.AddComponent<Rigidbody2D>();
        var trigger = bullet.AddComponent<CircleCollider2D>();
        trigger.isTrigger = true;
        trigger.radius = 0.2f;
        bullet.AddComponent(script);
        return bullet;
    }

    static void Set(Component c, string field, object value)
    {
        // Sets a field by name through reflection. GetField without binding flags finds only
        // public fields, so each name passed here must be a public field of the component's type.
        c.GetType().GetField(field).SetValue(c, value);
    }

    // Enemy_TYPE name, creep script, the field of its shot (or Treant's skill effect) and the shot's script.
    static readonly (string type, Type creep, string shot, Type bullet)[] creeps =
    {
        ("Goblin", typeof(CreepGoblin), "bulletKobold", typeof(BulletEnemy)),
        ("Kobold", typeof(Creepkobold), null, null),
        ("Wizard", typeof(CreepWizard), "bulletWizard", typeof(BulletWizard)),
        ("Minion", typeof(CreepMinion), null, null),
        ("GoblinBom", typeof(CreepBoom), "bulletKobold", typeof(BulletCreepBoom)),
        ("Orge", typeof(CreepOrge), "bulletOrge", typeof(BulletEnemy)),
        ("Hellbears", typeof(CreepHellbears), null, null),
        ("GreenTroll", typeof(CreepGreenTroll), "bulletKobold", typeof(BulletGreenTroll)),
        ("WarTroll", typeof(CreepWarTroll), "bulletKobold", typeof(BulletWarTroll)),
        ("Riki", typeof(CreepRiki), "bulletKobold", typeof(BulletEnemy)),
        ("Treant", typeof(CreepTreant), "SKillEffect", typeof(SkillTreant)),
        ("Mommy", typeof(CreepMommy), null, null),
    };

    /// <summary>A creep: skeleton, body, seek zone, sword (melee), then its script (its HP bar "ehb" is filled in as the
    /// child named after the field); tag and layer come from the script.</summary>
    static GameObject Creep(string name, Type script, string shot, Type bullet, bool miniBoss)
    {
        var creep = EngineLoop.NewPrefab(name);
        // Every creep type gets the same animation set; both attack animations fire "onatk" at 0.4
        // of their 0.8 length.
        Skin(creep, "idle:1", "run:1", "income:0.5", "hurt:0.3", "die:0.6", "atk:0.8:onatk@0.4", "atk_test:0.8:onatk@0.4",
            "skill_pre:0.5", "skill_on:0.5", "skill:1:onskill@0.5");
        creep.AddComponent<Rigidbody2D>();
        creep.AddComponent<CircleCollider2D>().radius = 0.3f;
        var seek = Prefabs.Child(creep, "SeekZone");
        seek.layer = 12;
        seek.AddComponent<CircleCollider2D>().isTrigger = true;
        seek.AddComponent<SeekzoneEnemy>();
        // Only scripts implementing IMeleHero get the Sword child with its 1.6 by 1.6 trigger.
        if (typeof(IMeleHero).IsAssignableFrom(script))
        {
            var sword = Prefabs.Child(creep, "Sword");
            var box = sword.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(1.6f, 1.6f);
            sword.AddComponent<EnemySwordController>();
        }
        // The script type must derive from EnemyController, or this cast throws.
        var controller = (EnemyController)creep.AddComponent(script);
        controller.isMiniBoss = miniBoss;
        if (shot == null) return creep;
        // A child named like the shot field is expected under the creep at this point. It is
        // destroyed, and the field then points at a standalone bullet prefab named after the
        // field, carrying the table's bullet script.
        UnityEngine.Object.DestroyImmediate(creep.transform.Find(shot).gameObject);
        Set(controller, shot, Bullet(shot, bullet));
        return creep;
    }

    public static AssetBundle Enemies(AssetBundle bundle)
    {
        foreach (var c in creeps)
        {
            var creep = c;
            // The normal and mini-boss variants share the creep script and shot; only isMiniBoss
            // differs.
            bundle.Add(creep.type, () => Creep(creep.type, creep.creep, creep.shot, creep.bullet, false));
            // A mini-boss entry is added only when Enemy_TYPE defines "MiniBoss"+type, for example
            // "MiniBossGoblin".
            if (Enum.IsDefined(typeof(Enemy_TYPE), "MiniBoss" + creep.type))
                bundle.Add("MiniBoss" + creep.type, () => Creep("MiniBoss" + creep.type, creep.creep, creep.shot, creep.bullet, true));
        }
        // The crossbow shot reuses the trap cannon's bullet script.
        return bundle.Add("BulletCrossbow", () => Bullet("BulletCrossbow", typeof(BulletTrapCannon)));
    }

    /// <summary>A boss: skeleton, renderer, body collider, its script and its shots.</summary>
    static GameObject Boss(BossType type, Type script, string[] animations, params (string field, Type bullet)[] shots)
    {
        // The prefab is named after the boss type, for example "Boss1", which matches its bundle
        // key.
        var boss = EngineLoop.NewPrefab(type.ToString());
        Skin(boss, animations);
        boss.AddComponent<MeshRenderer>();
        boss.AddComponent<CircleCollider2D>().radius = 1f;
        var controller = (BossController)boss.AddComponent(script);
        controller.BossType = type;
        // Each shot field gets its own bullet prefab named after the field.
        foreach (var (field, bullet) in shots) Set(controller, field, Bullet(field, bullet));
        return boss;
    }

    static GameObject Dragon()
    {
        var dragon = Boss(BossType.Boss1, typeof(BossDragon),
            new[] { "idle:1", "run:1", "die:1", "fly_pre:0.5", "fly:1", "atk3:0.6:onatk@0.3", "skill1:1:onatk@0.5",
                "skill3_l:0.6:onatk@0.3", "skill3_r:0.6:onatk@0.3", "skill4_pre:0.5", "skill4_on:1" },
            ("BulletSkill1", typeof(BossBullet)), ("BulletSkill2L", typeof(BulletNormal)),
            ("BulletSkill2R", typeof(BulletNormal)), ("bulletNormal", typeof(BulletNormal)));
        var breath = Prefabs.Child(dragon, "Breath", typeof(LineRenderer), typeof(BossLaser));
        // The laser child is moved to index 0 and starts hidden.
        breath.transform.SetSiblingIndex(0);
        breath.SetActive(false);
        return dragon;
    }

    static GameObject Phoenix()
    {
        var phoenix = Boss(BossType.Boss2, typeof(BossIcePhoenix),
            new[] { "idle:1", "die:1", "skill1:1:onatk@0.5", "skill2:1:onatk@0.5", "skill_L:1:onatk@0.3,oneffect@0.5",
                "skill_R:1:onatk@0.3,oneffect@0.5", "skill4:1:onatk@0.5", "skill5:1:onatk@0.5" },
            ("Skill1Bullet", typeof(BulletNormal)), ("Skill2Bullet", typeof(Boss2BulletSkill2)),
            ("Skill3Bullet", typeof(Boss2BulletSkill3)), ("Skill5Bullet", typeof(Boss2BulletSkill3)));
        var boss = phoenix.GetComponent<BossIcePhoenix>();
        boss.Skill3DelayExplosion = 0.2f;
        // Skill2Bullet was filled by Boss above. Its Boss2BulletSkill2 gets a "SubBullet" holder
        // whose only child is a BulletEnemy shot.
        var split = phoenix.GetComponent<BossIcePhoenix>().Skill2Bullet.GetComponent<Boss2BulletSkill2>();
        var sub = EngineLoop.NewPrefab("SubBullet");
        Bullet("BulletEnemy", typeof(BulletEnemy)).transform.SetParent(sub.transform, false);
        Set(split, "subBullet", sub);
        return phoenix;
    }

    static GameObject Anubis()
    {
        var anubis = Boss(BossType.Boss3, typeof(BossAnubis),
            new[] { "idle:1", "run:1", "die:1", "skill1:1:onatk@0.5", "skill2:1:onatk@0.5", "skill3:1:onatk@0.5",
                "skill4:1:onatk@0.5", "skill5:1:onatk@0.5,oneffect@0.6" },
            ("Skill1Bullet", typeof(Boss2BulletSkill3)), ("Skill3Bullet1", typeof(BulletEnemy)),
            ("Skill3Bullet2", typeof(BulletEnemy)), ("Skill4Bullet", typeof(BulletWizard)));
        var boss = anubis.GetComponent<BossAnubis>();
        boss.Skill3DelayExplosion = 0.2f;
        // The mask is an OR of one bit per named layer; a layer numbered 4, for example,
        // contributes 1 << 4 = 16.
        boss.MoveRaycastLayer = 1 << LayerMask.NameToLayer("Waters") | 1 << LayerMask.NameToLayer("Abyss")
            | 1 << LayerMask.NameToLayer("Tree") | 1 << LayerMask.NameToLayer("Stone");
        return anubis;
    }

    public static AssetBundle Bosses(AssetBundle bundle)
    {
        // Adds one empty warning prefab per BossType value, for example "UIWarningBoss1".
        foreach (BossType type in Enum.GetValues(typeof(BossType)))
        {
            string warning = "UIWarning" + type;
            bundle.Add(warning, () => EngineLoop.NewPrefab(warning));
        }
        // Add returns the bundle, so the calls chain; each boss method is passed as a factory and
        // runs only when its entry is loaded.
        return bundle.Add("Boss1", Dragon).Add("Boss2", Phoenix).Add("Boss3", Anubis);
    }
}
