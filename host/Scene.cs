// The scene the start builds. The Unity project's scene file is not here: this builds, in code, every
// object and serialized field that the scripts read, with plain values for a 960x640 landscape Android
// screen, and the project settings the scene relies on (tags, layer names, the layer collision matrix).
// Art is blank placeholders, sounds blank clips with a length. Prefabs (maps, targets, the shadow) are
// inactive template objects that the scripts instantiate.
using System.Collections.Generic;
using UnityEngine;

public static class Scene
{
	/// <summary>The menu: its pages, the open one (AirFoxUIMenu is its customizer).</summary>
	public static UIMenu Menu;
	/// <summary>The main camera (Camera2D, 960x640), a child of the plane's scrolling parent.</summary>
	public static Camera Camera;

	// Layers (0-7 are Unity's own). The menu's buttons are the only colliders FingerManager touches.
	const int UILayer = 8, PlainLayer = 9, BulletLayer = 10, EnemyLayer = 11, LandLayer = 12,
		AreaLayer = 13, CameraEnterLayer = 14, MatchLineLayer = 15;
	static readonly string[] LayerNames = { "UI", "Plain", "Bullet", "Enemy", "Land", "BattleArea", "CameraEnter", "MatchLine" };

	/// <summary>Which layers meet (every other pair is ignored): battle areas meet only the camera's
	/// "Camera Enter" trigger, the plane never meets its bullets, the menu's layer meets nothing.</summary>
	static readonly int[,] Meet = {
		{ PlainLayer, EnemyLayer }, { PlainLayer, LandLayer }, { PlainLayer, MatchLineLayer },
		{ BulletLayer, EnemyLayer }, { BulletLayer, LandLayer }, { BulletLayer, CameraEnterLayer },
		{ EnemyLayer, EnemyLayer }, { EnemyLayer, LandLayer }, { AreaLayer, CameraEnterLayer },
	};

	/// <summary>Colliders of the game are this deep, so that z never keeps two of them apart.</summary>
	const float Deep = 1000f;

	/// <summary>
	/// Each EventID's spot on the 960x640 view: {id, column, row}, x = -360 + 80 column, y = 270 - 60 row
	/// (the view's centre is 0,0). A button of that id sits there on every page that has it, so no two
	/// buttons overlap. The options window's buttons are at their spots while it is open (105, its tab,
	/// also shows at x -440 while it is closed); the game controls are on the left (left-handed; the
	/// right-handed mirror puts them at -x).
	/// </summary>
	static readonly int[,] Spots = {
		{ -1, 0, 0 }, { -2, 1, 0 }, { 121, 6, 0 }, { 123, 7, 0 }, { 122, 8, 0 }, { 501, 9, 0 },
		{ 101, 0, 1 }, { 131, 1, 1 }, { 132, 2, 1 }, { 100, 3, 1 }, { 102, 4, 1 },
		{ 103, 5, 1 }, { 104, 6, 1 }, { 106, 7, 1 }, { 108, 8, 1 }, { 109, 9, 1 },
		{ 110, 0, 2 }, { 201, 1, 2 }, { 202, 2, 2 }, { 203, 3, 2 }, { 204, 4, 2 },
		{ 208, 5, 2 }, { 213, 6, 2 }, { 216, 7, 2 }, { 217, 8, 2 }, { 218, 9, 2 },
		{ 141, 0, 3 }, { 142, 1, 3 }, { 143, 2, 3 }, { 144, 3, 3 }, { 133, 4, 3 },
		{ 145, 5, 3 }, { 183, 6, 3 }, { 181, 7, 3 }, { 182, 8, 3 }, { 107, 9, 3 },
		{ 184, 5, 4 }, { 151, 6, 4 }, { 171, 7, 4 }, { 161, 8, 4 }, { 162, 9, 4 },
		{ 205, 0, 5 }, { 206, 1, 5 }, { 214, 2, 5 }, { 207, 3, 5 },
		{ 163, 5, 5 }, { 164, 6, 5 }, { 152, 7, 5 }, { 153, 8, 5 },
		{ 209, 0, 6 }, { 210, 1, 6 }, { 211, 2, 6 }, { 215, 3, 6 }, { 105, 5, 6 },
		{ 603, 1, 7 }, { 212, 2, 7 }, { 219, 3, 7 },
		{ 601, 0, 8 }, { 602, 2, 8 }, { 605, 3, 8 },
		{ 604, 1, 9 },
	};

	static Texture2D Art;

	/// <summary>
	/// Builds the scene anew (engine state reset, PlayerPrefs kept in prefsFile, Random seeded) and
	/// loads it: every object is awoken as a scene load does.
	/// </summary>
	public static void Load(int seed, string prefsFile)
	{
		UnityPlayer.Reset(prefsFile);
		Random.seed = seed;
		Application.platform = RuntimePlatform.Android;
		Screen.width = 960;
		Screen.height = 640;
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		Settings();
		Art = new Texture2D(64, 64);

		Transform move = BuildCamera();
		BuildManagers(move);
		GameUI ui = BuildPlain(move);
		BuildMaps();
		BuildMultiplayer();
		BuildMenu(move, ui);

		UnityPlayer.LoadScene();
	}

	/// <summary>
	/// Layer names and the collision matrix. The tags the scene uses ("MainCamera", "Camera Enter",
	/// "Bullet", "Plain", "Feul", "Match Line", "Jet") need no declaring in the engine stand-in.
	/// </summary>
	static void Settings()
	{
		for (int i = 0; i < LayerNames.Length; i++)
			LayerMask.SetLayerName(UILayer + i, LayerNames[i]);
		for (int a = 0; a < 32; a++)
			for (int b = a; b < 32; b++)
				Physics.IgnoreLayerCollision(a, b, true);
		for (int i = 0; i < Meet.GetLength(0); i++)
			Physics.IgnoreLayerCollision(Meet[i, 0], Meet[i, 1], false);
	}

