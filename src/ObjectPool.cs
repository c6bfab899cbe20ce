using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Copies of the prefabs loaded from Resources by key; an inactive copy is reused before a new one
/// is made.
/// </summary>
public static class ObjectPool
{
    private static Dictionary<string, List<GameObject>> pools = new Dictionary<string, List<GameObject>>();

    public static T Spawn<T>(string key, Transform parent) where T : Component
    {
        List<GameObject> pool;
        if (!pools.TryGetValue(key, out pool))
        {
            pool = new List<GameObject>();
            pools.Add(key, pool);
        }
        pool.RemoveAll(o => o == null);

        GameObject obj = pool.Find(o => !o.activeSelf);
        if (obj == null)
        {
            obj = Object.Instantiate(Resources.Load<GameObject>(key), parent);
            pool.Add(obj);
        }
        else
        {
            obj.transform.SetParent(parent, false);
            obj.SetActive(true);
        }
        return obj.GetComponent<T>();
    }

    /// <summary>
    /// Deactivates the object, which puts it back in its pool.
    /// </summary>
    public static void Recycle(this Component c)
    {
        c.gameObject.SetActive(false);
    }
}
