/*
 * Runs the bridge at the top of the current map. A Bullet- or Plain-tagged collider destroys it
 * once it has become visible and is not already being destroyed. LocalDestroy plays both wreck
 * animations, adds DestroyScore and advances MapManager's level. It tints any assigned map
 * materials RedColor and, outside classic mode, hides the plane sprite until waitAndWhiteMap
 * restores them after MapRedTime. RemoteDestroy does the same without score or sprite change, and
 * AlignWithMap moves the bridge and area labels after each level change.
 */
using UnityEngine;
using System.Collections;

public class MapBridge : MonoBehaviour {
	
	public	ASprite 		DestroyLeft;
	public	ASprite 		DestroyRight;
	public	NSprite 		BridgeSprite;
	
	public	int   DestroyScore = 300;
	
	public	TextMesh AreaCode0;
	public	TextMesh AreaCode1;
	
	public	Material Map0;
	public	Material Map1;
	public	Color    RedColor;
	public 	float    MapRedTime =1f;
	
	private  static MapBridge refrence;
	
	private  bool _destroying;
	
	/// <summary>
	/// Set by OnBecameVisible and cleared by each destroy, so one sighting allows one destruction.
	/// </summary>
	private  bool in_visible_area;
	
	public static MapBridge main{get{return refrence;}}
	
	public bool isDestrying{get{return _destroying;}}
	
	
	void Awake(){refrence=this;}
	
	void OnTriggerEnter(Collider c){
		
		if(c.gameObject.tag == "Bullet" || c.gameObject.tag == "Plain")
			
			if(!isDestrying && in_visible_area){
				
					LocalDestroy();
					
					// The level sent is the one LocalDestroy has already raised.
					if(Multiplayer.main.isMultiplayer)
						Multiplayer.main.SendEvent(MultiplayerEvent.LevelUP, MapManager.main.CurrentLevel);
					}
		
		}
	
	System.Collections.IEnumerator waitAndWhiteMap(){
		
		yield return new WaitForSeconds(MapRedTime);
		
		if(!Plain.main.ClassicMode)
			Plain.main.PlainSprite.enabled=true; //plain valid again
		
		if(Map0)Map0.color = Color.gray; //valid second area color
		if(Map1)Map1.color = Color.gray; // valid first area color
		
		_destroying=false;
		}
	
	void OnTriggerStay(Collider c){
		// Repeating the enter check lets a contact that began while invisible or mid-destruction
		// count once those clear.
		OnTriggerEnter(c);
		}
	
	void OnBecameVisible(){
		in_visible_area = true;
		}
	
	System.Collections.IEnumerator waitAndAlign(){
		
		yield return new WaitForSeconds(1);
		
		// After a second the wreck sprites are stopped, hidden and set 40 units left and right of
		// the bridge, ready for the next destruction.
		DestroyLeft.StopAnim();DestroyLeft.Visible=false;DestroyLeft.transform.localPosition = transform.localPosition + new Vector3(-40,0,-1);
		DestroyRight.StopAnim();DestroyRight.Visible=false;DestroyRight.transform.localPosition = transform.localPosition + new Vector3(+40,0,-1);
		}
	
	public void AlignWithMap(Map m){
		
		transform.position = m.PivotUP.position + new Vector3(0,68,-2);
		
		AreaCode0.transform.position = m.PivotDOWN.position + new Vector3(300,32,-30);
		AreaCode1.transform.position = m.PivotUP.position + new Vector3(300,32,-30);
		
		// Two-digit labels for the level reached and the next: CurrentLevel 7 gives "Area 07" and
		// "Area 08", and 12 gives "Area 12".
		AreaCode0.text ="Area "+ ((0+MapManager.main.CurrentLevel)<10?"0":string.Empty) + (0+MapManager.main.CurrentLevel);
		AreaCode1.text ="Area "+ ((1+MapManager.main.CurrentLevel)<10?"0":string.Empty) + (1+MapManager.main.CurrentLevel);
		
		StartCoroutine(waitAndAlign());
		}
	
	public void LocalDestroy(){
		
		in_visible_area= false;
		
		_destroying = true;
		
		DestroyRight.gameObject.active=true;
		DestroyLeft.gameObject.active=true;
		
		DestroyLeft.Visible =DestroyRight.Visible =true;
		
		DestroyLeft.PlayAnim(0); DestroyRight.PlayAnim(0);
		
		Plain.main.Score += DestroyScore;
		Plain.main.PlayCrashSound();
		
		MapManager.main.LevelUP();
		
		if(!Plain.main.ClassicMode)
			Plain.main.PlainSprite.enabled=false; // Yeah Invalide Plain
		
		if(Map0)Map0.color = RedColor; //invalide second area color
		if(Map1)Map1.color = RedColor; // invalide first area color
		
		StartCoroutine(waitAndWhiteMap());
		
		Handheld.Vibrate();
		
		}
	
	public void RemoteDestroy(){
		
		in_visible_area= false;
		
		_destroying = true;
		
		DestroyRight.gameObject.active=true;
		DestroyLeft.gameObject.active=true;
		
		DestroyLeft.Visible =DestroyRight.Visible =true;
		
		DestroyLeft.PlayAnim(0); DestroyRight.PlayAnim(0);
		
		Plain.main.PlayCrashSound();
		
		MapManager.main.LevelUP();
		
		if(Map0)Map0.color = RedColor; //invalide second area color
		if(Map1)Map1.color = RedColor; // invalide first area color
		
		StartCoroutine(waitAndWhiteMap());
		
		Handheld.Vibrate();
		
		}
	
	}//End of Class
