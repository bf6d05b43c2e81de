/*
 * Component whose only method, End, does nothing.
 */
using UnityEngine;
using DG.Tweening;

public class BuzzAnimation : MonoBehaviour {

    public BuzzAnimation()
    {
    }
    public void End(){
	}
}