	#region Camera, managers, services
	/// <summary>
	/// The plane's scrolling parent (Plain.ParentMove) with the camera 50 behind it, and the camera's
	/// "Camera Enter" trigger, 200 high, just above the view: a battle area it reaches is armed.
	/// </summary>
	static Transform BuildCamera()
	{
		GameObject move = Make("Parent Move", null, 0, 0, -50);
		move.AddComponent<GOAnimator>();

		GameObject cam = Make("Main Camera", move.transform, 0, 0, -50);
		cam.tag = "MainCamera";
		Camera2D c2d = cam.AddComponent<Camera2D>();
		Camera = cam.GetComponent<Camera>();
		c2d.OrthoCam = Camera;
		c2d.Mode = Camera2DMode.SmartFill;
		c2d.Landscape = true;
		c2d.Depth = 200;

		GameObject enter = Make("Camera Enter", cam.transform, 0, 420, 100);
		Box(enter, 960, 200, Deep);
		Tag(enter, "Camera Enter", CameraEnterLayer);
		return move.transform;
	}

	static readonly string[] Sounds = { "crash 0", "crash 1", "crash 2", "crash 3", "crash", "engine", "fuel alarm", "fire", "refuel", "fuel full" };

	/// <summary>"Manager - Core" (the name the Android side sends to), the services, the achievements.</summary>
	static void BuildManagers(Transform move)
	{
		GameObject core = Make("Manager - Core", null, 0, 0, 0);
		GameManager gm = core.AddComponent<GameManager>();
		gm.isMarkedTrailVersion = true;
		gm.TimeScalePause = true;
		gm.SaveCalibrationSetting = true;
		gm.PauseOnFocuseLost = true;
		gm.AppName = "River Shooter";
		gm.LiteVersionStoreID = "500000001";
		gm.FullVersionStoreID = "500000002";
		gm.BundleVersion = "1.0";
		gm.FacebookPage = "ExampleStudio.Game";
		gm.AndroidLiteID = "com.example.rivershooter.lite";
		gm.AndroidFullID = "com.example.rivershooter";

		DeviceManager dm = core.GetComponent<DeviceManager>();
		dm.Orientation = iPhoneOrientationGalvelio.Landscape;
		// The screen takes the device's orientation at start and then keeps it, so flip screen (205) holds.
		dm.UnityRotate = false;

		FingerManager fm = core.GetComponent<FingerManager>();
		fm.ForceMouseTouch = false;
		fm.MaxMultitouchFingers = 4;
		fm.Culling = 1 << UILayer;

		SoundManager sm = core.GetComponent<SoundManager>();
		sm.SFXSounds = new AudioClip[Sounds.Length];
		for (int i = 0; i < Sounds.Length; i++)
			sm.SFXSounds[i] = new AudioClip(Sounds[i], i == 7 ? 0.3f : 1.5f);
		sm.MusicSounds = new AudioClip[] { new AudioClip("music", 90f) };

		Make("URLConnection", null, 0, 0, 0).AddComponent<URLConnection>();
		Make("FPS", null, 0, 0, 0).AddComponent<FPS>();
		Make("Leaderboard Manager", null, 0, 0, 0).AddComponent<LeaderboardManager>();

		Acheivements ach = Make("Achievements", null, 0, 0, 0).AddComponent<Acheivements>();
		ach.AchievementsGeneralString = "com.example.rivershooter.achievement.";
		ach.Titles = new string[Achievements.GetLength(0)];
		ach.Messages = new string[Achievements.GetLength(0)];
		for (int i = 0; i < ach.Titles.Length; i++)
		{
			ach.Titles[i] = Achievements[i, 0];
			ach.Messages[i] = Achievements[i, 1];
		}
		// The banner slides in from y 800 to 275 of the view, over everything.
		ach.AcheivementSpr = Sprite("Achievement Banner", move, 0, 800, 0, 420, 80);
		ach.TitleTxt = Text("Achievement Title", ach.AcheivementSpr.transform, 0, 14, -1, string.Empty);
		ach.DescTxt = Text("Achievement Message", ach.AcheivementSpr.transform, 0, -14, -1, string.Empty);
	}

	/// <summary>Title and message of each AchievementIDs value up to ResetAndRemakeAll (by number).</summary>
	static readonly string[,] Achievements = {
		{ "Area 10", "Fly to area 10" }, { "Area 50", "Fly to area 50" },
		{ "Area 150", "Fly to area 150" }, { "Area 300", "Fly to area 300" },
		{ "Pacifist", "Fly 3 areas without shooting" }, { "Sailor Hunter", "Shoot 100 ships" },
		{ "Heli Hunter", "Shoot 100 helicopters" }, { "Heli Master", "Shoot 1000 helicopters" },
		{ "Fleet Master", "Shoot 1000 ships" }, { "Jet Hunter", "Shoot 50 jets" },
		{ "Jet Master", "Shoot 100 jets" }, { "Long Haul", "Fly 2 areas without refueling" },
		{ "Clean Sweep", "Shoot all fuel tanks of an area" }, { "Pilot", "Try the 3 control modes" },
		{ "10,000", "Make 10,000 points" }, { "100,000", "Make 100,000 points" },
		{ "500,000", "Make 500,000 points" }, { "1,000,000", "Make 1,000,000 points" },
		{ "Credits", "Visit the credits" }, { "News", "Read the news" },
		{ "Rated", "Rate the game" }, { "Friends", "Tell 3 friends by mail" },
		{ "Shared", "Post your statistics on Facebook" }, { "Again", "Reset and earn them all again" },
	};

