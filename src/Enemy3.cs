/*
 * Chooses turns by a roll of 0 to 99 against the thresholds; they are reset after base.OnEnable,
 * so the first turn made there uses the values already set.
 */
using UnityEngine;

public class Enemy3 : Enemy {

	public override void OnEnable()
	{
		base.OnEnable();

		PercentUp = 10;
		PercentRight = 35;
		PercentLeft = 60;
		PercentDown = 100;

	}

	public override void ChangeDirect()
	{
		int _per = Random.Range(0, 100);

		if (_per >= 0 && _per <= PercentUp)
		{
			Direct = MoveDirection.Up;
		}
		else if (_per > PercentUp && _per <= PercentRight)
		{
			Direct = MoveDirection.Right;
		}
		else if (_per > PercentRight && _per <= PercentLeft)
		{
			Direct = MoveDirection.Left;
		}
		else if (_per > PercentLeft && _per <= PercentDown)
		{
			Direct = MoveDirection.Down;
		}


		base.ChangeDirect();
	}
}
