/*
 * Pooled bullet that reacts once to its first counted trigger contact. It freezes, shows its Child
 * object and applies the hit by tag, depending on whether it is the player's or an enemy's. It
 * then spawns an explosion and recycles itself shortly after. OnEnable resets the one-shot flags
 * on every reuse. OnDisable drops it from PlayerBullets and, for a player bullet put out before
 * its hit, returns the shot.
 */
using System.Collections;
using UnityEngine;

public class Bullet : GamePool<Bullet>
{
    public bool IsPlayerBullet;
    public GameObject Child;
    public MoveDirection Direct;
    public int BulletIndex;
    public bool CanDestroyStone;
    public Rigidbody2D Rigid;
    bool _isEffect = false;
    bool _move = true;

    public Bullet()
    {
    }

    private void Awake()
    {
        Rigid = GetComponent<Rigidbody2D>();
    }

    void Start()
    {
        transform.SetParent(ManagerController.Instance.GameMap);
    }

    void OnEnable()
    {
        // Cleared on each enable so a reused bullet can hit again.
        _isEffect = false;
        _move = true;
        GetComponent<BoxCollider2D>().enabled = true;
        Child.gameObject.SetActive(false);
    }

    IEnumerator OnTriggerEnter2D(Collider2D collider)
    {
        // Water and Untagged colliders are ignored, so bullets fly over water. _isEffect keeps a
        // second contact in the same physics step from applying the hit again.
        if (!_isEffect && !collider.CompareTag("Water") && !collider.CompareTag("Untagged"))
        {
            _isEffect = true;
            Child.gameObject.SetActive(true);
            // Disabling the collider stops further trigger contacts while the hit plays out.
            GetComponent<BoxCollider2D>().enabled = false;
            if (_move)
            {
                _move = false;


                if (CanDestroyStone)
                {
                    // A stone-breaking bullet is pushed half a block further in its travel
                    // direction, so the explosion spawned below sits that much deeper.
                    if (Direct == MoveDirection.Left)
                    {
                        transform.position += new Vector3(-ManagerController.BlockSize / 2, 0);
                    }
                    else if (Direct == MoveDirection.Right)
                    {
                        transform.position += new Vector3(ManagerController.BlockSize / 2, 0);
                    }
                    else if (Direct == MoveDirection.Up)
                    {
                        transform.position += new Vector3(0, ManagerController.BlockSize / 2);
                    }
                    else if (Direct == MoveDirection.Down)
                    {
                        transform.position += new Vector3(0, -ManagerController.BlockSize / 2);
                    }
                }

                // Stops the bullet where it hit.
                GetComponent<Rigidbody2D>().velocity = Vector2.zero;

            }

            if (IsPlayerBullet)
            {
                // The hit path returns the shot here, and _move is already false, so OnDisable
                // won't return it a second time.
                ManagerController.Instance.Player1.DestroyBullet();

                if (collider.CompareTag("Enemy"))
                {
                    collider.GetComponent<Enemy>().Kill();
                }
                else if (collider.CompareTag("Castle"))
                {
                    SoundController.Intance.PlayerSoundEffect(2, 1);
                
                    collider.GetComponent<Castle>().Gameover();
                    var effect = ManagerController.Instance.CastleDestroy.Spawn();
                    // The destroy effect is placed 0.12 units right of the castle's origin.
                    effect.transform.position = collider.transform.position + new Vector3(0.12f, 0);
                }
            }
            else
            {
                if (collider.CompareTag("Player"))
                {
                    StartCoroutine(ManagerController.Instance.Player1.KillPlayer());
                }
                else if (collider.CompareTag("PlayerBullet"))
                {
                    // Deactivating the player bullet runs its OnDisable, which drops it from
                    // PlayerBullets and, as it is still moving, gives its shot back.
                    collider.gameObject.SetActive(false);

                }
                else if (collider.CompareTag("Castle"))
                {
                    SoundController.Intance.PlayerSoundEffect(2, 1);
                    collider.GetComponent<Castle>().Gameover();
                    var effect = ManagerController.Instance.CastleDestroy.Spawn();
                    effect.transform.position = collider.transform.position + new Vector3(0.12f, 0);

                }
            }

            CreateEffect();
            // Waits about two frames so the hit is visible before the bullet goes back to the
            // pool.
            yield return new WaitForSeconds(Time.deltaTime * 2);

            Recycle();
        }

    }

    void CreateEffect()
    {
        var effect = ManagerController.Instance.ExplosiveBullet.Spawn();
        effect.transform.position = transform.position;
    }

    void OnDisable()
    {
        // Runs for every bullet, enemy ones included.
        ManagerController.PlayerBullets.Remove(this);
        // A player bullet put out before its own hit gives its shot back here, once.
        if (IsPlayerBullet && _move)
        {
            ManagerController.Instance.Player1.DestroyBullet();
        }
    }

}