	static TicketObjectWithDate Ticket(string name)
	{
		TicketObjectWithDate t = Make(name + " Ticket", null, 0, 0, 0).AddComponent<TicketObjectWithDate>();
		t.UniqueName = name;
		t.PeriodDayLength = 1;
		t.TicketsInEachPeriod = 1;
		return t;
	}
	#endregion

	#region The plane and the game's screen
	/// <summary>What the menu's scripts read of the game's screen.</summary>
	class GameUI { public Plain Plain; public GameObject Pause; public Transform Fuel; }

	/// <summary>
	/// The plane (150 below the view's centre) with its sprite (frames: level, right, left, crash),
	/// trigger, bullet and the fantasy mode's two side bullets; the game's screen: score and lives,
	/// fuel gauge, pause (501), the arrow pad (601 left, 602 right, 603 up, 604 down) and the retro
	/// stick (605: the stick's centre, ControlRetroRoot, is 60 below the button's place).
	/// </summary>
	static GameUI BuildPlain(Transform move)
	{
		GameObject go = Make("Plain", move, 0, -150, 0);
		Plain p = go.AddComponent<Plain>();
		p.MyTransform = go.transform;
		p.ParentMove = move;
		p.ParentAnimator = move.GetComponent<GOAnimator>();
		p.PlainSprite = Framed("Plain Sprite", go.transform, 0, 0, 0, 64, 64, 4);

		GameObject hit = Make("Plain Collider", go.transform, 0, 0, 0);
		Box(hit, 40, 50, Deep);
		Tag(hit, "Plain", PlainLayer);
		hit.AddComponent<PlainCollider>();

		NSprite b = BulletSprite("Bullet", go.transform);
		p.MyBullet = b.gameObject.AddComponent<Bullet>();
		p.MyBullet.BulletTransform = b.transform;
		p.MyBullet.BulletSprs = new NSpriteBase[] { b };
		p.TrBullet0 = SideBullet("Side Bullet Left", go.transform, -1);
		p.TrBullet1 = SideBullet("Side Bullet Right", go.transform, 1);

		p.ClassicMode = true;
		p.MaxFeul = 100;
		p.EndFeulTime = 25;
		p.FillFeulTime = 3;
		p.FeulAlarm = 30;
		p.IndcDeltaX = 120;
		p.WaitAfterCrash = 1.5f;
		p.BulletSpeed = 1500;
		p.IdleSpeed = 200;
		p.PlainSpeed = new Vector2(300, 100);
		p.MaxClamp = new Vector2(0.4f, 0.4f);
		p.StartPosition = new Vector3(0, -150, 0);
		p.StartBullet = new Vector3(0, 30, 1);
		p.ThripleBulletAngle = 30;
		p.RestartAnimHeight = 300;
		p.RestartAnimTime = 1;
		p.StartLife = 3;
		p.ExtraLifeScore = 10000;
		p.FantasyColorsStayTime = 1;
		p.FantasyColorsLerpTime = 0.5f;
		p.FantasyColors = new Color[] { Color.red, Color.green, Color.blue, Color.cyan, Color.magenta, Color.yellow };
		p.IceMaterials = new Material[] { new Material() };
		p.RetroHandleRatio = 150;

		NSprite arrow = Sprite("Player Arrow", move, 0, -20, 0, 30, 30);
		arrow.Visible = false;
		p.Arrow = arrow;
		p.ArrowTransform = arrow.transform;

		GameObject screen = Make("Game UI", move, 0, 0, 30);
		p.GameUI = screen;
		Transform s = screen.transform;
		p.ScoreMesh = Text("Score", s, 200, 290, 0, "0");
		p.LifeMesh = Text("Lives", s, -200, 290, 0, "3");
		p.ScoreMultiMesh = Text("Score Multiplayer", s, 200, 260, 0, "0");
		p.ScoreRemoteMesh = Text("Score Other Player", s, -200, 260, 0, "0");
		p.FeulAlarmSpr = Sprite("Fuel Gauge", s, 0, -290, 0, 260, 30);
		p.FeulIndc = Sprite("Fuel Needle", p.FeulAlarmSpr.transform, 120, -5, 1, 6, 30).transform;
		GameUI ui = new GameUI();
		ui.Plain = p;
		ui.Pause = Button<TapButton>(501, s, Vector3.zero).gameObject;
		ui.Fuel = p.FeulAlarmSpr.transform;

		p.ControlMoveRoot = Make("Arrow Pad", s, -280, -210, 0);
		for (int id = 601; id <= 604; id++)
			Button<CustomButton>(id, p.ControlMoveRoot.transform, new Vector3(-280, -210, 0));
		p.ControlRetroRoot = Make("Retro Stick", s, -120, -270, 0);
		Button<CustomButton>(605, p.ControlRetroRoot.transform, new Vector3(-120, -270, 0), 160, 160);
		p.ControlRetroHandle = Sprite("Retro Handle", p.ControlRetroRoot.transform, 0, 0, -0.1f, 50, 50);
		return ui;
	}

	static NSprite BulletSprite(string name, Transform plane)
	{
		NSprite b = Sprite(name, plane, 0, 30, 1, 6, 24);
		Box(b.gameObject, 8, 30, Deep);
		Tag(b.gameObject, "Bullet", BulletLayer);
		return b;
	}

	static BulletTr SideBullet(string name, Transform plane, int direction)
	{
		NSprite b = BulletSprite(name, plane);
		BulletTr t = b.gameObject.AddComponent<BulletTr>();
		t.BulletTransform = b.transform;
		t.FireDirection = direction;
		t.SpeedCorrection = 0.5f;
		return t;
	}
	#endregion

