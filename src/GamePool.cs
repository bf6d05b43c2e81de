using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One pool per prefab. Spawn reuses an inactive instance of that prefab, else instantiates one;
/// an inactive instance is free, so Recycle only deactivates.
/// </summary>
public class GamePool<T> : MonoBehaviour where T : GamePool<T>
{
    static readonly Dictionary<T, List<T>> _pools = new Dictionary<T, List<T>>();

    public void CreatePool()
    {
        if (!_pools.ContainsKey((T)this))
        {
            _pools[(T)this] = new List<T>();
        }
    }

    public T Spawn()
    {
        CreatePool();
        var pool = _pools[(T)this];
        pool.RemoveAll(item => item == null);
        var free = pool.Find(item => !item.gameObject.activeSelf);
        if (free == null)
        {
            free = Instantiate((T)this);
            pool.Add(free);
        }
        free.gameObject.SetActive(true);
        return free;
    }

    public void Recycle()
    {
        gameObject.SetActive(false);
    }

    public static void RecycleAll()
    {
        foreach (var pool in _pools.Values)
        {
            foreach (var item in pool)
            {
                if (item != null)
                {
                    item.gameObject.SetActive(false);
                }
            }
        }
    }
}
