/*
 * Locked gate opened by a key carrying the same KeyPairID. Each gate joins the static AllGate list
 * in Start and takes its list index as KeyPairID, the number that child keys and UI key icons are
 * matched by. HighLight swaps idle_on and idle_off animations and shows a floating number. When
 * the player touches the gate, OnActive opens it only if the UI key panel holds an icon named
 * after that ID. Opening plays a direction animation, hides every child and blocks further
 * highlighting.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
public class LockGate : MonoBehaviour, IActiveable
{
    /// <summary>
    /// Picks the open animation; only the four Opent values have one, any other value plays
    /// nothing.
    /// </summary>
    public LOckGateType OpentDirection;
    /// <summary>
    /// HLock or VLock picks the idle animations and whether child 0 or child 1 is shown at Start.
    /// </summary>
    public LOckGateType LockDirection;
    LOckGateType status;
    public LOckGateType Status
    {
        get
        {
            return status;
        }

        set
        {
            status = value;
        }
    }

    const string openLeft = "v_open_left";
    const string openRight = "v_open_right";
    const string opneUp = "h_open_up";
    const string openDown = "h_open_down";
    const string hLock = "h_lock";
    const string vLock = "v_lock";

    SkeletonAnimation animGate;
    BoxCollider2D box;
    GameObject DoorNumber;

    bool isHighLight;
    /// <summary>
    /// Set when the gate opens; from then on HighLight does nothing.
    /// </summary>
    bool interruptAction;
    /// <summary>
    /// True only when a KeyLockGate sits under this gate; the number label appears only then.
    /// </summary>
    bool canshowKeyNumber;

    /// <summary>
    /// Registry shared by all gates; its index order defines every gate's KeyPairID.
    /// </summary>
    public static List<LockGate> AllGate = new List<LockGate>();
    public int ID;
    int orderLayer;
    public int KeyPairID;
    /// <summary>
    /// Linear search returning the first gate with a matching KeyPairID, or null if none.
    /// </summary>
    public static LockGate GetLockGateByKeyPairID(int KeyPairID)
    {

        foreach (var item in LockGate.AllGate)
        {
            if (item.KeyPairID == KeyPairID)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Linear search returning the first gate with a matching ID, or null if none.
    /// </summary>
    public static LockGate GetLockGateByID(int ID)
    {
        foreach (var item in LockGate.AllGate)
        {
            if (item.ID == ID)
            {

                return item;
            }
        }
        return null;
    }

    void Awake()
    {
        animGate = gameObject.GetComponent<SkeletonAnimation>();
        // Drops entries left from earlier gates before Start registers the current ones.
        if (AllGate.Count > 0)
        {
            AllGate.Clear();
        }
    }
    // Use this for initialization
    void Start()
    {
        AllGate.Add(this);
        // Overwrites any inspector value: the first gate to run Start gets 0, the next 1, and so
        // on, so numbering follows Start order.
        KeyPairID = AllGate.IndexOf(this);
        canshowKeyNumber = GetComponentInChildren<KeyLockGate>() == null ? false : true;
        switch (LockDirection)
        {
            case LOckGateType.HLock:
                animGate.state.SetAnimation(0, "h_idle_off", false);
                // Child 0 is the horizontal lock visual, child 1 the vertical one.
                gameObject.transform.GetChild(0).gameObject.SetActive(true);
                break;
            case LOckGateType.VLock:
                animGate.state.SetAnimation(0, "v_idle_off", false);
                gameObject.transform.GetChild(1).gameObject.SetActive(true);
                break;
        }
        gameObject.GetComponent<MeshRenderer>().sortingLayerName = "Stone";
        // Sorting by height: y = 1.5 gives order -150, so lower gates draw over higher ones.
        orderLayer = Mathf.RoundToInt(transform.position.y * 100f) * -1;
        gameObject.GetComponent<MeshRenderer>().sortingOrder = orderLayer;
    }

    public void CheckDirectionOpent()
    {
        // Resets pose and tracks so the open animation starts clean from any idle state.
        animGate.Skeleton.SetToSetupPose();
        animGate.AnimationState.ClearTracks();
        // Marks the gate opened; HighLight ignores calls from here on.
        interruptAction = true;
        SoundController.Instance.PlaySound(AssetBundleController.Instance.LoadFromBundleSound("0_gateopen"), false);
        switch (OpentDirection)
        {
            case LOckGateType.OpentLeft:
                animGate.state.SetAnimation(0, openLeft, false);
                break;
            case LOckGateType.OpentRight:
                animGate.state.SetAnimation(0, openRight, false);
                break;
            case LOckGateType.OpentUp:
                animGate.state.SetAnimation(0, opneUp, false);
                break;
            case LOckGateType.OpentDown:
                animGate.state.SetAnimation(0, openDown, false);
                break;
        }

        // Hides every child, including the lock visual and any number label.
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Turning on is ignored while already highlighted; the label is created once and later only
    /// toggled.
    /// </summary>
    public void HighLight(bool value)
    {
        if (!interruptAction)
        {
            if (value)
            {
                if (!isHighLight)
                {
                    isHighLight = true;
                    if (canshowKeyNumber)
                    {
                        if (DoorNumber != null)
                        {

                            DoorNumber.SetActive(true);
                        }
                        else
                        {
                            // First highlight builds the label under the gate on the Stone layer,
                            // one order above the gate and its text two above.
                            DoorNumber = Instantiate(DataManager.Instance.GamePlayResource.PrefabTowerNumber, transform);
                            DoorNumber.GetComponent<Renderer>().sortingLayerName = "Stone";
                            DoorNumber.GetComponent<Renderer>().sortingOrder = orderLayer + 1;
                            var textMesh = DoorNumber.GetComponentInChildren<TextMesh>();
                            textMesh.text = KeyPairID.ToString();
                            textMesh.gameObject.GetComponent<Renderer>().sortingLayerName = "Stone";
                            textMesh.gameObject.GetComponent<Renderer>().sortingOrder = orderLayer + 2;
                        }
                    }

                    switch (LockDirection)
                    {
                        case LOckGateType.HLock:
                            animGate.state.SetAnimation(0, "h_idle_on", false);
                            if (DoorNumber != null)
                            {
                                // Both lock types centre the label on the gate.
                                DoorNumber.transform.localPosition = Vector3.zero;
                            }
                            break;
                        case LOckGateType.VLock:
                            animGate.state.SetAnimation(0, "v_idle_on", false);
                            if (DoorNumber != null)
                            {
                                DoorNumber.transform.localPosition = Vector3.zero;
                            }
                            break;
                    }
                }
            }
            else
            {
                // Turning off always replays the idle_off animation, even if the gate was not
                // highlighted.
                isHighLight = false;
                switch (LockDirection)
                {
                    case LOckGateType.HLock:
                        animGate.state.SetAnimation(0, "h_idle_off", false);
                        break;
                    case LOckGateType.VLock:
                        animGate.state.SetAnimation(0, "v_idle_off", false);
                        break;
                }
                if (canshowKeyNumber && DoorNumber != null)
                {
                    DoorNumber.SetActive(false);
                }
            }
        }
    }
    public void OnActive()
    {
        // A key is held when the UI key panel has a child named after this gate's KeyPairID, e.g.
        // "3"; the icon is then consumed and the gate opens.
        Transform keyIcon = UIGamePlayController.Instance.DoorKeyConten.Find(KeyPairID.ToString());

        if (keyIcon != null)
        {
            UIGamePlayController.Instance.RemoveKeyIcon(KeyPairID);
            SoundController.Instance.PlaySound(AssetBundleController.Instance.LoadFromBundleSound("0_keyused"), false);
            CheckDirectionOpent();
        }
    }

    public void OnDeactive()
    {
    }

    void OnTriggerEnter2D(Collider2D target)
    {
        // Without a matching key, touching the gate does nothing.
        if (target.tag == "Player") OnActive();
    }
}