	#region Maps, bridge, pools
	const float MapLength = 1800;

	/// <summary>
	/// The map prefabs. Each runs from its bottom pivot (y 0) to its top pivot (MapLength); banks
	/// {x, y, width, height} crash the plane; battle areas {x, y (centre), width, height, enemies, jet}
	/// fill the river. While the plane waits at a map's start the camera's trigger reaches y 720 of the
	/// map: only the first area (armed by MapManager) may lie that low, the others are armed by the
	/// trigger as the plane flies (an area it meets while the plane is not flying stays unarmed).
	/// </summary>
	static readonly string[] MapNames = { "Map A", "Map B", "Map 1", "Map 2" };
	static readonly float[][,] MapBanks = {
		new float[,] { { -425, 900, 350, 1800 }, { 425, 900, 350, 1800 } },
		new float[,] { { -425, 900, 350, 1800 }, { 425, 900, 350, 1800 }, { -215, 1560, 70, 320 }, { 215, 1560, 70, 320 } },
		new float[,] { { -425, 900, 350, 1800 }, { 425, 900, 350, 1800 }, { 0, 800, 160, 120 } },
		new float[,] { { -425, 900, 350, 1800 }, { 425, 900, 350, 1800 }, { 0, 1350, 120, 60 } },
	};
	static readonly float[][,] MapAreas = {
		new float[,] { { 0, 500, 460, 400, 4, 0 }, { 0, 1100, 460, 400, 4, 1 }, { 0, 1560, 460, 320, 3, 0 } },
		new float[,] { { 0, 500, 460, 400, 4, 0 }, { 0, 1100, 460, 400, 4, 1 }, { 0, 1560, 320, 320, 3, 0 } },
		new float[,] { { 0, 500, 460, 400, 4, 1 }, { 0, 1100, 460, 400, 4, 0 }, { 0, 1560, 460, 320, 3, 0 } },
		new float[,] { { 0, 500, 460, 400, 4, 0 }, { 0, 1100, 460, 400, 4, 1 }, { 0, 1560, 460, 320, 3, 0 } },
	};

	/// <summary>
	/// The map prefabs, their manager with its four pools (target prefabs with their explosion), the
	/// two map starters (the land below the first map) and the bridge with its area labels.
	/// </summary>
	static void BuildMaps()
	{
		Map[] maps = new Map[MapNames.Length];
		for (int i = 0; i < maps.Length; i++)
			maps[i] = MapPrefab(i);

		MapManager mm = Make("Map Manager", null, 0, 0, 0).AddComponent<MapManager>();
		mm.MapAlphabet = new Map[] { maps[0], maps[1] };
		mm.MapNumeric = new Map[] { maps[2], maps[3] };
		mm.MapStartY = 0;
		mm.TrailVersionMaxBridges = 8;
		mm.SpeedSegments = new int[] { 0, 3, 6, 10 };
		mm.SegmentSpeedPercent = new int[] { 0, 30, 60, 100 };

		Transform pools = Make("Pools", null, 0, 0, 0).transform;
		mm.Feul = Pool(pools, Enemy("Fuel", EnemyType.Feul, "Feul", 40, 70, 80, 0, 0), 12);
		mm.Ship = Pool(pools, Enemy("Ship", EnemyType.Ship, "Untagged", 80, 30, 30, 60, 150), 12);
		mm.Heli = Pool(pools, Enemy("Heli", EnemyType.Heli, "Untagged", 50, 40, 60, 80, 180), 12);
		mm.Jet = Pool(pools, Enemy("Jet", EnemyType.Jet, "Jet", 60, 30, 100, 250, 400), 4);

		NSprite dark = Sprite("Map Start Dark", null, 0, -5000, 12, 960, 400);
		NSprite light = Sprite("Map Start Light", null, 0, -5000, 12, 960, 400);
		mm.MSDarkRoot = dark.transform;
		mm.MSLightRoot = light.transform;
		mm.MSDarkPivot = Make("Pivot", dark.transform, 0, 200, 0).transform;
		mm.MSLightPivot = Make("Pivot", light.transform, 0, 200, 0).transform;

		NSprite bridge = Sprite("Bridge", null, 0, -5000, 8, 500, 60);
		Box(bridge.gameObject, 500, 60, Deep);
		bridge.gameObject.layer = LandLayer;
		MapBridge mb = bridge.gameObject.AddComponent<MapBridge>();
		mb.BridgeSprite = bridge;
		mb.DestroyScore = 500;
		mb.DestroyLeft = Anim("Bridge Left", null, -40, -5000, 7, 250, 60, 4, 12, AnimationEndAct.LastFrame);
		mb.DestroyRight = Anim("Bridge Right", null, 40, -5000, 7, 250, 60, 4, 12, AnimationEndAct.LastFrame);
		mb.AreaCode0 = Text("Area Code 0", null, 300, -5000, -20, "Area 00");
		mb.AreaCode1 = Text("Area Code 1", null, 300, -5000, -20, "Area 01");
		mb.RedColor = Color.red;
		mb.MapRedTime = 1;
	}

