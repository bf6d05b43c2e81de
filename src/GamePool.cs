using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One pool per prefab. Spawn reuses an instance of that prefab that Recycle or RecycleAll gave
/// back and that is still inactive, else instantiates one. An instance deactivated any other way
/// stays its owner's until RecycleAll.
/// </summary>
public class GamePool<T> : MonoBehaviour where T : GamePool<T>
{
    static readonly Dictionary<T, List<T>> _pools = new Dictionary<T, List<T>>();
    bool _recycled;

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
        var free = pool.Find(item => item._recycled && !item.gameObject.activeSelf);
        if (free == null)
        {
            free = Instantiate((T)this);
            pool.Add(free);
        }
        free._recycled = false;
        free.gameObject.SetActive(true);
        return free;
    }

    public void Recycle()
    {
        _recycled = true;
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
                    item.Recycle();
                }
            }
        }
    }
}
