/*
 * Keeps one controller for the map's shrines, collected from its children. It counts how many are
 * active, and once all are on it opens ActiveLockgate or, without one, the teleport with
 * TeleportActiveID. It also shows or hides the shared minimap camera at a set position and size.
 */
using UnityEngine;

public class MapAstrologyController : MonoBehaviour
{
    static MapAstrologyController _instance;
    public static MapAstrologyController Instance { get { return _instance; } }

    public Vector3 miniMapCameraPos;
    public float miniMapCamerasize;

    public int TeleportActiveID;
    public LockGate ActiveLockgate;

    public AstrologyTemp[] listAstrologyTemp;
    // Use this for initialization
    void Awake()
    {
        // The first instance is found by search; any later copy destroys its own object.
        if (_instance == null)
            _instance = GameObject.FindObjectOfType<MapAstrologyController>();
        else
            GameObject.Destroy(this.gameObject);
    }
    void Start()
    {
        // The shrine list is filled in Start; the shrines read its Length for their count text.
        listAstrologyTemp = GetComponentsInChildren<AstrologyTemp>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowMiniMap(bool active)
    {
        // The camera and its mask are switched together, but position and size are set only when
        // showing.
        SmoothCamera2D.instance.MiniMapCamera.gameObject.SetActive(active);
        SmoothCamera2D.instance.minimapMask.SetActive(active);
        if (active)
        {
            SmoothCamera2D.instance.MiniMapCamera.transform.position = miniMapCameraPos;
            SmoothCamera2D.instance.MiniMapCamera.orthographicSize = miniMapCamerasize;
           
        }
    }

    public void CheckAllActive()
    {
        // Stops at the first unlit shrine; an empty list counts as all active.
        for (int i = 0; i < listAstrologyTemp.Length; i++)
        {
            if (!listAstrologyTemp[i].isActive)
            {
                return;
            }
        }
        // A lock gate takes priority over the teleport.
        if(ActiveLockgate!=null)
        {
            ActiveLockgate.CheckDirectionOpent();
        }
        else
        {
            TeleportScript.GetPortByID(TeleportActiveID).OnActiveTelePort(true);
        }
       

    }
    /// <summary>
    /// Counts lit shrines, e.g. two of three lit gives 2.
    /// </summary>
    public int CountTempActive()
    {
        int count = 0;

        for (int i = 0; i < listAstrologyTemp.Length; i++)
        {
            if (listAstrologyTemp[i].isActive)
            {
                count += 1;
            }
        }
        return count;
    }
}
