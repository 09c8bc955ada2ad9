/*
 * Runs a host-or-join local network session in which each participant is mirrored by one pooled
 * Shadow slot in Players, created once in Start and indexed by player ID. The host calls Server,
 * takes slot 0 and hands each joining client a free slot. The client calls Client, receives its ID
 * through _recieve_SetPlayerID and learns the other players' names through buffered RPCs. During
 * play the Send methods push events, enemy spawns, battle-area changes and the plane's position to
 * the others, and the matching _recieve_ RPCs apply them to the local slots and managers. Unity's
 * network callbacks keep the connected flag and the WiFi menu page in step with the session.
 */
using UnityEngine;

public class Multiplayer : MonoBehaviour {
	static Multiplayer refr;
	
	TouchScreenKeyboard keyboard;
	
	public static Multiplayer main
	{
		get{
			return refr;
		}
	}
	
	public MultiplayerMode Mode;
	public string myIP;
	/// <summary>
	/// Stays -1 until this side has been given a slot: 0 on the host, or the value a client
	/// receives in _recieve_SetPlayerID.
	/// </summary>
	public int MyID = -1;
	public string reIP = "192.168.254.0";
	public string rePort = "25000";
	public string myPort= "25000";
	public int MaxPlayers = 4;
	public NetworkView myNetwork;
	public Shadow ShadowPrefab;
	public Color[] PlayerColors;
	public Shadow[] Players;
	
	void Awake(){
		refr = this;
	}
	
	private bool connected = false;
	/// <summary>
	/// Set from the last _recieve_PlainData by comparing heights. The host starts with it true.
	/// </summary>
	private bool inlead = false;

	public bool isConnected{
		get{
			return connected;	
		}
	}
	public bool isMultiplayer{
		get{
			// Counts connected slots, so a host waiting alone is connected but not yet
			// multiplayer.
			return connected && PlayersConnected > 1;
		}
	}

	public bool isMyPlainInLead{
		get{
			// Both this and isMyPlainLast return true once the other shadow is dead, so a lone
			// survivor counts as both first and last.
			return inlead || !OtherPlayer.isAlive;
		}
	}
	
	public bool isMyPlainLast{
		get{
			return !inlead || !OtherPlayer.isAlive;
		}
	}

	public bool isOtherPlainFlying{
		get {
			if(!connected)return false;
			for(int i = 0 ; i < Players.Length ; i++)if(Players[i].isFlying)return true;
			return false;
		}
	}
	public Shadow OtherPlayer{
		get{
			// Reads the session as two players: for any MyID other than 0, including -1 before an
			// ID arrives, it returns slot 0.
			return (MyID == 0)?Players[1]:Players[0];
		}
	}
	
	public bool isAcceptingConnection{
		get {
			// Joins are taken only while a menu is open, so nobody can join a game in progress.
			return connected && PlayersConnected < MaxPlayers && UIMenu.main.isMenuOpen;
		}
	}
	
	public int PlayersConnected{
		get {
			int ctn = 0;
			foreach(Shadow t in Players){
				if(t.isConnected)ctn++;
			}
			return ctn;
		}
	}
	
	/// <summary>
	/// Called on the host for each new client. The client gets the first free slot, named "Player"
	/// plus its index, and is sent that index. Off the WiFi page the session is closed instead.
	/// </summary>
	void OnPlayerConnected(NetworkPlayer player)
	{
		if(isAcceptingConnection)
		{
			int id = AddNetworkPlayerForServer(player , "Player");
			SetPlayerSelfID(id , player);
			if(UIMenu.main.CurrentPageName == "WiFi"){
				AirFoxUIMenu.main.UpdateMultiplayerWiFiPage();
				AirFoxUIMenu.main.DataMoreTxt.text = "Client is connected. Tap Start to begin.";
				for(int i =  0; i < Players.Length ; i ++)if((!Players[i].isMyShadow) && Players[i].isConnected){
					AirFoxUIMenu.main.DataMoreTxt.text += "\n" + Players[i].PlayerName;
				}
			}else Network.Disconnect();
		}
	}

	
	void OnPlayerDisconnected(NetworkPlayer player)
	{
		// Walks MaxPlayers slots, which matches Players.Length because Start sizes the array that
		// way.
		for(int i = 0 ; i < MaxPlayers ; i ++){
			if(this.Players[i].PlayerNetwork == player){
				this.Players[i].DismissPlayer();
				break;
			}
		}
		if(UIMenu.main.isMenuOpen){
			if(UIMenu.main.CurrentPageName == "WiFi"){
				AirFoxUIMenu.main.UpdateMultiplayerWiFiPage();
				AirFoxUIMenu.main.DataMoreTxt.text = "Enter this IP address in client device.";
			}else AirFoxUIMenu.main.LocalReturnWiFi();
		}else if(Plain.main.State != PlainState.Closed){
			AirFoxUIMenu.main.LocalReturnWiFi();
		}
	}
	
