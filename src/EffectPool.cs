/*
 * Pooled effect that recycles itself LiveTime seconds after each enable.
 */
using UnityEngine;

public class EffectPool : GamePool<EffectPool> {

    public float LiveTime;

	public EffectPool ()
	{
	}

    private void OnEnable()
    {
        Invoke("DestroyObj", LiveTime);
    }

    public void DestroyObj()
    {
        Recycle();
    }

    void OnDisable()
    {
        // Cancels the pending timer so an effect recycled early doesn't carry it into its next
        // use.
        CancelInvoke("DestroyObj");
    }
}
