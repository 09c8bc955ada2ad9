/*
 * Drives the game through newline-separated scripts with Play.Do (tap, wait, tilt, touch, release,
 * answer, look) and checks the printed lines, the GameCenterBinding.Asked call record and
 * PlayerPrefs. These cover achievements, leaderboard scores, the trial's end offer, banner ads and
 * news. Each test begins with Play.Start, and Play.Start(true) relaunches to show what survived in
 * saved data. GameCenterBinding.Asked is cleared after start so that assertions see only the calls
 * the test itself causes. Play.Line returns the first output line containing the given text, or
 * null when none matches.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Jobs 15-19 through the start (achievements, leaderboards, trial limit, ads, news), then the rules they rest on.</summary>
public class ProgressTests
{
	/// <summary>
	/// A report line is this prefix plus the ID and percent, so Ach + "18, 100)" is ID 18 at 100
	/// percent, and a 50 or 66 in its place is partial progress.
	/// </summary>
	const string Ach = "reportAchievement(com.example.rivershooter.achievement.";
	/// <summary>
	/// The exact line printed when the store page opens; tests compare whole lines against it and
	/// count the matches.
	/// </summary>
	const string FullPage = "OpenURL: https://play.google.com/store/apps/details?id=com.example.rivershooter";

	/// <summary>Loads the saved game at this area (7: the trial's last bridge is its own) and flies through whatever is in the way to its bridge.</summary>
	static void FlyToTheTrialLimit(int area = 7)
	{
		Play.Start();
		// Stores a game at the given area before the taps below resume it.
		Play.Saved(area, 4000, 3);
		// Tap 141 appears wherever a saved game is flown and tap 144 wherever a new one is; the
		// 1.2 s wait lets the flight page come up.
		Play.Do("tap 131\ntap 141\ntap 145\nwait 1.2");
		// Set only after the menu taps, so that the plane survives whatever lies in its path
		// during the 6.5 s tilted run to the bridge.
		Plain.main.ForceNoCrash = true;
		Play.Do("tilt 0.4 0\ntouch 700 100\nrelease\nwait 6.5");
	}

	static void WithNews(string latest, Action<NewsServer> run)
	{
		// The server is given port 0 and the real port is read from news.Port after Start; the
		// using block disposes of it when run returns or throws.
		using (NewsServer news = new NewsServer(0, latest))
		{
			news.Start();
			// Routes the game's HTTP requests to the local server; the finally clears it so that
			// later tests do not reach a disposed server.
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + news.Port);
			try { run(news); }
			finally { Environment.SetEnvironmentVariable("http_proxy", null); }
		}
	}

	[Fact]
	public void AchievementsAreReportedShownOneAfterAnotherAndSaved()
	{
		Play.Start();
		GameCenterBinding.Asked.Clear();
		var credits = Play.Do("tap 218\nanswer 1\nwait 1\ntap 204\nlook");
		Assert.NotNull(Play.Line(credits, "Text Achievement Title: Credits"));
		// The second banner waits its turn: two seconds later Rated shows, and 2.5 s after that no
		// banner remains.
		Assert.Null(Play.Line(credits, "Title: Rated"));
		Assert.NotNull(Play.Line(Play.Do("wait 2\nlook"), "Text Achievement Title: Rated"));
		Assert.Null(Play.Line(Play.Do("wait 2.5\nlook"), "Text Achievement"));
		Assert.Contains(Ach + "18, 100)", GameCenterBinding.Asked);
		Assert.Contains(Ach + "20, 100)", GameCenterBinding.Asked);
		// After the relaunch both unlocks are still set, so they were saved and not only held in
		// memory.
		Play.Start(true);
		Assert.True(Acheivements.main.isAchievementUnlocked(AchievementIDs.VisitCredits));
		Assert.True(Acheivements.main.isAchievementUnlocked(AchievementIDs.RateTheGame));
	}

	[Fact]
	public void ScoresGoToSwarmAtGameEndAndTheBoardButtonsSignInAndShow()
	{
		Play.Start();
		GameCenterBinding.Asked.Clear();
		// The first press of the board button signs in as guest, and only the second press shows
		// the boards.
		Assert.NotNull(Play.Line(Play.Do("tap 202"), "Swarm: signed in as guest"));
		Assert.NotNull(Play.Line(Play.Do("tap 202"), "Swarm: leaderboards shown"));
		Play.Do("tap 182");
		Assert.Contains("authenticateLocalPlayer()", GameCenterBinding.Asked);
		// The fixed game ends by itself after three seconds, and taps 501 and 122 move on to the
		// end page, where the best score is shown and sent.
		var end = Play.Do("tap 131\ntap 144\ntap 145\nwait 1.2\ntouch 700 100\nrelease\nwait 3\ntap 501\ntap 122\nlook");
		int best = AirFoxUIMenu.main.Statistics_BestScore;
		Assert.True(best > 0);
		Assert.NotNull(Play.Line(end, "Text Best Score: " + best));
		Assert.NotNull(Play.Line(end, "Swarm: score " + best + " for leaderboard 1 sent"));
		Assert.NotNull(Play.Line(end, "for leaderboard 3 sent"));
	}

	[Fact]
	public void TheTrialStopsThePlaneAtItsLastBridgeOffersTheFullVersionAndEndsTheGame()
	{
		FlyToTheTrialLimit();
		Assert.NotNull(Play.Line(Play.Do("look"), "Plane: EndLiteVersion"));
		// A save at area 7 is already counted as level 8 when the plane stops.
		Assert.Equal(8, MapManager.main.CurrentLevel);
		var offer = Play.Do("wait 3\nlook");
		Assert.NotNull(Play.Line(offer, "Message box 0: River Raid HD Full Version"));
		// The position is unchanged after another second, which shows the plane is held in place
		// while the offer is open.
		float stopped = Plain.main.ParentMove.position.y;
		Play.Do("wait 1");
		Assert.Equal(stopped, Plain.main.ParentMove.position.y);
		var yes = Play.Do("answer 4\nwait 1.5\nlook");
		Assert.Contains(FullPage, yes);
		Assert.Equal("Page: End Game Single", Play.Line(yes, "Page:"));
		// The end result includes level 8, the level at which the trial stopped the game.
		Assert.Contains(" / 8 / ", Play.Line(yes, "Text End Result:"));
		var lite = Play.Do("tap 122\ntap 132\nanswer 4\ntap 106\ntap 105\ntap 219");
		Assert.NotNull(Play.Line(lite, "Message box 1: River Raid Lite"));
		// Across the whole test, exactly three lines open the store page, and the build still
		// remains a trial afterwards.
		Assert.Equal(3, lite.FindAll(l => l == FullPage).Count);
		Assert.True(GameManager.main.isTrailVersion);

		// A game saved at the limit (left during the slow-down) stops at its next bridge.
		FlyToTheTrialLimit(8);
		Assert.NotNull(Play.Line(Play.Do("look"), "Plane: EndLiteVersion"));
		// A save at 8 stops at level 9, one bridge on.
		Assert.Equal(9, MapManager.main.CurrentLevel);
	}

	[Fact]
	public void TheTrialShowsTheTopBannerAndAnUnlockRemovesIt()
	{
		Play.Start();
		Assert.NotNull(Play.Line(Play.Do("look"), "Ad banner: top center Droid_320x50"));
		Assert.True(AirFoxUIMenu.main.isAdvertiseVisible);
		Play.Do("tap 131\ntap 144\ntap 145\nwait 1.2\ntouch 700 100\nrelease");
		Assert.True(Plain.main.isFlying);
		// The player closes a full-screen ad opened from the banner: the flight pauses and waits for a tap.
		MobclixAgent.main.ShownBanner.Handler(MobclixBannerEvent.MobclixEventFullScreenAdDidDismiss);
		Assert.Equal(PlainState.WaitForTap, Plain.main.State);
		// Unlocking the full version removes the banner and hides the full-version button in the
		// same step.
		GameManager.main.MarkGameFullVersion();
		Assert.Contains("Ad banner removed: top center", UnityPlayer.Printed);
		Assert.Null(Play.Line(Play.Do("look"), "Ad banner"));
		Assert.False(OptionsWnd.main.FullVersionBtn.gameObject.active);
	}

	[Fact]
	public void NewsShowsTheBadgeAnd109ReadsItOnce()
	{
		WithNews("2026-12-01 10:00:00", news =>
		{
			Play.Start();
			Assert.Contains("News badge", Play.Do("look"));
			var read = Play.Do("tap 109\nlook");
			Assert.NotNull(Play.Line(read, "news.php?job=open"));
			Assert.NotNull(Play.Line(read, "Text Achievement Title: News"));
			Assert.DoesNotContain("News badge", read);
			Play.Start(true);
			// The relaunch's second request carries the read value, so the server is told which
			// news was last read.
			Assert.Contains("news=2026-12-01 10:00:00", news.Requests[1]);
			Assert.False(AirFoxUIMenu.main.GotNews);
			Assert.DoesNotContain("News badge", Play.Do("look"));
		});
	}

	// The rules under the jobs.

	[Fact]
	public void KillCountsScoreWindowsMailAndControlModesUnlockOnlyAtTheirMark()
	{
		Play.Start();
		GameCenterBinding.Asked.Clear();
		Acheivements a = Acheivements.main;
		AirFoxUIMenu.main.Statistics_TotalShips = 49;
		// Going from 49 to 50 kills reports ID 5 at 50 percent without unlocking the hundred-ship
		// achievement.
		Plain.main.DestroyedShipsPlusPlus();
		Assert.Contains(Ach + "5, 50)", GameCenterBinding.Asked);
		Assert.False(a.isAchievementUnlocked(AchievementIDs.Shoot100Ships));
		AirFoxUIMenu.main.Statistics_TotalShips = 98;
		Plain.main.DestroyedShipsPlusPlus();
		Assert.True(a.isAchievementUnlocked(AchievementIDs.Shoot100Ships));
		Plain.main.Score = 100600;
		Assert.False(a.isAchievementUnlocked(AchievementIDs.Make100000Score));
		Plain.main.Score = 10200;
		Assert.True(a.isAchievementUnlocked(AchievementIDs.Make10000Score));
		// Two mails report 66 percent, and only the third unlocks the achievement.
		Play.Do("tap 208\ntap 208");
		Assert.Contains(Ach + "21, 66)", GameCenterBinding.Asked);
		Assert.False(a.isAchievementUnlocked(AchievementIDs.Tell3FriendsWithEMail));
		Play.Do("tap 208");
		Assert.True(a.isAchievementUnlocked(AchievementIDs.Tell3FriendsWithEMail));
		// The unlock is checked before every mode switch, so it stays locked until the third
		// distinct mode has been checked.
		foreach (ControlMode m in new ControlMode[] { ControlMode.Tilt, ControlMode.Arrow, ControlMode.Retro })
		{
			Assert.False(a.isAchievementUnlocked(AchievementIDs.Try3ControlModes));
			OptionsWnd.main.Mode = m;
			a.CheckAchievement(AchievementCheck.CheckControlModes);
		}
		Assert.True(a.isAchievementUnlocked(AchievementIDs.Try3ControlModes));
	}

	[Fact]
	public void AreasFlownWithoutRefuelingReportHalfThenTheUnlock()
	{
		Play.Start();
		Play.Do("tap 131\ntap 144\ntap 145\nwait 1.2");
		Plain.main.ForceNoCrash = true;
		GameCenterBinding.Asked.Clear();
		Play.Do("tilt 0.4 0\ntouch 700 100\nrelease\nwait 7");
		// After 7 s only the half-way report for ID 11 exists, and the next 6 s bring the full
		// unlock.
		Assert.Equal(new[] { Ach + "11, 50)" }, GameCenterBinding.Asked.FindAll(s => s.StartsWith(Ach)));
		Play.Do("wait 6");
		Assert.Contains(Ach + "11, 100)", GameCenterBinding.Asked);
		// The saved mask holds bit 11 alone: 1 << 11 = 2048.
		Assert.Equal(1 << 11, PlayerPrefs.GetInt(Acheivements.PPSavedAcheivements));
	}

	[Fact]
	public void ResetClearsTheUnlocksAndEarningAllAgainGivesTheResetAchievement()
	{
		Play.Start();
		GameCenterBinding.Asked.Clear();
		Acheivements a = Acheivements.main;
		a.ReportAhievement(AchievementIDs.VisitCredits, 100, false);
		a.ResetSavedData();
		// A reset made with only one unlock leaves the reset flag at 0.
		Assert.Equal(0, PlayerPrefs.GetInt(Acheivements.PPResetWithAllEarndBefor, 0));
		// IDs 0 through 22 are earned, so this reset is made with every unlock set, and it clears
		// the saved mask and asks for resetAchievements().
		for (int i = 0; i < 23; i++) a.ReportAhievement((AchievementIDs)i, 100, false);
		a.ResetSavedData();
		Assert.Equal(0, PlayerPrefs.GetInt(Acheivements.PPSavedAcheivements));
		Assert.False(a.isAchievementUnlocked(AchievementIDs.VisitCredits));
		Assert.Contains("resetAchievements()", GameCenterBinding.Asked);
		// Counting down stops before ID 0, and the reset achievement appears only once FlyTo10 is
		// reported last.
		for (int i = 22; i > 0; i--) a.ReportAhievement((AchievementIDs)i, 100, false);
		Assert.False(a.isAchievementUnlocked(AchievementIDs.ResetAndRemakeAll));
		a.ReportAhievement(AchievementIDs.FlyTo10, 100, false);
		Assert.True(a.isAchievementUnlocked(AchievementIDs.ResetAndRemakeAll));
	}

	[Fact]
	public void TrialAnswerNoEndsWithoutTheStoreAndTheMenuOfferComesOncePerDay()
	{
		FlyToTheTrialLimit();
		// Answer 5 is the refusal: the game still ends on the single-game end page, but no store
		// page opens.
		var no = Play.Do("wait 3\nanswer 5\nwait 1.5\nlook");
		Assert.Equal("Page: End Game Single", Play.Line(no, "Page:"));
		Assert.DoesNotContain(FullPage, no);
		// A saved game from area 4 left from the menu without a record: the offer, once.
		Play.Saved(5, 100, 2);
		var offer = Play.Do("tap 122\ntap 131\ntap 141\ntap 145\nwait 1.2\ntap 501\ntap 122");
		Assert.NotNull(Play.Line(offer, "River Raid HD Full Version"));
		Assert.Contains(FullPage, Play.Do("answer 4"));
		// The same route a second time shows no message box, because the offer has already been
		// made.
		var again = Play.Do("tap 131\ntap 141\ntap 145\nwait 1.2\ntap 501\ntap 122");
		Assert.Null(Play.Line(again, "Message box"));
	}

	[Fact]
	public void ScoresWaitForTheSwarmSignInThatTheFirstGameEndMakes()
	{
		Play.Start();
		const string game = "tap 131\ntap 144\ntap 145\nwait 1.2\ntouch 700 100\nrelease\nwait 1\ntap 501\ntap 122";
		// The first game end only signs in as guest and sends no score; the second game's score
		// goes out.
		var first = Play.Do(game);
		Assert.Null(Play.Line(first, "Swarm: score"));
		Assert.NotNull(Play.Line(first, "Swarm: signed in as guest"));
		Assert.NotNull(Play.Line(Play.Do(game), "for leaderboard 1 sent"));
	}

	[Fact]
	public void NoNewsOrNoServerLeaveTheBadgeOffAnd109SavesNothing()
	{
		// An empty latest value means there is no news: the badge stays off, tap 109 opens the
		// page without an achievement, and nothing is saved.
		WithNews("", news =>
		{
			Play.Start();
			Assert.False(AirFoxUIMenu.main.GotNews);
			var read = Play.Do("tap 109\nlook");
			Assert.NotNull(Play.Line(read, "news.php?job=open"));
			Assert.Null(Play.Line(read, "Text Achievement"));
			Assert.Equal("", PlayerPrefs.GetString(AirFoxUIMenu.PPPLastNews));
			// With the server stopped, the relaunch still leaves the badge inactive.
			news.Stop();
			Play.Start(true);
			Assert.False(AirFoxUIMenu.main.GotNews);
			Assert.False(AirFoxUIMenu.main.NewsBadge.gameObject.active);
		});
	}

	[Fact]
	public void AnAdThatFailsToLoadIsNotVisibleAndADismissalOutOfFlightChangesNothing()
	{
		Play.Start();
		// With no network, resuming the banner leaves the ad marked not visible.
		Application.internetReachability = NetworkReachability.NotReachable;
		MobclixAgent.main.ResumeBanner(AirFoxUIMenu.SBTop);
		Assert.False(AirFoxUIMenu.main.isAdvertiseVisible);
		// A dismissal while the plane is Closed changes no state, and the main menu stays on
		// screen.
		MobclixAgent.main.ShownBanner.Handler(MobclixBannerEvent.MobclixEventFullScreenAdDidDismiss);
		Assert.Equal(PlainState.Closed, Plain.main.State);
		Assert.Equal("Page: Main Menu", Play.Do("look")[0]);
	}
}
