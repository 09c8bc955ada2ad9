/*
 * Owns one instance of each map prefab and the level counter that picks which one is current.
 * NewMapOrder starts a run, and a battle area arming calls ArmBattleField. That randomises the
 * area's enemies and places each from the pools through CreateBattleUnite, mirrored to the other
 * player in multiplayer. Destroying the bridge calls LevelUP, which moves the next map above the
 * current one, and crossing a match line calls MarkMapTraveled to update classic-mode achievements
 * and reset battle areas. RestartCurrentMapWithAnim rebuilds the current level, and CloseOrder
 * frees everything, leaving clevel at -1.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapManager : MonoBehaviour {
	
	public float MapStartY;
	public float MinSpeed = 1;
	public float MaxSpeed = 20;
	
	/// <summary>
	/// LevelUP stops play once clevel reaches this while GameManager reports isTrailVersion.
	/// </summary>
	public int TrailVersionMaxBridges=8;
	
	public int[] SpeedSegments		;
	public int[] SegmentSpeedPercent;
	
	public Pool Feul;
	public Pool Ship;
 	public Pool Heli;
	public Pool Jet;
	
	public  Map[] MapNumeric;
	public  Map[] MapAlphabet;
	
	public  Transform MSDarkRoot;
	public  Transform MSLightRoot;
	public  Transform MSDarkPivot;
	public  Transform MSLightPivot;
	
	private static MapManager refrence;
	
	private int clevel;
	
	/// <summary>
	/// Counts LevelUP calls since NewMapOrder; while above zero, a restart aligns the current map
	/// to the previous one instead of the camera.
	/// </summary>
	private int played_level_counter;// 1 for next after (First, for Prev null after (Second)
	
	private Map[] maps;
	
	public	Map CurrentMap{get{return getMapOfLevel(clevel);}}
	
	public	Map NextMap{get{return getMapOfLevel(clevel+1);}}
	
	public Map PrevMap{get{return getMapOfLevel(clevel-1);}}
	
	public static	MapManager	main {get{return refrence;}}
	
	/// <summary>
	/// clevel is -1 after CloseOrder, and this reports 0 then.
	/// </summary>
	public	int CurrentLevel {get{return Mathf.Max(clevel,0);}}
	
	/// <summary>
	/// Indexes of 100 and up address maps directly, and smaller ones are offset past the alphabet
	/// maps: with 3 alphabet maps, 101 gives maps[1] and 0 gives maps[3].
	/// </summary>
	public 	Map				this[int index]{get{if(index >=100) return maps[index - 100]; else return  maps[index + MapAlphabet.Length];}}
	
	//Achievements
	private int maps_whitout_refueling;
	private int maps_whitout_destroying;
	
	void Awake(){
		
		refrence = this;
		
		#region Instantiate
		// Alphabet instances come first and numeric ones after, which getMapOfLevel and the
		// indexer rely on.
		maps = new Map[MapNumeric.Length + MapAlphabet.Length];
		
		for(int i=0;i<MapAlphabet.Length;i++) maps[i] = Instantiate(MapAlphabet[i]) as Map;
		
		for(int i=MapAlphabet.Length; i<MapAlphabet.Length + MapNumeric.Length; i++){
			maps[i] = Instantiate(MapNumeric[(i - MapAlphabet.Length)]) as Map;
			maps[i].gameObject.SetActiveRecursively(false);
			}
		#endregion
		}
	
	void Start () {
		
		// Closes every map and sets clevel to -1, so nothing shows until NewMapOrder.
		CloseOrder();
		
		}
	
	/* Call for reset/mark map travel
	 * if there is plain
	 * */
	public void MarkMapTraveled(BoxCollider line){
		
		// Only the first map whose match line is this collider is handled, because of the break
		// below.
		for(int i=0; i<maps.Length; i++)
			
				if(maps[i].MatchLineCollider == line){
					
					//Check if achievements runs
					if(Plain.main.ClassicMode){
						
						//2 Maps whitout refueling
						if(!Acheivements.main.isAchievementUnlocked(AchievementIDs.Fly2AreaWithoutRefuel))
							{
								// Counts consecutive maps with no refuel: the first reports 50,
								// the second 100, and any refuel starts the count over.
								if(Plain.main.RefuelEmountInLastArea == 0)
									maps_whitout_refueling++;
								else
									maps_whitout_refueling=0;
								
								if(maps_whitout_refueling == 2)
									Acheivements.main.ReportAhievement(AchievementIDs.Fly2AreaWithoutRefuel,100);
								else if(maps_whitout_refueling == 1)
									Acheivements.main.ReportAhievement(AchievementIDs.Fly2AreaWithoutRefuel, 50);
								}
						
						//3 Maps whitout shooting
						if(!Acheivements.main.isAchievementUnlocked(AchievementIDs.Fly3WithoutShooting))
							{
								// Reports 33, 66 and 100 as the count of maps passed with nothing
								// destroyed reaches 1, 2 and 3.
								if(Plain.main.EnemiesDestroyedInLastArea + Plain.main.FuelTanksDestroyedInLastArea == 0)
									maps_whitout_destroying++;
								
								if(maps_whitout_destroying == 1)
									Acheivements.main.ReportAhievement(AchievementIDs.Fly3WithoutShooting, 33);
								else if(maps_whitout_destroying == 2)
									Acheivements.main.ReportAhievement(AchievementIDs.Fly3WithoutShooting, 66);
								else if(maps_whitout_destroying == 3)
									Acheivements.main.ReportAhievement(AchievementIDs.Fly3WithoutShooting, 100);
								}
						
						//Destroy All Feul
						if(!Acheivements.main.isAchievementUnlocked(AchievementIDs.ShootAllObjects) && Plain.main.FuelTanksDestroyedInLastArea == maps[i].FeulThanksCount && maps[i].FeulThanksCount!=0 )
							Acheivements.main.ReportAhievement(AchievementIDs.ShootAllObjects,100);
						
						}
					
					//First check if freefom play and my plain in last the i call the rest(mp)
					if(!Multiplayer.main.isMultiplayer || Multiplayer.main.isMyPlainLast)
						maps[i].ResetBattleAreas();
					
					break;
					}
		
		}
	
	void _resetAchievementAreaRelatedStates(){
		maps_whitout_destroying=maps_whitout_refueling=0;
		}
	
	[ContextMenu("New Map Order")]
	public void NewMapOrder(){
		NewMapOrder(0);
		}
	
	public void NewMapOrder(int level){
		
		clevel = level;
		played_level_counter=0;
		
		// The current map is placed first, since the next map aligns to its PivotUP.
		CurrentMap.AlignAboveMap(null);
		NextMap.AlignAboveMap(CurrentMap);
		MapBridge.main.AlignWithMap(CurrentMap);
		
		CurrentMap.AlignMapStarter(MSDarkRoot, MSDarkPivot);
		CurrentMap.AlignMapStarter(MSLightRoot, MSLightPivot);
		
		_resetAchievementAreaRelatedStates();
		
		//Arm First Battle Field if Multiplayer and am I in lead or single
		if(!Multiplayer.main.isMultiplayer || Multiplayer.main.isMyPlainInLead)
			CurrentMap.Areas[0].LocalAndRemoteArmed(); //Arm First Batle Area
		
		// Even levels show the light starter and hide the dark one; odd levels do the reverse.
		if(CurrentLevel % 2 == 0){ //Dark Start
				MSDarkRoot.gameObject.SetActiveRecursively(false);
				MSLightRoot.gameObject.SetActiveRecursively(true);
			}
		else{
			MSDarkRoot.gameObject.SetActiveRecursively(true);
			MSLightRoot.gameObject.SetActiveRecursively(false);
			}
		}
	
	public void CloseOrder(){
		clevel = -1;
		
		Feul.ForceFreePool();
		Ship.ForceFreePool();
		Heli.ForceFreePool();
		Jet.ForceFreePool();
		
		for(int i=0; i < maps.Length; i++)
			maps[i].CloseMapData();
		
		}
	
	public void LevelUP(){
		
		// clevel rises before aligning, so NextMap is the one after the map just entered: going
		// from 3 to 4 places level 5's map above level 4's.
		clevel++;
		played_level_counter ++;
		
		NextMap.AlignAboveMap(CurrentMap);
		MapBridge.main.AlignWithMap(CurrentMap);
		
		//basic check no score check needed classic = global
		if(!Multiplayer.main.isMultiplayer && Plain.main.ClassicMode)
			Acheivements.main.CheckAchievement(AchievementCheck.CheckLevel);
		
		//Check Trail 
		if(GameManager.main.isTrailVersion && clevel >= TrailVersionMaxBridges){
			
			//Stop Plain
			Plain.main.TrailCrash();
			
			//Show end sceen
			StartCoroutine(waitAndShowEndScreen());
			
			}
		
		}
	
	System.Collections.IEnumerator waitAndShowEndScreen(){
		
		// The trial message appears 2.5 s after TrailCrash.
		yield return new WaitForSeconds(2.5f);
		
		AirFoxUIMenu.main.ShowTrailMessageAndCloseOnAnswer();
		}
	
	// Called The Battle Field Areas
	public void RestartCurrentMapWithAnim(){
		
		//Call Battle Area Clear remotly
		for(int i=0;i<maps.Length;i++) maps[i].ResetBattleAreas();
		
		//Fresh Items Pools
		Feul.ForceFreePool();
		Ship.ForceFreePool();
		Heli.ForceFreePool();
		Jet.ForceFreePool();
		
		//Arm First Area on Remote and MyNote
		CurrentMap.Areas[0].LocalAndRemoteArmed();
		
		_resetAchievementAreaRelatedStates();
		
		//Align Maps
		CurrentMap.AlignAboveMap(played_level_counter>0? PrevMap : null);
		// With played_level_counter above zero the current map was stacked on the previous one,
		// else on the camera; the next map then follows it.
		NextMap.AlignAboveMap(CurrentMap);
		
		MapBridge.main.AlignWithMap(CurrentMap);
		
		//Anim
		Plain.main.ResetPlainPositionWithAnim();
		
		//Align Starters
		CurrentMap.AlignMapStarter(MSDarkRoot, MSDarkPivot);
		CurrentMap.AlignMapStarter(MSLightRoot, MSLightPivot);
		
		//Push Starters
		if(CurrentLevel % 2 == 0){ //Dark Start
				MSDarkRoot.gameObject.SetActiveRecursively(false);
				MSLightRoot.gameObject.SetActiveRecursively(true);
			}
		else{
			MSDarkRoot.gameObject.SetActiveRecursively(true);
			MSLightRoot.gameObject.SetActiveRecursively(false);
			}
		
		}
	
	/// <summary>
	/// Takes the pooled target at UnitIndexInPool and counts it on both the map and the area. It
	/// then copies the unit's movement settings, records the target in the area and places it at
	/// LocalPos.
	/// </summary>
	public void CreateBattleUnite(PatternUnit unit){
		
			Map map = main[unit.MapIndex];
		
			Target t = null;
		
			switch(unit.Type){
					case EnemyType.Feul	: t = Feul[unit.UnitIndexInPool] as Target; 
										  map.FeulThanksCount++;
										  map.Areas[unit.AreaIndex].FeulThanksCount++;
										  break;
					case EnemyType.Ship	: t = Ship[unit.UnitIndexInPool] as Target; 
										  map.ShipsCount++;
										  map.Areas[unit.AreaIndex].ShipsCount++;
										  break;
					case EnemyType.Jet   : t = Jet [unit.UnitIndexInPool] as Target;
										   map.AeroPlainsCount++;
										   map.Areas[unit.AreaIndex].AeroPlainsCount++;
										   break;
					case EnemyType.Heli : t = Heli [unit.UnitIndexInPool] as Target;
										  map.HelisCount++;   
										  map.Areas[unit.AreaIndex].HelisCount++; 
										  break;
				}
			//SetDirection
			t.Behave = unit.Behave;
		
			t.HalfPPDistance= unit.HalfDistance;
		
			// Dir 1 becomes -1 and Dir 3 becomes 1.
			t.InitDirection = unit.Dir - 2; // Dir - 2
		
			t.WayToMove= unit.WayToMove;
		
			//manual storege target
			if(unit.Type == EnemyType.Jet)
				map.Areas[unit.AreaIndex].JET = t;
			else
				map.Areas[unit.AreaIndex].ManualTarget(t,unit.UnitIndexInArea);
				
			t.CurrentArea=map.Areas[unit.AreaIndex];
		
			//Place In Out Of Screen Pos
			t.PlaceInPosition(unit.LocalPos);
		}
	
	//Generata bettle field rany
	private BehaveType RandomiseBehave(float w){
		
		// From level 2, ten equal outcomes give PingPongMove 5 times, PingPongMove or, for areas
		// 130 wide or more, PingPongHalfMove 3 times, and Static twice. Lower levels pick
		// PingPongHalfMove or Static evenly.
		if(CurrentLevel > 1)
			
			switch(Random.Range(0,10)){
			
					case 0:
					case 1:
					case 2:
					case 3:
					case 4:return BehaveType.PingPongMove;
					case 5:
					case 6:
					case 7: 
						if(w <130)
							return BehaveType.PingPongMove;
						else 
							return BehaveType.PingPongHalfMove;
					case 8:
					case 9:return BehaveType.Static;
				}
		
		else
			
			 if(Random.value < 0.5f)
				return BehaveType.PingPongHalfMove;
		
			else return BehaveType.Static;
		
		return BehaveType.Static;
		}
	
	/// <summary>
	/// With all three types allowed, eleven outcomes give Ship 4, Heli 5 and Feul 2. Pairs split
	/// 3:1 for Ship or Heli over Feul and evenly between Ship and Heli. A single allowed type is
	/// returned directly, and none allowed gives Heli.
	/// </summary>
	private EnemyType RandomiseType(BattleArea b){
		
		/***** ALL *****/
		if(b.Feul && b.Ship && b.Heli)
			
			switch(Random.Range(0,11)){
				case 0:
				case 1:
				case 2:
				case 3: return EnemyType.Ship;
				
				case 4:
				case 5:
				case 6: 
				case 7: 
				case 8: return EnemyType.Heli;
				
				case 9:
				case 10: return EnemyType.Feul;
			}
		
		if(b.Feul && b.Ship)
			
			switch(Random.Range(0,4)){
				case 0:
				case 1:
				case 2: return EnemyType.Ship;
				
				case 3: return EnemyType.Feul;
			}
	
		if(b.Feul && b.Heli)
			
			switch(Random.Range(0,4)){
				case 0:
				case 1:
				case 2: return EnemyType.Heli;
				
				case 3: return EnemyType.Feul;
			}
		
		if(b.Heli && b.Ship)
			
			switch(Random.Range(0,2)){
				
				case 0: return EnemyType.Ship;
				case 1: return EnemyType.Heli;
			}
		
		if(b.Heli) return EnemyType.Heli;
		if(b.Feul) return EnemyType.Feul;
		if(b.Ship) return EnemyType.Ship;
		
		return EnemyType.Heli;
		}
	
	//Battle Field Randomisation
	private void RandomiseBattleField(float x, float y, float w, float h, BattleArea b){
		
			// Height of each enemy's band: height 400 over 5 enemies gives 80, centring enemy i at
			// y + 80(i+0.5).
			float d = h / b.EnemyCount;
		
			PatternUnit unit;
			
			// One unit is reused for every enemy and the jet: MapIndex and AreaIndex are set once,
			// and other fields are set each time.
			unit = new PatternUnit();
			unit.MapIndex = b.MyMap.MapIndex;
			unit.AreaIndex = b.ID;
			
			for(int i=0 ; i < b.EnemyCount ; i++){
				
				unit.Type = RandomiseType(b);
				
				switch(unit.Type){
					case EnemyType.Feul: unit.UnitIndexInPool = Feul.getNextFishIndex(); break;
					case EnemyType.Heli: unit.UnitIndexInPool = Heli.getNextFishIndex(); break;
					case EnemyType.Ship: unit.UnitIndexInPool = Ship.getNextFishIndex(); break;
					}
				
				// A negative index means the pool has none free, so that slot of the area stays
				// empty.
				if(unit.UnitIndexInPool < 0)
					{
						Debug.Log("Warinig: area: " + b.name + " index: " + i + " null enemy!");
						continue;
						}
				
				unit.UnitIndexInArea = i;
				
				unit.Dir = Random.value < 0.5f ? 1 : 3;
				
				unit.WayToMove = Random.Range(50, 450);
				
				// Random.Range with ints excludes the top, so this is w/2 or w/3: width 300 gives
				// 150 or 100.
				unit.HalfDistance = (int)(w / Random.Range(2, 4));
				
				// Areas narrower than 130 centre enemies on x, and wider ones scatter them at
				// least 78 units in from each side, so width 300 gives offsets between -72 and 72.
				// Feul, immovable areas and level 0 stay Static.
				unit.LocalPos = new Vector3(x + (w<130?0:Random.Range(-w/2 + 78, w/2 - 78)),
											y + d * (i+0.5f),
											-1);
				//Determine Behavior
				if(unit.Type != EnemyType.Feul && b.Movable && CurrentLevel > 0)
					unit.Behave = RandomiseBehave(w);
				else
					unit.Behave = BehaveType.Static;
				
				//Emple Unit Creation (localy)
				CreateBattleUnite(unit);
					
				// Enemies are sent to the other player only while it is alive.
				if(Multiplayer.main.isMultiplayer && Multiplayer.main.OtherPlayer.isAlive)
						Multiplayer.main.SendCreateEnemy(unit);
					
				}//End of Main For
			
			//Create Jet
			if(b.Jet && CurrentLevel > 2){
					// A jet is added only from level 3 and in areas that allow one.
					unit.Type = EnemyType.Jet;
					
					unit.UnitIndexInPool = Jet.getNextFishIndex();
					
					// An exhausted pool returns a negative index; then no jet is made.
					if(unit.UnitIndexInPool < 0)
						return;
					
					unit.Behave = BehaveType.PingMove;
				
					// The jet starts 550 units right with Dir 1 or left with Dir 3, at the area's
					// vertical middle.
					if(Random.value < 0.5f){
						unit.Dir = 1;
						unit.LocalPos = new Vector3(550 , y + h/2 , -1.5f);
					
						}
					else{
						unit.Dir = 3;
						unit.LocalPos = new Vector3(-550 , y + h/2, -1.5f);
						}
				
					CreateBattleUnite(unit);
					
					if(Multiplayer.main.isMultiplayer)
						Multiplayer.main.SendCreateEnemy(unit);
				}
		
		}
	
	//Route rendering unit
	public void ArmBattleField(float x, float y, float w, float h, BattleArea b){
		
		
		//In multiplayer create this battle field for both players
		if(Multiplayer.main.isMultiplayer)
			Multiplayer.main.SendArmBattleArea(b);
		
		// In multiplayer the arm message goes out before the enemies are generated and sent.
		RandomiseBattleField(x,y,w,h,b);
		}
	
	/// <summary>
	/// Level to map: even levels use the alphabet maps (stored first in maps), odd levels the
	/// numeric ones, each cycling. Example with 3 alphabet and 2 numeric maps: level 4 gives
	/// maps[2], level 5 gives maps[(2%2)+3] = maps[3]. A level below -1 can give a negative
	/// index.
	/// </summary>
	private Map getMapOfLevel(int l){
		// C# keeps the sign of the dividend, so level -1 (PrevMap at level 0) takes the numeric
		// branch. Its index is -1, and with 3 alphabet and 2 numeric maps it gives maps[-1 % 2 +
		// 3] = maps[2].
		if((l) % 2 == 0) //Alphabet
			{
			int index = (l) / 2;
			return maps[index % MapAlphabet.Length];
			}
		else
			{ //Numeric
				int index = (l - 1) / 2;
			return maps[index % MapNumeric.Length + MapAlphabet.Length];
			}
		}
	
	}//End of Class
