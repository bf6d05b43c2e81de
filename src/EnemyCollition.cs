/*
 * Forwards a child sensor's trigger contacts to the parent Enemy's obstacle list. For the first
 * 0.3 seconds after Start only terrain tags count; after that, castle, player and other enemies
 * also count.
 */
using UnityEngine;

public class EnemyCollition : MonoBehaviour
{

	private Enemy _e;

	bool _isMoveOver = true;

	private void Awake()
	{
		_e = transform.parent.GetComponent<Enemy>();
	}

	void Start(){

		Invoke("MoveOver",0.3f);
	}

	void MoveOver(){
		_isMoveOver = false;
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if(_isMoveOver){
			if (collider.tag == "Brick" || collider.tag == "Border" || collider.tag == "Water" || collider.tag == "Stone")
			{
				_e.TriggerEnter(collider);
			}
		}
		else{
			// && binds before ||, so the parent check applies only to the Enemy tag and excludes
			// the enemy's own body.
			if (collider.tag == "Brick" || collider.tag == "Border" || collider.tag == "Water" || collider.tag == "Stone" || collider.tag== "Castle" || collider.tag == "Player" || collider.tag == "Enemy" && collider.gameObject != transform.parent.gameObject)
			{
				_e.TriggerEnter(collider);
			}
		}
	}


	void OnTriggerExit2D(Collider2D collider)
	{
		_e.TriggerExit(collider);
	}
}
