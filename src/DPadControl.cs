/*
 * Shows one direction highlight of the on-screen pad at a time: Set hides the current object and
 * shows Directs[index], and Reset hides it.
 */
using System.Collections.Generic;
using UnityEngine;

public class DPadControl : MonoBehaviour
{
    public static DPadControl Instance;
    public List<GameObject> Directs;
    public GameObject Current;

    public DPadControl()
    {
    }

    void Awake()
    {
        Instance = this;
    }

    public void Set(int index)
    {
        // Current must already be assigned before the first Set.
        Current.SetActive(false);
        Current = Directs[index];
        Current.gameObject.SetActive(true);
    }

    public void Reset()
    {
        // Current keeps its reference, so the next Set hides it again without harm.
        Current.SetActive(false);
    }
}
