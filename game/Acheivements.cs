/*
 * Tracks which achievements are unlocked as bits in a BitwiseFlag saved through PlayerPrefs,
 * reports progress and scores to Game Center and leaderboards, and shows an animated banner for
 * each new unlock. Game code calls CheckAchievement, which tests counters, score or level and
 * calls ReportAhievement. That method sets the bit only at 100 percent, saves, and either shows
 * the banner or pushes the id onto a stack while a banner is already on screen. Each banner slides
 * in, waits, slides out, then pops the next queued id, so queued banners show newest first. Awake
 * must run before other objects use main.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Acheivements:MonoBehaviour
{
	// Save Keys
	public static string PPSavedAcheivements = "PPAchievements";
	public static string PPCheckMail = "PPMailAFreind";
	public static string PPControlMode = "PPControlModeAch";
	public static string PPCreditsVisit = "PPCreditsVisit";
	public static string PPResetWithAllEarndBefor = "PPEarnBeforReset";
	public static string PPReportedAcheivement = "PPReported";
	public static string PPReportedHighScore = "PPHSReported";
	
	/// <summary>
	/// Set in Awake; main returns null until then, and a later instance replaces it.
	/// </summary>
	private static Acheivements refrence = null;
	
	public static Acheivements main
	{
		get{return refrence;}
	}
	
	public string AchievementsGeneralString = "";
	/// <summary>
	/// Indexed by the integer value of an achievement id in bringAchievementForTitle, so Titles and
	/// Messages need an entry for every id that can be shown.
	/// </summary>
	public string[] Titles = null;
	public string[] Messages = null;
	public NSpriteBase AcheivementSpr = null;
	public TextMesh TitleTxt = null;
	public TextMesh DescTxt = null;
	public string GameCenterName = "";
	
	/// <summary>
	/// Ids waiting for the banner while notifing is true; because it is a Stack, the most recently
	/// earned id is shown next.
	/// </summary>
	private Stack notifications;
	/// <summary>
	/// True from the moment a banner starts sliding in until the last queued one has slid out.
	/// </summary>
	private bool notifing;
	/// <summary>
	/// Unlocked achievements, one bit per AchievementIDs value, saved under PPSavedAcheivements.
	/// </summary>
	private BitwiseFlag flag = new BitwiseFlag();
	private BitwiseFlag succ = new BitwiseFlag();
	
	public int NotificationInYiPad = 305;
	public int NotificationInYiPhone = 275;
	public int NotificationOutY = 800;
	public float NotificationStayTime = 1.0f;
	public float NotificationMoveTime = 0.5f;
	
	void Awake()
	{
		refrence = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		// Restores the saved bits; the default 0 means none unlocked.
		flag.LoadInt(PlayerPrefs.GetInt(PPSavedAcheivements,0));
		succ.LoadInt(PlayerPrefs.GetInt(PPReportedAcheivement,0));
		Swarm.main.OnSwarmEvent += delegate(SwarmEvent ev, string data) {
			switch(ev)
			{
				case SwarmEvent.SubmitSuccess:
				{
					Debug.Log ("SubmitSuccess: "+data);
				}break;
			}
		};
		notifications = new Stack();
		if(GameCenterBinding.isGameCenterAvailable())
		{
			GameCenterBinding.authenticateLocalPlayer();
		}
	}
	
	// Will report achievement to the game center option and will save it if succesful
	public void ReportAhievement(AchievementIDs id, float percent)
	{
		ReportAhievement(id, percent, true);
	}
	
	public void ReportAhievement(AchievementIDs id, float percent, bool show_not)
	{
		// An already-unlocked id does nothing here, so repeated calls never re-report or re-show
		// the banner.
		if(!flag[(int)id])
		{
			// Only an exact 100 marks it unlocked; partial progress, such as 66 for two mailed
			// friends, is sent to Game Center but leaves the bit clear so a later call can report
			// again.
			flag[(int)id]  = (percent == 100);
			string AchStr = AchievementsGeneralString + ((int)id).ToString();
			GameCenterBinding.reportAchievement(AchStr, percent);
			{
				if(flag[(int)id])
				{
					//Save It
					PlayerPrefs.SetInt(PPSavedAcheivements,flag.ToInt());
					//Visual Notify
						// Is a Notification being shown?
					if(show_not)
					{
					// While a banner is on screen the id waits on the stack, and the dismiss
					// callback shows it later.
					if(notifing)
					{
						notifications.Push((int)id);
					}
					else
						bringAchievementForTitle((int)id);
					}

					// After a reset done with everything earned, each new unlock checks whether
					// all earlier ids are earned again; ResetAndRemakeAll is excluded so it does
					// not recheck itself.
					if(PlayerPrefs.GetInt(PPResetWithAllEarndBefor, 0) == 1 && id != AchievementIDs.ResetAndRemakeAll)
						_findStupidestPerson();
				}
			}
		}
	}
	
	void _findStupidestPerson ()
	{
		// Only ids below ResetAndRemakeAll count, and the loop stops at the first clear bit; with
		// ids 0 to 2 earned and 3 not, flawless ends false.
		bool flawless = true;
		// Every achievement before ResetAndRemakeAll must be unlocked.
		for(int i=0; i<(int)AchievementIDs.ResetAndRemakeAll; i++)
		{
			flawless = flag[i];
			if(!flawless)
				break;
		}

		if(flawless)
			ReportAhievement(AchievementIDs.ResetAndRemakeAll, 100);
	}
	
	public void ResetSavedData()
	{
		// Checked before the bits are cleared, so the PPResetWithAllEarndBefor marker records
		// whether everything was earned at the moment of reset.
		bool flawless = true;
		for(int i=0; i<(int)AchievementIDs.ResetAndRemakeAll; i++)
		{
			flawless = flag[i];
			if(!flawless)
				break;
		}

		flag.LoadInt(0);
		succ.LoadInt(0);

		if(flawless)
			PlayerPrefs.SetInt(PPResetWithAllEarndBefor, 1);

		PlayerPrefs.SetInt(PPSavedAcheivements, 0);
		PlayerPrefs.SetInt(PPReportedAcheivement,0);
		GameCenterBinding.resetAchievements();
	}
	
	public bool isAchievementUnlocked(AchievementIDs id)
	{
		return flag[(int)id];
	}
	
	public void ReportScore()
	{
		// Report it to your appropirate leaderboard
		if(Plain.main.ClassicMode)
		{
			// Enemy totals add helicopters, jets and ships destroyed; the bridges boards receive
			// the current level number.
			LeaderboardManager.main.ReportElement(LeaderboardIDMap.ClassicScore, (long)Plain.main.Score);
			LeaderboardManager.main.ReportElement(LeaderboardIDMap.ClassicBridges, (long)MapManager.main.CurrentLevel);
			LeaderboardManager.main.ReportElement(LeaderboardIDMap.ClassicEnemy, 
			                                      (long)(Plain.main.DestroyedHelis+Plain.main.DestroyedJet+Plain.main.DestroyedShips));
		}
		else // We actuall dont care about custom mode
		{
			LeaderboardManager.main.ReportElement(LeaderboardIDMap.FantasyScore, (long)Plain.main.Score);
			LeaderboardManager.main.ReportElement(LeaderboardIDMap.FantasyBridges, (long)MapManager.main.CurrentLevel);
			LeaderboardManager.main.ReportElement(LeaderboardIDMap.FantasyEnemy, 
			                                      (long)(Plain.main.DestroyedHelis+Plain.main.DestroyedJet+Plain.main.DestroyedShips));
		}
	}
	
	public void CheckAchievement(AchievementCheck id)
	{
		switch(id)
		{
		case AchievementCheck.CheckAeroCount:
		{
			// Highest tier first in an else-if chain, so one call reports at most one tier; at 100
			// or more only Shoot100Aero is reported.
			if(AirFoxUIMenu.main.Statistics_TotalAero >= 100)
			{
				ReportAhievement(AchievementIDs.Shoot100Aero,100);
			}
			else if(AirFoxUIMenu.main.Statistics_TotalAero >= 50)
			{
				ReportAhievement(AchievementIDs.Shoot50Aero,100);
			}
		}break;
		case AchievementCheck.CheckShipCounts:
		{
			if(AirFoxUIMenu.main.Statistics_TotalShips >= 1000)
			{
				ReportAhievement(AchievementIDs.Shoot1000Ships,100);
			}
			else if(AirFoxUIMenu.main.Statistics_TotalShips >= 100)
			{
				ReportAhievement(AchievementIDs.Shoot100Ships,100);
			}
		}break;
		case AchievementCheck.CheckHeliCounts:
		{
			if(AirFoxUIMenu.main.Statistics_TotalHelis >= 1000)
			{
				ReportAhievement(AchievementIDs.Shoot1000Helis,100);
			}
			else if(AirFoxUIMenu.main.Statistics_TotalHelis >= 100)
			{
				ReportAhievement(AchievementIDs.Shoot100Helis,100);
			}
		}break;
		case AchievementCheck.CheckScore:
		{
			// Each threshold only counts inside a 500-point window, e.g. 100250 earns
			// Make100000Score but 100600 earns nothing, so this must be called while the score is
			// inside the window.
			if(Plain.main.Score >= 1000000 && Plain.main.Score <= 1000500)
			{
				ReportAhievement(AchievementIDs.Make1000000Score,100);
			}
			else if(Plain.main.Score >= 500000 && Plain.main.Score <= 500500)
			{
				ReportAhievement(AchievementIDs.Make500000Score,100);
			}
			else if(Plain.main.Score >= 100000 && Plain.main.Score <= 100500)
			{
				ReportAhievement(AchievementIDs.Make100000Score,100);
			}
			else if(Plain.main.Score >= 10000 && Plain.main.Score <= 10500)
			{
				ReportAhievement(AchievementIDs.Make10000Score,100);
			}
		}break;
		case AchievementCheck.CheckLevel:
		{
			// Exact level matches, so this only unlocks when called on levels 10, 50, 150 or 300
			// themselves.
			if(MapManager.main.CurrentLevel == 10)
			{
				ReportAhievement(AchievementIDs.FlyTo10,100);
			}
			else if(MapManager.main.CurrentLevel == 50)
			{
				ReportAhievement(AchievementIDs.FlyTo50,100);
			}
			else if(MapManager.main.CurrentLevel == 150)
			{
				ReportAhievement(AchievementIDs.FlyTo150,100);
			}
			else if(MapManager.main.CurrentLevel == 300)
			{
				ReportAhievement(AchievementIDs.FlyTo300,100);
			}
		}break;
		case AchievementCheck.CheckVisitCredits:
			{
				// increment credit
				PlayerPrefs.SetInt(PPCreditsVisit, (PlayerPrefs.GetInt(PPCreditsVisit,0)+1));
				// The visit counter keeps growing, but the achievement unlocks on the first visit.
				ReportAhievement(AchievementIDs.VisitCredits,100);
			}break;
		case AchievementCheck.CheckVisitNews:
			{
				ReportAhievement(AchievementIDs.VisitNewsPage,100);
			}break;
		case AchievementCheck.CheckVisitRate:
			{
				ReportAhievement(AchievementIDs.RateTheGame,100);
			}break;
		case AchievementCheck.CheckFacebookUpload:
			{
				ReportAhievement(AchievementIDs.UploadStatisticsInFacebook,100);
			}break;
		case AchievementCheck.CheckMailFriend:
			{
				int count = PlayerPrefs.GetInt(PPCheckMail,0)+1;
				PlayerPrefs.SetInt(PPCheckMail,count);
				// Progress is count times 33 until the third mail: 1 gives 33, 2 gives 66, 3 or
				// more gives 100.
				ReportAhievement(AchievementIDs.Tell3FriendsWithEMail,
					(count>=3)?100:(count*33));
			}break;
		case AchievementCheck.CheckControlModes:
			{
				switch(OptionsWnd.main.Mode)
				{
				case ControlMode.Arrow:
				{
					// Mode bits are set directly, with no Game Center report or save; they reach
					// PlayerPrefs only when a later unlock saves the whole flag.
					flag[(int)AchievementIDs.ControlModeMove] = true;
				}break;
				case ControlMode.Retro:
				{
					flag[(int)AchievementIDs.ControlModeRetro] = true;
				}break;
				case ControlMode.Tilt:
				{
					flag[(int)AchievementIDs.ControlModeTilt] = true;
				}break;
				}
				// Once all three modes are set, the combined achievement unlocks; any later call
				// returns early inside ReportAhievement.
				if(flag[(int)AchievementIDs.ControlModeMove]
					&& flag[(int)AchievementIDs.ControlModeTilt]
					&& flag[(int)AchievementIDs.ControlModeRetro])
					ReportAhievement(AchievementIDs.Try3ControlModes,100);
			}break;
		}
	}
	
	void bringAchievementForTitle (int index)
	{
		notifing = true;
		// The banner object may start inactive, so it is enabled before its texts and position are
		// set.
		if(!(this.AcheivementSpr.gameObject.active))
		{
			this.AcheivementSpr.gameObject.SetActiveRecursively(true);
		}
		DescTxt.text = Messages[index];
		TitleTxt.text = Titles[index];
		// Starts off-screen at NotificationOutY and eases to the device-specific resting Y; when
		// the move ends, the stay timer begins.
		this.AcheivementSpr.transform.localPosition = new Vector3(0,NotificationOutY,0);
		this.AcheivementSpr.animator.MoveTo(
			new Vector3(0,(DeviceManager.main.iPadDevice?NotificationInYiPad:NotificationInYiPhone),0),
			ActionSetting.ParamsAnimator(NotificationMoveTime, 1,false,EaseMode.CubicOut,AnimatorEndAct.Nothing,
				delegate(Animator a, AnimatorEvent e) {
					if(e == AnimatorEvent.EndPlay)
					{
						StartCoroutine(waitAndDissmissNotification(NotificationStayTime));
					}
				}));
	}
	
	IEnumerator waitAndDissmissNotification(float time)
	{
		yield return new WaitForSeconds(time);
		this.AcheivementSpr.animator.MoveTo(new Vector3(0,NotificationOutY,0),
			ActionSetting.ParamsAnimator(NotificationMoveTime, 1,false,EaseMode.CubicOut,AnimatorEndAct.Nothing,
				delegate(Animator a, AnimatorEvent e) {
					if(e == AnimatorEvent.EndPlay)
					{
						// With nothing queued the busy flag clears so the next unlock shows
						// directly; otherwise a half-second pause separates banners.
						if(notifications.Count == 0)
							notifing = false;
						else
							StartCoroutine(waitAndShowQueuedNotification(0.5f));
					}
				}));
	}
	
	IEnumerator waitAndShowQueuedNotification(float wait)
	{
		yield return new WaitForSeconds(wait);
		int last = (int)notifications.Pop();
		bringAchievementForTitle(last);
	}
};
