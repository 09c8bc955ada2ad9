/*
 * Moves one side bullet of the triple shot diagonally, tilted by ThripleBulletAngle on the side
 * FireDirection gives. It returns untilted to the plane's start point after 0.7 s or on trigger
 * contact other than "Camera Enter". It sends nothing over the network, and Bullet.Fire launches
 * it.
 */
using UnityEngine;

public class BulletTr : MonoBehaviour {
	
	private	float fire_time;
	
	public 	Transform	BulletTransform;
	
	public	int			FireDirection=1;
	public	float 		SpeedCorrection =0.5f;
	
	void Start(){
		
		BulletTransform = transform;
		
		MakeSafe(false);
		
		}
	
	void Update(){
		
		// X uses the same truncated step as Y, scaled: a step of 9 with FireDirection -1 and
		// SpeedCorrection 0.5 gives (-4.5, 9).
		BulletTransform.localPosition += new Vector3((int)(Plain.main.BulletSpeed * Mathf.Min(Time.deltaTime, 0.02f)) * FireDirection * SpeedCorrection , (int)(Plain.main.BulletSpeed * Mathf.Min(Time.deltaTime, 0.02f)),0);
		
		//MakeSafe after 0.7 s
		if(Time.time - fire_time >= 0.7f) MakeSafe(false);
		
		}
	
	public bool isFired{get{return gameObject.active;}}
	
	public void Fire(){
		
			fire_time = Time.time;
			
			gameObject.active=true;
			
			BulletTransform.localRotation = Quaternion.Euler(0,0,-FireDirection  * Plain.main.ThripleBulletAngle);
			
		}
	
	public void MakeSafe(bool safetimeuse){
		
		gameObject.active=false;
		
		BulletTransform.localPosition = Plain.main.StartBullet;
		BulletTransform.localRotation = Quaternion.identity;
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
