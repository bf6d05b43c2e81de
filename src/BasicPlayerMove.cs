/*
 * Moves a grid actor in small tweened steps and stops a step when the sensors ahead report an
 * obstacle. Start builds eight thin box sensors around the actor, two on each side. Every frame,
 * and every Move, refreshes the sensors that face CurrentDirection. Move sets the direction first,
 * refreshes, and reads the pair for that direction. It starts a DOTween step only when the way is
 * clear and no earlier step is running, then turns the Player's _ani child to face the direction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using DG.Tweening;

public class BasicPlayerMove : MonoBehaviour
{
    public Player Player;
	public float Speed = 0.1f;
	public MoveDirection CurrentDirection;
    
    public MoveDirection JoytickDirection;
    public bool IsMoving;
    public float CurrentMoveSpeed;

    public float CellSize = 0.36f;
    /// <summary>
    /// Rotations about z, indexed as Up 0, Down 180, Right -90 and Left 90 degrees, applied at the
    /// end of Move.
    /// </summary>
    private List<Vector3> _directScale = new List<Vector3>()
    {
        new Vector3(0,0,0),
        new Vector3(0,0,180),
        new Vector3(0,0,-90),
        new Vector3(0,0,90),
    };
    
	public List<DrawRaycast> Raycasts;

    // Use this for initialization
    public virtual void Start()
    {
        GenDrawRaycast();
        Player = GetComponent<Player>();
    }
	
    // Update is called once per frame
    public virtual void Update()
    {
		// Sensors whose Direction differs from CurrentDirection return at once, so only the facing
		// pair actually casts.
		foreach(var raycast in Raycasts)
		{
			raycast.CheckCollition();
		}
    }
	
	public float MoveSpeed = 0.1f;
	/// <summary>
	/// False while a step tween runs, and set back by the tween's OnComplete, so Move calls during
	/// a step change facing but don't stack moves.
	/// </summary>
	public bool moving = true;
	public virtual bool Move(MoveDirection direction)
	{
        IsMoving = true;
		// Set before the check so that the sensors for the new direction are the ones refreshed.
		CurrentDirection = direction;
        
		foreach(var raycast in Raycasts) {
			raycast.CheckCollition();
		}
        
		if(Raycasts != null)
		{
			// GenDrawRaycast makes two sensors per direction, so both slots fill.
			var dets = new DrawRaycast[2];
			int i = 0;
			bool isMoving = false;
			
			foreach (var raycast in Raycasts)
			{	
				if (raycast.Direction == direction)
				{
					dets[i] = raycast;
					i++;
					isMoving = true;
				}
			}

			if (isMoving)
			{
				// A hit on either sensor of the pair blocks the step, so the actor can't slide
				// past an obstacle that covers only half of its side.
				if (dets[0].Hit || dets[1].Hit)
				{
					IsMoving = false;
				}
				else if (dets[0].Hit || dets[1] == null)
				{
					IsMoving = false;
				}
			}
		}

			
		if (IsMoving && moving)
		{
			moving = false;
			// Each step is a third of a cell: with CellSize 0.36 that is 0.12 units, over
			// MoveSpeed seconds at linear ease.
			transform.DOMove(transform.position + GetDirectionVector(direction) * (CellSize /3) , MoveSpeed)		
				.SetEase(Ease.Linear).OnComplete(() => {
					moving = true;
				});
		}

        CurrentDirection = direction;

        if (CurrentDirection == MoveDirection.Left)
        {
            Player._ani.transform.eulerAngles = _directScale[3];
        } else if (CurrentDirection == MoveDirection.Right)
        {
            Player._ani.transform.eulerAngles = _directScale[2];
        } else if (CurrentDirection == MoveDirection.Up)
        {
            Player._ani.transform.eulerAngles = _directScale[0];
        } else if (CurrentDirection == MoveDirection.Down)
        {
            Player._ani.transform.eulerAngles = _directScale[1];
        }

        // Reports whether the way was clear, which is true even when the step was skipped because
        // a previous tween was still running.
        return IsMoving;
    }
	
	private Vector3 GetDirectionVector(MoveDirection direction)
	{
		switch (direction)
		{
			case MoveDirection.Up:
				return Vector2.up;
			case MoveDirection.Down:
				return Vector2.down;
			case MoveDirection.Left:
				return Vector2.left;
			case MoveDirection.Right:
				return Vector2.right;
			default:
				return Vector2.zero;
		}
	}
    
    
    private void GenDrawRaycast()
    {
		// Half a cell, (0.18, 0.18) at the default size. Sensors sit on the actor's edges a
		// quarter cell either side of centre, e.g. the up-right one at (0.09, 0.18) with a 0.18 by
		// 0.001 box.
		var offset = new Vector2(CellSize, CellSize) / 2;
        
		GenDrawRaycast(new Vector2(offset.x / 2, offset.y), MoveDirection.Up, MoveDirection.Right, new Vector2(CellSize / 2, 0.001f));
		GenDrawRaycast(new Vector2(offset.x, offset.y / 2), MoveDirection.Right, MoveDirection.Up, new Vector2(0.001f, CellSize / 2));

		GenDrawRaycast(new Vector2(-offset.x / 2, offset.y), MoveDirection.Up, MoveDirection.Left, new Vector2(CellSize / 2, 0.001f));
		GenDrawRaycast(new Vector2(-offset.x, offset.y / 2), MoveDirection.Left, MoveDirection.Up, new Vector2(0.001f, CellSize / 2));

		GenDrawRaycast(new Vector2(offset.x / 2, -offset.y), MoveDirection.Down, MoveDirection.Right, new Vector2(CellSize / 2, 0.001f));
		GenDrawRaycast(new Vector2(offset.x, -offset.y / 2), MoveDirection.Right, MoveDirection.Down, new Vector2(0.001f, CellSize / 2));

		GenDrawRaycast(new Vector2(-offset.x / 2, -offset.y), MoveDirection.Down, MoveDirection.Left, new Vector2(CellSize / 2, 0.001f));
		GenDrawRaycast(new Vector2(-offset.x, -offset.y / 2), MoveDirection.Left, MoveDirection.Down, new Vector2(0.001f, CellSize / 2));

    }

	private void GenDrawRaycast(Vector2 position, MoveDirection direction, MoveDirection directionPredict, Vector2 box)
    {
        var child = new GameObject("Raycast" + direction + directionPredict).AddComponent<DrawRaycast>();
        child.transform.SetParent(transform);
        // Scaling by slightly more than 1 pushes each sensor a hair outward from the actor's
        // centre.
        child.transform.localPosition = position * 1.000001f;
        child.Direction = direction;
		child.DirectionPredict = directionPredict;
        child.Actor = this;
        Raycasts.Add(child);
        child.BoxSize = box;
    }
}
