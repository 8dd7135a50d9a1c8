/*
 * Object pool of a scene. Spawn hands out an inactive instance of the prefab placed and activated,
 * or instantiates a new one; Despawn deactivates an instance and keeps it for the next Spawn of
 * its prefab. Instances live as children of the pool's object, so they last as long as the scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class SmartPool : MonoBehaviour
{
    private static SmartPool _instance;

    public static SmartPool Instance
    {
        get { return _instance; }
    }

    /// <summary>Inactive instances ready for reuse, per prefab.</summary>
    private Dictionary<GameObject, Stack<GameObject>> pools = new Dictionary<GameObject, Stack<GameObject>>();

    /// <summary>The prefab of each instance that is out (spawned and not despawned).</summary>
    private Dictionary<GameObject, GameObject> spawned = new Dictionary<GameObject, GameObject>();

    /// <summary>Every instance this pool made, out or kept.</summary>
    private HashSet<GameObject> made = new HashSet<GameObject>();

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private Stack<GameObject> GetPool(GameObject prefab)
    {
        Stack<GameObject> pool;
        if (!pools.TryGetValue(prefab, out pool))
        {
            pool = new Stack<GameObject>();
            pools.Add(prefab, pool);
        }
        return pool;
    }

    public GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        Stack<GameObject> pool = GetPool(prefab);
        GameObject instance = null;
        // Skips instances destroyed while kept or while out under another parent.
        while (instance == null && pool.Count > 0)
        {
            instance = pool.Pop();
        }
        if (instance == null)
        {
            instance = Instantiate(prefab, position, rotation, transform);
            made.Add(instance);
        }
        else
        {
            instance.transform.position = position;
            instance.transform.rotation = rotation;
        }
        spawned[instance] = prefab;
        instance.SetActive(true);
        return instance;
    }

    /// <summary>
    /// Despawning null or an instance already kept does nothing; an object the pool never made
    /// (placed in a map) is only deactivated.
    /// </summary>
    public void Despawn(GameObject instance)
    {
        if (instance == null)
        {
            return;
        }
        GameObject prefab;
        if (spawned.TryGetValue(instance, out prefab))
        {
            spawned.Remove(instance);
            instance.SetActive(false);
            instance.transform.SetParent(transform);
            GetPool(prefab).Push(instance);
        }
        else if (!made.Contains(instance))
        {
            instance.SetActive(false);
        }
    }

    public void Preload(GameObject prefab, int count)
    {
        Stack<GameObject> pool = GetPool(prefab);
        for (int i = 0; i < count; i++)
        {
            GameObject instance = Instantiate(prefab, transform);
            instance.SetActive(false);
            made.Add(instance);
            pool.Push(instance);
        }
    }
}
