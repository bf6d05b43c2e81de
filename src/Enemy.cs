/*
 * Drives a grid enemy that moves in tweened two-block steps, turns, fires and takes hits. OnEnable
 * starts the loop: ChangeDirect fires any pending shot and calls Move, whose coroutine faces the
 * enemy, waits one physics step, then either tweens forward or calls ChangeDirect again. Each
 * finished tween calls MoveComplete, which repeats the cycle. A repeating invoke only raises the
 * _attack flag, so shots leave at the next step end or turn, along Direct. _colliders, filled
 * through TriggerEnter and TriggerExit, gates every step, and Kill lowers Level until the enemy is
 * removed.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System.Collections;


public class Enemy : MonoBehaviour
{
    private Transform _trans;

    public int Score;
    public int EScore;
    /// <summary>
    /// Used as the tween duration in seconds for one step, so a larger value makes the enemy
    /// slower.
    /// </summary>
    public float MoveSpeed = 0.21f;
    /// <summary>
    /// Cumulative thresholds on a roll of 0 to 99, read by Enemy2, Enemy3 and Enemy4; each band
    /// runs from the previous value plus one up to this one.
    /// </summary>
    public int PercentUp = 10;
    public int PercentRight = 35;
    public int PercentLeft = 60;
    public int PercentDown = 100;

    /// <summary>
    /// Set by InitEnemy; the first Kill clears it and creates a gift even if the enemy survives.
    /// </summary>
    private bool _isSpecial;
    public string EnemyName;
    public float AttackSpeed = 2;

    public int Level = 1;

    public float BulletSpeed = 1.5f;

    public MoveDirection Direct;

    /// <summary>
    /// Obstacles touching the sensor child, kept without duplicates; a step is taken only when
    /// CheckCount on this list passes.
    /// </summary>
    public List<Collider2D> _colliders = new List<Collider2D>();

    /// <summary>
    /// The Move coroutines index this list by position, so the order must stay as it is.
    /// </summary>
    private List<Vector3> _directScale = new List<Vector3>
    {
        new Vector3(0,0,0), //up
        new Vector3(0,0,180), //down
        new Vector3(0,0,-90), //right
        new Vector3(0,0,90) //left
    };

    private static Vector3 angleUp = new Vector3(0, 0, 0);
    private static Vector3 angleLeft = new Vector3(0, 0, 90);
    private static Vector3 angleDown = new Vector3(0, 0, 180);
    private static Vector3 angleRight = new Vector3(0, 0, -90);


    private void Awake()
    {
        _trans = transform;
    }

    private void OnDisable()
    {
        // Stops the running step tween and the repeating SetAttack, so re-enabling starts one
        // fresh movement loop and one fresh attack timer.
        _trans.DOKill();
        CancelInvoke();
    }
    bool _attack = false;

    public virtual void OnEnable()
    {

        // The base ChangeDirect keeps the current Direct; subclasses choose a new one before
        // calling it.
        ChangeDirect();

        // With AttackSpeed 2 the flag is raised at 2 s, 4 s, 6 s and so on.
        InvokeRepeating("SetAttack", AttackSpeed, AttackSpeed);


    }
    public void TriggerEnter(Collider2D collider)
    {
        

        if (!_colliders.Contains(collider))
        {
            _colliders.Add(collider);
        }

        
    }

    public void TriggerExit(Collider2D collider)
    {
        
        _colliders.Remove(collider);

    }

    public void InitEnemy(int level, bool special)
    {
        _trans.SetParent(ManagerController.Instance.GameMap);
        Level = level;
        _isSpecial = special;
        // Special enemies always play animator state 5, and an Enemy4 is set to level 4; otherwise
        // the level picks the state, e.g. Enemy2 at level 3 plays Enemy2-3.
        if (_isSpecial)
        {
            if (EnemyName == "Enemy4")
            {
                Level = 4;
            }
            GetComponent<Animator>().Play(EnemyName + "-" + 5);
        }
        else
        {
            GetComponent<Animator>().Play(EnemyName + "-" + level);
        }


    }

    [ContextMenu("Kill Enermy")]
    public void Kill()
    {

        // Each hit costs one level, so a level 3 enemy survives two hits and is removed on the
        // third.
        Level--;

        if (_isSpecial)
        {
            _isSpecial = false;
            ManagerController.Instance.CreateGift();
        }

        if (Level <= 0)
        {
            ManagerController.Instance.EnemyExp.Spawn().transform.position = transform.position;
            SoundController.Intance.PlayerSoundEffect(2);
            gameObject.SetActive(false);
            _trans.DOKill();
            // Removed before CheckLevelComplete runs, so the check sees Enemys without this enemy.
            EnemyManager.Instance.Enemys.Remove(this);
            EnemyManager.Instance.CheckLevelComplete();
            ManagerController.Instance.ScoreUpEff.Spawn().GetComponent<ScoreView>().SetInfor(transform.position, EScore);
            ManagerController.Score += EScore;
        }
        else
        {
            // The remaining level picks the animator state, e.g. Enemy3 dropping to 2 plays
            // Enemy3-2.
            GetComponent<Animator>().Play(EnemyName + "-" + Level);
            SoundController.Intance.PlayerSoundEffect(3);
        }

    }


    private void Move(MoveDirection direct)
    {
        switch (direct)
        {
            case MoveDirection.Up:
                StartCoroutine(MoveUp());
                break;
            case MoveDirection.Down:
                StartCoroutine(MoveDown());
                break;
            case MoveDirection.Left:
                StartCoroutine(MoveLeft());
                break;
            case MoveDirection.Right:
                StartCoroutine(MoveRight());
                break;
        }

    }

    IEnumerator MoveUp()
    {

        Direct = MoveDirection.Up;

        _trans.eulerAngles = _directScale[0];

        // Waiting one physics step after rotating lets trigger enters and exits for the new facing
        // update _colliders before it is checked.
        yield return new WaitForFixedUpdate();

        if (_colliders.CheckCount())
        {

            // Moves two BlockSize units over MoveSpeed seconds at a constant rate, then
            // MoveComplete continues the loop.
            _trans.DOMoveY(transform.position.y + ManagerController.BlockSize * 2, MoveSpeed).SetEase(Ease.Linear).OnComplete(MoveComplete);

            // While Look is set the tween is created but paused at once, so MoveComplete does not
            // run until it is resumed.
            if (EnemyManager.Instance.Look)
            {
                _trans.DOPause();
            }
        }
        else
        {
            // For the base class Direct stays the same, so a blocked enemy repeats this check each
            // physics step until it passes.
            ChangeDirect();
        }
    }

    IEnumerator MoveDown()
    {
        Direct = MoveDirection.Down;

        transform.eulerAngles = _directScale[1];

        yield return new WaitForFixedUpdate();

        if (_colliders.CheckCount())
        {

            _trans.DOMoveY(transform.position.y - ManagerController.BlockSize * 2, MoveSpeed).SetEase(Ease.Linear).OnComplete(MoveComplete);

            if (EnemyManager.Instance.Look)
            {
                transform.DOPause();
            }
        }
        else
        {
            ChangeDirect();
        }
    }

    IEnumerator MoveLeft()
    {
        Direct = MoveDirection.Left;

        _trans.eulerAngles = _directScale[3];

        yield return new WaitForFixedUpdate();

        if (_colliders.CheckCount())
        {

            transform.DOMoveX(transform.position.x - ManagerController.BlockSize * 2, MoveSpeed).SetEase(Ease.Linear).OnComplete(MoveComplete);

            if (EnemyManager.Instance.Look)
            {
                transform.DOPause();
            }

        }
        else
        {
            ChangeDirect();
        }
    }

    IEnumerator MoveRight()
    {

        Direct = MoveDirection.Right;

        _trans.eulerAngles = _directScale[2];

        yield return new WaitForFixedUpdate();

        if (_colliders.CheckCount())
        {

            _trans.DOMoveX(transform.position.x + ManagerController.BlockSize * 2, MoveSpeed).SetEase(Ease.Linear).OnComplete(MoveComplete);

            if (EnemyManager.Instance.Look)
            {
                _trans.DOPause();
            }
        }
        else
        {
            ChangeDirect();
        }

    }

    void MoveComplete()
    {

        // A pending shot fires at every step end, whether or not the enemy then keeps going.
        if (_attack)
        {
            _attack = false;
            Attack();
        }
        // 15 of the 200 possible rolls, 7.5 percent, force a direction change even when the way
        // ahead is open.
        if (Random.Range(0, 200) < 15)
        {
            ChangeDirect();
        }
        else
        {
            if (_colliders.CheckCount())
            {
                Move(Direct);
            }
            else
            {
                ChangeDirect();
            }
        }
    }

    public virtual void ChangeDirect()
    {
        // Clearing the flag first means one SetAttack yields at most one bullet.
        if (_attack)
        {
            _attack = false;
            Attack();
        }

        Move(Direct);
    }

    void SetAttack()
    {
        _attack = true;
    }

    public void Attack()
    {
        // The bullet starts at the enemy's position and travels along Direct, e.g. Left with
        // BulletSpeed 1.5 gives velocity (-1.5, 0) and z rotation 90.
        Bullet _newBullet = ManagerController.Instance.BulletPref.Spawn();
        _newBullet.transform.position = _trans.position;

        switch (Direct)
        {
            case MoveDirection.Up:
                _newBullet.Rigid.velocity = Vector2.up * BulletSpeed;
                _newBullet.transform.eulerAngles = angleUp;
                break;
            case MoveDirection.Down:
                _newBullet.Rigid.velocity = Vector2.down * BulletSpeed;
                _newBullet.transform.eulerAngles = angleDown;
                break;
            case MoveDirection.Left:
                _newBullet.Rigid.velocity = Vector2.left * BulletSpeed;
                _newBullet.transform.eulerAngles = angleLeft;
                break;
            case MoveDirection.Right:
                _newBullet.Rigid.velocity = Vector2.right * BulletSpeed;
                _newBullet.transform.eulerAngles = angleRight;
                break;
        }
    }

}
