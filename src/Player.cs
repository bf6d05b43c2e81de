using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

// Token: 0x02000026 RID: 38
public class Player : BasicPlayerMove
{
	// Token: 0x06000174 RID: 372 RVA: 0x0000E3F4 File Offset: 0x0000C5F4
	public Player()
	{
		// Entry 0 is the zero rotation that KillPlayer applies so a respawned tank always starts
		// with the same facing.
		List<Vector3> list = new List<Vector3>();
		list.Add(new Vector3(0f, 0f, 0f));
		list.Add(new Vector3(0f, 0f, 180f));
		list.Add(new Vector3(0f, 0f, -90f));
		list.Add(new Vector3(0f, 0f, 90f));
		this._directScale2 = list;
		this._canMove = true;
		this.arrowAngle = Vector3.zero;
	}

	// Token: 0x06000175 RID: 373 RVA: 0x0000E48A File Offset: 0x0000C68A
	private void Awake()
	{
		Player.Instance = this;
	}

	// Token: 0x06000176 RID: 374 RVA: 0x0000C27F File Offset: 0x0000A47F
	public void StopInvoke()
	{
		base.CancelInvoke();
	}

	// Token: 0x06000177 RID: 375 RVA: 0x0000E492 File Offset: 0x0000C692
	private void OnEnable()
	{
		this.EnableProtect(5);
	}

	// Token: 0x06000178 RID: 376 RVA: 0x0000C490 File Offset: 0x0000A690
	public override void Start()
	{
		base.Start();
	}

	// Token: 0x06000179 RID: 377 RVA: 0x0000E49B File Offset: 0x0000C69B
	public void RevivePlayer()
	{
		ManagerController.Instance.GamePopup.HidePoupup();
		Player.Life++;
		ManagerController.Instance.LifeView.text = Player.Life.ToString();
		this.RevivalPlayer();
	}

	// Token: 0x0600017A RID: 378 RVA: 0x0000E4BF File Offset: 0x0000C6BF
	public void EnableProtect(int time)
	{
		this.IsProtecting = true;
		// Cancelling the pending timer means a new shield replaces the old one. A 15 s pickup
		// taken during the 5 s spawn shield lasts the full 15 s.
		base.CancelInvoke("DisableProtect");
		base.Invoke("DisableProtect", (float)time);
		base.transform.Find("Protect").gameObject.SetActive(true);
	}

	// Token: 0x0600017B RID: 379 RVA: 0x0000E4FE File Offset: 0x0000C6FE
	private void DisableProtect()
	{
		base.transform.Find("Protect").gameObject.SetActive(false);
		this.IsProtecting = false;
	}

	// Token: 0x0600017C RID: 380 RVA: 0x0000E51D File Offset: 0x0000C71D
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

