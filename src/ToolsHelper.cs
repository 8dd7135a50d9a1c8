/*
 * Small helpers the screens and the level share: a deep copy of the [Serializable] models, the
 * item name colour by rarity, the map numbering by chapter, and the angle that turns an object's
 * up axis towards a direction.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class ToolsHelper
{
    #region Clone

    /// <summary>
    /// Deep copy field by field, private fields included, so HeroParameter keeps its _speed
    /// sentinel. Lists and arrays inside are new ones; strings, enums, numbers and engine objects
    /// (sprites, clips) are shared. Also reached as x.Clone() on the models.
    /// </summary>
    public static T Clone<T>(this T source)
    {
        return (T)CopyObject(source, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
    }

    static readonly MethodInfo memberwiseClone =
        typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

    static object CopyObject(object source, Dictionary<object, object> copies)
    {
        if (source == null) return null;
        Type type = source.GetType();
        if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
            || source is UnityEngine.Object || source is Delegate || source is Type)
        {
            return source;
        }
        object done;
        if (copies.TryGetValue(source, out done)) return done;

        object copy = memberwiseClone.Invoke(source, null);
        copies[source] = copy;

        Array array = copy as Array;
        if (array != null)
        {
            if (!type.GetElementType().IsPrimitive)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    array.SetValue(CopyObject(array.GetValue(i), copies), i);
                }
            }
            return copy;
        }

        for (Type t = type; t != null; t = t.BaseType)
        {
            foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (field.FieldType.IsPrimitive || field.FieldType.IsEnum) continue;
                field.SetValue(copy, CopyObject(field.GetValue(source), copies));
            }
        }
        return copy;
    }

    #endregion

    #region Item

    /// <summary>
    /// Colour of an item name by the rarity before the first '_' of its short code, in the colours
    /// of the transmute rarity tabs; "gold" is yellow; anything else is white.
    /// </summary>
    public static Color GetItemNameColor(string shortCode)
    {
        string rarity = shortCode.Split('_')[0];
        switch (rarity)
        {
            case "uncommon": return new Color(0, 1, 0, 1);
            case "rare": return new Color(0, 0.5f, 1, 1);
            case "epic": return new Color(1, 0, 1, 1);
            case "legendary": return new Color(1, 0.5f, 0, 1);
            case "divine": return new Color(1, 0, 0, 1);
            case "gold": return new Color(1, 0.92f, 0.016f, 1);
            default: return new Color(1, 1, 1, 1);
        }
    }

    #endregion

    #region Map

    /// <summary>
    /// Chapters split the 0-based map index as the map bundles do (AssetBundleController.
    /// GetHasMapBundle): maps 0-9 are chapter 1, 10-24 chapter 2, 25-43 chapter 3.
    /// </summary>
    public static int GetMapChapter(int mapIndex)
    {
        if (mapIndex < 10) return 1;
        if (mapIndex < 25) return 2;
        return 3;
    }

    static int GetFirstMapOfChapter(int chapter)
    {
        switch (chapter)
        {
            case 1: return 0;
            case 2: return 10;
            default: return 25;
        }
    }

    /// <summary>
    /// "chapter-level", both from 1: map 0 is "1-1", map 10 is "2-1".
    /// </summary>
    public static string GetMapDisplayName(int mapIndex)
    {
        int chapter = GetMapChapter(mapIndex);
        return chapter + "-" + (mapIndex - GetFirstMapOfChapter(chapter) + 1);
    }

    /// <summary>
    /// Prefab name of a map in its chapter's map bundle: the bundle number, then "_Map" and the
    /// 1-based level, e.g. map 0 is "1_Map1" (the tutorial map is "0_MapTutorial" in bundle 0).
    /// </summary>
    public static string GetMapBundleName(int mapIndex)
    {
        return GetMapChapter(mapIndex) + "_Map" + (mapIndex + 1);
    }

    #endregion

    #region Angle

    /// <summary>
    /// Degrees for Quaternion.Euler(0, 0, angle) that point an object's up axis along dir: up is
    /// 0, left 90, right -90.
    /// </summary>
    public static float CalculateAngle(Vector2 dir)
    {
        return Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - 90;
    }

    #endregion
}
