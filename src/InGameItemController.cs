/*
 * Runs a pooled world item (gold, star, health or mana) whose kind and amount are set by
 * SetupData, which also restarts the looping idle Spine animation and enables the collider.
 * OnCollected applies the item's effect through the game and UI controllers and returns the object
 * to the pool. The collider and animation are switched off while the item is off screen and back
 * on when it becomes visible.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
/// <summary>
/// In game item controller.
/// </summary>
public class InGameItemController : MonoBehaviour
{
    public InGameItemModel  igiModel;

    SkeletonAnimation skeletonAnimation;

    private const string Animation_Idle = "idle";
    private const string Animation_Collect = "collect";

    CircleCollider2D cc2D;
    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {    
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        cc2D = GetComponent<CircleCollider2D>();
    }
    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        skeletonAnimation.AnimationState.Complete += OnAnimationComplete;
    }
    /// <summary>
    /// Setups the data.
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="value">Value.</param>
    public void SetupData(INGAME_ITEM_TYPE type, int value)
    {
        // A new model is made on each setup, so a pooled instance carries no values from its
        // previous use.
        igiModel = new InGameItemModel(type, value);

        SetAnimation(Animation_Idle, true);

        // The collider is re-enabled here because OnCollected turns it off before despawning.
        cc2D.enabled = true;
    }

    /// <summary>
    /// Raises the collected event.
    /// </summary>
    public void OnCollected()
    {
        // Disabling the collider first means no further collision contacts reach this item while
        // it is being collected.
        cc2D.enabled = false;
        // Item types other than these four fall through with no effect, and the object is not
        // despawned.
        switch (igiModel.ItemType)
        {
            case INGAME_ITEM_TYPE.gold:
                SoundController.Instance.PlaySound(AssetBundleController.Instance.LoadFromBundleSound("0_gold"), false);
                GamePlayController.Instance.ShowEffectCollectCoin(this.gameObject.transform.position, Quaternion.identity);
                GamePlayController.Instance.AddGold(igiModel.Value);
                SmartPool.Instance.Despawn(this.gameObject);
                break;
            case INGAME_ITEM_TYPE.star:
                GamePlayController.Instance.Star ++;
                UIGamePlayController.Instance.ShowCollectedStar();
                SmartPool.Instance.Despawn(this.gameObject);
                GamePlayController.Instance.ShowEffectCollectCoin(this.gameObject.transform.position, Quaternion.identity);
                break;
            case INGAME_ITEM_TYPE.blood1:
                GamePlayController.Instance.ShowEffectCollectHP(this.gameObject.transform.position, Quaternion.identity);
                GamePlayController.Instance.CurrentHero.AddCurrentHP(igiModel.Value);
                SmartPool.Instance.Despawn(this.gameObject);
                break;
            case INGAME_ITEM_TYPE.mana1:
                GamePlayController.Instance.ShowEffectCollectMP(this.gameObject.transform.position, Quaternion.identity);
                GamePlayController.Instance.CurrentHero.AddCurrentMana(igiModel.Value);
                SmartPool.Instance.Despawn(this.gameObject);
                break;
        }
    }

    void SetAnimation(string name, bool loop)
    {
        // Resetting to the setup pose and clearing tracks before setting track 0 keeps bones from
        // holding state left by the previous animation.
        skeletonAnimation.Skeleton.SetToSetupPose();
        skeletonAnimation.AnimationState.ClearTracks();
        skeletonAnimation.AnimationState.SetAnimation(0, name, loop);
    }

    // Finished Spine Animation
    void OnAnimationComplete(TrackEntry trackEntry)
    {
        // Only star items chain animations: a finished "collect_pre" is followed by a looping
        // "collect_on"; other types and animation names are ignored.
        switch (igiModel.ItemType)
        {
            case INGAME_ITEM_TYPE.gold:
                break;
            case INGAME_ITEM_TYPE.star:
                switch (trackEntry.Animation.Name)
                {
                    case "collect_pre":
                        SetAnimation("collect_on", true);
                        break;
                }
                break;
        }
    }

    void OnBecameInvisible()
    {
        // Off-screen items stop animating and cannot be touched until OnBecameVisible restores
        // both.
        skeletonAnimation.enabled = false;
        cc2D.enabled = false;
    }
    void OnBecameVisible()
    {
        skeletonAnimation.enabled = true;
        cc2D.enabled = true;
    }
}

/// <summary>
/// In game item model.
/// </summary>
[System.Serializable]
public class InGameItemModel
{
    /// <summary>
    /// Value is the gold, hit points or mana added, depending on ItemType; star items do not use
    /// it.
    /// </summary>
    public INGAME_ITEM_TYPE ItemType;
    public int Value;

    /// <summary>
    /// Initializes a new instance of the InGameItemModel class
    /// </summary>
    public InGameItemModel()
    {
    }

    /// <summary>
    /// Initializes a new instance of the InGameItemModel class
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="value">Value.</param>
    public InGameItemModel(INGAME_ITEM_TYPE type, int value)
    {
        ItemType = type;
        Value = value;
    }
}
