/*
 * Checks the core flying rules by scripted input through Play: takeoff from the Calibrate page,
 * steering in the three control modes, shots, fuel, crashes and lives. Most tests start with
 * NewGame, which boots with a given seed. The exact positions and scores asserted belong to that
 * seed. Plane runs some commands and returns the plane's look line, whose state, position, frame,
 * fuel needle, lives and score carry most of the checks. Sound and Alive read the SFX slots and
 * the Targets assigned to an area.
 */
using UnityEngine;
using Xunit;

/// <summary>Jobs 5 to 9: a new classic game, steering, firing, fuel, crash and lives.</summary>
public class GameplayTests
{
	/// <summary>The plane's line of `look`.</summary>
	static string Plane(string commands)
	{
		return Play.Line(Play.Do(commands + "\nlook"), "Plane: ");
	}

	/// <summary>Boots (seed), picks the control mode (209 taps: 1 Arrow, 2 Retro) and starts a new classic game.</summary>
	static void NewGame(int seed, int modeTaps)
	{
		Play.Start(false, seed);
		// Each pass opens options, presses 209 once and closes them again, so the control mode
		// steps on by one per pass.
		for (int i = 0; i < modeTaps; i++) Play.Do("tap 105\ntap 209\ntap 105");
		// Only Tilt, with zero passes, goes through the Calibrate page and needs 145 to leave it.
		// The other modes start straight after 144.
		Play.Do(modeTaps == 0 ? "tap 131\ntap 144\ntap 145\nwait 1" : "tap 131\ntap 144\nwait 1");
	}

	/// <summary>
	/// True while the numbered SFX slot is playing.
	/// </summary>
	static bool Sound(int slot)
	{
		return SoundManager.main.isPlayingSFX(slot);
	}

	/// <summary>
	/// Counts the Targets whose CurrentArea is the given area. FindObjectsOfType returns only
	/// active objects, so inactive pooled targets are left out.
	/// </summary>
	static int Alive(BattleArea area)
	{
		int n = 0;
		foreach (Target t in UnityEngine.Object.FindObjectsOfType(typeof(Target)))
			if (t.CurrentArea == area) n++;
		return n;
	}

	/// <summary>
	/// A tilt of 0.2, 0.1 made on the Calibrate page becomes the stored calibration (0.2, 0.1, −1)
	/// once 145 is tapped. The first map's bottom pivot sits at −320. Of its areas only the first
	/// is armed, with 4 targets, 2 of them in view. After a touch the plane rises from −270 to −169
	/// in 0.5 s, and slot 5 plays.
	/// </summary>
	[Fact]
	public void NewClassicGameInTiltModeGoesThroughCalibrateAndTakesOffOnATouch()
	{
		Play.Start();
		Assert.Equal("Page: Calibrate", Play.Do("tap 131\ntap 144\nlook")[0]);
		var screen = Play.Do("tilt 0.2 0.1\ntap 145\nwait 1\nlook");
		Assert.Equal("Page: (game)", screen[0]);
		Assert.NotNull(Play.Line(screen, "Text Area Code 0: Area 00"));
		Assert.Equal("Plane: ReadyToFly at 0,-270 frame 0 fuel needle 120 lives 3 score 0", Play.Line(screen, "Plane: "));
		Assert.Equal(2, screen.FindAll(l => l.StartsWith("Enemy ")).Count);
		Assert.Equal(new Vector3(0.2f, 0.1f, -1f), DeviceManager.main.getCalibration());

		MapManager mm = MapManager.main;
		Assert.Equal(-320f, mm.CurrentMap.PivotDOWN.position.y);
		Assert.Equal(mm.CurrentMap.PivotUP.position.y, mm.NextMap.PivotDOWN.position.y);
		Assert.Equal(mm.CurrentMap.PivotUP.position.y + 68, MapBridge.main.transform.position.y);
		Assert.Equal(4, Alive(mm.CurrentMap.Areas[0]));
		Assert.Equal(0, Alive(mm.CurrentMap.Areas[1]));

		Assert.StartsWith("Plane: Flying at 0,-169", Plane("touch 700 100\nrelease\nwait 0.5"));
		Assert.True(Sound(5));
	}

