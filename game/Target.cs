/*
 * Runs one pooled enemy through placement, movement, collision and destruction. PlaceInPosition
 * revives it and picks a speed from the map level. Update waits until the plane is within
 * WayToMove, then moves the enemy by its BehaveType. OnTriggerEnter destroys it on a bullet or
 * plane hit once it has been seen on screen; other contacts reverse it.
 */
using UnityEngine;

/*同步之后的target*/
public class Target : MonoBehaviour, Fish {
	//所有进入飞机android监测的怪兽
	public int DestroyScore;
	public float MinSpeed = 300;
	public float MaxSpeed = 600;
	public float WayToMove = 300;
	public ASprite DestroyAnim;
	public NSpriteBase Sprite;
	public EnemyType Type;
	public int IndexInPool;
	public BehaveType Behave = BehaveType.Static;
	public int InitDirection = -1;
	public int HalfPPDistance = 100;
	public Collider MyCollider;
	public BattleArea CurrentArea;
	public float Speed;
	//上面这些是初始化要配置的属性
	//////////////////////////////////////////////
	//下面这些是在游戏中初始化的Runtime attributes
	private int frames_after_dir_change;
	private bool moving;
	private bool destroying;
	private int dir = -1;
	private bool in_visible_area;
	private float start_x;
	private Pool manager;

	/// <summary>
	/// Searches the pool for this object and stores its slot in IndexInPool, or -1 if it is absent.
	/// </summary>
	public Pool Manager { get { return manager; } set { manager = value; IndexInPool = -1; for(int i = 0; i < manager.Size; i++) if(manager[i] == this) { IndexInPool = i; break; } } }
	/// <summary>
	/// Alive stays true while the enemy or its destroy animation is active. Setting it false swaps
	/// the enemy for the playing destroy animation. For the fuel tank Plain currently holds, it
	/// also calls Plain's trigger exit with this collider.
	/// </summary>
	public bool Alive { get { return gameObject.active || DestroyAnim.gameObject.active || DestroyAnim.Visible; } set { if(value) { gameObject.active = true; DestroyAnim.gameObject.active = false; DestroyAnim.Visible = false; DestroyAnim.StopAnim(); } else { in_visible_area = false; gameObject.active = false; DestroyAnim.gameObject.active = true; DestroyAnim.Visible = true; DestroyAnim.PlayAnim(0); if(Type == EnemyType.Feul && Plain.main.CurrentFeulTank == this) { Plain.main.OnTriggerExit(MyCollider); } } } }
	
	/// <summary>
	/// Returns the enemy to the resting pool state, with the enemy and animation hidden and the
	/// area link and flags cleared.
	/// </summary>
	void _safe_alive_params()
	{	//安全的
		gameObject.active = false;
		DestroyAnim.gameObject.active = false;
		DestroyAnim.Visible = false;
		DestroyAnim.StopAnim();
		CurrentArea = null;
		destroying = false;
		in_visible_area = false;
	}
	
	void Start()
	{
		MyCollider = collider;
		DestroyAnim.OnAnimationEnded += _on_destroyanim_ended;
	}

	void OnTriggerEnter(Collider c)
	{
		// Only bullets, or the plane hitting a non-fuel enemy, can destroy. The destroying flag
		// prevents repeated contacts from scoring twice.
		if(!destroying && (c.gameObject.tag == "Bullet" || (c.gameObject.tag == "Plain" && Type != EnemyType.Feul)))
		{
			// Hits that land before OnBecameVisible has fired are ignored here.
			if(in_visible_area)
			{
				Alive = false;
				destroying = true;
				Plain.main.PlayCrashSound();
				if(Multiplayer.main.isMultiplayer)
				{
					Multiplayer.main.SendEnemyEvent(this, EnemyEvent.Destroy);
				}
				Plain.main.Score += DestroyScore;
				if(CurrentArea == null)
				{	//出问题了
					Debug.LogError("Target: " + name + " With no area!!!");
				}
				else 
				{
					// Jets are held in the area's JET slot rather than its unit list.
					if(Type != EnemyType.Jet)
						CurrentArea.LocalClearUnit(this);
					else
						CurrentArea.JET = null;
					
					CurrentArea = null;
				}
				
				switch(Type)
				{
				case EnemyType.Feul:
					Plain.main.DestroyedFuelPluPlus();
					break;
				case EnemyType.Heli:
					Plain.main.DestroyedHelisPlusPlus();
					break;
				case EnemyType.Ship:
					Plain.main.DestroyedShipsPlusPlus();
					break;
				case EnemyType.Jet:
					Plain.main.DestroyedJetPlusPlus();
					break;
				}
				return;
			}
		}
		
		// Other contacts reverse moving non-fuel, non-jet enemies. Contacts within five frames of
		// the last flip are ignored.
		if(c.tag != "Jet" && Type != EnemyType.Feul && Type != EnemyType.Jet && Behave != BehaveType.Static)
		{
			if(frames_after_dir_change > 5)
			{
				if(!moving) //如果还没开始动就碰到了，乖乖死掉，这情况仅限出现在窗口之外的时候很靠近窗口边界被发射的导弹轰中
					ForceKill();
				frames_after_dir_change = 0;
				dir *= -1;
				if(dir < 0)
				{
					Sprite.Clockwise = true;
				}
				else
				{
					Sprite.Clockwise = false;
				}
			}
		}
	}
	