	/// <summary>Map prefab i: alphabet maps (MapIndex 100 + i) first, then numeric ones (MapIndex i).</summary>
	static Map MapPrefab(int i)
	{
		GameObject go = Make(MapNames[i], null, 0, -10000, 10);
		Map map = go.AddComponent<Map>();
		map.MapIndex = i < 2 ? 100 + i : i - 2;
		map.MapTransform = go.transform;
		map.PivotDOWN = Make("Pivot Down", go.transform, 0, 0, 0).transform;
		map.PivotUP = Make("Pivot Up", go.transform, 0, MapLength, 0).transform;
		Sprite("River", go.transform, 0, MapLength / 2, 2, 500, MapLength);

		float[,] banks = MapBanks[i];
		for (int k = 0; k < banks.GetLength(0); k++)
		{
			NSprite bank = Sprite("Bank " + (k + 1), go.transform, banks[k, 0], banks[k, 1], 0, banks[k, 2], banks[k, 3]);
			Box(bank.gameObject, banks[k, 2], banks[k, 3], Deep);
			bank.gameObject.layer = LandLayer;
		}

		// The match line lies just past the bridge (which stands 68 above the top pivot).
		GameObject line = Make("Match Line", go.transform, 0, MapLength + 150, 0);
		map.MatchLineCollider = Box(line, 1000, 50, Deep);
		Tag(line, "Match Line", MatchLineLayer);

		Transform root = Make("Battle Areas", go.transform, 0, 0, 0).transform;
		float[,] areas = MapAreas[i];
		map.Areas = new BattleArea[areas.GetLength(0)];
		for (int k = 0; k < map.Areas.Length; k++)
		{
			GameObject a = Make((k + 1).ToString(), root, areas[k, 0], areas[k, 1], 0);
			a.layer = AreaLayer;
			BattleArea area = a.AddComponent<BattleArea>();
			area.MyBoxCollider = a.GetComponent<BoxCollider>();
			area.MyBoxCollider.size = new Vector3(areas[k, 2], areas[k, 3], Deep);
			area.MyBoxCollider.isTrigger = true;
			area.ID = k;
			area.MyMap = map;
			area.EnemyCount = (int)areas[k, 4];
			area.Jet = areas[k, 5] > 0;
			area.Ship = area.Heli = area.Feul = area.Movable = true;
			map.Areas[k] = area;
		}
		Prefab(go);
		return map;
	}

	/// <summary>A target prefab: sprite, trigger and Target on one object, its explosion a child.</summary>
	static GameObject Enemy(string name, EnemyType type, string tag, float w, float h, int score, float minSpeed, float maxSpeed)
	{
		NSprite s = Sprite(name, null, 0, -10000, 0, w, h);
		GameObject go = s.gameObject;
		Target t = go.AddComponent<Target>();
		t.Type = type;
		t.DestroyScore = score;
		t.MinSpeed = minSpeed;
		t.MaxSpeed = maxSpeed;
		t.Sprite = s;
		t.MyCollider = Box(go, w, h, Deep);
		Tag(go, tag, EnemyLayer);
		t.DestroyAnim = Anim("Explosion", go.transform, 0, 0, -1, 64, 64, 4, 12, AnimationEndAct.Disable);
		Prefab(go);
		return go;
	}

	static Pool Pool(Transform parent, GameObject prefab, int size)
	{
		Pool p = Make(prefab.name + " Pool", parent, 0, 0, 0).AddComponent<Pool>();
		p.Prefab = prefab;
		p.PrefabsPoolSize = size;
		p.ParentTransform = p.transform;
		p.StartPosition = new Vector3(0, -10000, 0);
		return p;
	}
	#endregion

	/// <summary>Multiplayer with its network view and the other players' shadow prefab.</summary>
	static void BuildMultiplayer()
	{
		GameObject go = Make("Multiplayer", null, 0, 0, 0);
		Multiplayer mp = go.AddComponent<Multiplayer>();
		mp.myNetwork = go.AddComponent<NetworkView>();
		// A two-player match: OtherPlayer, the shadow's arrow (fed by every slot that is not this
		// device's) and the end page each know one other player.
		mp.MaxPlayers = 2;
		mp.PlayerColors = new Color[] { Color.yellow, Color.cyan, Color.magenta, Color.green };

		GameObject shadow = Make("Shadow", null, 0, -10000, 0);
		Shadow sh = shadow.AddComponent<Shadow>();
		sh.MyTransform = shadow.transform;
		sh.ShadowPlain = Framed("Shadow Plain", shadow.transform, 0, 0, 0, 64, 64, 4);
		sh.Bullet = Sprite("Shadow Bullet", shadow.transform, 0, 30, 1, 6, 24);
		sh.BulletTransform = sh.Bullet.transform;
		Prefab(shadow);
		mp.ShadowPrefab = sh;
	}

