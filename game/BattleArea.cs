/*
 * A trigger box that spawns its enemy wave once. When a collider tagged "Camera Enter" touches it
 * while the plane flies, and the local player is alone or leads, it arms, allocates EnemyCount
 * slots and asks MapManager to fill its box. Spawned targets are stored through ManualTarget or
 * JET. The clear methods kill what remains and reset arming so the area can fire again.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class BattleArea : MonoBehaviour {

	public int	   ID;
	public bool 	Jet;
	public bool 	Ship=true;
	public bool 	Heli=true;
	public bool 	Feul=true;
	public bool 	Movable=true;

	public int EnemyCount=5;
	
	public Map 		MyMap;
	public BoxCollider MyBoxCollider;
	
	private Target[] TargetsAlive;
	
	[System.NonSerialized]
	public Target JET=null;
	
	[System.NonSerialized]
	public  int AeroPlainsCount = 0;
	
	[System.NonSerialized]
	public  int ShipsCount = 0;
	
	[System.NonSerialized]
	public  int HelisCount = 0;
	
	[System.NonSerialized]
	public  int FeulThanksCount = 0;
	
	private bool called_from_stay=false;
	private bool armed=false;
	
	void Start(){
		
		MyBoxCollider = collider as BoxCollider;
		}
		
	void OnTriggerEnter(Collider c){
			   if(c.tag=="Camera Enter"&&!armed && Plain.main.isFlying){
					   		
							 if(!Multiplayer.main.isMultiplayer || Multiplayer.main.isMyPlainInLead){
								  //ArmeMyArea (Local And Remote)
									 LocalAndRemoteArmed();
								 	}
								
						  }
		}
	void OnTriggerStay(Collider c){
					// Retries the enter check only once per arming cycle; if it fails then, later
					// stays do nothing until a clear resets called_from_stay.
					if(!called_from_stay && !armed){
							called_from_stay=true;
					  		OnTriggerEnter(c);
							}
		}
	
	public void ManualTarget(Target t, int index){
		
		TargetsAlive[index] =t;
		}
	
	public void LocalAndRemoteArmed(){
		
		// TargetsAlive must exist before ArmBattleField, because spawning writes each enemy into
		// it through ManualTarget. The y passed is the box bottom: centre 500 and height 400 give
		// 300.
		if(!armed){
			armed=true;
			TargetsAlive=new Target[EnemyCount];
			MapManager.main.ArmBattleField(
										MyBoxCollider.bounds.center.x,
										MyBoxCollider.bounds.center.y-MyBoxCollider.bounds.size.y/2,
										MyBoxCollider.bounds.size.x,
										MyBoxCollider.bounds.size.y,
										this);
			}
		
		}
		
	public void RemoteArmed(){
		
		if(!armed){
			// Only allocates slots; no enemies are spawned here.
			TargetsAlive=new Target[EnemyCount];
			armed=true;
			}
		else{
			Debug.LogWarning("This area: "+ID+" in map: "+MyMap.name+" is already armed!");
			}
		
		}
	
	public void LocalClearUnit(Target t){
		
		// Needs a prior arming, since TargetsAlive is allocated only then.
		for(int i=0;i< TargetsAlive.Length; i++)
			if(t==TargetsAlive[i]){
				TargetsAlive[i]=null;
				break;
				}
		
		}
	
	//Local Clear Area
	public void LocalClearArea(){
		
			armed = false; //contain set area not armed
			called_from_stay=false;
			
			// The length check skips killing if EnemyCount changed since arming.
			if(TargetsAlive != null && TargetsAlive.Length==EnemyCount)
				for(int i=0;i<EnemyCount;i++)
					if(TargetsAlive[i]!= null) TargetsAlive[i].ForceKill();
				
			if(JET!=null) JET.ForceKill();
			
			if(Multiplayer.main.isMultiplayer && Plain.main.State != PlainState.Closed)
				Multiplayer.main.SendClearBattleArea(this);
			
			AeroPlainsCount = ShipsCount=HelisCount=FeulThanksCount=0;
		}
	
	public void RemoteClear(int index){
		
		TargetsAlive[index]=null;
		AeroPlainsCount = ShipsCount=HelisCount=FeulThanksCount=0;
		}
	
	//Freshe Restart
	public void RemoteClear(){
		
			armed = false; //contain set area not armed
			called_from_stay=false;
			
			if(TargetsAlive != null && TargetsAlive.Length==EnemyCount)
				for(int i=0;i<EnemyCount;i++)
					if(TargetsAlive[i]!= null) TargetsAlive[i].ForceKill();
				
			if(JET!=null) JET.ForceKill();
			
			AeroPlainsCount = ShipsCount=HelisCount=FeulThanksCount=0;
		}
	
	}//End Of Class