	/// <summary>
	/// In Tilt mode, a y tilt of −0.2 moves the plane to x 48 in 0.3 s. The bank frame follows the
	/// tilt: frame 1 for that tilt, frame 2 for 0.4, frame 0 when level. In Arrow mode, holding 603
	/// for 0.5 s lifts ParentMove by 150 to 160, against 50 to 55 for 604. In Retro mode, dragging
	/// from the first touch moves ControlRetroHandle and banks the plane.
	/// </summary>
	[Fact]
	public void SteeringInTiltArrowAndRetroMovesAndBanksThePlane()
	{
		NewGame(1, 0);
		Play.Do("touch 700 100\nrelease");
		Assert.Contains("at 48,", Plane("tilt 0 -0.2\nwait 0.3"));
		Assert.Contains("frame 1", Plane("wait 0.02"));
		Assert.Contains("frame 2", Plane("tilt 0 0.4\nwait 0.02"));
		Assert.Contains("frame 0", Plane("tilt 0 0\nwait 0.02"));

		NewGame(1, 1);
		Assert.StartsWith("Plane: Flying at -95,-206 frame 2", Plane("hold 601 0.3"));
		float y = Plain.main.ParentMove.position.y;
		Play.Do("hold 603 0.5");
		Assert.InRange(Plain.main.ParentMove.position.y - y, 150, 160);
		y = Plain.main.ParentMove.position.y;
		Play.Do("hold 604 0.5");
		Assert.InRange(Plain.main.ParentMove.position.y - y, 50, 55);
		Assert.StartsWith("Plane: Flying at -45,43 frame 1", Plane("hold 602 0.15"));

		NewGame(1, 2);
		Play.Do("touch 360 110");
		Assert.Equal(PlainState.Flying, Plain.main.State);
		Assert.Contains("frame 1", Plane("drag 400 150\nwait 0.3"));
		// 40 right, 100 up of the stick's centre: sx 40/150, sy 100/150; the handle goes len (107.7) times that.
		Vector3 h = Plain.main.ControlRetroHandle.transform.localPosition;
		Assert.Equal(28.7f, h.x, 1);
		Assert.Equal(71.8f, h.y, 1);
		Plain.main.CRetroTouch(Plain.main.ControlRetroRoot.transform.position); // right on the centre: at rest
		// A zero offset from the stick's centre must not put NaN into the plane's position.
		Assert.DoesNotContain("NaN", Plane("wait 0.1"));
		Assert.Contains("frame 0", Plane("release\nwait 0.3"));
		Assert.Equal(new Vector3(0, 0, -0.1f), Plain.main.ControlRetroHandle.transform.localPosition);
	}

	/// <summary>
	/// After steering to x 48, the ship at 48,30 lies in the bullet's path. One shot removes it,
	/// shows 30 on the plane and on the score text, and counts one ship for the last area. Within
	/// 0.7 s the bullet is no longer fired and is back at StartBullet.
	/// </summary>
	[Fact]
	public void AShotDestroysATargetInViewScoresAndTheBulletComesBack()
	{
		NewGame(1, 0);
		Play.Do("touch 700 100\nrelease\ntilt 0 -0.2\nwait 0.3\ntilt 0 0");
		var screen = Play.Do("touch 700 100\nwait 0.15\nrelease\nlook");
		Assert.Null(Play.Line(screen, "Enemy Ship at 48,30"));
		Assert.Contains("score 30", Play.Line(screen, "Plane: "));
		Assert.Equal("Text Score: 30", Play.Line(screen, "Text Score"));
		Assert.Equal(1, Plain.main.DestroyedShips);
		Assert.Equal(1, Plain.main.EnemiesDestroyedInLastArea);
		Play.Do("wait 0.7");
		Assert.False(Plain.main.MyBullet.isFired);
		Assert.Equal(Plain.main.StartBullet, Plain.main.MyBullet.transform.localPosition);
	}

