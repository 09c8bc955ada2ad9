/*
 * Moves the player's main shot up its local Y axis each frame while its GameObject is active,
 * which is what isFired reports. It returns to the plane's start point after 0.7 s or on trigger
 * contact other than "Camera Enter". In multiplayer each fire and reset is broadcast, and outside
 * classic mode each fire also launches both side bullets.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	
	private	float fire_time;
	
	public	Transform	BulletTransform;
	public	NSpriteBase[]BulletSprs;
	
	void Start(){
		BulletTransform = transform;
		MakeSafe(false);
		}
	
	void Update(){
		
		// The step is truncated to whole units and the frame time capped at 0.02 s: BulletSpeed
		// 600 at 0.016 s moves 9 units, and never more than 12.
		BulletTransform.localPosition += new Vector3(0, (int)(Plain.main.BulletSpeed * Mathf.Min(Time.deltaTime, 0.02f)),0);
		
		//MakeSafe after 0.7 s
		if(Time.time - fire_time >= 0.7f) MakeSafe(false);
		
		}
	
	public bool isFired{get{return gameObject.active;}}
	
	public void Fire(){
		
			fire_time = Time.time;
			SoundManager.main.PlaySFXOneShot(7);
		
			gameObject.active=true;
		
			if(Multiplayer.main.isMultiplayer)
				Multiplayer.main.SendEvent(MultiplayerEvent.FireBullet,Multiplayer.main.MyID);
				
			if(!Plain.main.ClassicMode){
				Plain.main.TrBullet0.Fire();
				Plain.main.TrBullet1.Fire();
				}
		}
	
	public void MakeSafe(bool safetimeuse){
		
		gameObject.active=false;
		
		BulletTransform.localPosition = Plain.main.StartBullet;
		
		if(Multiplayer.main.isMultiplayer)
				Multiplayer.main.SendEvent(MultiplayerEvent.ResetBullet,Multiplayer.main.MyID);
		
		
		
		}
	
	void OnTriggerEnter(Collider c){
		
		//Ignore Camera Enter
		if(c.tag == "Camera Enter")return;
		
		//Check if fired
		if(isFired) MakeSafe(true);
		
		}
	void OnTriggerExit(Collider c){
				
		if(isFired) MakeSafe(false);
		
		}
	
	}
