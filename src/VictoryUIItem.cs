/*
 * Fills one reward entry on the victory screen with the item's count and icon, hides its name and
 * picks a looping Spine glow by rarity.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;

public class VictoryUIItem : MonoBehaviour
{
    public ItemIngame iig;

    public Image ItemIcon;

    public Text number;

    public Text itemName;

    public SkeletonGraphic lightB;
    public void SetUpData(ItemIngame iig)
    {
        this.iig = iig;
        number.text = iig.value.ToString();
        itemName.gameObject.SetActive(false);
        ItemIcon.sprite = AssetBundleController.Instance.LoadFromBundleItem("items_" + iig.shortCode);

        // The first matching substring, checked in the order epic, legendary, rare, uncommon,
        // divine, picks the skin. Each match turns the glow on and plays the looping "run"
        // animation on track 0; codes with none of these hide the glow.
        if (iig.shortCode.Contains("epic")) {
            lightB.gameObject.SetActive(true);
            lightB.Skeleton.SetSkin("epic");
            lightB.AnimationState.SetAnimation(0, "run", true);
        } else if (iig.shortCode.Contains("legendary")) {
            lightB.gameObject.SetActive(true);
            lightB.Skeleton.SetSkin("legendary");
            lightB.AnimationState.SetAnimation(0, "run", true);
        } else if (iig.shortCode.Contains("rare")) {
            lightB.gameObject.SetActive(true);
            lightB.Skeleton.SetSkin("rare");
            lightB.AnimationState.SetAnimation(0, "run", true);
        } else if (iig.shortCode.Contains("uncommon")) {
            lightB.gameObject.SetActive(true);
            lightB.Skeleton.SetSkin("uncoomon");
            lightB.AnimationState.SetAnimation(0, "run", true);
        } else if (iig.shortCode.Contains("divine")) {
            lightB.gameObject.SetActive(true);
            lightB.Skeleton.SetSkin("divine");
            lightB.AnimationState.SetAnimation(0, "run", true);
        } else {
            lightB.gameObject.SetActive(false);
        }
    }
}
