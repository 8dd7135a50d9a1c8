// The prefabs of the asset bundles whose structure the game's code depends on, each built in a few lines.
using System;
using Spine.Unity;
using UnityEngine;

public static class Prefabs
{
    static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        return EngineLoop.NewObject(name, parent.transform, components);
    }

    static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    /// <summary>A hero: the shoot point first, "Head" with the skeleton that starts on "income", the attack region, the
    /// spell markers, a body and a solid collider, tag and layer Player.</summary>
    static GameObject Hero(string name, Type controller)
    {
        var hero = EngineLoop.NewPrefab(name);
        hero.tag = "Player";
        hero.layer = LayerMask.NameToLayer("Player");
        Child(hero, "PointShoot");
        var head = Add<SkeletonAnimation>(Child(hero, "Head"));
        head.AnimationName = "income";
        head.loop = false;
        var region = Child(hero, "Region_Attack", typeof(SeekZoneController));
        Add<CircleCollider2D>(region).isTrigger = true;
        Child(Child(hero, "Spell_Drag"), "Target");
        Add<SpriteRenderer>(Child(hero, "Spell_Direction"));
        Add<Rigidbody2D>(hero);
        Add<CircleCollider2D>(hero).radius = 0.3f;
        hero.AddComponent(controller);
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

    public static AssetBundle Heroes(AssetBundle bundle)
    {
        return bundle
            .Add("Ashe", () => Hero("Ashe", typeof(AsheController)))
            .Add("Garen", () => Hero("Garen", typeof(GarenController)))
            .Add("Graves", () => Hero("Graves", typeof(GravesController)))
            .Add("Invoker", () => Hero("Invoker", typeof(InvokerController)));
    }
}
