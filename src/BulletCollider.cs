/*
 * Trigger handler on a bullet's hit object that breaks bricks and, for a player bullet that can
 * destroy stone, stones. The other listed tags pass the filter but get no action here.
 */
using System.Collections.Generic;
using UnityEngine;

public class BulletCollider : MonoBehaviour {

    public Bullet Bullet;

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Brick" || collider.tag == "Border" || collider.tag == "Stone" || collider.tag == "EnemyBullet" || collider.tag == "Enemy" || collider.tag == "Player")
        {
			if(collider.tag == "Brick"){
				// The brick goes back to its pool and is taken out of the player's _collitions
				// list, so that list no longer holds it.
				collider.GetComponent<Block>().Recycle();
				if (ManagerController.Instance.Player1._collitions.Contains(collider)) {
					ManagerController.Instance.Player1._collitions.Remove (collider);
				}
			}

            // tag is this object's own tag, not the collider's.
            if (tag == "PlayerBullet")
            {
                if (collider.tag == "Stone")
                {
                    if (Bullet.CanDestroyStone)
                    {
                        collider.gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