	void OnBecameVisible()
	{
		in_visible_area = true;
	}
	
	public void BeginMove()
	{
		moving = true;
	}
	
	void Update()
	{
		if(!Plain.main.isFlying && !(Multiplayer.main.isMultiplayer && Multiplayer.main.OtherPlayer.isFlying))
			return;
		
		if(!moving)
		{
			// Movement starts once the enemy is less than WayToMove above the plane, which is 300
			// by default.
			if(WayToMove > transform.position.y - Plain.main.transform.position.y)
			{
				if(Multiplayer.main.isMultiplayer)
				{
					Multiplayer.main.SendEnemyEvent(this, EnemyEvent.BeginMove);
				}
				BeginMove();
			}
			else
			{
				return;
			}
		}
		if(frames_after_dir_change < 100)
			frames_after_dir_change++;
		
		switch(Behave)
		{
		case BehaveType.PingMove:
			transform.localPosition += new Vector3(Mathf.Min(Time.deltaTime, 0.02f) * Speed * dir, 0, 0);
			if(dir > 0)
			{
				// PingMove wraps around: passing x 550 moves the enemy to -550, and the reverse.
				if(transform.position.x > 550)
				{
					transform.position = new Vector3(-550, transform.localPosition.y, transform.localPosition.z);
				}
			}
			else
			if(dir < 0)
			{
				if(transform.position.x < -550)
				{
					transform.position = new Vector3(550, transform.localPosition.y, transform.localPosition.z);
				}
			}
			break;
		case BehaveType.PingPongMove:
			// PingPongMove turns only through collisions in OnTriggerEnter.
			transform.localPosition += new Vector3(Mathf.Min(Time.deltaTime, 0.02f) * Speed * dir, 0, 0);
			
			break;
		case BehaveType.PingPongHalfMove:
			transform.localPosition += new Vector3(Mathf.Min(Time.deltaTime, 0.02f) * Speed * dir, 0, 0);
			// Beyond HalfPPDistance from start_x, the enemy turns. The five-frame guard keeps it
			// from flipping every frame while it is still out of range.
			if(Mathf.Abs(transform.position.x - start_x) > HalfPPDistance)
			{
				if(frames_after_dir_change > 5)
				{
					frames_after_dir_change = 0;
					dir *= -1;
					if(dir < 0)
					{
						Sprite.Clockwise = true;
					}
					else
					{
						Sprite.Clockwise = false;
					}
				}
			}
			break;
		}
	}
	
	public void ForceKill()
	{
		_safe_alive_params();
	}
	
	void _on_destroyanim_ended(AnimBase a)
	{
		_safe_alive_params();
	}

	public void PlaceInPosition(Vector3 pos)
	{
		Alive = true;
		
		Speed = MinSpeed;
		{
			// Uses the highest SpeedSegments threshold the level reaches. With Min 300, Max 600
			// and a percent of 50, Speed is 450; with no match it stays MinSpeed.
			for(int i = MapManager.main.SpeedSegments.Length - 1; i >= 0; i--)
			{
				if(MapManager.main.CurrentLevel >= MapManager.main.SpeedSegments[i])
				{
					Speed = MinSpeed + (MaxSpeed - MinSpeed) * MapManager.main.SegmentSpeedPercent[i] / 100;
					break;
				}
			}
		}
		
		dir = InitDirection;
		if(Type != EnemyType.Feul)
		{
			if(dir < 0)
			{
				Sprite.Clockwise = true;
			}
			else
			{
				Sprite.Clockwise = false;
			}
		}
		start_x = pos.x;
		transform.position = pos;
	}

	public void RemoteDestroy()
	{
		// Does the same removal as a local hit, without score, sound, counters or a network
		// message.
		Alive = false;
		
		//防止出巨大bug，添加自然删除
		if(Type != EnemyType.Jet)
			CurrentArea.LocalClearUnit(this);
		else
			CurrentArea.JET = null;
		
		CurrentArea = null;
	}
}