	void OnConnectedToServer()
	{
		// A client has no slot until the host's _recieve_SetPlayerID arrives.
		MyID = -1;
		if(UIMenu.main.CurrentPageName == "WiFi"){
			connected = true;
			myIP = Network.player.ipAddress;
			myPort = Network.player.port.ToString();
			AirFoxUIMenu.main.UpdateMultiplayerWiFiPage();
			AirFoxUIMenu.main.DataMoreTxt.text = "You are connected. Please wait for game to Start.";
			for(int i =  0; i < Players.Length ; i ++)if((!Players[i].isMyShadow) && Players[i].isConnected){
				AirFoxUIMenu.main.DataMoreTxt.text += "\n" + Players[i].PlayerName;
			}
		}else Network.Disconnect();
	}
	
	void OnServerInitialized()
	{
		// Clears every slot before the host claims slot 0 for itself, so nothing is left over from
		// an earlier session.
		this.LocalDismissPlayers();
		if(UIMenu.main.CurrentPageName == "WiFi"){
			connected = true;
			inlead = true;
			this.MyID = 0;
			this.AddNetworkPlayerForServer(Network.player , AirFoxUIMenu.main.PlayerName.text);
			this.Players[MyID].MarkAsMyShadow();
			myIP = Network.player.ipAddress;
			myPort = Network.player.port.ToString();
			AirFoxUIMenu.main.UpdateMultiplayerWiFiPage();
			AirFoxUIMenu.main.DataMoreTxt.text = "Enter this IP address in client device.";
		}else Network.Disconnect();
	}

	void OnDisconnectedFromServer(NetworkDisconnection info)
	{
		// Unity calls this on the client and on the host when the session ends, so both reset
		// their ID, their slots and the connected flag.
		MyID = -1;
		LocalDismissPlayers();
		connected = false;
		if(UIMenu.main.isMenuOpen){
			if(UIMenu.main.CurrentPageName == "WiFi"){
				AirFoxUIMenu.main.UpdateMultiplayerWiFiPage();
				AirFoxUIMenu.main.DataMoreTxt.text = "Enter this IP address in client device.";
			}else AirFoxUIMenu.main.LocalReturnWiFi();
		}else if(Plain.main.State != PlainState.Closed){
			AirFoxUIMenu.main.LocalReturnWiFi();
		}
	}

	void OnFailedToConnect(NetworkConnectionError error) {
		connected = false;
		inlead = false;
		if(UIMenu.main.CurrentPageName == "WiFi"){
			AirFoxUIMenu.main.UpdateMultiplayerWiFiPage();
		}
	}
	
	void Start () {
		// Every slot is filled here and starts dismissed, so loops over Players need no null
		// checks after Start.
		Players = new Shadow[MaxPlayers];
		for(int i = 0 ; i < MaxPlayers ; i++){
			Players[i] = Instantiate(ShadowPrefab) as Shadow;
			Players[i].DismissPlayer();
		}
	}
	
	void doNetworkClient()
	{
		// int.Parse throws a FormatException if rePort isn't a number.
		Network.Connect(reIP, int.Parse(rePort));
	}
	
	void Update () {
		// Polls the on-screen keyboard each frame and mirrors its text into reIP and the label.
		// When input is done it connects and drops the keyboard so polling stops.
		if(keyboard != null){
			reIP = keyboard.text;
			AirFoxUIMenu.main.DataServerIP.text = "Enter Server IP: " + reIP;
			if(keyboard.done){
				doNetworkClient();
				keyboard = null;
			}
		}
	}
	