	#region Menu
	/// <summary>
	/// The menu, under the scrolling parent at the view's centre (UIMenu moves it there): backdrop,
	/// title, the options window, the pages, then UIMenu with AirFoxUIMenu as its customizer.
	/// </summary>
	static void BuildMenu(Transform move, GameUI game)
	{
		Transform root = Make("Menu Root", move, 0, 0, 40).transform;
		NSprite background = Sprite("Menu Background", root, 0, 0, 10, 960, 640);
		NSprite title = Sprite("Game Title", root, 35, 200, 0, 480, 110);
		TextMesh titleText = Text("Title", root, 0, 295, -2, "River Shooter");
		TextMesh titleShadow = Text("Title Shadow", root, 2, 293, -1, "River Shooter");
		NSprite black = Sprite("Black Screen", move, 0, 0, 10, 960, 640);
		black.VertexColor = Color.black;

		// Built before UIMenu: its Start must place the window before the menu first opens it.
		FSprite calibratePlain = BuildOptions(root);

		List<MenuPage> pages = new List<MenuPage>();
		AirFoxUIMenu af = Make("AirFox UI Menu", null, 0, 0, 0).AddComponent<AirFoxUIMenu>();
		af.CalibrateRadius = 50;
		af.CalibratePlain = calibratePlain;
		af.Pause = game.Pause.transform;
		af.AlarmFuel = game.Fuel;
		af.BlackScreen = black;
		af.RateTicket = Ticket("Rate");
		af.FullVersionTicket = Ticket("FullVersion");
		Transform p;

		p = PageRoot(root, "Main Menu");
		foreach (int id in new int[] { 101, 131, 132, 100, 102, 103, 104, 106, 108, 110, 182, 201, 202, 203, 204, 208, 213, 216, 217 })
			Button<TapButton>(id, p, Vector3.zero);
		af.BtnSecrets = Button<TapButton>(-1, p, Vector3.zero, 40, 40).gameObject;
		Button<TapButton>(-2, p, Vector3.zero, 40, 40);
		af.BtnCredits = Button<TapButton>(218, p, Vector3.zero).gameObject;
		af.NewsRoot = Button<TapButton>(109, p, Vector3.zero).GetComponent<NSprite>();
		af.NewsBadge = Sprite("News Badge", af.NewsRoot.transform, 70, 20, -1, 30, 30);
		af.RankL = Framed("Rank Left", p, -130, 110, 0, 50, 50, 10);
		af.RankR = Framed("Rank Right", p, 200, 110, 0, 50, 50, 10);
		af.PlayerName = Text("Player Name", p, 35, 140, -1, "Enter Your Name");
		af.PlayerScore = Text("Best Score", p, 35, 110, -1, "0");
		af.PlayerRank = Text("Rank", p, 35, 80, -1, "Airman");
		pages.Add(Page(p, false, false));

		p = PageRoot(root, "Play");
		foreach (int id in new int[] { 131, 132, 122 })
			Button<TapButton>(id, p, Vector3.zero);
		pages.Add(Page(p, false, false));

		p = PageRoot(root, "SinglePlayer");
		af.BtnLoad = Button<TapButton>(141, p, Vector3.zero).gameObject;
		af.ClassicOptions = Button<TapButton>(142, p, Vector3.zero).GetComponent<NSprite>();
		af.FantasySpr = Button<TapButton>(143, p, Vector3.zero).GetComponent<NSprite>();
		af.ClassicSpr = Button<TapButton>(144, p, Vector3.zero).GetComponent<NSprite>();
		foreach (int id in new int[] { 133, 102, 122 })
			Button<TapButton>(id, p, Vector3.zero);
		af.FantasyOptions = Sprite("Fantasy Options", p, -200, 150, 0, 200, 40);
		af.LastGameRoot = Sprite("Last Game", p, 200, 150, 0, 300, 80);
		af.DataLastSaved = Text("Last Game Saved", af.LastGameRoot.transform, 0, 0, -1, string.Empty);
		af.GameModeRoot = p.gameObject;
		pages.Add(Page(p, false, false));

		p = PageRoot(root, "Calibrate");
		Button<TapButton>(145, p, Vector3.zero);
		Button<TapButton>(183, p, Vector3.zero);
		af.CalibratePlain1 = Framed("Calibrate Plain", p, 0, 25, -0.5f, 64, 64, 3);
		Text("Calibrate Hint", p, 0, -60, -1, "Hold the device as you play, then tap accept");
		pages.Add(Page(p, true, false));

		p = PageRoot(root, "Options");
		Button<TapButton>(107, p, Vector3.zero);
		Text("Options Caption", p, 240, 150, -1, "Options");
		pages.Add(Page(p, true, false));

		p = PageRoot(root, "Statistics");
		foreach (int id in new int[] { 100, 183, 181 })
			Button<TapButton>(id, p, Vector3.zero);
		af.BtnAchievements = Button<TapButton>(182, p, Vector3.zero).gameObject;
		string[] stats = { "Best Score", "Play Time", "Best Area", "Enemies", "Fuel", "Distance", "Ships", "Helis", "Aero" };
		TextMesh[] st = new TextMesh[stats.Length];
		for (int i = 0; i < stats.Length; i++)
			st[i] = Text("Stat " + stats[i], p, 100, 60 - 30 * i, -1, "0");
		af.StatScore = st[0]; af.StatPlayTime = st[1]; af.StatLevel = st[2]; af.StatEnemies = st[3]; af.StatFeul = st[4];
		af.StatDistance = st[5]; af.StatShips = st[6]; af.StatHelis = st[7]; af.StatAero = st[8];
		pages.Add(Page(p, true, false));
		// The statistics list is dragged up and down while the menu is open, and springs back.
		Scroller scroller = Make("Statistics Scroller", null, 0, 0, 0).AddComponent<Scroller>();
		scroller.RootTransform = p;
		scroller.RootHandle = p.gameObject.AddComponent<GOAnimator>();

		p = PageRoot(root, "End Game Single");
		foreach (int id in new int[] { 102, 122, 123 })
			Button<TapButton>(id, p, Vector3.zero);
		af.NewHighscoreBadge = Sprite("New Highscore", p, 200, 40, -1, 120, 60);
		af.EndGRankL = Framed("End Rank Left", p, -200, 120, 0, 50, 50, 10);
		af.EndGRankR = Framed("End Rank Right", p, 200, 120, 0, 50, 50, 10);
		TextMesh endResult = Text("End Result", p, 0, 60, -2, string.Empty);
		TextMesh endShadow = Text("End Result Shadow", p, 2, 58, -1, string.Empty);
		pages.Add(Page(p, true, true));

		p = PageRoot(root, "End Game Multi");
		af.BtnRestartMulEnd = Button<TapButton>(123, p, Vector3.zero).gameObject;
		Button<TapButton>(184, p, Vector3.zero);
		Button<TapButton>(151, p, Vector3.zero);
		af.YouWin = Text("You Win", p, 0, 120, -1, "You Win!").gameObject;
		af.YouLost = Text("You Lost", p, 0, 120, -1, "You Lost!").gameObject;
		af.YouTie = Text("You Tie", p, 0, 120, -1, "Tie!").gameObject;
		TextMesh endMulti = Text("Your Score", p, -150, 60, -1, "0");
		TextMesh endRemote = Text("Other Score", p, 150, 60, -1, "0");
		pages.Add(Page(p, true, true));

		p = PageRoot(root, "Pause Single");
		foreach (int id in new int[] { 121, 122, 123 })
			Button<TapButton>(id, p, Vector3.zero);
		pages.Add(Page(p, false, true));

		p = PageRoot(root, "Pause Multi");
		foreach (int id in new int[] { 121, 123, 171 })
			Button<TapButton>(id, p, Vector3.zero);
		pages.Add(Page(p, false, true));

		p = PageRoot(root, "Pause Waiting");
		Button<TapButton>(171, p, Vector3.zero);
		Text("Waiting", p, 0, 0, -1, "Waiting for the other player");
		pages.Add(Page(p, false, true));

		p = PageRoot(root, "WiFi");
		TapButton server = Button<TapButton>(163, p, Vector3.zero);
		Button<TapButton>(164, server.transform, Spot(163));
		af.BtnServerClient = server.gameObject;
		af.BtnStart = Button<TapButton>(161, p, Vector3.zero).gameObject;
		af.DataStartTxt = Text("Start Status", af.BtnStart.transform, 0, -35, -1, string.Empty);
		af.BtnDC = Button<TapButton>(162, p, Vector3.zero).gameObject;
		af.DataDCTxt = Text("IP Address", af.BtnDC.transform, 0, -35, -1, string.Empty);
		af.BtnMainMenuDC = Button<TapButton>(122, p, Vector3.zero).gameObject;
		Button<TapButton>(152, p, Vector3.zero);
		Button<TapButton>(153, p, Vector3.zero);
		af.BtnServerIP = Sprite("Server IP", p, 200, -120, 0, 300, 40).gameObject;
		af.DataServerIP = Text("Server IP Text", af.BtnServerIP.transform, 0, 0, -1, string.Empty);
		af.DataMoreTxt = Text("WiFi Status", p, 0, 150, -1, string.Empty);
		pages.Add(Page(p, true, false));

		UIMenu menu = Make("UI Menu", null, 0, 0, 0).AddComponent<UIMenu>();
		Menu = menu;
		menu.UIMenuCustomizerObject = af.gameObject;
		menu.Pages = pages.ToArray();
		menu.StartPage = "Main Menu";
		menu.MenuRoot = root.gameObject;
		menu.GameTitle = title;
		menu.MenuBackground = background;
		menu.BlackScreen = black;
		menu.TitleText = titleText;
		menu.TitleTextShadow = titleShadow;
		menu.EndResultText = endResult;
		menu.EndResultShadow = endShadow;
		menu.PauseGame = game.Pause;
		menu.YiPhone = 0;
		menu.TitleYLite = 180;
		menu.PageChangeTime = 0.5f;
		menu.SafeDeltaX = 700;

		game.Plain.ScoreEndMultiMesh = endMulti;
		game.Plain.ScoreRemoteEndMesh = endRemote;
	}

