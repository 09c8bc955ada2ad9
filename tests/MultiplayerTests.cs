/*
 * Plays both ends of a two-device WiFi match. The game under test is one device, and NetworkPeer
 * plays the other: it connects as a client or offers a server, sends RPCs to this device and
 * records the RPCs this device sends in SentRPCs. ServerGame and ClientGame bring a match to
 * running in each role and then clear SentRPCs, so a test sees only its own traffic. Event sends a
 * _recieve_event as the other device would. Sent matches a recorded RPC by its printed form, such
 * as "_recieve_event(6, 0) -> Others".
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Job 22: multiplayer over WiFi, the other device played through the Network stand-in's peer.</summary>
public class MultiplayerTests
{
	/// <summary>
	/// The client tests both register this address with NetworkPeer and type it into the keyboard.
	/// The two must match for the connection to succeed.
	/// </summary>
	const string ServerIP = "192.168.1.7";

	/// <summary>Boots the start, unlocks the full version (a test's own call) and opens the WiFi page.</summary>
	static void WiFi()
	{
		Play.Start();
		GameManager.main.MarkGameFullVersion();
		Play.Do("tap 132");
	}

	/// <summary>This device serves, a client joins, 161 starts the game.</summary>
	static NetworkPlayer ServerGame()
	{
		WiFi();
		// Tap 163 makes this device the server. After the client connects, 161 starts the match,
		// and the 2 s wait lets both games begin.
		Play.Do("tap 163\nwait 0.1");
		NetworkPlayer client = NetworkPeer.ConnectClient();
		Play.Do("wait 0.1\ntap 161\nwait 2");
		// Cleared so that later Sent checks see only the RPCs from the test itself, not the
		// traffic from setup.
		NetworkPeer.SentRPCs.Clear();
		return client;
	}

	/// <summary>This device joins the server at ServerIP, which gives it slot 1 and starts the game.</summary>
	static void ClientGame()
	{
		WiFi();
		NetworkPeer.AddServer(ServerIP, 25000);
		Play.Do("tap 164\ntype " + ServerIP + "\nenter\nwait 0.1");
		// The server's half of the handshake, in the order it is sent: both players are listed,
		// this device is given slot 1, and then the StartGame event follows.
		NetworkPeer.SendRPC("_recieve_PlayerAdd", 0, "Host0");
		NetworkPeer.SendRPC("_recieve_PlayerAdd", 1, "Player1");
		NetworkPeer.SendRPC("_recieve_SetPlayerID", 1);
		Event(MultiplayerEvent.StartGame, 0);
		Play.Do("wait 2");
		NetworkPeer.SentRPCs.Clear();
	}

	/// <summary>
	/// As server this device takes slot 0, shadows itself and leads, and shows its address, while
	/// 161 stays hidden until a client joins. On connect, SetPlayerID(1) goes to that client alone
	/// and PlayerAdd goes buffered to the others. Tap 161 then starts the match with this plane
	/// closed at x 35. The server sends event 0, arms area 0 and creates enemies for the other
	/// device.
	/// </summary>
	[Fact]
	public void ServerTakesSlotZeroListsTheJoiningClientAndStartsBothGames()
	{
		WiFi();
		var screen = Play.Do("tap 163\nwait 0.1\nlook\ntap 161");
		Assert.NotNull(Play.Line(screen, "Page: WiFi"));
		Assert.NotNull(Play.Line(screen, "Text WiFi Status: Enter this IP address in client device."));
		Assert.NotNull(Play.Line(screen, "Text IP Address: IP: " + NetworkPeer.LocalAddress));
		Assert.NotNull(Play.Line(screen, "Button 161 is not shown."));
		Assert.Equal(0, Multiplayer.main.MyID);
		Assert.True(Multiplayer.main.Players[0].isMyShadow && Multiplayer.main.isMyPlainInLead);

		NetworkPlayer client = NetworkPeer.ConnectClient();
		screen = Play.Do("wait 0.1\nlook");
		Assert.NotNull(Play.Line(screen, "Text WiFi Status: Client is connected. Tap Start to begin. / Player1"));
		Assert.NotNull(Play.Line(screen, "Text Start Status: Ready."));
		Assert.True(NetworkPeer.SentRPCs.Exists(r => r.ToString() == "_recieve_SetPlayerID(1) -> player 1" && r.Target == client));
		Assert.True(Sent("_recieve_PlayerAdd(1, \"Player1\") -> OthersBuffered"));

		screen = Play.Do("tap 161\nlook");
		Assert.NotNull(Play.Line(screen, "Page: (game)"));
		Assert.NotNull(Play.Line(screen, "Plane: Closed at 35,"));
		Assert.True(Sent("_recieve_event(0, 0) -> Others"));
		Assert.True(Sent("_recieve_BattleAreaArm(0, 100) -> Others"));
		Assert.Contains(NetworkPeer.SentRPCs, r => r.Method == "_recieve_CreateEnemy");
	}

	/// <summary>
	/// Typing the address before any server exists leaves the client unconnected. After AddServer,
	/// the same typing connects it, showing the disconnect button with start hidden. The server's
	/// RPCs then set slot 1 and the host's name, and StartGame opens the game with this plane at x
	/// −35, opposite the server's 35. This device announces its own name, still the placeholder,
	/// buffered to the others.
	/// </summary>
	[Fact]
	public void ClientTypesTheServersAddressWaitsAndStartsWithTheServer()
	{
		WiFi();
		var screen = Play.Do("tap 164\nlook\ntype " + ServerIP + "\nenter\nwait 0.1");
		Assert.NotNull(Play.Line(screen, "Keyboard: "));
		Assert.False(Multiplayer.main.isConnected);
		Assert.False(AirFoxUIMenu.main.BtnServerIP.active);

		NetworkPeer.AddServer(ServerIP, 25000);
		screen = Play.Do("tap 164\ntype " + ServerIP + "\nenter\nwait 0.1\nlook");
		Assert.NotNull(Play.Line(screen, "Text WiFi Status: You are connected. Please wait for game to Start."));
		Assert.True(Multiplayer.main.isConnected && AirFoxUIMenu.main.BtnDC.active && !AirFoxUIMenu.main.BtnStart.active);

		NetworkPeer.SendRPC("_recieve_PlayerAdd", 0, "Host0");
		NetworkPeer.SendRPC("_recieve_PlayerAdd", 1, "Player1");
		NetworkPeer.SendRPC("_recieve_SetPlayerID", 1);
		NetworkPeer.SendRPC("_recieve_PlayerIDName", 0, "Host");
		Event(MultiplayerEvent.StartGame, 0);
		screen = Play.Do("wait 0.1\nlook");
		Assert.NotNull(Play.Line(screen, "Page: (game)"));
		Assert.NotNull(Play.Line(screen, "Plane: Closed at -35,"));
		Assert.Equal(1, Multiplayer.main.MyID);
		Assert.Equal("Host", Multiplayer.main.OtherPlayer.PlayerName);
		Assert.True(Sent("_recieve_PlayerIDName(1, \"Enter Your Name\") -> OthersBuffered"));
	}

	/// <summary>
	/// The higher plane leads. A packet 1 above this plane takes the lead, and an equal one gives
	/// it back to the server. The PlainData arguments are y, x and a packed value whose hundreds
	/// carry the score, so 5713 shows as 57. With the other plane 900 ahead, the arrow's Height is
	/// positive, and with it 900 behind, negative. The bullet and flash events show, hide and fade
	/// the other device's bullet and plane.
	/// </summary>
	[Fact]
	public void PositionsLeadShadowArrowBulletsAndCrashFlashesPassBothWays()
	{
		ServerGame();
		// The higher plane leads; on a tie (both waiting at the start) the server does.
		float start = Plain.main.MyTransform.position.y;
		NetworkPeer.SendRPC("_recieve_PlainData", start + 1, -35f, 1);
		Play.Do("wait 0.02");
		Assert.False(Multiplayer.main.isMyPlainInLead);
		NetworkPeer.SendRPC("_recieve_PlainData", start, -35f, 1);
		Play.Do("wait 0.02");
		Assert.True(Multiplayer.main.isMyPlainInLead);

		Play.Do("touch 700 200\nrelease\ntouch 700 200\nwait 0.1\nrelease");
		Assert.True(Sent("_recieve_event(6, 0) -> Others"));
		Assert.True(Sent("_recieve_event(4, 0) -> Others"));
		Assert.Contains(NetworkPeer.SentRPCs, r => r.Method == "_recieve_PlainData" && (int)r.Args[2] == 1 && (float)r.Args[1] == 35f);

		Shadow other = Multiplayer.main.OtherPlayer;
		Event(MultiplayerEvent.PlainTakeOff, 1);
		NetworkPeer.SendRPC("_recieve_PlainData", 900f, -40f, 5713);
		var screen = Play.Do("wait 0.05\nlook");
		Assert.NotNull(Play.Line(screen, "Text Score Other Player: 57"));
		// Placed at 900 by the packet, then carried by the scrolling parent for the frames since.
		Assert.Equal(-40, other.MyTransform.position.x);
		Assert.InRange(other.MyTransform.position.y, 900, 920);
		Assert.Equal(2, other.ShadowPlain.CurrentFrame);
		Assert.True(other.isFlying && other.ShadowPlain.Visible);
		Assert.False(Multiplayer.main.isMyPlainInLead);
		Assert.True(Plain.main.Arrow.Visible && Plain.main.Arrow.Height > 0);
		// The arrow sits at the other plane's x, 480 above this plane's local y.
		Assert.Equal(new Vector3(-40, Plain.main.MyTransform.localPosition.y + 480, 0), Plain.main.ArrowTransform.localPosition);

		NetworkPeer.SendRPC("_recieve_PlainData", -900f, -40f, 5711);
		Event(MultiplayerEvent.FireBullet, 1);
		Play.Do("wait 0.05");
		Assert.True(Multiplayer.main.isMyPlainInLead);
		Assert.True(Plain.main.Arrow.Visible && Plain.main.Arrow.Height < 0);
		Assert.Equal(-40, Plain.main.ArrowTransform.localPosition.x);
		Assert.True(other.Bullet.Visible && other.BulletTransform.localPosition.y > Plain.main.StartBullet.y);

		Event(MultiplayerEvent.ResetBullet, 1);
		Event(MultiplayerEvent.PlainFlashCrash, 1);
		Play.Do("wait 0.05");
		Assert.False(other.Bullet.Visible);
		Assert.Equal(Plain.main.StartBullet, other.BulletTransform.localPosition);
		Assert.True(other.ShadowPlain.VertexColor.a < 0.5f);
		Play.Do("wait 2");
		// After 2 s the flash has ended, so alpha is back to 1 and the bullet is shown again.
		Assert.True(other.Bullet.Visible && other.ShadowPlain.VertexColor.a == 1);

		// As the leading device, this one sends enemy moves and destructions for the other device
		// to follow.
		Assert.Contains(NetworkPeer.SentRPCs, r => r.Method == "_recieve_MoveEenemy");
		Assert.Contains(NetworkPeer.SentRPCs, r => r.Method == "_recieve_DestroyEenemy");

		// Into the right bank: with lives left the plane flashes and flies on, the other device is told.
		NetworkPeer.SentRPCs.Clear();
		int lives = Plain.main.Life;
		// A tilt of −0.6 steers into the right bank. In a match, a crash with lives left costs one
		// life, leaves the plane Flying and sends event 9.
		Play.Do("tilt 0 -0.6\nwait 1.5");
		Assert.True(Sent("_recieve_event(9, 0) -> Others"));
		Assert.True(Plain.main.Life < lives && Plain.main.State == PlainState.Flying);
	}

	/// <summary>
	/// A client shows no enemies until the server's RPCs arrive. After the arm RPC, each
	/// CreateEnemy places an enemy at the given x and y. MoveEenemy starts the heli moving, so from
	/// 90, going left, it ends between 40 and 60 after 0.5 s. DestroyEenemy removes the heli alone,
	/// and BattleAreaClear removes the rest. LevelUP raises CurrentLevel and vibrates without
	/// scoring here.
	/// </summary>
	[Fact]
	public void EnemiesAreasAndTheBridgeComeFromTheLeadingDevice()
	{
		ClientGame();
		Assert.Null(Play.Line(Play.Do("look"), "Enemy "));

		NetworkPeer.SendRPC("_recieve_BattleAreaArm", 0, 100);
		// Coded Type*100 + Behave*10 + Dir: 231 a ping-pong heli going left (Dir 1), 113 a still ship.
		NetworkPeer.SendRPC("_recieve_CreateEnemy", 0, 100, 0, 0, 230, 400, 90f, 30f, 231);
		NetworkPeer.SendRPC("_recieve_CreateEnemy", 0, 100, 1, 0, 153, 400, 117f, 130f, 113);
		var screen = Play.Do("wait 0.1\nlook");
		Assert.NotNull(Play.Line(screen, "Enemy Heli at 90,30"));
		Assert.NotNull(Play.Line(screen, "Enemy Ship at 117,130"));

		Event(MultiplayerEvent.PlainTakeOff, 0);
		NetworkPeer.SendRPC("_recieve_MoveEenemy", 0, (int)EnemyType.Heli);
		Play.Do("wait 0.5");
		Target heli = (Target)MapManager.main.Heli[0];
		Assert.InRange(heli.transform.position.x, 40, 60);

		NetworkPeer.SendRPC("_recieve_DestroyEenemy", 0, (int)EnemyType.Heli);
		screen = Play.Do("wait 0.1\nlook");
		Assert.Null(Play.Line(screen, "Enemy Heli"));
		Assert.NotNull(Play.Line(screen, "Enemy Ship at 117,130"));
		NetworkPeer.SendRPC("_recieve_BattleAreaClear", 0, 100);
		Assert.Null(Play.Line(Play.Do("wait 0.1\nlook"), "Enemy "));

		Event(MultiplayerEvent.LevelUP, 1);
		Assert.NotNull(Play.Line(Play.Do("wait 0.1"), "Vibrate"));
		Assert.Equal(1, MapManager.main.CurrentLevel);
		Assert.Equal(0, Plain.main.Score);
	}

	/// <summary>
	/// A pause from the other device opens Pause Waiting and pauses the plane, and its continue
	/// returns to the game. A local pause opens Pause Multi and sends event 1, and resuming sends
	/// 2. Losing focus pauses in the same way and sends 1 again. A local restart sends 10. A
	/// restart from the other device puts this plane back, closed, at 35,−270 and zeroes the other
	/// player's score.
	/// </summary>
	[Fact]
	public void PauseResumeAndRestartPassBothWays()
	{
		ServerGame();
		Event(MultiplayerEvent.PauseGame, 1);
		Assert.Equal("Page: Pause Waiting", Play.Do("wait 0.1\nlook")[0]);
		Assert.Equal(PlainState.Paused, Plain.main.State);
		Event(MultiplayerEvent.ContinueGame, 1);
		Assert.Equal("Page: (game)", Play.Do("wait 0.1\nlook")[0]);

		Assert.Equal("Page: Pause Multi", Play.Do("tap 501\nlook")[0]);
		Assert.True(Sent("_recieve_event(1, 0) -> Others"));
		Assert.Equal("Page: (game)", Play.Do("tap 121\nlook")[0]);
		Assert.True(Sent("_recieve_event(2, 0) -> Others"));
		Assert.Equal("Page: Pause Multi", Play.Do("pause\nresume\nlook")[0]);
		Assert.Equal(2, NetworkPeer.SentRPCs.FindAll(r => r.ToString() == "_recieve_event(1, 0) -> Others").Count);

		Play.Do("tap 123\nwait 2\ntouch 700 200\nrelease\nwait 1");
		Assert.True(Sent("_recieve_event(10, 0) -> Others"));
		Assert.Equal(PlainState.Flying, Plain.main.State);
		NetworkPeer.SendRPC("_recieve_PlainData", 500f, -40f, 5713);
		Event(MultiplayerEvent.RestartGame, 1);
		var screen = Play.Do("wait 0.1\nlook");
		Assert.NotNull(Play.Line(screen, "Page: (game)"));
		Assert.NotNull(Play.Line(screen, "Plane: Closed at 35,-270"));
		Assert.Equal(0, Multiplayer.main.OtherPlayer.Score);
	}

	/// <summary>
	/// After takeoff the plane is steered into the right bank until the run ends. The page then
	/// opens End Game Multi and sends event 7, but while the other plane still flies there is no
	/// result and no restart. Each loop pass sends the other's score as score×100 + 11, followed by
	/// PlainCrash. An equal score reads Tie, one more reads Lost and zero reads Win, with one
	/// result line each time. A later ContinueGame keeps the page, and a new match from the WiFi
	/// page creates enemies again.
	/// </summary>
	[Fact]
	public void EndGameMultiWaitsForTheOtherPlaneThenShowsTieLossOrWin()
	{
		ServerGame();
		Event(MultiplayerEvent.PlainTakeOff, 1);
		var screen = Play.Do("touch 700 200\nrelease\nwait 3\ntilt 0 -0.6\nwait 12\nlook");
		Assert.Equal("Page: End Game Multi", Play.Line(screen, "Page: "));
		Assert.True(Sent("_recieve_event(7, 0) -> Others"));
		Assert.Null(Play.Line(screen, "Text You "));
		Assert.False(AirFoxUIMenu.main.BtnRestartMulEnd.active);

		int mine = Plain.main.Score;
		Assert.True(mine > 0);
		string[] results = { "Text You Tie: Tie!", "Text You Lost: You Lost!", "Text You Win: You Win!" };
		int[] others = { mine, mine + 1, 0 };
		for (int i = 0; i < 3; i++)
		{
			NetworkPeer.SendRPC("_recieve_PlainData", 0f, 0f, others[i] * 100 + 11);
			Event(MultiplayerEvent.PlainCrash, 1);
			screen = Play.Do("wait 0.1\nlook");
			Assert.NotNull(Play.Line(screen, results[i]));
			Assert.NotNull(Play.Line(screen, "Text Other Score: " + others[i]));
			Assert.Single(screen.FindAll(l => l.StartsWith("Text You ")));
		}
		Assert.True(AirFoxUIMenu.main.BtnRestartMulEnd.active);
		Assert.NotNull(Play.Line(Play.Do("tap 184"), "I won!"));
		Event(MultiplayerEvent.ContinueGame, 1);
		Assert.Equal("Page: End Game Multi", Play.Do("wait 0.1\nlook")[0]);

		// A second match from the WiFi page shares its enemies again.
		NetworkPeer.SentRPCs.Clear();
		Play.Do("tap 151\ntap 161\nwait 2");
		Assert.Contains(NetworkPeer.SentRPCs, r => r.Method == "_recieve_CreateEnemy");
	}

	/// <summary>
	/// A client that leaves before the start puts the server back to waiting, with 161 hidden. A
	/// client that leaves mid-match sends the server to the WiFi page with its plane closed; the
	/// server stays connected but is no longer in a match. Tap 162 then ends the hosting, which
	/// brings back the role choice and the main-menu button.
	/// </summary>
	[Fact]
	public void TheClientLeavingReturnsTheServerToItsWiFiPageAndDisconnectingToTheMainMenu()
	{
		WiFi();
		Play.Do("tap 163\nwait 0.1");
		NetworkPlayer client = NetworkPeer.ConnectClient();
		Play.Do("wait 0.1");
		NetworkPeer.DisconnectClient(client);
		var screen = Play.Do("wait 0.1\nlook\ntap 161");
		Assert.NotNull(Play.Line(screen, "Text WiFi Status: Enter this IP address in client device."));
		Assert.NotNull(Play.Line(screen, "Button 161 is not shown."));

		client = NetworkPeer.ConnectClient();
		Play.Do("wait 0.1\ntap 161\nwait 1");
		Assert.Equal(1, Multiplayer.main.OtherPlayer.PlayerID);
		NetworkPeer.DisconnectClient(client);
		Assert.Equal("Page: WiFi", Play.Line(Play.Do("wait 0.1\nlook"), "Page: "));
		Assert.Equal(PlainState.Closed, Plain.main.State);
		Assert.True(Multiplayer.main.isConnected && !Multiplayer.main.isMultiplayer);

		Play.Do("tap 162\nwait 0.1");
		Assert.False(Multiplayer.main.isConnected);
		Assert.True(AirFoxUIMenu.main.BtnServerClient.active && AirFoxUIMenu.main.BtnMainMenuDC.active);
		Assert.Equal("Page: Main Menu", Play.Do("tap 122\nlook")[0]);
	}

	/// <summary>
	/// When the server drops the connection, a client goes to the WiFi page with MyID reset to −1
	/// and is disconnected. A client that leaves through the pause menu with 171 ends up in the
	/// same place.
	/// </summary>
	[Fact]
	public void TheServerLeavingOrTheClientsDisconnectReturnsItToTheWiFiPage()
	{
		ClientGame();
		NetworkPeer.DropConnection();
		Assert.Equal("Page: WiFi", Play.Line(Play.Do("wait 0.1\nlook"), "Page: "));
		Assert.Equal(PlainState.Closed, Plain.main.State);
		Assert.True(Multiplayer.main.MyID == -1 && !Multiplayer.main.isConnected && AirFoxUIMenu.main.BtnServerClient.active);

		ClientGame();
		Play.Do("tap 501\ntap 171\nwait 0.1");
		Assert.Equal("Page: WiFi", Play.Line(Play.Do("look"), "Page: "));
		Assert.False(Multiplayer.main.isConnected);
	}

	/// <summary>The other device sends a game event.</summary>
	static void Event(MultiplayerEvent e, int v)
	{
		NetworkPeer.SendRPC("_recieve_event", (int)e, v);
	}

	/// <summary>
	/// Compares each RPC's ToString form exactly, so the argument formatting and the target suffix
	/// must both match.
	/// </summary>
	static bool Sent(string rpc)
	{
		return NetworkPeer.SentRPCs.Exists(r => r.ToString() == rpc);
	}
}
