// The prefabs of the asset bundles whose structure the game's code depends on, each built in a few lines.
using System;
using Spine.Unity;
using UnityEngine;

public static class Prefabs
{
    public static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        return EngineLoop.NewObject(name, parent.transform, components);
    }

    static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    /// <summary>Sets a serialized field of a component, in place of the placeholder the stand-in made for it.</summary>
    static void Set(Component c, string field, object value)
    {
        var f = c.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
        var old = f.GetValue(c) as UnityEngine.Object;
        if (old is Component part) old = part.gameObject;
        if (old is GameObject && old != (value as Component)?.gameObject && old != value as UnityEngine.Object) UnityEngine.Object.DestroyImmediate(old);
        f.SetValue(c, value);
    }

    /// <summary>A shot: a body light enough that SetupBullet's push reaches the shot's speed in one fixed step, a trigger
    /// and its script.</summary>
    static GameObject Bullet(string name, Type script, float radius = 0.2f)
    {
        var bullet = EngineLoop.NewPrefab(name);
        Add<Rigidbody2D>(bullet).mass = Time.fixedDeltaTime;
        var trigger = Add<CircleCollider2D>(bullet);
        trigger.isTrigger = true;
        trigger.radius = radius;
        bullet.AddComponent(script);
        return bullet;
    }

    /// <summary>A hero: the shoot point first, "Head" with the skeleton that starts on "income", the attack region, the
    /// spell markers, a body and a solid collider, tag and layer Player.</summary>
    static GameObject Hero(string name, Type controller)
    {
        var hero = EngineLoop.NewPrefab(name);
        hero.tag = "Player";
        hero.layer = LayerMask.NameToLayer("Player");
        Child(hero, "PointShoot").transform.localPosition = new Vector3(0, 0.5f, 0);
        var head = Add<SkeletonAnimation>(Child(hero, "Head"));
        head.AnimationName = "income";
        head.loop = false;
        var region = Child(hero, "Region_Attack", typeof(SeekZoneController));
        Set(region.GetComponent<SeekZoneController>(), "targetEnemy", null);
        // The seek zone at scale 1 holds a seek range of 5: HeroController.SetUpHeroData scales it by SeekRange / 5.
        var zone = Add<CircleCollider2D>(region);
        zone.isTrigger = true;
        zone.radius = 5;
        Child(Child(hero, "Spell_Drag"), "Target");
        Add<SpriteRenderer>(Child(hero, "Spell_Direction"));
        Add<Rigidbody2D>(hero);
        Add<CircleCollider2D>(hero).radius = 0.3f;
        var c = (HeroController)hero.AddComponent(controller);
        Set(c, "seekZoneController", region.GetComponent<SeekZoneController>());
        Set(c, "skeletonAnimation", head);
        c.spriteSkillDirection = new[] { new Sprite { name = "direction0" }, new Sprite { name = "direction1" } };
        return hero;
    }

    static GameObject Ashe()
    {
        var hero = Hero("Ashe", typeof(AsheController));
        var c = hero.GetComponent<AsheController>();
        Set(c, "_bullet", Bullet("AsheBullet", typeof(NormalHeroBullet)));
        Set(c, "_bulletCombo", Bullet("AsheBulletCombo", typeof(NormalHeroBullet)));
        Set(c, "_bulletSkill9", Bullet("AsheBulletSkill9", typeof(NormalHeroBullet)));
        Set(c, "_bulletSkill3", Bullet("AsheBulletSkill3", typeof(BulletAsheSkill3)));
        Set(c, "_bulletSkill6", Bullet("AsheBulletSkill6", typeof(BulletAsheSkill6), 2f));
        var skill7 = Bullet("AsheBulletSkill7", typeof(BulletAsheSkill7));
        Child(skill7, "Body");
        Set(c, "_bulletSkill7", skill7);
        var skill8 = Bullet("AsheBulletSkill8", typeof(BulletAsheSkill8));
        Child(skill8, "Body");
        Set(c, "_bulletSkill8", skill8);
        return hero;
    }

    /// <summary>Garen hurts with his sword: a trigger box that his attacks and skills switch on.</summary>
    static GameObject Garen()
    {
        var hero = Hero("Garen", typeof(GarenController));
        var sword = Child(hero, "Sword");
        var box = Add<BoxCollider2D>(sword);
        box.isTrigger = true;
        box.size = new Vector2(1.5f, 1.5f);
        sword.transform.localPosition = new Vector3(0, 0.75f, 0);
        Set(hero.GetComponent<GarenController>(), "swordController", Add<SwordController>(sword));
        return hero;
    }

    static GameObject Graves()
    {
        var hero = Hero("Graves", typeof(GravesController));
        Set(hero.GetComponent<GravesController>(), "_bullet", Bullet("GravesBullet", typeof(NormalHeroBullet)));
        return hero;
    }

    static GameObject Invoker()
    {
        var hero = Hero("Invoker", typeof(InvokerController));
        var c = hero.GetComponent<InvokerController>();
        Set(c, "_bullet", Bullet("InvokerBullet", typeof(NormalHeroBullet)));
        Set(c, "_bulletSkill1", EngineLoop.NewPrefab("InvokerSkill1", typeof(BulletInvokerSkill1)));
        Set(c, "_bulletSkill2", Bullet("InvokerSkill2", typeof(BulletInvokerSkill2)));
        Set(c, "_bulletSkill3", Bullet("InvokerSkill3", typeof(BulletInvokerSkill3), 2f));
        return hero;
    }

    /// <summary>The effects and pooled objects of a level: each a prefab named after its field.</summary>
    public static UnityEngine.Object GamePlayResource()
    {
        var resource = ScriptableObject.CreateInstance<GamePlayResource>();
        foreach (var field in typeof(GamePlayResource).GetFields())
        {
            if (field.FieldType == typeof(GameObject)) field.SetValue(resource, EngineLoop.NewPrefab(field.Name));
            else if (field.FieldType == typeof(Sprite)) field.SetValue(resource, new Sprite { name = field.Name });
        }
        var soul = resource.PrefabEnemySoul;
        Add<Rigidbody2D>(soul);
        Add<CircleCollider2D>(soul).isTrigger = true;
        soul.AddComponent<EnemySoul>();
        return resource;
    }

    // Each hero's animations: length in seconds and the events ("onatk" where an attack or skill strikes, "onfootstep"
    // on each step of the run).
    static readonly string[] moves = { "income:1", "idle:1", "run:0.6:onfootstep@0.3", "dash:0.3", "hurt:0.3", "die:1", "fall:1", "stun:1" };

    static Func<UnityEngine.Object> Skeleton(params string[] animations)
    {
        var all = new string[moves.Length + animations.Length];
        moves.CopyTo(all, 0);
        animations.CopyTo(all, moves.Length);
        return Bundles.Skeleton(all);
    }

    public static AssetBundle Heroes(AssetBundle bundle)
    {
        return bundle
            .Add("Ashe", Ashe)
            .Add("Garen", Garen)
            .Add("Graves", Graves)
            .Add("Invoker", Invoker)
            .Add("da_Ashe", Skeleton("atk:0.5:onatk@0.25", "atk_combo:0.6:onatk@0.3", "skill1:0.5:onatk@0.25", "skill2:0.6:onatk@0.3",
                "skill3:0.6:onatk@0.3", "skill6:0.6:onatk@0.3", "skill7:0.6:onatk@0.3", "skill8:0.6:onatk@0.3", "skill9:0.6:onatk@0.3",
                "skill9_loop:1"))
            .Add("da_Garen", Skeleton("atk1:0.5:onatk@0.25", "atk2:0.5:onatk@0.25", "skill1_start:0.3", "skill1_on:0.6",
                "skill1_on_stand:1", "skill1_off:0.3", "skill1_end:0.5:onatk@0.25", "skill2_start:0.3", "skill2_on:0.5",
                "skill2_end:0.3", "skill3:0.6:onatk@0.3"))
            .Add("da_Graves", Skeleton("atk:0.5:onatk@0.25", "skill1:0.6:onatk@0.3", "skill2:0.6:onatk@0.3", "skill3:0.6:onatk@0.3"))
            .Add("da_Invoker", Skeleton("atk:0.5:onatk@0.25", "skill1:0.6:onatk@0.3", "skill2:0.6:onatk@0.3", "skill3:0.6:onatk@0.3"));
    }
}