	// Token: 0x0600017D RID: 381 RVA: 0x0000E53C File Offset: 0x0000C73C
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
				// Level is capped at 4, and reaching 4 allows two bullets in flight.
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
				// Jumps straight to level 4 and sets HasGun, so the next hit costs one level
				// instead of a life.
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
				// Picking up another freeze restarts the 12 s countdown instead of letting the
				// earlier one end it.
				base.CancelInvoke("ReActiveEnemy");
				// This pauses the DOTween motion of the enemies in the list now; ReActiveEnemy
				// resumes whatever is in the list when it runs.
				foreach (Enemy enemy in EnemyManager.Instance.Enemys)
				{
					enemy.transform.DOPause();
				}
				EnemyManager.Instance.Look = true;
				base.Invoke("ReActiveEnemy", 12f);
				break;
			case 6:
				foreach (Enemy enemy in EnemyManager.Instance.Enemys)
				{
					SoundController.Intance.PlaySound(SoundController.Intance.SoundTangMang, 1f);
					SoundController.Intance.PlayerSoundEffect(1, 1f);
					ManagerController.Instance.EnemyExp.Spawn().transform.position = enemy.transform.position;
					enemy.GetComponent<EnemyPool>().Recycle();
				}
				// The list is cleared after the loop, because it is still being iterated while
				// each enemy is recycled.
				EnemyManager.Instance.Enemys.Clear();
				EnemyManager.Instance.CheckLevelComplete();
				break;
			}
			collider.gameObject.SetActive(false);
		}
	}

	// Token: 0x0600017E RID: 382 RVA: 0x0000E558 File Offset: 0x0000C758
	private void ReActiveEnemy()
	{
		foreach (Enemy enemy in EnemyManager.Instance.Enemys)
		{
			enemy.transform.DOPlay();
		}
		EnemyManager.Instance.Look = false;
	}

	// Token: 0x0600017F RID: 383 RVA: 0x0000E5C0 File Offset: 0x0000C7C0
	public void Hold()
	{
		this._holdTime += Time.deltaTime;
		if (this._holdTime >= 0.4f)
		{
			this._holdTime = 0f;
			this.Fire();
		}
	}

	// Token: 0x06000180 RID: 384 RVA: 0x0000E5F4 File Offset: 0x0000C7F4
	public void Fire()
	{
		if (!this.CanAttack || ManagerController.Instance.GameState < 0)
		{
			return;
		}
		// Restarting the hold timer here makes auto-fire repeat every 0.4 s from the last shot.
		this._holdTime = 0f;
		if (this.NumBullet <= 0)
		{
			return;
		}
		// If a move is still in progress (_canMove false), the shot is only queued through
		// _attack, and MoveComplete fires it when the move ends.
		this._attack = true;
		if (!this._canMove)
		{
			return;
		}
		// NumBullet is the number of shots the player can still fire; DestroyBullet returns one,
		// up to MaxNumBullet.
		this.NumBullet--;
		this.Attack();
	}

	// Token: 0x06000181 RID: 385 RVA: 0x0000E64F File Offset: 0x0000C84F
	public void DestroyBullet()
	{
		if (this.NumBullet < this.MaxNumBullet)
		{
			this.NumBullet++;
		}
	}

	// Token: 0x06000182 RID: 386 RVA: 0x0000E66D File Offset: 0x0000C86D
	public void DpadUp()
	{
		DPadControl.Instance.Reset();
	}

	// Token: 0x06000183 RID: 387 RVA: 0x0000E67A File Offset: 0x0000C87A
	public void DpadDown(int d)
	{
		DPadControl.Instance.Set(d);
		this._tempDirect = (MoveDirection)d;
	}

	// Token: 0x06000184 RID: 388 RVA: 0x0000E68F File Offset: 0x0000C88F
	private bool BetweenValue(float value, float min, float max)
	{
		return value >= min && value <= max;
	}

	// Token: 0x06000185 RID: 389 RVA: 0x0000E6A1 File Offset: 0x0000C8A1
	public void OnMoveStart()
	{
		this.Arrow.gameObject.SetActive(true);
	}

	// Token: 0x06000186 RID: 390 RVA: 0x0000E6B4 File Offset: 0x0000C8B4
	public void OnMoveEnd()
	{
		this.Arrow.gameObject.SetActive(false);
	}

	// Token: 0x06000187 RID: 391 RVA: 0x0000E6C8 File Offset: 0x0000C8C8
	public void JoytickMove(ETCJoystick joystick)
	{
		// 57.29578 is 180/π and converts radians to degrees, so 0 means right, 90 up, and ±180
		// left.
		this._angle = Mathf.Atan2(joystick.axisY.axisValue, joystick.axisX.axisValue) * 57.29578f;
		this.arrowAngle.z = this._angle;
		this.Arrow.eulerAngles = this.arrowAngle;
		// Bounds are inclusive, so exactly 45° counts as Right. When the main direction is
		// blocked, angles near a sector edge try the neighbouring direction; for example, 40°
		// tries Right, then Up.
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

	// Token: 0x06000188 RID: 392 RVA: 0x0000E8E8 File Offset: 0x0000CAE8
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

	// Token: 0x06000189 RID: 393 RVA: 0x0000E938 File Offset: 0x0000CB38
	public void ChangeAnimation()
	{
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		// The animator needs states "Tank1-1" to "Tank1-4".
		this._ani.Play("Tank1-" + Player.Level.ToString());
	}

	// Token: 0x0600018A RID: 394 RVA: 0x0000E964 File Offset: 0x0000CB64
	public void Attack()
	{
		this._attack = false;
		float num = 1.5f;
		Bullet bullet = ManagerController.Instance.PlayerBullet1.Spawn();
		SoundController.Intance.PlayerSoundEffect(0, 1f);
		ManagerController.PlayerBullets.Add(bullet);
		if (Player.Level == 1)
		{
			// Bullet speed depends on level: 4 at level 1 and 8 at levels 2 to 4. Only level 4
			// breaks stone, and any other level keeps 1.5.
			num = 4f;
			bullet.CanDestroyStone = false;
		}
		else if (Player.Level == 2)
		{
			num = 8f;
			bullet.CanDestroyStone = false;
		}
		else if (Player.Level == 3)
		{
			num = 8f;
			bullet.CanDestroyStone = false;
		}
		else if (Player.Level == 4)
		{
			num = 8f;
			bullet.CanDestroyStone = true;
		}
		bullet.transform.position = base.transform.position;
		if (this.CurrentDirection == MoveDirection.Up)
		{
			bullet.GetComponent<Rigidbody2D>().velocity = Vector2.up * num;
		}
		else if (this.CurrentDirection == MoveDirection.Down)
		{
			bullet.GetComponent<Rigidbody2D>().velocity = Vector2.down * num;
		}
		else if (this.CurrentDirection == MoveDirection.Left)
		{
			bullet.GetComponent<Rigidbody2D>().velocity = Vector2.left * num;
		}
		else if (this.CurrentDirection == MoveDirection.Right)
		{
			bullet.GetComponent<Rigidbody2D>().velocity = Vector2.right * num;
		}
		bullet.Direct = this.CurrentDirection;
		bullet.transform.eulerAngles = this._ani.transform.eulerAngles;
	}

	// Token: 0x0600018B RID: 395 RVA: 0x0000EAB1 File Offset: 0x0000CCB1
	public IEnumerator KillPlayer()
	{
		yield return new WaitForFixedUpdate();
		if (!this.IsProtecting)
		{
			int life = Player.Life;
			Player.Life = life - 1;
			// Dropping below 3 lives takes away the second bullet even at level 4; for example, a
			// hit at 3 lives leaves 2 lives and one bullet.
			if (Player.Life < 3)
			{
				this.MaxNumBullet = 1;
				this.NumBullet = 1;
			}
			ManagerController.Instance.LifeView.text = Player.Life.ToString();
			// At zero lives with a loaded video, time is frozen while the popup shows;
			// RevivePlayer restores one life and RevivalPlayer resets timeScale to 1.
			if (Player.Life <= 0)
			{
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
				// HasGun absorbs one hit: the tank loses one level but stays in place, with no
				// explosion or respawn.
				if (this.HasGun)
				{
					this.HasGun = false;
					if (Player.Level > 1)
					{
						int level = Player.Level;
						Player.Level = level - 1;
					}
				}
				else
				{
					Player.Level = 1;
					// Removes this tank from each touching enemy's contact list before it is
					// deactivated, so no enemy keeps a contact with it.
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
					base.transform.eulerAngles = this._directScale2[0];
					base.Invoke("RevivalPlayer", 1f);
				}
				this.ChangeAnimation();
			}
		}
		yield break;
	}

	// Token: 0x0600018C RID: 396 RVA: 0x0000EAC0 File Offset: 0x0000CCC0
	public void SetGameover()
	{
		// Resets timeScale in case the video popup froze time.
		Time.timeScale = 1f;
		base.gameObject.SetActive(false);
		SoundController.Intance.PlayerSoundEffect(2, 1f);
		ManagerController.Instance.GameOver();
	}

	// Token: 0x0600018D RID: 397 RVA: 0x0000EB00 File Offset: 0x0000CD00
	public void RevivalPlayer()
	{
		Time.timeScale = 1f;
		this.moving = true;
		// Kills running tweens without completing them, so a move tween from before death cannot
		// drag the respawned tank away from PlayerPos.
		base.transform.DOKill(false);
		this.CanAttack = true;
		base.transform.position = ManagerController.Instance.PlayerPos;
		// Position is set before reactivation so the tank never appears at its death spot, and
		// OnEnable grants 5 s of protection as well.
		base.gameObject.SetActive(true);
		this.EnableProtect(5);
	}

	// Token: 0x0600018E RID: 398 RVA: 0x0000EB58 File Offset: 0x0000CD58
	public void EnableRock()
	{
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

	// Token: 0x0600018F RID: 399 RVA: 0x0000EBE0 File Offset: 0x0000CDE0
	public void UnableRock()
	{
		// The walls stay solid for 15 s and then blink every 0.5 s. BlinkRock stops after the 10th
		// hide, about 20 ticks or 10 s later, and leaves the walls hidden.
		base.InvokeRepeating("BlinkRock", 0.5f, 0.5f);
	}

	// Token: 0x06000190 RID: 400 RVA: 0x0000EBF4 File Offset: 0x0000CDF4
	public void BlinkRock()
	{
		if (this._isHideRock)
		{
			foreach (Block block in ManagerController.Instance.RocksProtect)
			{
				block.gameObject.SetActive(false);
			}
			// Only hide phases are counted, so each count stands for one full show and hide cycle.
			this._count++;
		}
		else
		{
			ManagerController.Instance.RepairStone();
			foreach (Block block2 in ManagerController.Instance.RocksProtect)
			{
				block2.gameObject.SetActive(true);
				block2.Reset();
			}
		}
		if (this._count >= 10)
		{
			base.CancelInvoke("BlinkRock");
		}
		this._isHideRock = !this._isHideRock;
	}

	// Token: 0x04000204 RID: 516
	public Transform Arrow;

	// Token: 0x04000205 RID: 517
	public static Player Instance;

	// Token: 0x04000206 RID: 518
	public bool CanAttack = true;

	// Token: 0x04000207 RID: 519
	public bool IsProtecting = true;

	// Token: 0x04000208 RID: 520
	public bool HasGun;

	// Token: 0x04000209 RID: 521
	public static int Life = 3;

	// Token: 0x0400020A RID: 522
	public static int Level = 1;

	// Token: 0x0400020B RID: 523
	public Animator _ani;

	// Token: 0x0400020C RID: 524
	public List<Collider2D> _collitions = new List<Collider2D>();

	// Token: 0x0400020D RID: 525
	public int NumBullet = 1;

	// Token: 0x0400020E RID: 526
	public int MaxNumBullet = 1;

	// Token: 0x0400020F RID: 527
	public int NumGiftCollect;

	// Token: 0x04000210 RID: 528
	private List<Vector3> _directScale2;

	// Token: 0x04000211 RID: 529
	private bool _canMove;

	// Token: 0x04000212 RID: 530
	private float _holdTime;

	// Token: 0x04000213 RID: 531
	private bool _attack;

	// Token: 0x04000214 RID: 532
	private float _angle;

	// Token: 0x04000215 RID: 533
	private bool _isHideRock;

	// Token: 0x04000216 RID: 534
	private int _count;

	// Token: 0x04000217 RID: 535
	private MoveDirection _tempDirect;

	// Token: 0x04000218 RID: 536
	private Vector3 arrowAngle;

	// Token: 0x04000219 RID: 537
	private bool _isMoveEnd;
}
