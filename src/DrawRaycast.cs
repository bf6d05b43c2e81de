/*
 * One of the movement sensors built by BasicPlayerMove. CheckCollition box-casts a short way in
 * the sensor's direction and sets Hit and hitObj when a blocking object lies there. Move reads Hit
 * from the pair facing its direction.
 */
using UnityEngine;

public class DrawRaycast : MonoBehaviour
{
    [Header("Direction")]
    public MoveDirection Direction;
	public MoveDirection DirectionPredict;
    [Header("UI")]
    public bool Hit;
    public RaycastHit2D HitObj;

    public BasicPlayerMove Actor;

    public Vector2 BoxSize;

	private float _distance = 0.04f;
	
	public RaycastHit2D[] raycastHit2DArray;

	public GameObject hitObj;


	public void CheckCollition()
    {
		// Sensors not facing the actor's direction skip the cast and keep their last Hit.
		if (Actor.CurrentDirection != this.Direction)
			return;

		Hit = false;
		hitObj = null;

        // Casts a BoxSize box, unrotated, from the sensor's position 0.04 units ahead.
        raycastHit2DArray = Physics2D.BoxCastAll(transform.position, BoxSize, 0, GetDircetionVector(Direction), _distance);

		foreach (var hit in raycastHit2DArray)
		{
			// Water blocks movement here even though bullets fly over it, and the first blocking
			// hit in the array decides.
			if (hit.collider.tag == "Brick" || hit.collider.tag == "Stone" || hit.collider.tag == "Border" || hit.collider.tag == "Water" || hit.collider.tag == "Enemy")
			{
				hitObj = hit.collider.gameObject;
				Hit = true;
				break;
			}
		}
    }

	private Vector3 GetDircetionVector(MoveDirection direction)
	{
		switch (direction)
		{
			case MoveDirection.Right:
				return Vector3.right;
			case MoveDirection.Left:
				return Vector3.left;
			case MoveDirection.Down:
				return Vector3.down;
			case MoveDirection.Up:
				return Vector3.up;
			default:
				return Vector3.zero;
		}
	}
}
