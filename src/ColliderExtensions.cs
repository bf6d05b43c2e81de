using System.Collections.Generic;
using UnityEngine;

public static class ColliderExtensions
{
    /// <summary>
    /// Drops the colliders that are gone, inactive or disabled; true when none is left, so the way
    /// ahead is clear.
    /// </summary>
    public static bool CheckCount(this List<Collider2D> colliders)
    {
        colliders.RemoveAll(c => c == null || !c.gameObject.activeInHierarchy || !c.enabled);
        return colliders.Count == 0;
    }
}