	public void UpdateShadowArrows()
	{
		for(int i = 0 ; i < Players.Length; i++)if(!Players[i].isMyShadow){
			Players[i].UpdateArrowPosition();
		}
	}
	
	public void LocalDismissPlayers()
	{
		foreach(Shadow t in Players)t.DismissPlayer();
	}
	
	public void SendEvent(MultiplayerEvent e , int v)
	{
		myNetwork.RPC("_recieve_event" , RPCMode.Others , (int)e , v);
	}
	
	public void Server()
	{
		myPort = "25000";
		// Allows MaxPlayers - 1 incoming connections because the host fills one slot itself. The
		// false argument turns off NAT.
		Network.InitializeServer(MaxPlayers - 1 , int.Parse(myPort) , false);
	}
	
	public void Disconnect()
	{
		Network.Disconnect();
	}
	
	public void Client()
	{
		// The editor has no touch keyboard, so it connects straight to the current reIP.
		if(Application.isEditor){
			doNetworkClient();
		}else{
			TouchScreenKeyboard.hideInput = true;
			keyboard = TouchScreenKeyboard.Open(reIP , TouchScreenKeyboardType.NumbersAndPunctuation , false , false , false , false , string.Empty);
			AirFoxUIMenu.main.BtnServerIP.SetActiveRecursively(true);
			AirFoxUIMenu.main.DataServerIP.text = "Enter Server IP: " + reIP;
		}
	}
	
	public int AddNetworkPlayerForServer(NetworkPlayer p , string name)
	{
		for(int i = 0 ; i < Players.Length ; i++){
			if(!Players[i].isConnected){
				// Scans for the first slot that isn't connected. A name of "Player" in slot 2
				// becomes "Player2". It returns -1 when every slot is taken.
				Players[i].InitializePlayerForServer(p , i , PlayerColors[i] , name + i.ToString());
				return i;
			}
		}
		return -1;
	}
	
	[RPC]
	private void _recieve_event(int e , int v )
	{
		// For the per-player cases, v is the sender's slot index and is checked with isPlayerIndex
		// before use.
		switch((MultiplayerEvent)e)
		{
		case MultiplayerEvent.PauseGame:
			OtherPlayer.isFlying = false;
			if(!UIMenu.main.isMenuOpen)AirFoxUIMenu.main.RemotePause();
			break;
		case MultiplayerEvent.ContinueGame:
			if(UIMenu.main.CurrentPageName != "End Game Multi")AirFoxUIMenu.main.LocalResume();
			break;
		case MultiplayerEvent.StartGame:
			Plain.main.ClassicMode = true;
			OtherPlayer.ResetPlayingParams();
			AirFoxUIMenu.main.LocalStart();
			break;
		case MultiplayerEvent.ResetBullet:
			if(isPlayerIndex(v) && Plain.main.State != PlainState.Closed)Players[v].ResetBullet();
			break;
		case MultiplayerEvent.FireBullet:
			if(isPlayerIndex(v) && Plain.main.State != PlainState.Closed)Players[v].FireBullet();
			break;
		case MultiplayerEvent.PlainTakeOff:
			if(isPlayerIndex(v))Players[v].isFlying = true;
			break;
		case MultiplayerEvent.PlainCrash:
			if(!isPlayerIndex(v))break;
			Players[v].isFlying = false;
			Players[v].isAlive = false;
			// A crashed shadow is hidden, and the end-game page is refreshed if it is showing.
			Players[v].gameObject.SetActiveRecursively(false);
			if(UIMenu.main.isMenuOpen && UIMenu.main.CurrentPageName == "End Game Multi")AirFoxUIMenu.main.UpdateEndGameMultiplayer();
			break;
		case MultiplayerEvent.LevelUP:
			MapBridge.main.RemoteDestroy();
			break;
		case MultiplayerEvent.PlainFlashCrash:
			if(isPlayerIndex(v))Players[v].FlashCrashPlayer();
			break;
		case MultiplayerEvent.RestartGame:
			if(isPlayerIndex(v))Players[v].ResetPlayingParams();
			AirFoxUIMenu.main.LocalRestart();
			break;
		}
	}
	
