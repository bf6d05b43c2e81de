/*
 * Component that requires a BoxCollider2D but leaves its start and trigger callbacks empty.
 */
using UnityEngine;
using Math = System.Math;

    
[RequireComponent(typeof(BoxCollider2D))]
public class DrawBoxcast : MonoBehaviour
{
	public DrawBoxcast() {
		
	}
	
	void Start()
	{

	}

	void OnTriggerExit2D(Collider2D coll)
	{
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
	}
}