	/// <summary>
	/// With seed 6 in Arrow mode, 0.42 s of 602 puts the plane over the fuel at 126,30, by which
	/// time the needle has fallen from 120 to 110. Over the tank, slot 8 plays while slot 5 is
	/// silent, then slot 9 plays while the needle refills to 120. Once the plane is past, slot 5
	/// returns and slot 9 stops, and RefuelEmountInLastArea records the fuel taken.
	/// </summary>
	[Fact]
	public void FuelBurnsWhileFlyingAndRefillsOverATankWithItsSounds()
	{
		NewGame(6, 1);
		string before = Plane("hold 602 0.42\nwait 0.6");
		Assert.Contains("fuel needle 110", before);
		Assert.NotNull(Play.Line(Play.Do("look"), "Enemy Feul at 126,30"));
		Play.Do("wait 0.2");
		Assert.True(Sound(8));
		Assert.False(Sound(5));
		Play.Do("wait 0.2");
		Assert.True(Sound(9));
		Assert.Contains("fuel needle 120", Plane("wait 0.01"));
		Play.Do("wait 0.6");
		Assert.True(Sound(5));
		Assert.False(Sound(9));
		Assert.True(Plain.main.RefuelEmountInLastArea > 0);
	}

	/// <summary>
	/// With seed 1, flying straight ends at 1.4 s: Destroyed at 0,−10, frame 3, needle 108, lives
	/// down from 3 to 2, and the score already at 30. After 1.5 s more the plane is WaitForRestart
	/// and hidden, the view is back below −120, and area 0 holds its 4 targets again. One second
	/// later the plane is ReadyToFly at the start with full fuel and the score kept.
	/// </summary>
	[Fact]
	public void CrashingIntoAnEnemyOrABankCostsALifeAndRestartsTheAreaRising()
	{
		NewGame(1, 0);
		Assert.Equal("Plane: Destroyed at 0,-10 frame 3 fuel needle 108 lives 2 score 30", Plane("touch 700 100\nrelease\nwait 1.4"));
		Assert.False(Sound(5));
		Assert.Equal(PlainState.Destroyed, Plain.main.State);

		Play.Do("wait 1.5");
		Assert.Equal(PlainState.WaitForRestart, Plain.main.State);
		Assert.False(Plain.main.PlainSprite.Visible);
		Assert.True(Plain.main.ParentMove.position.y < -120);
		Assert.Equal(4, Alive(MapManager.main.CurrentMap.Areas[0]));

		Assert.Equal("Plane: ReadyToFly at 0,-270 frame 0 fuel needle 120 lives 2 score 30", Plane("wait 1"));
		Assert.True(Plain.main.PlainSprite.Visible);
		Assert.StartsWith("Plane: Flying", Plane("touch 700 100\nrelease"));
		// Into the right bank.
		Assert.Contains("Destroyed at 230,", Plane("tilt 0 -0.4\nwait 1"));
		Assert.Equal(1, Plain.main.Life);
	}

	/// <summary>
	/// In Arrow mode, a touch on the left or high on the right neither takes off nor fires. A touch
	/// that slides to the steering side before lifting still counts as held, so firing goes on. A
	/// press and lift on the firing side ends it, and 0.75 s later the bullet is back.
	/// </summary>
	[Fact]
	public void TouchesFireOnlyLowOnTheSideAwayFromTheControlsAndALiftThereStopsIt()
	{
		NewGame(1, 1);
		Plain p = Plain.main;
		Play.Do("touch 200 100\nrelease\ntouch 700 600\nrelease");
		Assert.Equal(PlainState.ReadyToFly, p.State);
		Play.Do("touch 700 100\nrelease\nhold 601 0.3\ntouch 700 100\nwait 0.05");
		Assert.Equal(PlainState.Flying, p.State);
		Assert.True(p.MyBullet.isFired);
		// Lifted on the steering side, the fire goes on: the bullet is fired again once back.
		Play.Do("drag 200 100\nrelease\nwait 0.75");
		Assert.True(p.MyBullet.isFired);
		Play.Do("touch 700 100\nrelease\nwait 0.75");
		Assert.False(p.MyBullet.isFired);
	}