	public void SendCreateEnemy(PatternUnit unit)
	{
		// Sent only while the other player is alive. The last argument packs three fields in
		// decimal digits: Type 2, Behave 1 and Dir 3 become 200 + 10 + 3 = 213. Behave and Dir
		// must be single digits to survive the round trip.
		if(main.OtherPlayer.isAlive)
			myNetwork.RPC("_recieve_CreateEnemy" , RPCMode.Others , 
				unit.AreaIndex , unit.MapIndex ,
				unit.UnitIndexInArea , unit.UnitIndexInPool , 
				unit.HalfDistance , unit.WayToMove , 
				unit.LocalPos.x , unit.LocalPos.y ,
				((int)unit.Type)*100 + ((int)unit.Behave)*10 + unit.Dir);
	}
	
	public void SendEnemyEvent(Target t , EnemyEvent e)
	{
		if(main.OtherPlayer.isAlive){
		switch(e)
			{
			case EnemyEvent.Destroy:
				myNetwork.RPC("_recieve_DestroyEenemy" , RPCMode.Others , t.IndexInPool , (int)t.Type);
				break;
			case EnemyEvent.BeginMove:
				myNetwork.RPC("_recieve_MoveEenemy" , RPCMode.Others , t.IndexInPool , (int)t.Type);
				break;
			}
			
		}
	}

	public void SendPlainData()
	{
		// Packs Score*100 + MyID*10 + (frame+1). For example, score 57, ID 1 and frame 2 give
		// 5713. The +1 keeps frame 0 from becoming a zero digit.
		myNetwork.RPC("_recieve_PlainData" , RPCMode.Others , 
			Plain.main.MyTransform.position.y , Plain.main.MyTransform.localPosition.x , 
			Plain.main.Score * 100 + MyID * 10 + (Plain.main.PlainSprite.CurrentFrame + 1) );
	}
	
	public void SendArmBattleArea(BattleArea b)
	{
		if(main.OtherPlayer.isAlive)
			myNetwork.RPC("_recieve_BattleAreaArm" , RPCMode.Others , 
				b.ID , b.MyMap.MapIndex);
	}
	
	public void SendClearBattleArea(BattleArea b)
	{
		if(main.OtherPlayer.isAlive)
			myNetwork.RPC("_recieve_BattleAreaClear" , RPCMode.Others , 
				b.ID , b.MyMap.MapIndex);
	}

	[RPC]
	private void _recieve_CreateEnemy(int area , int map , int unit_in_area , int unit_in_pool , int halfway , int way 
		, float posx , float posy , int codedData)
	{
		PatternUnit p = new PatternUnit();
		p.AreaIndex = area;
		p.MapIndex = map;
		p.UnitIndexInArea = unit_in_area;
		p.UnitIndexInPool = unit_in_pool;
		p.HalfDistance = halfway;
		p.WayToMove = way;
		p.LocalPos = new Vector2(posx , posy);
		// Unpacks the three digits packed by SendCreateEnemy. For 213: Dir = 3, Behave = (13-3)/10
		// = 1, Type = (213-13)/100 = 2.
		p.Dir = codedData % 10 ;
		p.Behave = (BehaveType)((codedData%100 - codedData%10)/10);
		p.Type = (EnemyType)((codedData - codedData%100)/100);
		MapManager.main.CreateBattleUnite(p);
	}
	
	[RPC]
	private void _recieve_DestroyEenemy(int index_in_pool , int type)
	{
		Pool pl = null;
		switch((EnemyType)type)
		{
		case EnemyType.Feul:
			pl = MapManager.main.Feul;
			break;
		case EnemyType.Heli:
			pl = MapManager.main.Heli;
			break;
		case EnemyType.Jet:
			pl = MapManager.main.Jet;
			break;
		case EnemyType.Ship:
			pl = MapManager.main.Ship;
			break;
		}
		// An enemy type outside the four pools leaves pl null, and the message is dropped.
		if(pl == null || index_in_pool < 0)return;
		Target target = pl[index_in_pool] as Target;
		if(target == null)return;
		target.RemoteDestroy();
	}
	
	private bool isPlayerIndex(int id)
	{
		// Guards every index that arrives from the network before it is used with Players.
		return Players != null && id >= 0 && id < Players.Length;
	}
	
