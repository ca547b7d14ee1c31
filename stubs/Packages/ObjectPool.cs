// Stand-in for the ObjectPool script package (ObjectPoolExtensions.Spawn/Recycle): a small
// working pool. Recycle deactivates a spawned object and keeps it for the next Spawn of the same
// prefab; an object the pool did not spawn is destroyed. The pool is emptied on EngineHost.Reset.
// ObjectPoolExtensions is global (some callers have no `using ObjectPool;`); the pool's store is
// in namespace ObjectPool, which the other callers import.
using System.Collections.Generic;
using UnityEngine;
using ObjectPool;

namespace ObjectPool
{
    public static class Pool
    {
        // Kept copies by prefab, and the prefab of each spawned copy.
        internal static readonly Dictionary<GameObject, List<GameObject>> pooled = new Dictionary<GameObject, List<GameObject>>();
        internal static readonly Dictionary<GameObject, GameObject> spawned = new Dictionary<GameObject, GameObject>();

        static Pool()
        {
            EngineHost.Resetting += () =>
            {
                pooled.Clear();
                spawned.Clear();
            };
        }
    }
}

public static class ObjectPoolExtensions
{
    public static GameObject Spawn(this GameObject prefab, Transform parent)
    {
        return Spawn(prefab, parent, prefab.transform.localPosition);
    }

    /// <summary>
    /// Places a kept copy of prefab (or a new one) under parent at the local position.
    /// </summary>
    public static GameObject Spawn(this GameObject prefab, Transform parent, Vector3 position)
    {
        GameObject obj = null;
        List<GameObject> list;
        if (Pool.pooled.TryGetValue(prefab, out list))
        {
            // A kept copy can have gone with its scene.
            while (obj == null && list.Count > 0)
            {
                obj = list[list.Count - 1];
                list.RemoveAt(list.Count - 1);
            }
        }
        if (obj == null)
        {
            obj = Object.Instantiate(prefab, parent);
        }
        else
        {
            obj.transform.SetParent(parent, false);
            obj.SetActive(true);
        }
        obj.transform.localPosition = position;
        Pool.spawned[obj] = prefab;
        return obj;
    }

    public static void Recycle(this GameObject obj)
    {
        GameObject prefab;
        if (!Pool.spawned.TryGetValue(obj, out prefab))
        {
            Object.Destroy(obj);
            return;
        }
        Pool.spawned.Remove(obj);
        obj.SetActive(false);
        obj.transform.SetParent(null, false);
        List<GameObject> list;
        if (!Pool.pooled.TryGetValue(prefab, out list))
        {
            list = new List<GameObject>();
            Pool.pooled[prefab] = list;
        }
        list.Add(obj);
    }
}