	/// <summary>
	/// The options window, a panel that slides in from the left: closed only its tab (105) shows at
	/// the view's left edge, open it covers the view's left half (x -480 to 0) with the option
	/// buttons at their spots; with the menu closed it is out of view. Returns the tilt preview plane.
	/// </summary>
	static FSprite BuildOptions(Transform menuRoot)
	{
		GameObject panel = Make("Options Window", menuRoot, -580, 0, -5);
		Sprite("Options Panel", panel.transform, -240, 0, 1, 480, 640);
		OptionsWnd w = Make("Options", null, 0, 0, 0).AddComponent<OptionsWnd>();
		w.RootAnimator = panel.AddComponent<GOAnimator>();
		// Offsets that OptionsWnd.Start turns into places: closed at x -480, open at 0, out at -580.
		w.ClosedX = 480;
		w.OpenedX = 480;
		w.OutViewX = -100;
		w.RootZ = -5;
		w.MutePos = w.MuteFXPos = new Vector3(-15, 0, -1);
		w.UnMutePos = w.UnMutFXPos = new Vector3(15, 0, -1);

		Transform t = panel.transform;
		w.ArrowObj = Sprite("Options Arrow", Button<TapButton>(105, t, Vector3.zero).transform, 0, 0, -1, 30, 30);
		foreach (int id in new int[] { 205, 207, 210, 215 })
			Button<TapButton>(id, t, Vector3.zero);
		w.MuteObj = Sprite("Music Knob", Button<TapButton>(206, t, Vector3.zero).transform, 15, 0, -1, 20, 20);
		w.SFXObj = Sprite("Sound Knob", Button<TapButton>(214, t, Vector3.zero).transform, 15, 0, -1, 20, 20);
		Transform mode = Button<TapButton>(209, t, Vector3.zero).transform;
		w.RootArrow = Sprite("Mode Arrow", mode, 0, -35, -1, 60, 16).gameObject;
		w.RootRetro = Sprite("Mode Retro", mode, 0, -35, -1, 60, 16).gameObject;
		w.RootTilt = Sprite("Mode Tilt", t, -240, 150, 0, 160, 120).gameObject;
		FSprite preview = Framed("Tilt Plain", w.RootTilt.transform, 0, 25, -0.5f, 64, 64, 3);
		w.RightLeft = Framed("Hand", Button<TapButton>(211, t, Vector3.zero).transform, 0, -35, -1, 40, 16, 2);
		w.OnOff = Framed("Submit Scores", Button<TapButton>(212, t, Vector3.zero).transform, 0, -35, -1, 40, 16, 2);
		w.AutoAsk = Framed("Auto Calibrate", t, -400, -250, 0, 40, 16, 2);
		w.FullVersionBtn = Button<TapButton>(219, t, Vector3.zero).GetComponent<NSprite>();
		return preview;
	}

