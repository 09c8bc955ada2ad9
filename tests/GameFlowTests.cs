/*
 * Plays whole games through the Play script runner and checks what results, both in the game state
 * and on the printed screen. Play.Do takes text commands such as tap, touch, tilt, wait, pause and
 * look. Each test boots with Play.Start, builds its scene from the shared command strings NewGame,
 * Touch and ToLane, and then reads the singletons Plain.main, MapManager.main and
 * AirFoxUIMenu.main directly. Progress is kept in PlayerPrefs, so a test that reboots with
 * Play.Start(true) sees what the earlier run stored. Unhurt switches off crashes and fuel loss so
 * a test can fly long enough to reach later areas.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Jobs 10-14: bridges and areas, game over, save and load, the in-game menu, fantasy mode.</summary>
public class GameFlowTests
{
	// A new classic game (the control mode starts as Tilt, so through Calibrate), then a touch in the firing zone.
	const string NewGame = "tap 131\ntap 144\ntap 145\nwait 1.2";
	/// <summary>
	/// Pressed and lifted at once, so it fires at most one bullet. The tests use the same string
	/// both to take off from ReadyToFly and to shoot while flying.
	/// </summary>
	const string Touch = "touch 700 100\nrelease";
	// Tilted right for 43 frames the plane flies at x 215: right of every enemy, left of the bank, under the bridge.
	const string ToLane = "tilt 0 -0.4\nwait 0.7\ntilt 0 0";

	/// <summary>
	/// Sets the two Plain flags that stop crashes and fuel burn. It reads Plain.main, so it can
	/// only run once the game has booted; the tests call it after NewGame, before their long waits.
	/// </summary>
	static void Unhurt()
	{
		Plain.main.ForceNoCrash = true;
		Plain.main.ForceNoFeulDecrease = true;
	}

	/// <summary>
	/// The first shot after 5.3 s is spent before the bridge is in view. Only the next shot, fired
	/// about half a second later, breaks it. Breaking the bridge adds 500 to a score of 0 and moves
	/// CurrentLevel from 0 to 1. It also stacks the next map on the current map's top pivot and
	/// moves the bridge 68 above that pivot, now labelled with the following area code.
	/// </summary>
	[Fact]
	public void ShotBridgeScoresRaisesTheAreaAndLaysTheNextMap()
	{
		Play.Start();
		Play.Do(NewGame + "\n" + Touch + "\n" + ToLane + "\nwait 5.3\n" + Touch + "\nwait 0.5");
		// The bullet reached the bridge before it came into view: spent, the bridge stands.
		Assert.Equal(0, MapManager.main.CurrentLevel);
		Assert.False(Plain.main.MyBullet.isFired);
		Assert.NotNull(Play.Line(Play.Do("wait 0.5\nlook"), "Bridge at 0,1548"));

		var screen = Play.Do(Touch + "\nwait 0.3\nlook");
		MapManager mm = MapManager.main;
		Assert.Equal(1, mm.CurrentLevel);
		Assert.Equal(PlainState.Flying, Plain.main.State);
		Assert.NotNull(Play.Line(screen, "Plane: Flying at 215,"));
		Assert.NotNull(Play.Line(screen, "score 500"));
		Assert.NotNull(Play.Line(screen, "Text Area Code 0: Area 01"));
		Assert.Null(Play.Line(screen, "Bridge at"));
		Assert.Equal(mm.CurrentMap.PivotUP.position.y, mm.NextMap.PivotDOWN.position.y);
		Assert.Equal(mm.CurrentMap.PivotUP.position.y + 68, MapBridge.main.transform.position.y);
		Assert.Equal("Area 02", MapBridge.main.AreaCode1.text);

		// The new map's areas arm as the view reaches them.
		screen = Play.Do("wait 2\nlook");
		// A look line ends in the enemy's y after the last comma. An enemy above 1600 lies past
		// the broken bridge at 1548, so it can only belong to the newly laid map.
		Assert.Contains(screen, l => l.StartsWith("Enemy ") && float.Parse(l.Substring(l.LastIndexOf(',') + 1)) > 1600);
	}

	/// <summary>
	/// Play.Saved(1, 100, 0) stores an area-1 game at score 100 with no spare lives, and the taps
	/// load that game, so the first crash ends the run. The loop polls the page every 0.1 s, for at
	/// most 20 s, rather than assume when that crash happens.
	/// </summary>
	[Fact]
	public void LastLifeLostOpensTheEndPageWithTheNewBestScore()
	{
		Play.Start();
		Play.Saved(1, 100, 0);
		Play.Do("tap 131\ntap 141\ntap 145\nwait 1.2\n" + Touch);
		Plain p = Plain.main;
		// The end page opens 2.5 s after the last crash.
		var end = Play.Do("look");
		for (int i = 0; i < 200 && end[0] != "Page: End Game Single"; i++)
			end = Play.Do("wait 0.1\nlook");
		Assert.Equal("Page: End Game Single", end[0]);
		Assert.True(p.Score > 100);
		// The end result lists score, area, ships, helicopters and a final 0, in that order. The
		// new-best badge needs the score to beat the stored 100.
		Assert.NotNull(Play.Line(end, "Text End Result: " + p.Score + " / 1 / " + p.DestroyedShips + " / " + p.DestroyedHelis + " / 0"));
		Assert.True(AirFoxUIMenu.main.NewHighscoreBadge.Visible);
		// The statistics totals equal this run's kills, because nothing else was played since
		// Play.Start.
		Assert.Equal(p.DestroyedShips + p.DestroyedHelis, AirFoxUIMenu.main.Statistics_TotalEnemies);
		Assert.True(AirFoxUIMenu.main.Statistics_Distance > 0);

		// Leaving at once stays left.
		var menu = Play.Do("tap 122\nwait 1\nlook");
		// The best score and the rank on the main menu already show this run, with no further step
		// needed.
		Assert.NotNull(Play.Line(menu, "Text Best Score: " + p.Score));
		Assert.NotNull(Play.Line(menu, "Text Rank: Airman"));
		// The game that ended left no save to load.
		Assert.Equal("Button 141 is not shown.", Play.Do("tap 131\ntap 141")[0]);
	}

	/// <summary>
	/// Unhurt keeps the plane alive for nine seconds, which is long enough to break the first
	/// bridge and reach area 1. Pausing writes the score under Plain.PPScore. After a reboot that
	/// keeps prefs, both the saved-game text and the loaded plane carry that score, and the game
	/// resumes at area 1 with full fuel and three lives.
	/// </summary>
	[Fact]
	public void PausedGameIsSavedAndLoadedOnTheNextRunUntilTheGameIsReset()
	{
		Play.Start();
		Play.Do(NewGame);
		Unhurt();
		Play.Do(Touch + "\nwait 9");
		int score = Plain.main.Score;
		Assert.Equal(1, MapManager.main.CurrentLevel);
		Assert.Equal("Page: Pause Single", Play.Do("pause\nlook")[0]);
		Assert.Equal(score, PlayerPrefs.GetInt(Plain.PPScore));
		Play.Do("resume\ntap 122\nquit");

		Play.Start(true);
		Assert.NotNull(Play.Line(Play.Do("tap 131\nlook"), "Text Last Game Saved: Area: 1          Life: 3 / Score: " + score));
		var game = Play.Do("tap 141\ntap 145\nwait 1.2\nlook");
		Assert.NotNull(Play.Line(game, "Plane: ReadyToFly at 0,-270 frame 0 fuel needle 120 lives 3 score " + score));
		Assert.NotNull(Play.Line(game, "Text Area Code 0: Area 01"));
		Assert.Equal(1, MapManager.main.CurrentLevel);

		// Leaves to the menu, opens options, presses 207 and answers its box, then opens the
		// single-player page again. After this the save, the stored level and the best score are
		// all gone.
		Play.Do("tap 501\ntap 122\ntap 105\ntap 207\nanswer 4\ntap 105\ntap 131");
		Assert.Equal("Button 141 is not shown.", Play.Do("tap 141")[0]);
		Assert.Equal(0, PlayerPrefs.GetInt(Plain.PPLevel));
		Assert.Equal(0, AirFoxUIMenu.main.Statistics_BestScore);
	}

	/// <summary>
	/// Tap 501 pauses the game and hides the game UI. Tap 121 resumes into WaitForTap, so the plane
	/// needs a new touch before it flies again. Tap 123 restarts at the start position with three
	/// lives and a score of 0. Tap 122 closes the plane and goes back to the main menu, where the
	/// first music clip plays.
	/// </summary>
	[Fact]
	public void InGameMenuPausesResumesRestartsAndLeaves()
	{
		Play.Start();
		Play.Do(NewGame + "\n" + Touch + "\nwait 0.5");
		Plain p = Plain.main;
		Assert.Equal("Page: Pause Single", Play.Do("tap 501\nlook")[0]);
		Assert.Equal(PlainState.Paused, p.State);
		Assert.False(p.GameUI.active);

		Assert.Equal("Page: (game)", Play.Do("tap 121\nlook")[0]);
		Assert.Equal(PlainState.WaitForTap, p.State);
		Play.Do(Touch + "\nwait 0.2");
		Assert.Equal(PlainState.Flying, p.State);

		// Losing focus pauses it too, with time stopped until the app is back.
		Assert.Equal("Page: Pause Single", Play.Do("pause\nlook")[0]);
		// A timeScale of 0 stops all timed play while the app is away. Resume must set it back to
		// 1, or the game would stay frozen.
		Assert.Equal(0f, Time.timeScale);
		Play.Do("resume");
		Assert.Equal(1f, Time.timeScale);

		var restarted = Play.Do("tap 123\nwait 1\nlook");
		Assert.NotNull(Play.Line(restarted, "Plane: ReadyToFly at 0,-270 frame 0 fuel needle 120 lives 3 score 0"));

		var menu = Play.Do("tap 501\ntap 122\nlook");
		Assert.NotNull(Play.Line(menu, "Page: Main Menu"));
		Assert.Equal(PlainState.Closed, p.State);
		Assert.Null(Play.Line(menu, "Plane:"));
		// Any AudioSource that is playing MusicSounds[0] passes this check.
		Assert.Contains(Object.FindObjectsOfType(typeof(AudioSource)), s => ((AudioSource)s).isPlaying && ((AudioSource)s).clip == SoundManager.main.MusicSounds[0]);
	}

	/// <summary>
	/// Tap 143 opens the single-player page with ClassicMode off. In this mode the plane's colour
	/// cycles over time, and the first ice material is kept at the inverse colour: each channel is
	/// 1 minus the sprite's, with alpha 1. One touch fires three bullets. The two side bullets sit
	/// at x ±12.5 and y 55, tilted 30 degrees, and the main bullet carries the plane's tint.
	/// </summary>
	[Fact]
	public void FantasyGameCyclesColoursFiresThreeBulletsAndKeepsItsOwnScores()
	{
		Play.Start();
		Assert.NotNull(Play.Line(Play.Do("tap 131\ntap 143\nlook"), "Page: SinglePlayer"));
		Plain p = Plain.main;
		Assert.False(p.ClassicMode);
		Play.Do("tap 143\ntap 145\nwait 1.2\n" + Touch);
		Color before = p.PlainSprite.VertexColor;
		Play.Do("wait 0.6");
		Assert.NotEqual(before, p.PlainSprite.VertexColor);
		Color c = p.PlainSprite.VertexColor;
		Assert.Equal(new Color(1 - c.r, 1 - c.g, 1 - c.b, 1), p.IceMaterials[0].color);

		Play.Do("touch 700 100\nwait 0.02");
		Assert.True(p.MyBullet.isFired && p.TrBullet0.isFired && p.TrBullet1.isFired);
		Assert.Equal(new Vector3(-12.5f, 55, 1), p.TrBullet0.transform.localPosition);
		Assert.Equal(new Vector3(12.5f, 55, 1), p.TrBullet1.transform.localPosition);
		Assert.Equal(30f, p.TrBullet0.transform.localRotation.eulerAngles.z, 2);
		Assert.Equal(c.r, p.MyBullet.BulletSprs[0].VertexColor.r, 1);

		Unhurt();
		// The pause and the return to the menu end the run. The fantasy score is read only after
		// that: it goes to PPFantesyScore and FantasyBestScore, while the classic best score and
		// save stay at 0 and only the fantasy page shows the saved game.
		Play.Do("release\nwait 9\ntap 501\ntap 122");
		int score = PlayerPrefs.GetInt(Plain.PPFantesyScore);
		Assert.True(score >= 500);
		Assert.Equal(score, AirFoxUIMenu.main.FantasyBestScore);
		Assert.Equal(0, AirFoxUIMenu.main.Statistics_BestScore);
		Assert.Equal(0, PlayerPrefs.GetInt(Plain.PPScore));
		Assert.Null(Play.Line(Play.Do("tap 131\nlook"), "Last Game Saved"));
		Assert.NotNull(Play.Line(Play.Do("tap 143\nlook"), "Text Last Game Saved: Area: 1          Life: 3 / Score: " + score));
	}

	/// <summary>
	/// Flying the bridge lane for 8.5 s without firing runs into the bridge. The bridge still
	/// breaks, so CurrentLevel becomes 1 and the 500 is scored, but the plane is Destroyed. Three
	/// seconds later the plane waits at 0,1530 with two lives. The maps have shifted so that
	/// PrevMap's top pivot meets CurrentMap's bottom pivot.
	/// </summary>
	[Fact]
	public void RammingTheBridgeBreaksItButCostsALifeAndRestartsOnTheNextMap()
	{
		Play.Start();
		Play.Do(NewGame + "\n" + Touch + "\n" + ToLane + "\nwait 8.5");
		MapManager mm = MapManager.main;
		Assert.Equal(PlainState.Destroyed, Plain.main.State);
		Assert.Equal(1, mm.CurrentLevel);
		var screen = Play.Do("wait 3\nlook");
		Assert.NotNull(Play.Line(screen, "Plane: ReadyToFly at 0,1530 frame 0 fuel needle 120 lives 2 score 500"));
		Assert.NotNull(Play.Line(screen, "Text Area Code 0: Area 01"));
		Assert.Equal(mm.PrevMap.PivotUP.position.y, mm.CurrentMap.PivotDOWN.position.y);
		Bounds area = mm.CurrentMap.Areas[0].MyBoxCollider.bounds;
		// The range runs from the centre minus half the size to the centre plus half, which is the
		// collider's min.y to max.y.
		Assert.InRange(FirstEnemy().transform.position.y, area.center.y - area.size.y / 2, area.center.y + area.size.y / 2);
	}

	/// <summary>
	/// Returns the first Target whose GameObject is active, or null if none is. FindObjectsOfType
	/// gives no particular order, so which active enemy comes back is not fixed.
	/// </summary>
	static Target FirstEnemy()
	{
		foreach (Target t in Object.FindObjectsOfType(typeof(Target)))
			if (t.gameObject.active) return t;
		return null;
	}

	/// <summary>
	/// Every half second, up to 80 times or until CurrentLevel reaches 4, each active Target is
	/// recorded as "level behave" and checked. Jets may only appear from level 3, and their x
	/// values are collected per jet. Other enemies must be Static at level 0, must not use
	/// PingPongMove before level 2, and must stay within x −250 to 250.
	/// </summary>
	[Fact]
	public void EnemiesMoveByTheirAreasLevelAndTurnAtTheBanks()
	{
		Play.Start();
		Play.Do(NewGame);
		Unhurt();
		Play.Do(Touch);
		var jets = new Dictionary<Target, List<float>>();
		var kinds = new HashSet<string>();
		for (int i = 0; i < 80 && MapManager.main.CurrentLevel < 4; i++)
		{
			Play.Do("wait 0.5");
			int level = MapManager.main.CurrentLevel;
			foreach (Target t in Object.FindObjectsOfType(typeof(Target)))
			{
				if (!t.gameObject.active) continue;
				kinds.Add(level + " " + t.Behave);
				if (t.Type == EnemyType.Jet)
				{
					Assert.True(level >= 3);
					if (!jets.ContainsKey(t)) jets[t] = new List<float>();
					jets[t].Add(t.transform.position.x);
					continue;
				}
				Assert.True(level > 0 || t.Behave == BehaveType.Static);
				Assert.True(level > 1 || t.Behave != BehaveType.PingPongMove);
				Assert.InRange(t.transform.position.x, -250f, 250f);
			}
		}
		Assert.Contains("1 PingPongHalfMove", kinds);
		Assert.Contains("2 PingPongMove", kinds);
		// A jet comes in from beyond one side of the view and crosses to the other.
		Assert.Contains(jets.Values, xs => xs[0] > 480 && xs.Exists(x => x < -300) || xs[0] < -480 && xs.Exists(x => x > 300));

		// An area of fuel and helicopters alone has fuel too; with no jet left in the pool, its jet is left out.
		BattleArea area = MapManager.main.NextMap.Areas[0];
		area.Ship = false;
		area.Jet = true;
		area.EnemyCount = 8;
		// Takes jets until getNextFish gives null, so the pool holds none when the area arms.
		while (MapManager.main.Jet.getNextFish() != null) { }
		// Arms the area at once, with ships off, jets on and 8 enemies. The check then only asks
		// for a Feul target in that area.
		area.LocalAndRemoteArmed();
		Assert.Contains(Object.FindObjectsOfType(typeof(Target)), o => ((Target)o).CurrentArea == area && ((Target)o).Type == EnemyType.Feul);
	}

	/// <summary>
	/// In the main menu, pause changes nothing, and GetInt returns the −1 default, so no level was
	/// stored. In a game the plane has crashed by the time it is paused, so the state is
	/// PausedOnCrash. Resuming goes back to Destroyed, and the crash still costs a life: the plane
	/// comes back with two lives.
	/// </summary>
	[Fact]
	public void PauseIsIgnoredInTheMenuAndKeepsACrashCountingAfterResume()
	{
		Play.Start();
		Assert.Equal("Page: Main Menu", Play.Do("pause\nresume\nlook")[0]);
		Assert.Equal(-1, PlayerPrefs.GetInt(Plain.PPLevel, -1));

		Play.Do(NewGame + "\n" + Touch + "\nwait 1.8\ntap 501\nwait 3");
		Plain p = Plain.main;
		Assert.Equal(PlainState.PausedOnCrash, p.State);
		Play.Do("tap 121");
		Assert.Equal(PlainState.Destroyed, p.State);
		Assert.NotNull(Play.Line(Play.Do("wait 3\nlook"), "Plane: ReadyToFly at 0,-270 frame 0 fuel needle 120 lives 2"));
	}

	/// <summary>
	/// Fifty-four seconds of unhurt flight reach area 6 with a best score over 3000. Each later
	/// loaded run scores below that record. Returning to the menu adds the run's play time (2 s
	/// here) to the statistics and raises the rating box. Answering 7 brings the full-version box
	/// on the next return. After answering 5, the following return shows no box with buttons.
	/// </summary>
	[Fact]
	public void RunsBelowTheRecordAddTheirStatisticsAndOfferRatingThenTheFullVersionOnceADay()
	{
		Play.Start();
		Play.Do(NewGame);
		Unhurt();
		Play.Do(Touch + "\nwait 54\ntap 501\ntap 122");
		AirFoxUIMenu menu = AirFoxUIMenu.main;
		int enemies = menu.Statistics_TotalEnemies;
		Assert.Equal(6, menu.Statistics_BestArea);
		Assert.True(menu.Statistics_BestScore > 3000 && enemies > 0);

		const string Reload = "tap 131\ntap 141\ntap 145\nwait 1.2\ntap 501\ntap 122";
		int time = menu.Statistics_PlayTime;
		Assert.NotNull(Play.Line(Play.Do("tap 131\ntap 141\ntap 145\nwait 1.2\n" + Touch + "\nwait 2\ntap 501\ntap 122"), "Enjoying River Shooter?"));
		Assert.Equal(time + 2, menu.Statistics_PlayTime);
		Assert.NotNull(Play.Line(Play.Do("answer 7\n" + Reload), "Full Version"));
		Assert.Null(Play.Line(Play.Do("answer 5\n" + Reload), "buttons:"));

		// A new record ranks by the score table's upper bounds: 45000 is "Senior Airman".
		Play.Do("tap 131\ntap 141\ntap 145\nwait 1.2");
		// Setting Score directly skips play. Leaving through the menu is what ranks it, and RankL
		// and EndGRankR both show frame 2 for this rank.
		Plain.main.Score = 45000;
		Assert.NotNull(Play.Line(Play.Do("tap 501\ntap 122\nlook"), "Text Rank: Senior Airman"));
		Assert.Equal(2, menu.RankL.CurrentFrame);
		Assert.Equal(2, menu.EndGRankR.CurrentFrame);
	}
}
