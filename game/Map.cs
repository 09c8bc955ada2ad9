using UnityEngine;

public class Map : MonoBehaviour {
	
	public int MapIndex;
	
	public Transform PivotUP;
	public Transform PivotDOWN;
	
	public Transform MapTransform;
	
	public BoxCollider MatchLineCollider;
	
	public BattleArea[] Areas;
	
  	public int AeroPlainsCount;
	
	public int ShipsCount;
		
	public int HelisCount;
		
	public int FeulThanksCount;
	
	void Start () {
		
		MapTransform  = transform;
		}
	
	//Call this one MapBrige reced (Plain Collide with it)
	public void CloseMapData(){
			
			// Deactivating the map and clearing its areas reverts every spawned target and zeroes
			// the per-map counts used by the fuel achievement.
			gameObject.SetActiveRecursively(false);
			
			for(int i=0 ; i<Areas.Length;i++)
				Areas[i].LocalClearArea();
			
			FeulThanksCount =AeroPlainsCount=ShipsCount=HelisCount=0;
		}
	
	//Call this when player killed on this map or never go to the next (will be created by mapmanager)
	public void ResetBattleAreas(){
		
		//if freefom play clear the area on remote or this will contain null areas elments
		
		if(!Multiplayer.main.isMultiplayer)
			for(int i=0 ; i<Areas.Length;i++)
				Areas[i].LocalClearArea();
		else
			for(int i=0 ; i<Areas.Length;i++){
				
				// In multiplayer the clear is also sent from here, on top of any send from
				// LocalClearArea itself.
				Areas[i].LocalClearArea();
				
				Multiplayer.main.SendClearBattleArea(Areas[i]);
				}
		
		FeulThanksCount =AeroPlainsCount=ShipsCount=HelisCount=0;

		}
	
	//Alignment
	public void AlignMapStarter(Transform starter, Transform pivit){
		
		// Moves the starter by the offset between this map's bottom pivot and the starter's pivot,
		// so the two match in x and y.
		Vector3 dif = PivotDOWN.position - pivit.position; //PivotUP dif is Zero
		
		starter.position += new Vector3(dif.x, dif.y , 0);
		
		}
	
	public void AlignAboveMap(Map m){
		
		gameObject.SetActiveRecursively(true);
		
		if(m == null){ //align to camera
			
			// Without a map below, the bottom pivot is set at half the camera height below centre
			// plus MapStartY.
			Vector3 dif = new Vector3(0, -(GameManager.Main2DCamera.Height/2)
											+ (MapManager.main.MapStartY),10) // +10 for bridge alignment (bug in unity)
											- PivotDOWN.position;
			
			MapTransform.position += dif;
			}
		else{
		
			// Stacks this map so its bottom pivot lands on the lower map's top pivot.
			Vector3 dif = m.PivotUP.position -  PivotDOWN.position;
			
			MapTransform.position += dif;
			}
		
		}
	
	[ContextMenu("Alive")]
	void Alive(){
		AlignAboveMap(null);
		}
	
	[ContextMenu("Find Battle Areas")]
	void FindAreas(){
		Transform roottr=MapTransform.FindChild("Battle Areas");
		
		if(roottr == null)roottr = MapTransform.FindChild("- Battle Area");
		
		if(roottr == null)roottr = MapTransform.FindChild("Battle Area");
		
		Areas = new BattleArea[roottr.childCount];
		
		foreach(Transform t in roottr){
			// Area children must be named 1..N; the name minus one becomes the array index and the
			// ID.
			int i=int.Parse(t.name)-1;
			Areas[i] = t.GetComponent<BattleArea>();
			Areas[i].ID=i;
			Areas[i].MyMap=this;
			}
		}
	
	[ContextMenu("Collider Battle Areas")]
	void AreasCollider(){
		for(int i=0;i<Areas.Length;i++)
			Areas[i].MyBoxCollider = Areas[i].collider as BoxCollider;
		}
	
	
	[ContextMenu("Make Mathch Line")]
	void AddMatchLine(){
			
			GameObject tempObj = new GameObject();
			tempObj.transform.parent = transform;
			tempObj.transform.localPosition = new Vector3(0,2500,0);
			BoxCollider tempCol = tempObj.AddComponent<BoxCollider>();
			tempCol.size = new Vector3(1000,50,10);
			tempObj.name ="Match Line";
			tempObj.layer = LayerMask.NameToLayer("MatchLine");
			tempObj.tag = "Match Line";
		}
	
	}//End Of Class