	[RPC]
	private void _recieve_BattleAreaClear(int index , int map)
	{
		Debug.Log("Clearing battle area: " + index + " map: " + map);
		// Negative indexes from the network are dropped before the lookup.
		if(index < 0 || map < 0)return;
		MapManager.main[map].Areas[index].RemoteClear();
	}
	
	[RPC]
	private void _recieve_BattleAreaArm(int index , int map)
	{
		Debug.Log("Armed battle area: " + index + " map: " + map);
		if(index < 0 || map < 0)return;
		MapManager.main[map].Areas[index].RemoteArmed();
	}

	[RPC]
	private void _recieve_PlainData(float absolute , float x , int codeddata)
	{
		// Reverses SendPlainData. For 5713: frame = 3-1 = 2, sender = (5710%100)/10 = 1, score =
		// (5713-13)/100 = 57.
		int frame = codeddata % 10 - 1;
		int sender = ((codeddata - codeddata%10)%100)/10;
		int playerScore = (codeddata - codeddata%100)/100;

		if(sender >= 0 && sender < MaxPlayers){
			if(Plain.main.State != PlainState.Closed){
				// This side leads when its plane is higher than the sender's. On an exact tie the
				// host takes the lead.
				inlead = (absolute < Plain.main.MyTransform.position.y)?true:(absolute > Plain.main.MyTransform.position.y)?false:Network.isServer;
				// While the game is closed, only the score is taken, so the end screen can show
				// it.
				Players[sender].ProcessData(absolute,x,frame,playerScore);
			}else Players[sender].Score = playerScore;
		}
	}
	
	[RPC]
	private void _recieve_PlayerAdd(int id , string name)
	{
		Debug.Log("Addning Player on Client: " + name);
		if(!isPlayerIndex(id) || PlayerColors == null || id >= PlayerColors.Length)return;
		Players[id].InitializePlayer(id , PlayerColors[id] , name);
	}
	
	[RPC]
	private void _recieve_SetPlayerID(int id)
	{
		if(!isPlayerIndex(id))return;
		MyID = id;
		Players[MyID].MarkAsMyShadow();
	}
	
	[RPC]
	private void _recieve_PlayerIDName(int id , string name)
	{
		if(!isPlayerIndex(id))return;
		Players[id].PlayerName = name;
		AirFoxUIMenu.main.UpdateMultiplayerWiFiPage();
	}
	
	[RPC]
	private void _recieve_PlayerRejected()
	{
		Network.Disconnect();
	}
	
	[RPC]
	private void _recieve_MoveEenemy(int index_in_pool , int type)
	{
		Pool pl = null;
		switch((EnemyType)type)
		{
		case EnemyType.Feul:
			pl = MapManager.main.Feul;
			break;
		case EnemyType.Heli:
			pl = MapManager.main.Heli;
			break;
		case EnemyType.Jet:
			pl = MapManager.main.Jet;
			break;
		case EnemyType.Ship:
			pl = MapManager.main.Ship;
			break;
		}
		if(pl == null || index_in_pool < 0)return;
		Target target = pl[index_in_pool] as Target;
		if(target == null)return;
		target.BeginMove();
		Debug.Log("moving: " + target.name);
	}
	
	public void SendAddPlayerForQueue(int id)
	{
		// OthersBuffered keeps the call, so clients that connect later also receive every slot
		// already added.
		myNetwork.RPC("_recieve_PlayerAdd" , RPCMode.OthersBuffered , id , Players[id].PlayerName);
	}
	
	public void SetPlayerSelfID(int id , NetworkPlayer target)
	{
		// Sent only to the one client being assigned, so each client learns just its own slot.
		myNetwork.RPC ("_recieve_SetPlayerID" , target , id);
	}
	
	public void SendRemovePlayerForQueue(int id)
	{
	}
	
	public void SendMyNameToEveryOne(int id , string name)
	{
		myNetwork.RPC("_recieve_PlayerIDName" , RPCMode.OthersBuffered , id , name);
	}
	
	public void SendServerRejected(NetworkPlayer player)
	{
		myNetwork.RPC ("_recieve_PlayerRejected" , player);
	}
	
	public void ResineToSinglePlayer()
	{
		// Only clears the flag. The network connection and the player slots stay as they are.
		connected = false;
	}
	
}
