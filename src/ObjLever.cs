/*
 * Drives a lever whose Spine animation and attached objects respond to the player. Touching the
 * lever registers it as the hero's active item and plays an "on" pose, leaving plays an "off"
 * pose, and OnActive performs the lever's action. For an Action lever, each activation swaps the
 * first two markers under every child MobileBridge, starts the bridge moving and flips Direction.
 * For a LockGate lever, the first activation unlocks every child LockGate and sets leverType to
 * None, so later activations do nothing. Start must run before any collision so that animLever is
 * set.
 */
using UnityEngine;
using Spine.Unity;

public class ObjLever : MonoBehaviour, IActiveable
{
    private SkeletonAnimation animLever;
    /// <summary>
    /// Current side of the lever. Start picks the idle pose from it, and OnActive flips it for
    /// Action levers.
    /// </summary>
    public LeverState Direction;

    /// <summary>
    /// Chooses which swap SetDirection performs next. SetChild toggles it after each swap, so
    /// activations alternate.
    /// </summary>
    private bool returnChild;
    /// <summary>
    /// Set after the player's first contact so that repeated OnCollisionEnter2D calls are ignored
    /// until OnCollisionExit2D or OnDeactive clears it.
    /// </summary>
    private bool checkCollider;
    private bool fist;

    /// <summary>
    /// These names are compared in OnCollisionExit2D and OnDeactive to decide which "off" pose to
    /// play.
    /// </summary>
    private const string leftIdle = "idle_1";
    private const string rightIdle = "idle_2";
    private const string leftAnim = "2_1";
    private const string rightAnim = "1_2";

    /// <summary>
    /// Selects the branch in OnCollisionEnter2D and OnActive. Once a LockGate lever fires it
    /// becomes None, which matches no case in either switch.
    /// </summary>
    public LeverType leverType;

    private void Start()
    {

        animLever = gameObject.GetComponent<SkeletonAnimation>();

        foreach (Transform child in transform)
        {
            // Every direct child must carry a MobileBridge, otherwise this throws. Bridges start
            // with Loop off.
            child.gameObject.GetComponent<MobileBridge>().Loop = false;
        }

        // A Left lever rests on "idle_2" and a Right lever on "idle_1"; any other Direction leaves
        // the animation unchanged.
        switch (Direction)
        {
            case LeverState.Left:
                animLever.state.SetAnimation(0, rightIdle, false);
                break;

            case LeverState.Right:
                animLever.state.SetAnimation(0, leftIdle, false);
                break;
        }
    }

    private void OnCollisionEnter2D(Collision2D target)
    {
        if (!checkCollider)
        {
            if (target.gameObject.tag == "Player")
            {
                // Registers this lever as the hero's active item; OnCollisionExit2D clears it
                // again.
                GamePlayController.Instance.CurrentHero.activeItem = this;
                GamePlayController.Instance.ShowEffectActionObject();
                switch (leverType)
                {
                    case LeverType.Action:
                        switch (Direction)
                        {
                            case LeverState.Left:
                                animLever.state.SetAnimation(0, "idle_2_on_loop", false);
                                break;

                            case LeverState.Right:
                                animLever.state.SetAnimation(0, "idle_1_on_loop", false);
                                break;
                        }
                        break;
                    case LeverType.LockGate:
                        // Only children that have a LockGate are unlocked, and the "on" pose is
                        // set once per such child, so with no LockGate child no animation plays.
                        foreach (Transform child in transform)
                        {
                            if (child.GetComponent<LockGate>())
                            {
                                child.GetComponent<LockGate>().Status = LOckGateType.Unlocked;
                                switch (Direction)
                                {
                                    case LeverState.Left:
                                        animLever.state.SetAnimation(0, "idle_2_on_loop", false);
                                        break;

                                    case LeverState.Right:
                                        animLever.state.SetAnimation(0, "idle_1_on_loop", false);
                                        break;
                                }
                            }
                        }
                        break;
                }

                // Set only inside the player branch, so other colliders never latch the lever.
                checkCollider = true;
            }
        }
    }

