/*
 * Runs a chain of random collapses among this object's active children. When the player enters the
 * trigger, DelayCollapsed waits delay seconds, lists the active children and starts the break on
 * one of them. Each BridgeRandomCollapsed calls RefreshList after breaking, which starts the next
 * round, and the chain ends when no child is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParentBridgeRandomCollapsed : MonoBehaviour
{

    public static ParentBridgeRandomCollapsed Instance;
    float delay = 1;
    private List<GameObject> bridgeCollapsed = new List<GameObject>();
    private void Start()
    {
        // The first instance to start keeps Instance; any later instance leaves it unchanged.
        if (Instance == null)
        {
            Instance = this;
        }
    }
    public void RefreshListCollapsed()
    {
        bridgeCollapsed.Clear();
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
            {
                bridgeCollapsed.Add(child.gameObject);
                Debug.LogError(bridgeCollapsed.Count);
            }

        }
    }
    public IEnumerator DelayCollapsed()
    {
        yield return new WaitForSeconds(delay);
        RefreshListCollapsed();
        //random bridge
        if (bridgeCollapsed.Count > 1)
        {
            // Integer Random.Range excludes its upper bound, and starting at 1 skips list index 0.
            // With three active children, for example, it picks index 1 or 2.
            int bridgeRandom = Random.Range(1, bridgeCollapsed.Count);
            bridgeCollapsed[bridgeRandom].GetComponent<BridgeRandomCollapsed>().SetAnim();
        }
        else if (bridgeCollapsed.Count == 1)
        {
            bridgeCollapsed[0].GetComponent<BridgeRandomCollapsed>().SetAnim();
        }

    }
    public void RefreshList()
    {
        bridgeCollapsed.Clear();
        StartCoroutine(DelayCollapsed());
    }
    private void OnTriggerEnter2D(Collider2D target)
    {
        if (target.tag == "Player")
        {
            StartCoroutine(DelayCollapsed());
        }
    }
}
