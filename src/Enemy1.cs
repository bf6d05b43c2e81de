/*
 * Picks a random MoveDirection from values 0 to 3 before each turn.
 */
using UnityEngine;

public class Enemy1 : Enemy
{
	public override void ChangeDirect ()
	{

		Direct = (MoveDirection)Random.Range (0, 4);
		base.ChangeDirect ();
	}
}