	/// <summary>
	/// With seed 4, Ship[2] sits at −124,630, ahead of the view after the first second of flight. A
	/// shot that reaches it before it has been seen leaves it active and scores nothing, and look
	/// does not list it yet. After 0.5 s more flight, the same shot destroys it and scores 30.
	/// </summary>
	[Fact]
	public void ATargetNotYetSeenIsNotDestroyedByAShotButOnceInViewItIs()
	{
		NewGame(4, 1);
		Play.Do("hold 601 0.3\nwait 0.7");
		Target ship = (Target)MapManager.main.Ship[2];
		Assert.Equal(-124f, ship.transform.position.x, 0);
		Assert.Equal(630f, ship.transform.position.y);
		var screen = Play.Do("touch 800 100\nrelease\nwait 0.45\nlook");
		Assert.False(Plain.main.MyBullet.isFired);
		Assert.True(ship.gameObject.active);
		Assert.Contains("score 0", Play.Line(screen, "Plane: "));
		Assert.Null(Play.Line(screen, "Enemy Ship at -124,630"));

		Play.Do("wait 0.5\ntouch 800 100\nrelease\nwait 0.4");
		Assert.False(ship.gameObject.active);
		Assert.Equal(30, Plain.main.Score);
	}

	/// <summary>
	/// Held along the right bank in Arrow mode and firing throughout, the plane reaches 225,1648
	/// with the needle at −57. At that point alarm slot 6 sounds alongside slot 5, and FeulAlarmSpr
	/// is no longer white. Seven more seconds take the needle to −120, where the plane is Destroyed
	/// and both sounds stop.
	/// </summary>
	[Fact]
	public void TheFuelAlarmSoundsBelowFeulAlarmAndAnEmptyTankCrashes()
	{
		NewGame(1, 1);
		// Along the right bank, braking and firing (the bridge is shot on the way).
		string alarm = Plane("hold 602 0.73\ntouch 800 100\nhold 604 17.6");
		Assert.Contains("Flying at 225,1648 frame 0 fuel needle -57 lives 3 score 500", alarm);
		Assert.True(Sound(6));
		Assert.True(Sound(5));
		Assert.NotEqual(Color.white, Plain.main.FeulAlarmSpr.VertexColor);

		Assert.Contains("Destroyed at 225,2311 frame 3 fuel needle -120 lives 2", Plane("hold 604 7"));
		Assert.False(Sound(6));
		Assert.False(Sound(5));
	}

	/// <summary>
	/// Play.Saved(0, 9980, 2) loads area 0 with two lives at 9980. The shot sequence from the shot
	/// test then destroys two enemies, lifting the score to 10070 and the lives from 2 to 3.
	/// </summary>
	[Fact]
	public void ScoreReachingExtraLifeScoreGivesOneExtraLife()
	{
		Play.Start();
		Play.Saved(0, 9980, 2);
		Assert.Contains("lives 2 score 9980", Plane("tap 131\ntap 141\ntap 145\nwait 1"));
		Play.Do("touch 700 100\nrelease\ntilt 0 -0.2\nwait 0.3\ntilt 0 0\ntouch 700 100\nwait 0.15\nrelease");
		Assert.Contains("lives 3 score 10070", Plane("wait 0.3"));
		Assert.Equal(2, Plain.main.DestroyedShips + Plain.main.DestroyedHelis);
	}
}
