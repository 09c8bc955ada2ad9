/*
 * Shows another networked player's plane locally. Position, sprite frame and score arrive through
 * ProcessData, and the bullet moves locally between FireBullet and ResetBullet. It shares
 * Plain.main's arrow, remote score meshes and bullet start point, so coloring or scoring a shadow
 * changes those shared objects. Initialization sets identity and color and then calls
 * ResetPlayingParams; DismissPlayer clears and deactivates it.
 */
using UnityEngine;

public class Shadow : MonoBehaviour {
	public NetworkPlayer PlayerNetwork;
	public int PlayerID;
	public string PlayerName;
	//graphic part
	public FSprite ShadowPlain;
	public NSpriteBase Bullet;
	public Transform MyTransform;
	public Transform BulletTransform;
	//state features
	public bool isFlying;
	public bool isConnected;
	public bool isAlive;
	public bool isMyShadow;
	//score value
	private int score;
	private bool bullet_on_fire;
	/// <summary>
	/// Each assignment, including the reset to 0, rewrites both shared remote score meshes.
	/// </summary>
	public int Score { get { return score; } set { score = value; Plain.main.ScoreRemoteMesh.text = score.ToString(); Plain.main.ScoreRemoteEndMesh.text = score.ToString(); } }

	void OnDisable()
	{
		if(!isMyShadow)
		Plain.main.Arrow.gameObject.active = false;
	}
	
	void OnEnable()
	{
		if(!isMyShadow)
		Plain.main.Arrow.gameObject.active = true;
	}

	void Update()
	{
		if(bullet_on_fire)
			BulletTransform.localPosition += new Vector3(0, (int)(Plain.main.BulletSpeed * Mathf.Min(Time.deltaTime, 0.02f)), 0);
	}
	
	public void FireBullet()
	{
		Bullet.Visible = true;
		BulletTransform.gameObject.active = true;
		bullet_on_fire = true;
	}
	
	public void ResetBullet()
	{
		Bullet.Visible = false;
		bullet_on_fire = false;
		BulletTransform.localPosition = Plain.main.StartBullet;
	}
	
	public void ProcessData(float abs, float x, int frame, int score)
	{
		MyTransform.position = new Vector3(x, abs, -5);
		ShadowPlain.CurrentFrame = frame;
		Score = score;
		Plain.main.ScoreRemoteMesh.renderer.material.color = ShadowPlain.VertexColor;
	}
	
	public void UpdateArrowPosition()
	{	//处理arrow,先处理是否发生了越界的情况
		// diff is the local plane's y minus this shadow's y. Below -500 the shadow is far above,
		// so the arrow points up at local y + 480. Above 80 it is behind, so Height is negated to
		// flip the arrow, which is placed 30 below. Otherwise the arrow is hidden and parked.
		float diff = Plain.main.MyTransform.position.y - MyTransform.position.y;
		if(diff < -500)
		{	//超出上边
			if(!Plain.main.Arrow.Visible)
				Plain.main.Arrow.Visible = true;
			
			if(Plain.main.Arrow.Height < 0)
				Plain.main.Arrow.Height = - Plain.main.Arrow.Height;
			
			Plain.main.ArrowTransform.localPosition 
				= new Vector3(MyTransform.localPosition.x, Plain.main.MyTransform.localPosition.y + 480, Plain.main.MyTransform.localPosition.z);
		}
		else if(diff > 80)
		{	//超出下边，注意下超出下边将它放固定位置，不然在屏幕后面不好看
			if(!Plain.main.Arrow.Visible)
				Plain.main.Arrow.Visible = true;
			if(Plain.main.Arrow.Height > 0)
				Plain.main.Arrow.Height = - Plain.main.Arrow.Height;
			
			Plain.main.ArrowTransform.localPosition 
				= new Vector3(MyTransform.localPosition.x, Plain.main.MyTransform.localPosition.y - 30, Plain.main.MyTransform.localPosition.z);
		}
		else
		{
			if(Plain.main.Arrow.Visible)
				Plain.main.Arrow.Visible = false;
			Plain.main.ArrowTransform.localPosition = new Vector3(0, -20, 0);
		}
	}
	
	public void InitializePlayer(int id, Color c, string n)
	{
		gameObject.SetActiveRecursively(true);
		PlayerID = id;
		PlayerName = n;
		
		ShadowPlain.VertexColor = c;
		Plain.main.Arrow.VertexColor = c;
		Bullet.VertexColor = c;
		Plain.main.ScoreRemoteMesh.renderer.material.color = c;
		
		//手动reset所有数据
		ResetPlayingParams();
	}
	
	public void InitializePlayerForServer(NetworkPlayer p, int id, Color c, string n)
	{
		gameObject.SetActiveRecursively(true);
		PlayerNetwork = p;
		PlayerID = id;
		PlayerName = n;
		
		ShadowPlain.VertexColor = c;
		Plain.main.Arrow.VertexColor = c;
		Bullet.VertexColor = c;
		Plain.main.ScoreRemoteMesh.renderer.material.color = c;
		
		//维护网络参数
		Multiplayer.main.SendAddPlayerForQueue(PlayerID);
		
		//手动reset所有数据
		ResetPlayingParams();
	}
	
	public void ResetPlayingParams()
	{
		//这里排列一下每个player放哪个位置
		Vector2 v = new Vector2(35 - PlayerID % 2 * 70, PlayerID / 2f * -50f);
		
		MyTransform.localPosition = v;
		gameObject.SetActiveRecursively(true);
		Score = 0;
		isConnected = true;
		isFlying = false;
		isAlive = true;
		// isMyShadow is cleared here, so a reset after MarkAsMyShadow undoes the marking.
		isMyShadow = false;
		ShadowPlain.Visible = true;
		Bullet.Visible = false;
	}
	
	public void MarkAsMyShadow()
	{
		Debug.Log ("Mark ME as My Self! " + PlayerID);
		isMyShadow = true;
		
		ShadowPlain.Visible = false;
		Bullet.Visible = false;
		
		//通知其他人这是
		Multiplayer.main.SendMyNameToEveryOne(PlayerID, AirFoxUIMenu.main.PlayerName.text);
	}
	
	public void FlashCrashPlayer()
	{
		// Hides the bullet and fades the plane from full alpha; on EndPlay the alpha is restored
		// and the bullet is shown again.
		Bullet.Visible = false;
		ShadowPlain.SetAlpha(1);
		ShadowPlain.animator.FadeTo(0, ActionSetting.ParamsAnimator(0.05f, 32, true, EaseMode.CubicOut, AnimatorEndAct.Nothing, delegate(Animator a, AnimatorEvent e) {
			if(e == AnimatorEvent.EndPlay)
			{
				Bullet.Visible = true;
				ShadowPlain.SetAlpha(1);
			}
		}));
	}
	
	public void DismissPlayer()
	{
		PlayerID = -1;
		isConnected = false;
		isFlying = false;
		isAlive = false;
		isMyShadow = false;
		Bullet.Visible = false;
		PlayerName = "GALVELIO";
		gameObject.SetActiveRecursively(false);
		MyTransform.parent = Plain.main.ParentMove;
	}
}
