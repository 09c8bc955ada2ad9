/*
 * Checks the main-menu jobs through Play: the player name keyboard, the statistics page, the
 * options window, the share and link buttons, the hidden credits, game reset and the rate prompt.
 * Anything that must last is written to PlayerPrefs and read back after Play.Start(true). For that
 * reason several tests set PlayerPrefs between a boot and a reboot. Look returns one line of the
 * current screen and Count counts printed lines by prefix. SavedRunAtArea6 and EndRun set up and
 * end a run below the best score, which is where the rate prompt appears.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Jobs 2, 3, 4, 20 and 21: player name, statistics, options, sharing and links, the rate prompt.</summary>
public class MenuJobsTests
{
	static string Look(string part)
	{
		return Play.Line(Play.Do("look"), part);
	}

	static int Count(List<string> printed, string start)
	{
		return printed.FindAll(l => l.StartsWith(start)).Count;
	}

	/// <summary>
	/// Tap 104 opens the keyboard. The typed text followed by enter becomes the name, and a reboot
	/// that keeps prefs shows that name again.
	/// </summary>
	[Fact]
	public void PlayerNameIsTypedAndKeptForTheNextRun()
	{
		Play.Start();
		Play.Do("tap 104");
		Assert.Equal("Keyboard: ", Look("Keyboard:")); // the placeholder is cleared
		Play.Do("type Ace Pilot\nenter");
		Assert.Equal("Text Player Name: Ace Pilot", Look("Player Name"));
		Play.Start(true);
		Assert.Equal("Text Player Name: Ace Pilot", Look("Player Name"));
	}

	/// <summary>
	/// The saved totals are shown converted. 3725 s is 3600 + 125, which reads as 1 hour and 2
	/// whole minutes. 12999 reads as 12 kilometres, with the remainder dropped. Helis were never
	/// stored, so they show 0.
	/// </summary>
	[Fact]
	public void StatisticsShowTheSavedTotals()
	{
		Play.Start();
		PlayerPrefs.SetInt(AirFoxUIMenu.PPBestScore, 45000);
		PlayerPrefs.SetInt(AirFoxUIMenu.PPPlayTime, 3725);
		PlayerPrefs.SetInt(AirFoxUIMenu.PPDistance, 12999);
		PlayerPrefs.SetInt(AirFoxUIMenu.PPEnemy, 30);
		PlayerPrefs.SetInt(AirFoxUIMenu.PPShips, 10);
		Play.Start(true);
		var screen = Play.Do("tap 100\nlook\ntap 182");
		Assert.Equal("Page: Statistics", screen[0]);
		foreach (string t in new[] { "Best Score: 45000", "Play Time: 1 Hour(s) & 2 Min(s)", "Distance: 12  Kilometers", "Enemies: 30", "Ships: 10", "Helis: 0" })
			Assert.NotNull(Play.Line(screen, "Text Stat " + t));
		Assert.Equal("Button 182 is not shown.", screen[screen.Count - 1]); // no achievements button on Android
		Assert.Equal("Page: Main Menu", Play.Do("tap 100\nlook")[0]);
		Assert.Equal("Page: Main Menu", Play.Do("tap 100\ntap 183\nlook")[0]); // back to the last page
	}

	/// <summary>
	/// The taps mute both volumes and move the control mode from Tilt to Arrow. They also turn the
	/// left-handed and auto-submit settings off, take a calibration and set LandscapeRight.
	/// ArrowObj is turned 180 degrees while the window is open and back to 0 once it closes. A
	/// reboot keeping prefs keeps the mode, both settings and the volumes.
	/// </summary>
	[Fact]
	public void OptionsSwitchAndAreKept()
	{
		Play.Start();
		OptionsWnd w = OptionsWnd.main;
		Assert.Equal("Page: Options", Play.Do("tap 105\nlook")[0]);
		Assert.True(w.isOpened);
		Assert.Equal(180, w.ArrowObj.transform.localRotation.eulerAngles.z, 1);
		Play.Do("tap 206\ntap 214\ntap 209\ntap 211\ntap 212\ntilt 0.2 0.1\ntap 210\ntap 205");
		Assert.Equal(0, SoundManager.main.MusicVolume + SoundManager.main.SFXVolume);
		Assert.Equal(ControlMode.Arrow, w.Mode); // Tilt, the first mode, goes on to Arrow
		Assert.True(w.RootArrow.active && !w.RootTilt.active && !w.RootRetro.active);
		Assert.Equal(1, w.RightLeft.CurrentFrame);
		Assert.Equal(1, w.OnOff.CurrentFrame);
		Assert.False(w.LeftHanded || w.AutoSubmitScores);
		Assert.Equal(new Vector3(0.2f, 0.1f, -1), DeviceManager.main.getCalibration());
		Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
		Assert.Equal("Page: Main Menu", Play.Do("tap 107\nlook")[0]);
		Assert.False(w.isOpened);
		Assert.Equal(0, w.ArrowObj.transform.localRotation.eulerAngles.z, 1);
		var back = Play.Do("tap 105\ntap 105\nlook"); // 105 closes it too, back where it was opened
		Assert.Equal("Page: Main Menu", back[0]);
		Assert.NotNull(Play.Line(back, "Title: "));
		Play.Start(true);
		w = OptionsWnd.main;
		Assert.Equal(ControlMode.Arrow, w.Mode);
		Assert.False(w.LeftHanded || w.AutoSubmitScores);
		Assert.Equal(0, SoundManager.main.MusicVolume + SoundManager.main.SFXVolume);
	}

	/// <summary>
	/// One script presses every share and link control. Two posts are published, the shared text
	/// gives a score of 0 and zero play time, a mail opens with an empty recipient, two message
	/// boxes open and six URLs are opened. Visiting the credits, posting statistics and rating each
	/// unlock their achievement. Two controls print that Android does not support them.
	/// </summary>
	[Fact]
	public void SharingAndLinksPostMailAndOpen()
	{
		Play.Start();
		var printed = Play.Do("tap 102\ntap 100\ntap 181\ntap 100\ntap 208\ntap 110\nanswer 1\ntap 218\nanswer 1\nwait 0.6\n"
			+ "tap 201\ntap 203\ntap 204\ntap 103\ntap 108\ntap 213\ntap 216\ntap 217");
		Assert.NotNull(Play.Line(printed, "  and my score is 0"));
		Assert.NotNull(Play.Line(printed, "  Total Playing Time: 0 Seconds"));
		Assert.Equal(2, Count(printed, "Facebook post published"));
		Assert.NotNull(Play.Line(printed, "Mail opened: to \"\""));
		Assert.NotNull(Play.Line(printed, "Message box 0: OK pressed"));
		Assert.NotNull(Play.Line(printed, "Message box 1: Credits"));
		foreach (AchievementIDs a in new[] { AchievementIDs.VisitCredits, AchievementIDs.UploadStatisticsInFacebook, AchievementIDs.RateTheGame })
			Assert.True(Acheivements.main.isAchievementUnlocked(a));
		Assert.Equal(6, Count(printed, "OpenURL: "));
		Assert.NotNull(Play.Line(printed, "OpenURL: market://details?id=com.example.airfox"));
		Assert.Equal(2, Count(printed, "Android does not support this!"));
		Assert.Equal("Page: Main Menu", Play.Do("look")[0]);
	}

	/// <summary>A saved classic game at area 6, below the best score; the run ends it: load, pause, main menu.</summary>
	const string EndRun = "tap 131\ntap 141\ntap 145\ntap 501\ntap 122";

	/// <summary>
	/// Writes a best score of 45000 and a saved area-6 game at 500 with two lives, then reboots
	/// keeping prefs so the menu reads them. Passing keep as true skips the fresh boot, so earlier
	/// prefs, such as the stored rate date, carry over.
	/// </summary>
	static void SavedRunAtArea6(bool keep)
	{
		if (!keep) Play.Start();
		PlayerPrefs.SetInt(AirFoxUIMenu.PPBestScore, 45000);
		Play.Saved(6, 500, 2);
		Play.Start(true);
	}

	/// <summary>
	/// Answering Sure opens the store page and marks this version as rated, and the box closes.
	/// </summary>
	[Fact]
	public void RatePromptSureMarksRatedAndOpensTheStore()
	{
		SavedRunAtArea6(false);
		Assert.NotNull(Play.Line(Play.Do(EndRun), "Message box 0: Enjoying "));
		var printed = Play.Do("answer " + (int)XcodeMessageResult.Sure);
		Assert.NotNull(Play.Line(printed, "OpenURL: market://details?id="));
		Assert.True(GameManager.main.HasPlayerRatedForThisVersion());
		Assert.Null(Look("Message box"));
	}

	// Faults in the rules and paths these jobs rest on.

	[Fact]
	public void AnEmptyNameFallsBackAndALongOneIsNotTaken()
	{
		// A 17-letter typing leaves "Ace" shown, so a name that long is not taken. An empty name,
		// once entered, comes back after the reboot as "Enter Your Name".
		Play.Start();
		Play.Do("tap 104\ntype Ace\ntype ABCDEFGHIJKLMNOPQ");
		Assert.Equal("Text Player Name: Ace", Look("Player Name"));
		Play.Do("enter\ntap 104\ntype\nenter");
		Play.Start(true);
		Assert.Equal("Text Player Name: Enter Your Name", Look("Player Name"));
	}

	/// <summary>
	/// A wrong tap restarts the match instead of ending it for good, so the box can still open
	/// after a bad start. Once the box has opened, further taps open nothing, and a fresh boot
	/// starts matching from the beginning.
	/// </summary>
	[Fact]
	public void HiddenCreditsOpenOnlyOnTheExactSequence()
	{
		Play.Start();
		Assert.Null(Play.Line(Play.Do("tap -1\ntap -2\ntap -2\ntap -2"), "Message box")); // -2 after 1 starts over
		Assert.NotNull(Play.Line(Play.Do("tap -2"), "Message box 0: Credits"));
		Play.Do("answer 1\ntap -1");
		Assert.Null(Look("Message box")); // past 6 nothing more
		Play.Start();
		Assert.NotNull(Play.Line(Play.Do("tap -1\ntap -1\ntap -2\ntap -1\ntap -1"), "Message box 0: Credits"));
	}

	/// <summary>
	/// Answering No keeps the stored play time of 125. Answering Yes zeroes the statistics, both
	/// best scores and the saved game, so the load button is no longer shown.
	/// </summary>
	[Fact]
	public void ResetGameNoKeepsYesClearsSavesAndStatistics()
	{
		Play.Start();
		PlayerPrefs.SetInt(AirFoxUIMenu.PPPlayTime, 125);
		PlayerPrefs.SetInt(Plain.PPScore, 500);
		PlayerPrefs.SetInt(Plain.PPFantesyScore, 700);
		Play.Start(true);
		Play.Do("tap 105\ntap 207\nanswer " + (int)XcodeMessageResult.No);
		Assert.Equal(125, PlayerPrefs.GetInt(AirFoxUIMenu.PPPlayTime));
		Play.Do("tap 207\nanswer " + (int)XcodeMessageResult.Yes + "\ntap 105\ntap 100");
		Assert.Equal("Text Stat Play Time: 0 Seconds", Look("Play Time"));
		Assert.Equal(0, PlayerPrefs.GetInt(Plain.PPScore) + PlayerPrefs.GetInt(Plain.PPFantesyScore));
		Assert.Equal("Button 141 is not shown.", Play.Do("tap 100\ntap 131\ntap 141")[0]); // nothing to load
	}

	/// <summary>
	/// With PublishFails on, every attempt prints a failure and a box offering Retry. Retry posts
	/// again and fails again, and Cancel closes the box. Offline, sharing stops at a network box.
	/// Online, the text follows the page's mode, and from the multiplayer end page it reports a
	/// tie.
	/// </summary>
	[Fact]
	public void PostsRetryOnFailureNeedTheNetworkAndFollowTheMode()
	{
		Play.Start();
		FacebookAgent.PublishFails = true;
		try
		{
			var printed = Play.Do("tap 102\nanswer " + (int)XcodeMessageResult.Retry + "\nanswer " + (int)XcodeMessageResult.Cancel);
			Assert.Equal(2, Count(printed, "Facebook post failed"));
			Assert.Equal(2, Count(printed, "  buttons: 3 Retry"));
			Assert.Null(Look("Message box"));
		}
		finally
		{
			// PublishFails is static, so it is reset in finally even when an assert throws; left
			// on, it would fail every later post.
			FacebookAgent.PublishFails = false;
		}
		Assert.Equal("Message box 2: Network not reachable!", Play.Do("offline\ntap 102")[0]);
		Assert.NotNull(Play.Line(Play.Do("online\nanswer 1\ntap 131\ntap 143\ntap 102"), "in the new Fantasy Mode!"));
		UIMenu.main.OpenMenu("End Game Multi"); // as a multiplayer game's end opens it
		Assert.NotNull(Play.Line(Play.Do("tap 184"), "with my friend and it ended in a tie!"));
	}

	/// <summary>
	/// Later does not mark the version rated, and the same day brings no prompt. The test moves the
	/// stored rate date back one day, and the prompt returns. Offline, the prompt is replaced by an
	/// offline notice. Never is reached through XcodeBridge.ShowRateMessage with its flag set to
	/// true: it marks the version rated, and the next such call shows no box.
	/// </summary>
	[Fact]
	public void RatePromptLaterAsksAnotherDayOfflineOnlySaysSoNeverStopsIt()
	{
		SavedRunAtArea6(false);
		Play.Do(EndRun + "\nanswer " + (int)XcodeMessageResult.Later);
		SavedRunAtArea6(true);
		Assert.Null(Play.Line(Play.Do(EndRun), "Enjoying ")); // once a day
		PlayerPrefs.SetString("Ticket:Rate", DateTime.Now.AddDays(-1).ToShortDateString());
		SavedRunAtArea6(true);
		Assert.NotNull(Play.Line(Play.Do(EndRun), "Message box 0: Enjoying "));
		Play.Do("answer " + (int)XcodeMessageResult.Later);
		Assert.False(GameManager.main.HasPlayerRatedForThisVersion());
		PlayerPrefs.SetString("Ticket:Rate", DateTime.Now.AddDays(-1).ToShortDateString());
		SavedRunAtArea6(true);
		Assert.NotNull(Play.Line(Play.Do("offline\n" + EndRun), "Message box 0: Internet connection seems to be offline!"));
		// The game's prompt offers no Never; the bridge's own prompt with it does.
		Play.Do("answer 1\nonline");
		XcodeBridge.main.ShowRateMessage(GameManager.main.AppName, true);
		Play.Do("answer " + (int)XcodeMessageResult.Never);
		Assert.True(GameManager.main.HasPlayerRatedForThisVersion());
		XcodeBridge.main.ShowRateMessage(GameManager.main.AppName, true);
		Assert.Null(Look("Message box"));
	}
}
