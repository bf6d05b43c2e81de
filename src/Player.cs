/*
 * Drives the player tank: Space fires on press and repeats every 0.4 s while held, joystick angles
 * become one of four moves with a sideways fallback, and collisions with gifts apply pickups. Ammo
 * is a count of bullets allowed in flight. Fire and MoveComplete spend one, and DestroyBullet
 * returns one up to MaxNumBullet. The static Life and Level set the bullet speed in Attack, the
 * animation state in ChangeAnimation and the bullet cap. Timed effects run through Invoke by
 * method name. The shield, enemy-freeze and rock starters cancel any pending call before
 * scheduling, so a repeat pickup restarts the timer instead of stacking.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Player : BasicPlayerMove
{
	/// <summary>
	/// Sets the four z-axis rotations used for facing. Only index 0, no rotation, is read here,
	/// when KillPlayer resets a destroyed tank. _canMove starts true so the first Fire is not
	/// deferred.
	/// </summary>
	public Player()
	{
		List<Vector3> list = new List<Vector3>();
		list.Add(new Vector3(0f, 0f, 0f));
		list.Add(new Vector3(0f, 0f, 180f));
		list.Add(new Vector3(0f, 0f, -90f));
		list.Add(new Vector3(0f, 0f, 90f));
		this._directScale2 = list;
		this._canMove = true;
		this.arrowAngle = Vector3.zero;
	}

	/// <summary>
	/// Publishes the singleton that other scripts reach through Player.Instance; a later Player
	/// overwrites it.
	/// </summary>
	private void Awake()
	{
		Player.Instance = this;
	}

	/// <summary>
	/// Cancels every pending Invoke on this component, including the shield, enemy-freeze,
	/// rock-blink and revival timers.
	/// </summary>
	public void StopInvoke()
	{
		base.CancelInvoke();
	}

	/// <summary>
	/// Every activation, including the one done by RevivalPlayer, grants a 5-second shield.
	/// </summary>
	private void OnEnable()
	{
		this.EnableProtect(5);
	}

	public override void Start()
	{
		base.Start();
	}

	/// <summary>
	/// Example: called when Life is 0, Life becomes 1 and the tank respawns shielded at PlayerPos
	/// with the time scale restored to 1.
	/// </summary>
	public void RevivePlayer()
	{
		ManagerController.Instance.GamePopup.HidePoupup();
		Player.Life++;
		ManagerController.Instance.LifeView.text = Player.Life.ToString();
		this.RevivalPlayer();
	}

	/// <summary>
	/// CancelInvoke before Invoke keeps a single pending DisableProtect. A 15-second gift shield
	/// taken during a 5-second one therefore replaces the timer instead of being cut short by the
	/// older call. While IsProtecting is true, KillPlayer takes no life.
	/// </summary>
	public void EnableProtect(int time)
	{
		this.IsProtecting = true;
		base.CancelInvoke("DisableProtect");
		base.Invoke("DisableProtect", time);
		base.transform.Find("Protect").gameObject.SetActive(true);
	}

	private void DisableProtect()
	{
		base.transform.Find("Protect").gameObject.SetActive(false);
		this.IsProtecting = false;
	}

	/// <summary>
	/// Input is polled in FixedUpdate, so the Time.deltaTime read by Hold is the fixed step. On the
	/// press step both branches run: Fire zeros _holdTime, then Hold adds one step.
	/// </summary>
	private void FixedUpdate()
	{
		if (Input.GetKeyDown(KeyCode.Space))
		{
			this.Fire();
		}
		if (Input.GetKey(KeyCode.Space))
		{
			this.Hold();
		}
	}

	/// <summary>
	/// Only objects tagged Gift react. Each one gives a 500-point pop-up, counts toward
	/// NumGiftCollect and is deactivated after its effect.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.CompareTag("Gift"))
		{
			ManagerController.Instance.ScoreUpEff.Spawn().GetComponent<ScoreView>().SetInfor(base.transform.position, 500);
			this.NumGiftCollect++;
			switch (collider.GetComponent<Gift>().IdGift)
			{
			case 0:
				Player.Life++;
				ManagerController.Instance.LifeView.text = Player.Life.ToString();
				SoundController.Intance.PlaySound(SoundController.Intance.SoundTangMang, 1f);
				break;
			case 1:
				SoundController.Intance.PlaySound(SoundController.Intance.SoundTangMang, 1f);
				// Level is capped at 4, and reaching 4 raises the in-flight bullet cap to 2 and
				// refills it. Example: Level 3 becomes 4, and NumBullet and MaxNumBullet become 2.
				if (Player.Level < 4)
				{
					Player.Level++;
					if (Player.Level == 4)
					{
						this.MaxNumBullet = 2;
						this.NumBullet = 2;
					}
					this.ChangeAnimation();
				}
				break;
			case 2:
				SoundController.Intance.PlaySound(SoundController.Intance.SoundTangMang, 1f);
				this.EnableRock();
				break;
			case 3:
				SoundController.Intance.PlaySound(SoundController.Intance.SoundTangMang, 1f);
				// Jumps straight to level 4 and sets HasGun, so the next hit in KillPlayer costs
				// one level instead of destroying the tank.
				Player.Level = 4;
				this.MaxNumBullet = 2;
				this.NumBullet = 2;
				this.ChangeAnimation();
				this.HasGun = true;
				break;
			case 4:
				SoundController.Intance.PlaySound(SoundController.Intance.SoundTangMang, 1f);
				this.EnableProtect(15);
				break;
			case 5:
				SoundController.Intance.PlaySound(SoundController.Intance.SoundTangMang, 1f);
				// Cancelling first restarts the full 12-second freeze if another such gift is
				// taken before enemies resume.
				base.CancelInvoke("ReActiveEnemy");
				foreach (Enemy enemy in EnemyManager.Instance.Enemys)
				{
					// DOPause halts each enemy's DOTween movement; ReActiveEnemy resumes it with
					// DOPlay.
					enemy.transform.DOPause();
				}
				EnemyManager.Instance.Look = true;
				base.Invoke("ReActiveEnemy", 12f);
				break;
			case 6:
				foreach (Enemy enemy in EnemyManager.Instance.Enemys)
				{
					// The sound and explosion effect play once per enemy.
					SoundController.Intance.PlaySound(SoundController.Intance.SoundTangMang, 1f);
					SoundController.Intance.PlayerSoundEffect(1, 1f);
					ManagerController.Instance.EnemyExp.Spawn().transform.position = enemy.transform.position;
					enemy.GetComponent<EnemyPool>().Recycle();
				}
				// Clearing after the loop, not during it, avoids modifying the list while foreach
				// walks it, and leaves Enemys empty when CheckLevelComplete runs.
				EnemyManager.Instance.Enemys.Clear();
				EnemyManager.Instance.CheckLevelComplete();
				break;
			}
			collider.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Ends the gift-5 freeze for the enemies still in the list and clears Look.
	/// </summary>
	private void ReActiveEnemy()
	{
		foreach (Enemy enemy in EnemyManager.Instance.Enemys)
		{
			enemy.transform.DOPlay();
		}
		EnemyManager.Instance.Look = false;
	}

	/// <summary>
	/// Auto-fire accumulates time while Space is held. Example with a 0.02 s fixed step: twenty
	/// held steps reach 0.4, which resets the timer and calls Fire.
	/// </summary>
	public void Hold()
	{
		this._holdTime += Time.deltaTime;
		if (this._holdTime >= 0.4f)
		{
			this._holdTime = 0f;
			this.Fire();
		}
	}

	public void Fire()
	{
		// Fire is ignored while CanAttack is false or GameState is negative, and does nothing
		// without a free bullet.
		if (!this.CanAttack || ManagerController.Instance.GameState < 0)
		{
			return;
		}
		this._holdTime = 0f;
		if (this.NumBullet <= 0)
		{
			return;
		}
		// _attack is set before the _canMove check, so a shot requested while _canMove is false is
		// kept and later fired by MoveComplete.
		this._attack = true;
		if (!this._canMove)
		{
			return;
		}
		this.NumBullet--;
		this.Attack();
	}

	/// <summary>
	/// Returns one slot when a player bullet is gone; the check keeps the count from exceeding
	/// MaxNumBullet.
	/// </summary>
	public void DestroyBullet()
	{
		if (this.NumBullet < this.MaxNumBullet)
		{
			this.NumBullet++;
		}
	}

	public void DpadUp()
	{
		DPadControl.Instance.Reset();
	}

	/// <summary>
	/// d is cast directly to MoveDirection, so callers must pass that enum's integer values.
	/// </summary>
	public void DpadDown(int d)
	{
		DPadControl.Instance.Set(d);
		this._tempDirect = (MoveDirection)d;
	}

	/// <summary>
	/// Both bounds are inclusive, so an angle on a shared boundary such as 45 matches the first
	/// branch tested in JoytickMove.
	/// </summary>
	private bool BetweenValue(float value, float min, float max)
	{
		return value >= min && value <= max;
	}

	public void OnMoveStart()
	{
		this.Arrow.gameObject.SetActive(true);
	}

	public void OnMoveEnd()
	{
		this.Arrow.gameObject.SetActive(false);
	}

	public void JoytickMove(ETCJoystick joystick)
	{
		// In degrees: 0 means right, 90 up, and ±180 left.
		this._angle = Mathf.Atan2(joystick.axisY.axisValue, joystick.axisX.axisValue) * Mathf.Rad2Deg;
		// The on-screen arrow takes the raw stick angle before any snapping to four directions.
		this.arrowAngle.z = this._angle;
		this.Arrow.eulerAngles = this.arrowAngle;
		// The angle picks one of four 90-degree sectors. If Move in that direction returns false
		// and the angle lies within 25 degrees of a sector edge, the neighbouring direction is
		// tried. Example: 30 degrees chooses Right; if that fails, 30 lies in 20–45, so Up is
		// tried.
		if (this.BetweenValue(this._angle, -45f, 45f))
		{
			this.JoytickDirection = MoveDirection.Right;
			if (!this.Move(MoveDirection.Right))
			{
				if (this.BetweenValue(this._angle, -45f, -20f))
				{
					this.Move(MoveDirection.Down);
					return;
				}
				if (this.BetweenValue(this._angle, 20f, 45f))
				{
					this.Move(MoveDirection.Up);
					return;
				}
			}
		}
		else if (this.BetweenValue(this._angle, 45f, 135f))
		{
			this.JoytickDirection = MoveDirection.Up;
			if (!this.Move(MoveDirection.Up))
			{
				if (this.BetweenValue(this._angle, 45f, 70f))
				{
					this.Move(MoveDirection.Right);
					return;
				}
				if (this.BetweenValue(this._angle, 110f, 135f))
				{
					this.Move(MoveDirection.Left);
					return;
				}
			}
		}
		else if (this.BetweenValue(this._angle, 135f, 180f))
		{
			// Left spans two ranges because Atan2 wraps at ±180. Each half falls back only toward
			// its own side: Up for positive angles, Down for negative.
			this.JoytickDirection = MoveDirection.Left;
			if (!this.Move(MoveDirection.Left) && this.BetweenValue(this._angle, 135f, 160f))
			{
				this.Move(MoveDirection.Up);
				return;
			}
		}
		else if (this.BetweenValue(this._angle, -180f, -135f))
		{
			this.JoytickDirection = MoveDirection.Left;
			if (!this.Move(MoveDirection.Left) && this.BetweenValue(this._angle, -160f, -135f))
			{
				this.Move(MoveDirection.Down);
				return;
			}
		}
		else if (this.BetweenValue(this._angle, -135f, -45f))
		{
			this.JoytickDirection = MoveDirection.Down;
			if (!this.Move(MoveDirection.Down))
			{
				if (this.BetweenValue(this._angle, -135f, -110f))
				{
					this.Move(MoveDirection.Left);
					return;
				}
				if (this.BetweenValue(this._angle, -70f, -45f))
				{
					this.Move(MoveDirection.Right);
				}
			}
		}
	}

	/// <summary>
	/// Re-enables moving, then fires a shot that Fire deferred, if a bullet is still available. The
	/// audio is stopped only when _isMoveEnd is set.
	/// </summary>
	private void MoveComplete()
	{
		if (this._isMoveEnd)
		{
			base.GetComponent<AudioSource>().Stop();
		}
		this._canMove = true;
		if (this.NumBullet <= 0)
		{
			return;
		}
		if (!this._attack)
		{
			return;
		}
		this.NumBullet--;
		this.Attack();
	}

	/// <summary>
	/// Plays the animator state named from the level; for example, Level 3 plays "Tank1-3". It is
	/// skipped while the object is inactive.
	/// </summary>
	public void ChangeAnimation()
	{
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		this._ani.Play("Tank1-" + Player.Level.ToString());
	}

	/// <summary>
	/// Speed comes from Level: 4 at level 1, 8 at levels 2 to 4, and 1.5 for any other value. Only
	/// level-4 bullets may destroy stone.
	/// </summary>
	public void Attack()
	{
		this._attack = false;
		float speed = 1.5f;
		Bullet bullet = ManagerController.Instance.PlayerBullet1.Spawn();
		SoundController.Intance.PlayerSoundEffect(0, 1f);
		ManagerController.PlayerBullets.Add(bullet);
		if (Player.Level == 1)
		{
			speed = 4f;
			bullet.CanDestroyStone = false;
		}
		else if (Player.Level == 2)
		{
			speed = 8f;
			bullet.CanDestroyStone = false;
		}
		else if (Player.Level == 3)
		{
			speed = 8f;
			bullet.CanDestroyStone = false;
		}
		else if (Player.Level == 4)
		{
			speed = 8f;
			bullet.CanDestroyStone = true;
		}
		bullet.transform.position = base.transform.position;
		// Velocity follows CurrentDirection; a value outside the four directions leaves the
		// spawned bullet's velocity unchanged.
		if (this.CurrentDirection == MoveDirection.Up)
		{
			bullet.GetComponent<Rigidbody2D>().velocity = Vector2.up * speed;
		}
		else if (this.CurrentDirection == MoveDirection.Down)
		{
			bullet.GetComponent<Rigidbody2D>().velocity = Vector2.down * speed;
		}
		else if (this.CurrentDirection == MoveDirection.Left)
		{
			bullet.GetComponent<Rigidbody2D>().velocity = Vector2.left * speed;
		}
		else if (this.CurrentDirection == MoveDirection.Right)
		{
			bullet.GetComponent<Rigidbody2D>().velocity = Vector2.right * speed;
		}
		bullet.Direct = this.CurrentDirection;
		// Rotation is copied from the animator's transform so the bullet sprite faces the same way
		// as the tank.
		bullet.transform.eulerAngles = this._ani.transform.eulerAngles;
	}

	public IEnumerator KillPlayer()
	{
		// Waits one physics step, then applies the hit only if the shield is off.
		yield return new WaitForFixedUpdate();
		if (!this.IsProtecting)
		{
			Player.Life--;
			// Falling below 3 lives cuts the bullet cap to 1. Example: Life 3 to 2 sets both
			// counts to 1, undoing a level-4 second bullet.
			if (Player.Life < 3)
			{
				this.MaxNumBullet = 1;
				this.NumBullet = 1;
			}
			ManagerController.Instance.LifeView.text = Player.Life.ToString();
			if (Player.Life <= 0)
			{
				// At zero lives, a loaded video pauses the game with timeScale 0 and offers it;
				// otherwise the game ends. RevivalPlayer and SetGameover both restore timeScale to
				// 1.
				if (ManagerController.CanshowAds && GameServicesManager.Instance.Admob.IsVideoLoaded())
				{
					Time.timeScale = 0f;
					ManagerController.Instance.GamePopup.ShowVideo();
				}
				else
				{
					this.SetGameover();
				}
			}
			else
			{
				// With the gun, a hit only removes HasGun and one level (never below 1), and the
				// tank stays active.
				if (this.HasGun)
				{
					this.HasGun = false;
					if (Player.Level > 1)
					{
						Player.Level--;
					}
				}
				else
				{
					Player.Level = 1;
					// Each touching enemy drops this tank's collider from its own _colliders list
					// before the tank is deactivated and _collitions is cleared.
					foreach (Collider2D collider2D in this._collitions)
					{
						if (collider2D.CompareTag("Enemy"))
						{
							collider2D.GetComponent<Enemy>()._colliders.Remove(base.GetComponent<Collider2D>());
						}
					}
					this.CanAttack = false;
					ManagerController.Instance.EnemyExp.Spawn().transform.position = base.transform.position;
					SoundController.Intance.PlayerSoundEffect(2, 1f);
					base.gameObject.SetActive(false);
					this._collitions.Clear();
					ManagerController.Instance.InitTankEff.Spawn().transform.position = ManagerController.Instance.PlayerPos;
					// Resets facing to the first _directScale2 entry and schedules RevivalPlayer
					// one second later.
					base.transform.eulerAngles = this._directScale2[0];
					base.Invoke("RevivalPlayer", 1f);
				}
				// Runs for both non-fatal branches. In the destroyed case the object is already
				// inactive, so ChangeAnimation returns without playing.
				this.ChangeAnimation();
			}
		}
		yield break;
	}

	public void SetGameover()
	{
		Time.timeScale = 1f;
		base.gameObject.SetActive(false);
		SoundController.Intance.PlayerSoundEffect(2, 1f);
		ManagerController.Instance.GameOver();
	}

	public void RevivalPlayer()
	{
		// Restores normal time and kills tweens left on the transform. It places the tank at
		// PlayerPos before activating it. Activation runs OnEnable's shield, which the
		// EnableProtect call below then restarts.
		Time.timeScale = 1f;
		this.moving = true;
		base.transform.DOKill(false);
		this.CanAttack = true;
		base.transform.position = ManagerController.Instance.PlayerPos;
		base.gameObject.SetActive(true);
		this.EnableProtect(5);
	}

	public void EnableRock()
	{
		// Restores stones and shows every protective block for 15 s, after which UnableRock starts
		// blinking. Resetting _count and _isHideRock and cancelling both timers lets a second
		// pickup restart the full cycle.
		ManagerController.Instance.RepairStone();
		this._isHideRock = false;
		this._count = 0;
		base.CancelInvoke("UnableRock");
		base.CancelInvoke("BlinkRock");
		foreach (Block block in ManagerController.Instance.RocksProtect)
		{
			block.gameObject.SetActive(true);
		}
		base.Invoke("UnableRock", 15f);
	}

	public void UnableRock()
	{
		base.InvokeRepeating("BlinkRock", 0.5f, 0.5f);
	}

	/// <summary>
	/// Runs every 0.5 s, alternating a show tick (with RepairStone and Block.Reset) and a hide
	/// tick. _count rises only on hide ticks, so the tenth hide stops the repeat with the blocks
	/// hidden, 10 s after blinking starts.
	/// </summary>
	public void BlinkRock()
	{
		if (this._isHideRock)
		{
			foreach (Block block in ManagerController.Instance.RocksProtect)
			{
				block.gameObject.SetActive(false);
			}
			this._count++;
		}
		else
		{
			ManagerController.Instance.RepairStone();
			foreach (Block block in ManagerController.Instance.RocksProtect)
			{
				block.gameObject.SetActive(true);
				block.Reset();
			}
		}
		if (this._count >= 10)
		{
			base.CancelInvoke("BlinkRock");
		}
		this._isHideRock = !this._isHideRock;
	}

	public Transform Arrow;

	public static Player Instance;

	public bool CanAttack = true;

	public bool IsProtecting = true;

	public bool HasGun;

	/// <summary>
	/// Life and Level are static: every Player shares them, and they keep their values when a
	/// Player is destroyed or recreated.
	/// </summary>
	public static int Life = 3;

	public static int Level = 1;

	public Animator _ani;

	/// <summary>
	/// Colliders that KillPlayer walks to detach this tank from enemies; cleared when the tank is
	/// destroyed.
	/// </summary>
	public List<Collider2D> _collitions = new List<Collider2D>();

	/// <summary>
	/// Bullets that may be fired now; Fire and MoveComplete decrement it, and DestroyBullet
	/// increments it up to MaxNumBullet.
	/// </summary>
	public int NumBullet = 1;

	public int MaxNumBullet = 1;

	public int NumGiftCollect;

	private List<Vector3> _directScale2;

	private bool _canMove;

	private float _holdTime;

	private bool _attack;

	private float _angle;

	private bool _isHideRock;

	private int _count;

	private MoveDirection _tempDirect;

	private Vector3 arrowAngle;

	private bool _isMoveEnd;
}