	/// <summary>A page's root under the menu root, at the view's centre.</summary>
	static Transform PageRoot(Transform menuRoot, string name)
	{
		return Make(name, menuRoot, 0, 0, 0).transform;
	}

	/// <summary>
	/// The page of the objects under root: its sprites (buttons among them) are the page's elements,
	/// the rest (texts) its static objects. Pages show and hide at once, whole hierarchies.
	/// </summary>
	static MenuPage Page(Transform root, bool hideTitle, bool gamePage)
	{
		List<NSpriteBase> elements = new List<NSpriteBase>();
		List<GameObject> statics = new List<GameObject>();
		foreach (Transform t in root)
		{
			NSpriteBase s = t.GetComponent<NSpriteBase>();
			if (s != null) elements.Add(s);
			else statics.Add(t.gameObject);
		}
		MenuPage page = new MenuPage();
		page.Name = root.name;
		page.Elements = elements.ToArray();
		page.StaticObjs = statics.ToArray();
		page.HideTitle = hideTitle;
		page.isGamePage = gamePage;
		page.AnimatorType = MenuPageChangeMode.NoneAnimate;
		return page;
	}
	#endregion

	#region Helpers
	static GameObject Make(string name, Transform parent, float x, float y, float z)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>Makes go a prefab asset (out of the scene, only cloned), inactive as its clones start.</summary>
	static void Prefab(GameObject go)
	{
		go.SetActiveRecursively(false);
		UnityPlayer.MakePrefab(go);
	}

	static void Tag(GameObject go, string tag, int layer)
	{
		go.tag = tag;
		go.layer = layer;
	}

	/// <summary>A trigger box on go.</summary>
	static BoxCollider Box(GameObject go, float w, float h, float d)
	{
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.size = new Vector3(w, h, d);
		b.isTrigger = true;
		return b;
	}

	static NSprite Sprite(string name, Transform parent, float x, float y, float z, float w, float h)
	{
		return Sprite<NSprite>(name, parent, x, y, z, w, h);
	}

	static T Sprite<T>(string name, Transform parent, float x, float y, float z, float w, float h) where T : NSprite
	{
		T s = Make(name, parent, x, y, z).AddComponent<T>();
		s.StaticTexture = Art;
		s.StaticCoord = new Rect(0, 0, 1, 1);
		s.TextureSize = new Vector2(w, h);
		s.Size = new Vector2(w, h);
		return s;
	}

	/// <summary>A sprite with frames side by side on one placeholder sheet, showing frame 0.</summary>
	static FSprite Framed(string name, Transform parent, float x, float y, float z, float w, float h, int frames)
	{
		FSprite s = Sprite<FSprite>(name, parent, x, y, z, w, h);
		s.Frames = new Texture2D[frames];
		s.FrameRects = new Rect[frames];
		for (int i = 0; i < frames; i++)
		{
			s.Frames[i] = Art;
			s.FrameRects[i] = new Rect((float)i / frames, 0, 1f / frames, 1);
		}
		s.TextureSize = new Vector2(w * frames, h);
		s.CurrentFrame = 0;
		return s;
	}

	/// <summary>An animated sprite with one animation set (frames at fps, played once), hidden.</summary>
	static ASprite Anim(string name, Transform parent, float x, float y, float z, float w, float h, int frames, float fps, AnimationEndAct end)
	{
		ASprite s = Sprite<ASprite>(name, parent, x, y, z, w, h);
		AnimFrame a = new AnimFrame();
		a.FPS = fps;
		a.PlayCount = 1;
		a.PlayEase = EaseMode.Linear;
		a.EndAction = end;
		a.Frames = new Texture2D[frames];
		a.FrameRect = new Rect[frames];
		for (int i = 0; i < frames; i++)
		{
			a.Frames[i] = Art;
			a.FrameRect[i] = new Rect((float)i / frames, 0, 1f / frames, 1);
		}
		s.Animations = new AnimFrame[] { a };
		s.TextureSize = new Vector2(w * frames, h);
		s.Visible = false;
		return s;
	}

	static TextMesh Text(string name, Transform parent, float x, float y, float z, string text)
	{
		GameObject go = Make(name, parent, x, y, z);
		go.AddComponent<MeshRenderer>();
		TextMesh t = go.AddComponent<TextMesh>();
		t.text = text;
		return t;
	}

	static Vector3 Spot(int id)
	{
		for (int i = 0; i < Spots.GetLength(0); i++)
			if (Spots[i, 0] == id)
				return new Vector3(-360 + 80 * Spots[i, 1], 270 - 60 * Spots[i, 2], 0);
		throw new System.ArgumentException("No spot for button " + id);
	}

	/// <summary>
	/// A button (TapButton, or CustomButton for the joysticks) with its EventID, at its spot on the
	/// view; origin is where parent is on the view. A 70x50 sprite and trigger on the menu's layer.
	/// </summary>
	static T Button<T>(int id, Transform parent, Vector3 origin, float w = 70, float h = 50) where T : UIEvent
	{
		Vector3 at = Spot(id) - origin;
		NSprite s = Sprite("Button " + id, parent, at.x, at.y, -1, w, h);
		Box(s.gameObject, w, h, 10);
		s.gameObject.layer = UILayer;
		T b = s.gameObject.AddComponent<T>();
		b.EventID = id;
		return b;
	}
	#endregion
}