    public void OnCollisionExit2D(Collision2D target)
    {
        if (target.gameObject.tag == "Player")
        {
            GamePlayController.Instance.CurrentHero.activeItem = null;
            GamePlayController.Instance.HideEffectActionObject();
            Debug.Log(animLever.AnimationName);

            checkCollider = false;
            // The off pose follows the last animation: "2_1" or "idle_1_on_loop" lead to
            // "idle_1_off", and "1_2" or "idle_2_on_loop" lead to "idle_2_off". Any other
            // animation, such as an idle pose, keeps playing.
            if (animLever.AnimationName == leftAnim || animLever.AnimationName == "idle_1_on_loop")
            {
                animLever.state.SetAnimation(0, "idle_1_off", false);
            }
            else if (animLever.AnimationName == rightAnim || animLever.AnimationName == "idle_2_on_loop")
            {
                animLever.state.SetAnimation(0, "idle_2_off", false);
            }
        }
    }

    private void SetDirection()
    {
        if (!returnChild)
        {
            SetChild(0);
        }
        else
        {
            SetChild(1);
        }
    }

    /// <summary>
    /// Both indices swap the first two grandchildren of each child. With markers A, B, C,
    /// SetChild(0) moves A to slot 1, giving B, A, C; the next call, SetChild(1), moves A back to
    /// slot 0, giving A, B, C. The bridge is then rewired to grandchildren 0, 1 and 2, so each
    /// child needs at least three children.
    /// </summary>
    private void SetChild(int index)
    {
        foreach (Transform child in transform)
        {
            if (index == 0)
            {
                child.transform.GetChild(index).SetSiblingIndex(1);
            }
            if (index == 1)
            {
                child.transform.GetChild(index).SetSiblingIndex(0);
            }

            child.gameObject.GetComponent<MobileBridge>().posBegin = child.gameObject.GetComponent<MobileBridge>().gameObject.transform.GetChild(0).transform;
            child.gameObject.GetComponent<MobileBridge>().posEnd = child.gameObject.GetComponent<MobileBridge>().gameObject.transform.GetChild(1).transform;
            child.gameObject.GetComponent<MobileBridge>().mobilebridge = child.gameObject.GetComponent<MobileBridge>().gameObject.transform.GetChild(2).transform;
            child.gameObject.GetComponent<MobileBridge>().brickMove = true;

            // returnChild is set inside the loop, but every child gets the same index, so the
            // result after the loop does not depend on how many children there are.
            switch (index)
            {
                case 0:
                    returnChild = true;
                    break;
                case 1:
                    returnChild = false;
                    break;
            }
        }
    }

    /// <summary>
    /// Only Action and LockGate levers respond; None matches no case.
    /// </summary>
    public void OnActive()
    {
        switch (leverType)
        {
            case LeverType.Action:
                switch (Direction)
                {
                    case LeverState.Left:
                        // Left plays "2_1" and becomes Right, and Right plays "1_2" and becomes
                        // Left. Two activations therefore return the lever to its starting side
                        // and, through returnChild, the markers to their starting order.
                        SetDirection();
                        animLever.state.SetAnimation(0, leftAnim, false);
                        Direction = LeverState.Right;
                        break;

                    case LeverState.Right:
                        SetDirection();
                        animLever.state.SetAnimation(0, rightAnim, false);
                        Direction = LeverState.Left;
                        break;
                }
                break;
            case LeverType.LockGate:
                foreach (Transform child in transform)
                {
                    if (child.GetComponent<LockGate>())
                    {
                        child.GetComponent<LockGate>().Status = LOckGateType.Unlocked;
                        // The gate is unlocked before CheckDirectionOpent is called on it.
                        child.GetComponent<LockGate>().CheckDirectionOpent();
                        switch (Direction)
                        {
                            case LeverState.Left:
                                animLever.state.SetAnimation(0, leftAnim, false);
                                // Clearing leverType makes this a one-time lever: later OnActive
                                // and OnCollisionEnter2D calls still run but match no case.
                                leverType = LeverType.None;
                                break;

                            case LeverState.Right:
                                animLever.state.SetAnimation(0, rightAnim, false);
                                leverType = LeverType.None;
                                break;
                        }
                    }
                }
                break;
        }
    }
    
    /// <summary>
    /// Unlike OnCollisionExit2D, only "2_1" and "1_2" lead to an off pose here; the "on_loop" poses
    /// are left as they are, and the hero's active item is not touched.
    /// </summary>
    public void OnDeactive()
    {
        checkCollider = false;
        if (animLever.AnimationName == leftAnim)
        {
            animLever.state.SetAnimation(0, "idle_1_off", false);
        }
        else if (animLever.AnimationName == rightAnim)
        {
            animLever.state.SetAnimation(0, "idle_2_off", false);
        }
    }
}
