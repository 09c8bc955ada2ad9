/*
 * Drives the game's menu layer as a Unity component. On Start it loads lifetime statistics and
 * best scores from PlayerPrefs into fields whose property setters write each change straight back.
 * Button presses arrive through GameManager's UI event into hanldeUIEvent, which switches on the
 * numeric event id to change pages, open store or web links, toggle options, send multiplayer
 * messages or steer Plain.main with the on-screen controls. UIMenu calls back through the
 * UIMenuCustomizer methods when pages show or hide, and those callbacks refresh labels from the
 * stored values. OnHidePageElements records the last ordinary page so the options and statistics
 * toggles can return to it. SetBestScore folds a finished run into the statistics, decides whether
 * it is a record and then refreshes the main menu page.
 */
using UnityEngine;
using System.Collections;

public class AirFoxUIMenu : MonoBehaviour ,UIMenuCustomizer {	
	/// <summary>
	/// RankTitle and RankScore are parallel arrays of ten entries. Index i pairs a title with the
	/// inclusive upper score bound for that rank, and the same index is used as the badge sprite
	/// frame in UpdateRankByBestScore, so both arrays must stay the same length and the scores must
	/// ascend.
	/// </summary>
	public static string[] 			RankTitle = { "Airman", "Airman First Class", "Senior Airman", "Staff Sergeant", "Technical Sergeant", "Master Sergeant", "Senior Master", "Chief Master", "Command Chief", "Chief Master Sergeant" }; 
	public static int[] 			RankScore = {20000, 40000, 50000, 80000, 100000, 150000, 180000, 200000, 300000, 500000 }; 
	
	/// <summary>
	/// Slot keys passed to MobclixAgent. Start creates and resumes the top slot, and the unlock
	/// handler destroys both slots.
	/// </summary>
	public static int 				SBTop = 1;
	public static int 				SBFullScreen = 2;
	
	/// <summary>
	/// Set in Awake and returned by main, so it holds the instance that woke most recently.
	/// </summary>
	static AirFoxUIMenu 			refrence;
	
	/// <summary>
	/// PlayerPrefs keys. Start reads the values back under these exact strings, so renaming one
	/// leaves anything already saved under the old key unread.
	/// </summary>
	public static string 			PPPLastNews = "PPLastNews";
	public static string 			PPPlayTime = "PPPlayTime";
	public static string 			PPEnemy = "PPEnemy";
	public static string 			PPFeulUsed = "PPFeulUsed";
	public static string 			PPDistance = "PPDistance";
	public static string 			PPShips = "PPShips";
	public static string 			PPHelis = "PPHelis";
	public static string 			PPAero = "PPAero";
	public static string 			PPPlayerName = "PlayerName";
	public static string 			PPBestScore = "BestScore";
	public static string 			PPBestArea = "BestArea";
	public static string 			PPPostedOnFacebook = "FacebookTrail";
	public static string 			PPBestScoreFantesy = "BestScoreFantesy";
	public static string 			PPBestAreaFantesy = "BestAreaFantesy";
	
	public static string 			PPLatestNews;
	/// <summary>
	/// Filled by CheckForNews from the latest element of the server reply. Event 109 stores it
	/// under PPPLastNews, and the next news check sends it as the last-seen marker.
	/// </summary>
	public string 					LatestAppNews;
	
	/// <summary>
	/// Turns normalized tilt in the range -1..1 into a local offset for the calibration plane. For
	/// example, ax = 0.5 gives x = 25.
	/// </summary>
	public float 					CalibrateRadius = 50;
	
	public TextMesh PlayerName;
	public TextMesh PlayerScore;
	public TextMesh PlayerRank;
	public float AdvertiseTimeToUnlock = 3.0f;
	public FSprite CalibratePlain;
	public FSprite CalibratePlain1;
	public NSpriteBase LastGameRoot;
	public FSprite RankL;
	public FSprite RankR;
	public FSprite EndGRankL;
	public FSprite EndGRankR;
	public Transform Pause;
	public Transform AlarmFuel;
	//BG status bar items
	public NSpriteBase NewHighscoreBadge;
	public NSpriteBase BlackScreen;
	public NSpriteBase NewsRoot;
	public NSpriteBase NewsBadge;
	//mainmenu custom control
	public TextMesh DataLastSaved;
	public TextMesh DataStartTxt;
	public TextMesh DataDCTxt;
	public TextMesh DataMoreTxt;
	public TextMesh DataServerIP;
	//wifi buttons
	public GameObject BtnLoad;
	public GameObject BtnServerClient;
	public GameObject BtnDC;
	public GameObject BtnStart;
	public GameObject BtnMainMenuDC;
	public GameObject BtnAchievements;
	public GameObject BtnServerIP;
	public GameObject BtnSecrets;
	public GameObject BtnCredits;
	//sp class btn_gm
	public GameObject GameModeRoot;
	//endgame multiplayer ending buffers
	public GameObject BtnRestartMulEnd;
	//sp new game options
	public NSpriteBase ClassicSpr;
	public NSpriteBase ClassicOptions;
	public NSpriteBase FantasySpr;
	public NSpriteBase FantasyOptions;
	//statistics
	public TextMesh StatScore;
	public TextMesh StatPlayTime;
	public TextMesh StatLevel;
	public TextMesh StatEnemies;
	public TextMesh StatFeul;
	public TextMesh StatDistance;
	public TextMesh StatShips;
	public TextMesh StatHelis;
	public TextMesh StatAero;
	//ads & trials & database ticket
	public TicketObjectWithDate RateTicket;
	public TicketObjectWithDate FullVersionTicket;
	//endgame multiplayer win/lose/tie labels
	public GameObject YouWin;
	public GameObject YouLost;
	public GameObject YouTie;
	
	/// <summary>
	/// Backing fields for the persisted properties below. Assigning a property saves to
	/// PlayerPrefs, while assigning a field directly, as Start and the reset handler do for
	/// bestarea and bestscore, changes only memory.
	/// </summary>
	private int bestscore = 0;
	private int bestarea = 0;
	private int fantasybestscore = 0;
	private int fantasybestarea = 0;
	int playtime = 0;
	int distance = 0;
	int ships = 0;
	int helis = 0;
	int aero = 0;
	int fuelburned = 0;
	int enemies = 0;
	/// <summary>
	/// Kept out of serialization so no inspector value is stored with the scene. Start computes it
	/// at run time.
	/// </summary>
	[System.NonSerialized]
	public bool PublishedToday = false;
	/// <summary>
	/// Set by SetBestScore and read by OnShowPageElements to decide whether the End Game Single
	/// page shows the pulsing record badge.
	/// </summary>
	bool	newhighscore;
	/// <summary>
	/// Non-null only while a name edit is open. Update polls it every frame and sets it back to
	/// null once the keyboard reports done.
	/// </summary>
	private TouchScreenKeyboard _keyboard = null;
	/// <summary>
	/// Index of the last hidden page other than Statistics or Options. Events 105 and 107 reopen
	/// this page when the options view closes.
	/// </summary>
	int 		last_opened_index = 0;
	/// <summary>
	/// Appended to the multiplayer post in event 184. UpdateEndGameMultiplayer overwrites it once a
	/// match has a result.
	/// </summary>
	string resulttext = " I won";
	public static AirFoxUIMenu main {
		get {
			return refrence;
		}
	}
	
	/// <summary>
	/// Captured in Start so the pulsing scale animation on the record badge can be reset to its
	/// original size.
	/// </summary>
	Vector2  badgesize;
	
	bool  	got_news;
	/// <summary>
	/// Changed only by the banner callback in Start. It stays false until an ad loads and returns
	/// to false when a load fails.
	/// </summary>
	bool 	isAdVisible= false;
 	bool 	was_silent_when_ad_opened= false;
	/// <summary>
	/// Progress through the hidden tap sequence driven by events -1 and -2.
	/// </summary>
	int		credits_number = 0;
	/// <summary>
	/// Records whether calibration was opened from the load button (141) or from a new-game path.
	/// Event 145 reads it after calibrating.
	/// </summary>
	bool load_on_start;
	
	/// <summary>
	/// Write-only. ExitGame ends the game frozen by the trial and ResumeGame resumes it; any other
	/// value is ignored.
	/// </summary>
	public ExtraTrailState ETState {
		set { 
			switch(value) {
			case ExtraTrailState.ExitGame:
				Debug.Log("Exit");
				Plain.main.EndGameFromTrailFreeze();
				break;
			case ExtraTrailState.ResumeGame:
				Debug.Log("Exit");
				Plain.main.ResumeGameFromTrailFreeze();
				break;
			}
		}
	}
	
	/// <summary>
	/// The setter changes the badge only while the Main Menu page is current. When true, it
	/// activates the whole news root and starts a looping bounce 20 units up from (70,20). When
	/// false, it keeps the root active but hides the badge. OnShowPageElements assigns the flag to
	/// itself so the badge is applied again each time a page shows.
	/// </summary>
	public bool GotNews  {
		get {
			return got_news;
		}
		set {
			got_news = value;
			
			if(got_news == true) {
				if(UIMenu.main.CurrentPageName == "Main Menu") {
					NewsRoot.gameObject.SetActiveRecursively(true);
					NewsBadge.transform.localPosition = new Vector3(70, 20, 0);
					NewsBadge.animator.MoveTo(NewsBadge.transform.localPosition+new Vector3(0, 20, 0), ActionSetting.ParamsAnimator(0.5f, -1, true, EaseMode.CubicInOut));
				}
			} else {
				if(UIMenu.main.CurrentPageName == "Main Menu") {
					NewsRoot.gameObject.active = true;				
					NewsBadge.transform.localPosition = new Vector3(70, 20, 0);
					NewsBadge.gameObject.active = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Screen rectangle for the in-app news web view. iPad devices get a larger rectangle placed
	/// further from the corner.
	/// </summary>
	public Rect NewsWindowRect  {
		get {
			Rect rect = new Rect(65, 20, 350, 280);
			
			if(DeviceManager.main.iPadDevice) {
				rect = new Rect(212, 184, 600, 400);
			}
			
			return rect;
		}
	}
	
	/// <summary>
	/// This and every persisted property below save to PlayerPrefs on each assignment. In
	/// SetBestScore, += reads the field, adds to it and saves the sum in one step.
	/// </summary>
	public int FantasyBestScore {
		get {
			return fantasybestscore;
		}
		set {
			fantasybestscore = value;
			
			PlayerPrefs.SetInt(PPBestScoreFantesy, fantasybestscore);
		}
	}
	
	public int FantasyBestArea {
		get {
			return fantasybestarea;
		}
		set {
			fantasybestarea = value;
			
			PlayerPrefs.SetInt(PPBestAreaFantesy, fantasybestarea);
		}
	}
	
	public int Statistics_PlayTime {
		get {
			return playtime;
		}
		set {
			playtime = value;
			
			PlayerPrefs.SetInt(PPPlayTime, playtime);
		}
	}
	
	public int Statistics_TotalEnemies {
		get {
			return enemies;
		}
		set {
			enemies = value;
			
			PlayerPrefs.SetInt(PPEnemy, enemies);
		}
	}
	
	public int Statistics_Distance {
		get {
			return distance;
		}
		set {
			distance = value;
			
			PlayerPrefs.SetInt(PPDistance, distance);
		}
	}
	
	public int Statistics_BestScore {
		get {
			return bestscore;
		}
		set {
			bestscore = value;
			
			PlayerPrefs.SetInt(PPBestScore, bestscore);
		}
	}
	
	public int Statistics_BestArea {
		get {
			return bestarea;
		}
		set {
			bestarea = value;
			
			PlayerPrefs.SetInt(PPBestArea, bestarea);
		}
	}
	
	public int Statistics_TotalShips {
		get {
			return ships;
		}
		set {
			ships = value;
			
			PlayerPrefs.SetInt(PPShips, ships);
		}
	}
	
	public int Statistics_TotalHelis {
		get {
			return helis;
		}
		set {
			helis = value;
			
			PlayerPrefs.SetInt(PPHelis, helis);
		}
	}
	
	public int Statistics_TotalAero {
		get {
			return aero;
		}
		set {
			aero = value;
			
			PlayerPrefs.SetInt(PPAero, aero);
		}
	}
	
	public int Statistics_FuelBurned {
		get {
			return fuelburned;
		}
		set {
			fuelburned = value;
			
			PlayerPrefs.SetInt(PPFeulUsed, fuelburned);
		}
	}
	
	public bool isAdvertiseVisible  {
		get {
			return isAdVisible;
		}
	}
	
	/// <summary>
	/// Runs before any Start, so other components can reach AirFoxUIMenu.main from their own Start.
	/// </summary>
	void Awake() {
		refrence = this;
	}
	
	/// <summary>
	/// Each statistic is loaded through its setter, so every value read is also written back under
	/// the same key.
	/// </summary>
	void Start () {
		badgesize = NewHighscoreBadge.Size;
		
		if(DeviceManager.main.iPadDevice) {
			Pause.localPosition += new Vector3(0, 50,0);
			AlarmFuel.localPosition += new Vector3(0, 50,0);
		}
		Statistics_BestArea = PlayerPrefs.GetInt(PPBestArea, 0);
		Statistics_BestScore = PlayerPrefs.GetInt(PPBestScore, 0);
		Statistics_PlayTime = PlayerPrefs.GetInt(PPPlayTime, 0);
		Statistics_Distance = PlayerPrefs.GetInt(PPDistance, 0);
		Statistics_FuelBurned = PlayerPrefs.GetInt(PPFeulUsed, 0);
		Statistics_TotalEnemies = PlayerPrefs.GetInt(PPEnemy, 0);
		
		Statistics_TotalAero = PlayerPrefs.GetInt(PPAero, 0);
		Statistics_TotalHelis = PlayerPrefs.GetInt(PPHelis, 0);
		Statistics_TotalShips = PlayerPrefs.GetInt(PPShips, 0);
		
		FantasyBestArea = PlayerPrefs.GetInt(PPBestAreaFantesy, 0);
		FantasyBestScore = PlayerPrefs.GetInt(PPBestScoreFantesy, 0);
		
		// Routes every UIMenu button event to hanldeUIEvent.
		GameManager.main.OnUIEvent += new GameManager.HandleUIEvent(hanldeUIEvent);
				
		// Ignored while a menu is open or while the plane is in the EndLiteVersion state.
		// Otherwise it opens the pause menu, saves the run in progress and, in multiplayer, tells
		// the peer to pause.
		GameManager.main.OnGamePause += delegate() {
			if(UIMenu.main.isMenuOpen == false && Plain.main.State != PlainState.EndLiteVersion) {
				LocalPause();
				Plain.main.SaveCurrentGame();
				
				if(Multiplayer.main.isMultiplayer == true) {
					Multiplayer.main.SendEvent(MultiplayerEvent.PauseGame, 0);
				}
			}
		};
		
		CheckForNews();
		
		// Ads and the posted-today flag are set up only in the trial build or on Android.
		if(GameManager.main.isTrailVersion == true || Application.platform == RuntimePlatform.Android) {
			// Compares today's day of month with the stored day. The default of -1 can never equal
			// a day from 1 to 31, so a player who has never posted gets false. For example, stored
			// 5 and today 5 gives a delta of 0, so the flag is true.
			int delta = Mathf.Abs(System.DateTime.Today.Day - PlayerPrefs.GetInt(PPPostedOnFacebook, -1));
			PublishedToday = delta == 0 ? true : false;
			
			// Picks the Android banner size first, then the iPad size, and otherwise the iPhone
			// size.
			MobclixAdBannerSize admsize = Application.platform == RuntimePlatform.Android ? MobclixAdBannerSize.Droid_320x50 : DeviceManager.main.iPadDevice ? MobclixAdBannerSize.iPad_728x90 : MobclixAdBannerSize.iPhone_320x50;
			
			// Loaded and failed events set the ad visibility flag. When a full-screen ad is
			// dismissed while flying, the game is paused and then resumed.
			var topbanner = MobclixBanner.TopCenterBanner(admsize, new MobclixAgent.HandleMobclixEvent( delegate(MobclixBannerEvent ev) {
										
				if(ev == MobclixBannerEvent.MobclixEventAdLoaded) {
					isAdVisible = true;
				} else if(ev == MobclixBannerEvent.MobclixEventAdLoadFailed) {
					isAdVisible = false;
				} else if(ev == MobclixBannerEvent.MobclixEventFullScreenAdDidDismiss && Plain.main.isFlying == true) {
					Plain.main.PauseGame();
					Plain.main.ResumeGame();
				}
			}));
									
			// The slot must be created before it can be resumed.
			MobclixAgent.main.CreateBanner(AirFoxUIMenu.SBTop, topbanner);
			MobclixAgent.main.ResumeBanner(AirFoxUIMenu.SBTop);
		}
		
		
		// On unlock, both banner slots are removed, the title is shown again if its object is
		// active, and the full-version button is hidden.
		GameManager.main.OnGameUnlocked += delegate() {
			MobclixAgent.main.DestroyBanner(AirFoxUIMenu.SBFullScreen);
			MobclixAgent.main.DestroyBanner(AirFoxUIMenu.SBTop);
											
			if(UIMenu.main.GameTitle.gameObject.active == true) {
				UIMenu.main.ShowTitle();
			}
			
			OptionsWnd.main.FullVersionBtn.gameObject.SetActiveRecursively(false);
		};
		
		// When no name is stored, the placeholder text is shown. The same literal is checked by
		// event 104 and by Update, so all three must match.
		if(PlayerName != null) {
			PlayerName.text = PlayerPrefs.GetString(PPPlayerName, "Enter Your Name");
		}
		
		// Read straight into the fields, which skips the setters and their saves, and then shown
		// on the main menu.
		bestarea = PlayerPrefs.GetInt(PPBestArea, 0);
		bestscore = PlayerPrefs.GetInt(PPBestScore, 0);
		PlayerScore.text = bestscore.ToString();
		
		if(SoundManager.main.Mute == false) {
			SoundManager.main.PlayMusic(0);
		}
		
		// Starts fully black, fades to clear over half the page change time, and then disables the
		// overlay object.
		BlackScreen.gameObject.active = true;
		BlackScreen.SetAlpha(1);
		BlackScreen.animator.FadeTo(0, UIMenu.main.PageChangeTime/2, ActionSetting.ParamsAnimator(UIMenu.main.PageChangeTime/2, 1, false, EaseMode.Linear, AnimatorEndAct.DisableGameObject));
		
		// Sets the rank label and badge frames from the classic best score.
		UpdateRankByBestScore(bestscore);
	}
	
	/// <summary>
	/// Shows the credits box. Whatever the player answers, a coroutine waits 0.5 s before checking
	/// the credits achievement.
	/// </summary>
	void ShowCredits() {
		XcodeBridge.main.ShowMessageBox(XcodeMessageType.OK, "Credits", "Developed by ExampleStudio\nProducer: Alex Doe\nProgrammer & Designer: Sam Roe\nMusic: Kim Poe", delegate(XcodeMessageResult r) {
			StartCoroutine(waitAndShowCreditsAchievement());
		});
	}
	
	System.Collections.IEnumerator waitAndShowCreditsAchievement() {
		yield return new WaitForSeconds(0.5f);
		Acheivements.main.CheckAchievement(AchievementCheck.CheckVisitCredits);
	}
	
	/// <summary>
	/// Highlights or dims the classic choice over 0.5 s, with the sprite going to 1 or 0.5 and the
	/// options to 1 or 0.2. SetFantasyModeEnabled works the same way, and UpdateSingleplayerPage
	/// calls the two with opposite flags so exactly one mode looks selected.
	/// </summary>
	void SetClassicModeEnabled(bool e) {
		if(e) {
			ClassicSpr.animator.FadeTo(1.0f, ActionSetting.ParamsAnimator(0.5f, 1, false, EaseMode.Linear, AnimatorEndAct.Nothing));
			ClassicOptions.animator.FadeTo(1.0f, ActionSetting.ParamsAnimator(0.5f, 1, false, EaseMode.Linear, AnimatorEndAct.Nothing));
		} else {
			ClassicSpr.animator.FadeTo(0.5f, ActionSetting.ParamsAnimator(0.5f, 1, false, EaseMode.Linear, AnimatorEndAct.Nothing));
			ClassicOptions.animator.FadeTo(0.2f, ActionSetting.ParamsAnimator(0.5f, 1, false, EaseMode.Linear, AnimatorEndAct.Nothing));
		}
	}
	
	void SetFantasyModeEnabled(bool e) {
		if(e) {
			FantasySpr.animator.FadeTo(1.0f, ActionSetting.ParamsAnimator(0.5f, 1, false, EaseMode.Linear, AnimatorEndAct.Nothing));
			FantasyOptions.animator.FadeTo(1.0f, ActionSetting.ParamsAnimator(0.5f, 1, false, EaseMode.Linear, AnimatorEndAct.Nothing));
		} else {
			FantasySpr.animator.FadeTo(0.5f, ActionSetting.ParamsAnimator(0.5f, 1, false, EaseMode.Linear, AnimatorEndAct.Nothing));
			FantasyOptions.animator.FadeTo(0.2f, ActionSetting.ParamsAnimator(0.5f, 1, false, EaseMode.Linear, AnimatorEndAct.Nothing));
		}
	}
	
	/// <summary>
	/// Switches on ev.EventID. The type argument is read only by the control cases 601 to 605, so
	/// every other case acts on any event type delivered for its id.
	/// </summary>
	void hanldeUIEvent(UIEvent ev, UIEventEvent type) {
		switch(ev.EventID) {
		case -1:
			// Event -1 adds 1 from counts 0, 1, 4 and 5, and event -2 adds 2 from 0, 2 and 4; any
			// other combination resets to 0. For example, taps -1, -1, -2, -1, -1 move the count
			// through 1, 2, 4, 5 and 6, and three -2 taps go 2, 4, 6. Either sequence opens the
			// credits.
			if(credits_number == 0 || credits_number == 1 || credits_number == 4 || credits_number == 5) {
				credits_number++;
			} else {
				credits_number = 0;
			}
			
			// Any tap after 6 resets the count, so the credits open only on the tap that lands
			// exactly on 6.
			if(credits_number == 6) {
				ShowCredits();
			}
		break;
		
		case -2:
			if(credits_number == 0 || credits_number == 2 || credits_number == 4) {
				credits_number += 2;
			} else {
				credits_number = 0;
			}
			
			if(credits_number == 6) {
				ShowCredits();
			}
		break;
		
		// Opens Statistics, first closing the options view, or returns to the previous page if
		// Statistics is already showing.
		case 100: //statistics click
			if(UIMenu.main.CurrentPageName != "Statistics") {
				OptionsWnd.main.ViewClosed();
				UIMenu.main.OpenPage("Statistics");
			} else {
				UIMenu.main.OpenLastPage();
			}
			break;
			
			
		case 101: //single player clicked
			UIMenu.main.OpenPage("Play");
			break;
			
		case 102: //post best score on facebook
			// Posts the classic best when classic mode is on or when the press comes from the main
			// menu. Otherwise it posts the fantasy best.
			if(Plain.main.ClassicMode == true || UIMenu.main.CurrentPageName == "Main Menu") {
				FacebookPostClassic(Statistics_BestScore, Statistics_BestArea);
			} else {
				FacebookPostFantasy(FantasyBestScore, FantasyBestArea);
			}
			break;
			
		case 103: //more games button clicked
			if(Application.platform == RuntimePlatform.IPhonePlayer) {
				Application.OpenURL("itms-apps://ax.search.itunes.apple.com/WebObjects/MZSearch.woa/wa/search?media=software&term=examplestudio");
			} else if(Application.platform == RuntimePlatform.Android) {
				Application.OpenURL("https://play.google.com/store/search?q=pub:ExampleStudio");
			}
			break;
			
		case 104:
			// Opens the native keyboard with the current name. If that name is the placeholder,
			// both the keyboard text and the label are emptied so typing starts blank. Update then
			// copies the text every frame.
			TouchScreenKeyboard.hideInput = true;
			_keyboard = TouchScreenKeyboard.Open(PlayerName.text);
			
			if(_keyboard.text == "Enter Your Name") {
				PlayerName.text = _keyboard.text = string.Empty;
			}
			break;
			
		case 105: //options button clicked
			// Toggles the options page. Closing reopens last_opened_index and shows the title
			// again unless that page hides it; opening hides the title.
			if(OptionsWnd.main.isOpened ==true) {
				UIMenu.main.OpenPage(last_opened_index);
				OptionsWnd.main.ViewClosed();
				
				if(!UIMenu.main.Pages[last_opened_index].HideTitle) {
					UIMenu.main.ShowTitle();
				}
			} else {
				UIMenu.main.OpenPage("Options");
				OptionsWnd.main.ViewOpened();
				UIMenu.main.HideTitle();
			}
			break;
			
		case 106://purchase full game
			GameManager.main.OpenFullVersionAppStorePage();
			break;
		
		case 107:
			// Only closes options and returns to the saved page. Unlike 105, it leaves the title
			// as it is.
			if(OptionsWnd.main.isOpened == true) {
				UIMenu.main.OpenPage(last_opened_index);
				OptionsWnd.main.ViewClosed();
			}
			break;
			
		case 108://gift card
			Application.OpenURL("http://examplestudio.example/online_data/giftapp.php");
			break;
			
		case 110://game info
			XcodeBridge.main.ShowMessageBox(XcodeMessageType.OK, "River Raid", "River Raid was a shooter game designed by Carol Shaw and Published by Activision in 1982 for the Atari 2600.\nRiver Raid Android is an unofficial remake to bring back the childhood memories.", null);
			break;
			
		case 109://open news in website and mark news as readed
			// With unread news, the flag is cleared, the latest news stamp is saved as seen, and
			// the news achievement is checked. In every case the news page then opens in the web
			// view using NewsWindowRect.
			if(GotNews == true) {
				GotNews = false;
				PlayerPrefs.SetString(PPPLastNews, LatestAppNews);
				Acheivements.main.CheckAchievement(AchievementCheck.CheckVisitNews);
			}
			
			XcodeBridge.main.OpenURL("http://www.examplestudio.example/online_data/news.php?job=open&appid=" + GameManager.main.AppStoreID, "River Raid News & Events", NewsWindowRect);
			
			break;
			
		/******************** MAIN MENU ***************************/
			
		case 201://website button
			Application.OpenURL("http://www.examplestudio.example");
			break;
			
		case 202://open leaderboard
			// On iOS this uses Game Center, authenticating first if needed and then showing the
			// all-time leaderboard. On Android it uses Swarm: leaderboards when logged in, the
			// dashboard when enabled, and initialization otherwise.
			if(Application.platform == RuntimePlatform.IPhonePlayer) {
				if(GameCenterBinding.isGameCenterAvailable() == true) {
					if(GameCenterBinding.isPlayerAuthenticated() == false) {
						GameCenterBinding.authenticateLocalPlayer();
					}
					
					GameCenterBinding.showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope.AllTime);
				} else {
					XcodeBridge.main.ShowMessageBox(XcodeMessageType.OK, "Game Center", "Game Center is not available.", null);
				}
			} else if(Application.platform == RuntimePlatform.Android) {
				if(Swarm.main.isLoggedIn()) {
					Swarm.main.ShowLeaderboards();
				} else {
					if(Swarm.main.isEnabled()) {
						Swarm.main.ShowDashboard();
					} else {
						Swarm.main.initSwarm();
					}
				}
			}
			break;
			
		case 203://fb page
			Application.OpenURL("http://m.facebook.com/ExampleStudio.Game");
			break;
			
		case 204://rate from appstore
			// The achievement is checked before the store opens. Game Center availability decides
			// between the iOS review link and the Android market link.
			Acheivements.main.CheckAchievement(AchievementCheck.CheckVisitRate);
			
			if(GameCenterBinding.isGameCenterAvailable()) {
				Application.OpenURL("itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id="+GameManager.main.AppStoreID);
			} else {
				Application.OpenURL("market://details?id=com.example.airfox");
			}
			break;
			
		case 205://flip screen
			DeviceManager.main.FlipScreen();
			break;
			
		case 206://music on/off
			OptionsWnd.main.ChangeMusicState();
			break;
			
		case 214://sound on off
			OptionsWnd.main.ChangeSFXState();
			break;
			
		case 207://reset game
			// On Yes, saved level, life and score are zeroed for both modes, and every statistic
			// goes through its setter so the zeros are saved too. The fields are then cleared and
			// the main menu refreshed. Achievement data is reset only for an authenticated Game
			// Center player.
			XcodeBridge.main.ShowMessageBox(XcodeMessageType.YesNo, "Reset Game", "Are you sure you want to reset your River Raid progress?", delegate(XcodeMessageResult result) {
				if(result == XcodeMessageResult.Yes) {
					Debug.Log("Reset...");
					PlayerPrefs.SetInt(Plain.PPLevel, 0);
					PlayerPrefs.SetInt(Plain.PPLife, 0);
					PlayerPrefs.SetInt(Plain.PPScore, 0);
					PlayerPrefs.SetInt(Plain.PPFantesyLevel, 0);
					PlayerPrefs.SetInt(Plain.PPFantesyLife, 0);
					PlayerPrefs.SetInt(Plain.PPFantesyScore, 0);	
					Statistics_BestScore = 0;
					Statistics_BestArea = 0;
					Statistics_Distance = 0;
					Statistics_FuelBurned = 0;
					Statistics_PlayTime = 0;
					Statistics_TotalAero = 0;
					Statistics_TotalEnemies = 0;
					Statistics_TotalHelis = 0;
					Statistics_TotalShips = 0;
					FantasyBestArea = 0;
					FantasyBestScore = 0;
					bestarea = bestscore = 0;
					
					UpdateMainMenuPage();
					if(GameCenterBinding.isPlayerAuthenticated() == true) {
						Acheivements.main.ResetSavedData();
					}
				}
			});
			break;
		
		case 208:
			
			// Checks the mail achievement, then builds an HTML body with store links from
			// GetAppStoreURL and hands it to the bridge with an empty recipient.
			Acheivements.main.CheckAchievement(AchievementCheck.CheckMailFriend);
			
			string mailupdates = "<P ALIGN=CENTER><B>River Raid Android, iPhone , iPad , iPod Touch</B></P>" +
                "<CENTER>" +
                "\t<TABLE WIDTH=596 BORDER=0 CELLPADDING=4 CELLSPACING=0 STYLE='page-break-before: always; page-break-inside: avoid'>" +
                "\t\t<COL WIDTH=107>" +
                "\t\t<COL WIDTH=473>" +
                "\t\t<TR VALIGN=TOP>" +
                "\t\t\t<TD WIDTH=107 HEIGHT=91>" +
                "\t\t\t\t<P ALIGN=CENTER><A HREF='http://itunes.apple.com/app/airfox-hd/idYOUR_APP_ID'><IMG SRC='http://examplestudio.example/online_data/email_images/airfox_fb.jpg' NAME='graphics2' ALIGN=MIDDLE WIDTH=100 HEIGHT=100 BORDER=0></A></P>" +
                "\t\t\t</TD>" +
                "\t\t\t<TD WIDTH=473>" +
                "\t\t\t\t<P ALIGN=CENTER>River Raid is an unofficial remake of the famous" +
                "\t\t\t\tRiver Raid.<BR>River Raid Android brings your childhood memories back on your" +
                "\t\t\t\tbeloved device.</P>" +
                "\t\t\t</TD>" +
                "\t\t</TR>" +
                "\t</TABLE>" +
                "</CENTER>" +
                "<P ALIGN=CENTER><BR><BR></P>" +
                "<P ALIGN=CENTER><A HREF='" + GameManager.main.GetAppStoreURL () + "'><IMG SRC='http://examplestudio.example/online_data/email_images/airfox_ss.png' NAME='graphics1' ALIGN=MIDDLE WIDTH=480 HEIGHT=320 BORDER=0></A></P>" +
                "<P ALIGN=CENTER>Hi buddy, I have played River Raid and made 12000 scores.<BR>Challenge me, if you can!</P>" +
                "<P ALIGN=CENTER><A HREF='" + GameManager.main.GetAppStoreURL () + "'><IMG SRC='http://examplestudio.example/online_data/email_images/appstoreimages.jpg' NAME='" + GameManager.main.GetAppStoreURL () + "' ALIGN=MIDDLE WIDTH=265 HEIGHT=88 BORDER=0></A></P>";
			
			XcodeBridge.main.SendMail(string.Empty, "River Raid on Android", mailupdates);
			
			break;
			
		case 209:
			OptionsWnd.main.SwitchControl();
			break;
			
		case 210:
			DeviceManager.main.Calibrate();
			break;
		
		case 211:
			OptionsWnd.main.SwitchHand();
			break;
			
		case 212:
			OptionsWnd.main.SwitchScoreSubmission();
			break;
			
		case 213:
			Application.OpenURL("http://itunes.apple.com/us/idYOUR_OTHER_APP_ID?mt=8");
			break;
			
		case 215:
			OptionsWnd.main.SwitchHand();
			break;
			
		case 216:
			XcodeBridge.main.PresentCustomUI("DirectMessage");
			break;
			
		case 217:
			XcodeBridge.main.PresentCustomUI("GatherData");
			break;
		case 218:
			ShowCredits();
			break;
		case 219:
			GameManager.main.OpenFullVersionAppStorePage();
			break;
			
		/******************** IN GAME MAIN MENU **************/
		case 121: //resume game
			// Resumes locally first, then tells the peer to continue.
			LocalResume();
			
			if(Multiplayer.main.isMultiplayer == true) {
				Multiplayer.main.SendEvent(MultiplayerEvent.ContinueGame, 0);
			}
			break;
			
		case 122://main menu
			LocalMainMenu();
			break;
			
		case 123://restart
			// In multiplayer, the restart is sent with this player's id and the peer's play values
			// are reset before the local restart.
			if(Multiplayer.main.isMultiplayer == true) {
				Multiplayer.main.SendEvent(MultiplayerEvent.RestartGame, Multiplayer.main.MyID);
				Multiplayer.main.OtherPlayer.ResetPlayingParams();
			}
			
			LocalRestart();
			break;
			
		/************************ MAIN  MENU *********************/
			
		case 131: //open sp class
			UIMenu.main.OpenPage("SinglePlayer");
			break;
			
		case 132: //open wifi (with confirm)
			if(GameManager.main.isTrailVersion == true) {
				XcodeBridge.main.ShowMessageBox(XcodeMessageType.YesNo, "River Raid Lite", "This is a lite version of River Raid, would you like to download the full version and enjoy the Multiplayer game?", delegate(XcodeMessageResult result) {
					if(result == XcodeMessageResult.Yes) {
						GameManager.main.OpenFullVersionAppStorePage();
					}
				});
			} else {
				UIMenu.main.OpenPage("WiFi");
			}
			break;
			
		/************************ SP CLASS **********************/
			
		case 133: //open full version appstore page
			Application.OpenURL("http://itunes.apple.com/app/idYOUR_FULL_VERSION_APP_ID");
			break;
			
		/************************* NEW SP GAME ***************/
			
		case 141:
			// In tilt mode, 141 and 142 first open the calibration page and remember whether to
			// load or start new. Otherwise 141 loads the saved run and 142 starts a new one
			// directly.
			if(OptionsWnd.main.Mode == ControlMode.Tilt)
				btn_Calibrate_Start(true);
			else
				btn_LoadGame();
			
		break;
		
		case 142:
			if(OptionsWnd.main.Mode == ControlMode.Tilt)
				btn_Calibrate_Start(false);
			else
				btn_NewGame();
			
			break;
		
		case 143://start new fantasy
			// For 143 and 144, a tap on the mode that is not selected only switches mode and
			// refreshes the page. A tap on the selected mode starts a new game.
			if(Plain.main.ClassicMode == true) {
				
				Plain.main.ClassicMode = false;
				UpdateSingleplayerPage();
				
			} else {
				if(OptionsWnd.main.Mode == ControlMode.Tilt)
					btn_Calibrate_Start(false);
				else
					btn_NewGame();
			}
			
		break;
		
		case 144://start new classic
			if(Plain.main.ClassicMode == false) {
				
				Plain.main.ClassicMode = true;
				UpdateSingleplayerPage();
				
			} else {
				if(OptionsWnd.main.Mode == ControlMode.Tilt)
					btn_Calibrate_Start(false);
				else
					btn_NewGame();
			}
			
		break;
		
		case 145://accpet calibrate
			// Calibrates, then loads or starts new depending on the flag set by
			// btn_Calibrate_Start.
			DeviceManager.main.Calibrate();
			
			if(load_on_start == true) 
				btn_LoadGame();
			else
				btn_NewGame();
			
		break;
			
		/********************** MULTIPLAYER WIFI *********************/
			
		case 151://return main menu
			UIMenu.main.OpenPage("WiFi");
			break;
			
		case 152://select server
			break;
			
		case 153://select client
			break;
			
		/********** MP EDITBOX DIALOG ********************/
			
		case 161: //server start game (3)[STARTREADY]
			// Forces classic mode and resets the peer's values before starting locally. StartGame
			// is sent only after the local start.
			Plain.main.ClassicMode = true;
			Multiplayer.main.OtherPlayer.ResetPlayingParams();
			LocalStart();
			Multiplayer.main.SendEvent(MultiplayerEvent.StartGame, 0);
			break;
			
		case 162: //cancel to mainmenu (2)[DC]
			Multiplayer.main.Disconnect();
			break;
			
		case 163: //select server (4)[SERV]
			
			Multiplayer.main.Server();
			break;
			
		case 164://select client (5) [CLIENT]
			
			Multiplayer.main.Client();
			break;
			
		/********************* MP PAUSE *************************/
			
		case 171://cancel and go back to menu (1)[DC]
		
			Multiplayer.main.Disconnect();
			break;
			
		/*******************ALL MENUS **************/
			
		case 181://facebook post
			// Posts the lifetime statistics. The achievement is checked only when the publish
			// reports success.
			FacebookAgent.main.Publish("River Raid", GameManager.main.GetAppStoreURL(),
				"My Statistics on River Raid Android :)",
				"Best Score: " + Statistics_BestScore + "\n" +
				"Total Flight Distance: " + Statistics_Distance + "\n" +
				"Total Playing Time: " + Statistics_PlayTimeString + "\n" +
				"Total Fuel Consumption: " + Statistics_FuelBurned + "\n" +
				"Highest Area Traveled: " + Statistics_BestArea + "\n" +
				"Total Enemies Destroyed: " + Statistics_TotalEnemies + "\n" +
				"Total Ships: " + Statistics_TotalShips + "\n" +
				"Total Helis: " + Statistics_TotalHelis + "\n" +
				"Total AeroPlanes: " + Statistics_TotalAero + "\n",
				"http://www.examplestudio.example/online_data/fb_icons/airfox_fb.jpg",
				GameManager.main.GetAppStoreURL(), "Challenge Me",
				GameManager.main.GetAppStoreURL(),
				string.Empty,
				delegate(FacebookAgentEvent e) {
					if(e == FacebookAgentEvent.PublishSuccess) {
						Acheivements.main.CheckAchievement(AchievementCheck.CheckFacebookUpload);
					}
				});
			
			break;
			
		case 182:
			if(GameCenterBinding.isPlayerAuthenticated()) {
					GameCenterBinding.showAchievements();
				} else {
					GameCenterBinding.authenticateLocalPlayer();
			}
			break;
			
		case 183:
			UIMenu.main.OpenLastPage();
			break;
			
		case 184:
			// The result text comes from UpdateEndGameMultiplayer. No callback is passed, so
			// failures are not reported here.
			FacebookAgent.main.Publish("River Raid Android Multiplayer", GameManager.main.GetAppStoreURL(),
				"Multiplayer game with my friend",
				"Hey guys. I played River Raid Android with my friend and" + resulttext,
				"http://www.examplestudio.example/online_data/fb_icons/airfox_fb.jpg", GameManager.main.GetAppStoreURL(),
				"Challenge Me", GameManager.main.GetAppStoreURL(), string.Empty, null);
			break;
			
		case 501://pause local plain
			// The on-screen pause button. It does the same as the GameManager pause handler but
			// without the menu-open check or the save.
			LocalPause();
			if(Multiplayer.main.isMultiplayer == true) {
				Multiplayer.main.SendEvent(MultiplayerEvent.PauseGame, 0);
			}
			break;
			
		/**************************** JOYSTICKS ***************************/
			
		case 601:
			// Touched or Moved applies the control again on every event; Detouched or Canceled
			// resets the axis. Cases 601 and 602 share the horizontal reset, 603 and 604 share the
			// vertical reset, and 605 passes the touch position.
			if(type == UIEventEvent.CButton_Touched || type == UIEventEvent.CButton_Moved) {
				Plain.main.CMoveLeft();
			}
			
			if(type == UIEventEvent.CButton_Detouched || type == UIEventEvent.CButton_Canceled) {
				Plain.main.CMHorizontalReset();
			}
			break;
			
		case 602:
			if(type == UIEventEvent.CButton_Touched || type == UIEventEvent.CButton_Moved) {
				Plain.main.CMoveRight();
			}
			if(type == UIEventEvent.CButton_Detouched || type == UIEventEvent.CButton_Canceled) {
				Plain.main.CMHorizontalReset();
			}
			break;
			
		case 603:
			if(type == UIEventEvent.CButton_Touched || type == UIEventEvent.CButton_Moved) {
				Plain.main.CAccelerate();
			}
			if(type == UIEventEvent.CButton_Detouched || type == UIEventEvent.CButton_Canceled) {
				Plain.main.CMVerticalReset();
			}
			break;
			
		case 604:
			if(type == UIEventEvent.CButton_Touched || type == UIEventEvent.CButton_Moved) {
				Plain.main.CBrake();
			}
			
			if(type == UIEventEvent.CButton_Detouched || type == UIEventEvent.CButton_Canceled) {
				Plain.main.CMVerticalReset();
			}
			break;
			
		case 605:
			if(type == UIEventEvent.CButton_Touched || type == UIEventEvent.CButton_Moved) {
				Plain.main.CRetroTouch(ev.LastEventPos);
			}
			
			if(type == UIEventEvent.CButton_Detouched || type == UIEventEvent.CButton_Canceled) {
				Plain.main.CRetroDetouch();
			}
			break;
			
		}
		
		
	}
	
	/*************************************/
	
	void btn_Calibrate_Start(bool load)  {
		// The flag is consumed by event 145 when the player accepts calibration.
		load_on_start = load;
		UIMenu.main.OpenPage("Calibrate");
	}
	
	/// <summary>
	/// Differs from btn_NewGame only in passing false to NewGameOrder. Menu music stops unless
	/// sound is muted.
	/// </summary>
	void btn_LoadGame() {
		UIMenu.main.CloseMenu();
		Plain.main.NewGameOrder(false);
		
		if(SoundManager.main.Mute == false) {
			SoundManager.main.StopMusic(0);
		}
	}
	
	void btn_NewGame() {
		UIMenu.main.CloseMenu();
		Plain.main.NewGameOrder(true);
		
		if(SoundManager.main.Mute == false) {
			SoundManager.main.StopMusic(0);
		}
	}
	
	/// <summary>
	/// Picks the first index whose bound is at least the score. For example, 45000 is above 40000
	/// but not above 50000, so it gets index 2, Senior Airman. A score above 500000 matches no
	/// bound, so the label and frames keep their previous values.
	/// </summary>
	void UpdateRankByBestScore(int bestscore) {
		if (bestscore <= RankScore[0]) {
			PlayerRank.text = RankTitle[0];
			RankL.CurrentFrame = 0;
			RankR.CurrentFrame = 0;
		}
		else
		if (bestscore <= RankScore[1]) {
			PlayerRank.text = RankTitle[1];
			RankL.CurrentFrame = 1;
			RankR.CurrentFrame = 1;
		}
		else
		if (bestscore <= RankScore[2]) {
			PlayerRank.text = RankTitle[2];
			RankL.CurrentFrame = 2;
			RankR.CurrentFrame = 2;
		}
		else
		if (bestscore <= RankScore[3]) {
			PlayerRank.text = RankTitle[3];
			RankL.CurrentFrame = 3;
			RankR.CurrentFrame = 3;
		}
		else
		if (bestscore <= RankScore[4]) {
			PlayerRank.text = RankTitle[4];
			RankL.CurrentFrame = 4;
			RankR.CurrentFrame = 4;
		}
		else
		if (bestscore <= RankScore[5]) {
			PlayerRank.text = RankTitle[5];
			RankL.CurrentFrame = 5;
			RankR.CurrentFrame = 5;
		}
		else
		if (bestscore <= RankScore[6]) {
			PlayerRank.text = RankTitle[6];
			RankL.CurrentFrame = 6;
			RankR.CurrentFrame = 6;
		}
		else
		if (bestscore <= RankScore[7]) {
			PlayerRank.text = RankTitle[7];
			RankL.CurrentFrame = 7;
			RankR.CurrentFrame = 7;
		}
		else
		if (bestscore <= RankScore[8]) {
			PlayerRank.text = RankTitle[8];
			RankL.CurrentFrame = 8;
			RankR.CurrentFrame = 8;
		}
		else
		if (bestscore <= RankScore[9]) {
			PlayerRank.text = RankTitle[9];
			RankL.CurrentFrame = 9;
			RankR.CurrentFrame = 9;
		}
		
		// The end-game badges copy whatever frames the main badges now show.
		EndGRankR.CurrentFrame = RankR.CurrentFrame;
		EndGRankL.CurrentFrame = RankL.CurrentFrame;
	}
	
	/// <summary>
	/// Every frame, this moves the two tilt previews and copies keyboard input into the name label.
	/// </summary>
	void Update() {
		if(OptionsWnd.main.isOpened) {
			
			// Clamping to ±MaxClamp and then dividing maps tilt into -1..1. For example, with
			// MaxClamp.x = 0.5 and a tilt of 0.3, ax = 0.6 and the target x is 30. Lerping by
			// deltaTime*5 eases the plane toward the target, which sits 25 units above center on
			// y.
			float 	ax = Mathf.Clamp(DeviceManager.main.getAcceleration().x, -Plain.main.MaxClamp.x, Plain.main.MaxClamp.x) * 1.0f / Plain.main.MaxClamp.x;
			float 	ay = Mathf.Clamp(DeviceManager.main.getAcceleration().y, -Plain.main.MaxClamp.y, Plain.main.MaxClamp.y) * 1.0f / Plain.main.MaxClamp.y;
			
			if(OptionsWnd.main.isOpened) {
				CalibratePlain.transform.localPosition = Vector3.Lerp(CalibratePlain.transform.localPosition , new Vector3(ax*CalibrateRadius, ay*CalibrateRadius+25,-0.5f), Time.deltaTime*5);
				
				// Frame 1 is used at ax ≥ 0.15, frame 2 at ax ≤ -0.15, and frame 0 in between. The
				// frame is assigned only when it changes.
				if(ax >= 00.15f) {
					if(CalibratePlain.CurrentFrame != 1) {
						CalibratePlain.CurrentFrame = 1;
					}
				} else if( ax <= -0.15f ) {
					if(CalibratePlain.CurrentFrame != 2) {
						CalibratePlain.CurrentFrame = 2;
					}
				} else {
					if(CalibratePlain.CurrentFrame != 0) {
						CalibratePlain.CurrentFrame = 0;
					}
				}
			}
		}
		
		// The same preview logic runs for the plane on the Calibrate page, but only while the menu
		// is open on that page.
		if(UIMenu.main.isMenuOpen && UIMenu.main.CurrentPageName == "Calibrate") {
			
			float ax = Mathf.Clamp(DeviceManager.main.getAcceleration().x, -Plain.main.MaxClamp.x, Plain.main.MaxClamp.x) * 1.0f / Plain.main.MaxClamp.x;
			float ay = Mathf.Clamp(DeviceManager.main.getAcceleration().y, -Plain.main.MaxClamp.y, Plain.main.MaxClamp.y) * 1.0f / Plain.main.MaxClamp.y;
			
			CalibratePlain1.transform.localPosition = Vector3.Lerp(CalibratePlain1.transform.localPosition , new Vector3(ax*CalibrateRadius, ay*CalibrateRadius+25,-0.5f), Time.deltaTime*5);
			
			if(ax >= 00.15f) {
				
				if(CalibratePlain1.CurrentFrame != 1) {
					CalibratePlain1.CurrentFrame = 1;
				}
				
			} else if( ax <= -0.15f ) {
				
				if(CalibratePlain1.CurrentFrame != 2) {
					CalibratePlain1.CurrentFrame = 2;
				}
				
			} else {
				
				if(CalibratePlain1.CurrentFrame != 0) {
					CalibratePlain1.CurrentFrame = 0;
				}
			}
		}
		
		
		if(_keyboard != null) {
			
			// Text is copied only while it is shorter than 16 characters, so longer input leaves
			// the label at its last shorter value.
			if(_keyboard.text.Length < 16) {
				PlayerName.text = _keyboard.text;
			}
			
			// When editing finishes, empty input is replaced by the placeholder, the label text is
			// saved as the name, and the keyboard reference is released.
			if(_keyboard.done == true) {
				
				if(_keyboard.text == string.Empty) {
					PlayerName.text = "Enter Your Name";
				}
				
				PlayerPrefs.SetString(PPPlayerName, PlayerName.text);
				_keyboard = null;
			}
		}
	}
	
	#region local menu
	/// <summary>
	/// Same steps as btn_NewGame. Event 161 uses it to start the server side of a match.
	/// </summary>
	public void LocalStart() {
		UIMenu.main.CloseMenu();
		Plain.main.NewGameOrder(true);
		
		if(SoundManager.main.Mute == false) {
			SoundManager.main.StopMusic(0);
		}
 	}
	
	/// <summary>
	/// Closes the menu before resuming the plane and stops menu music unless muted.
	/// </summary>
	public void LocalResume() {
		UIMenu.main.CloseMenu();
		Plain.main.ResumeGame();
		
		if(SoundManager.main.Mute == false) {
			SoundManager.main.StopMusic(0);
		}
	}
	
	public void LocalRestart() {
		UIMenu.main.CloseMenu();
		Plain.main.RestartGame();
		
		if(SoundManager.main.Mute == false) {
			SoundManager.main.StopMusic(0);
		}
	}
	
	/// <summary>
	/// Closes the plane only if it is not already closed, then shows the main menu and restarts
	/// music unless muted.
	/// </summary>
	public void LocalMainMenu() {
		if(Plain.main.State != PlainState.Closed) {
			Plain.main.CloseOrder();
		}
		UIMenu.main.OpenPage("Main Menu");
		if(SoundManager.main.Mute == false) {
			SoundManager.main.PlayMusic(0);
		}
	}
		
	public void LocalPause() {
		// In EndLiteVersion the end-game page opens and the plane is closed instead of paused.
		// Otherwise the single or multiplayer pause page opens.
		if(Plain.main.State == PlainState.EndLiteVersion) {
			UIMenu.main.OpenMenu("End Game Single");
			Plain.main.CloseOrder();
		} else {
			if(Multiplayer.main.isMultiplayer == false) {
				UIMenu.main.OpenMenu("Pause Single");
			} else {
				UIMenu.main.OpenMenu("Pause Multi");
			}
			Plain.main.PauseGame();
		}
	}
	
	/// <summary>
	/// Opens the waiting page and pauses the plane without sending any event to the peer.
	/// </summary>
	public void RemotePause() {
		UIMenu.main.OpenMenu("Pause Waiting");
		Plain.main.PauseGame();
	}
	
	/// <summary>
	/// Closes the plane and opens End Game Multi. That page's show callback fills in the win, lose
	/// or tie labels.
	/// </summary>
	public void RemoteEnd(int winner) {
		Plain.main.CloseOrder();
		UIMenu.main.OpenMenu("End Game Multi");
		
		if(SoundManager.main.Mute == false) {
			SoundManager.main.PlayMusic(0);
		}
	}
	
	/// <summary>
	/// Same steps as LocalMainMenu, but it goes through OpenMenu instead of OpenPage.
	/// </summary>
	public void RemoteDC() {
		if(Plain.main.State != PlainState.Closed) {
			Plain.main.CloseOrder();
		}
		
		UIMenu.main.OpenMenu("Main Menu");
		if(SoundManager.main.Mute == false) {
			SoundManager.main.PlayMusic(0);
		}
	}
	
	/// <summary>
	/// Closes the plane without checking its state, then opens the WiFi menu and restarts music
	/// unless muted.
	/// </summary>
	public void LocalReturnWiFi() {
		Plain.main.CloseOrder();
		UIMenu.main.OpenMenu("WiFi");
		
		if(SoundManager.main.Mute == false) {
			SoundManager.main.PlayMusic(0);
		}
	}
	#endregion
	
	/// <summary>
	/// A record needs a score strictly above the best for the current mode, so a tie is not a
	/// record.
	/// </summary>
	public void SetBestScore(int score, int area, bool runClosed)  {
		Debug.Log("Setting Best Score");
		// Lifetime statistics grow with every run, classic or fantasy, record or not. They are added
		// when the run closes (true); the trial's freeze calls this before that with false.
		if(runClosed) {
			Statistics_TotalEnemies += Plain.main.DestroyedShips + Plain.main.DestroyedHelis + Plain.main.DestroyedJet;
			Statistics_TotalShips += Plain.main.DestroyedShips;
			Statistics_TotalHelis += Plain.main.DestroyedHelis;
			Statistics_TotalAero  += Plain.main.DestroyedJet;
			Statistics_Distance += (int)Plain.main.FlyDistance;
			Statistics_PlayTime += (int)Plain.main.PlayTime;
			Statistics_FuelBurned += (int)Plain.main.FeulBurned;
		}
		
		// For example, in classic mode with a best of 30000, a score of 35000 becomes the new
		// best, and the fantasy best is not consulted.
		if((Statistics_BestScore < score 
			&& Plain.main.ClassicMode == true) || 
			(FantasyBestScore < score 
				&& Plain.main.ClassicMode == false)) {
		
			newhighscore = true;
			if(Plain.main.ClassicMode == true) {
				Statistics_BestScore = score;
				Statistics_BestArea = area;
				
				
				// A record is posted automatically only when no message box is open and the run
				// has closed. In the trial build it is also limited to areas below
				// TrailVersionMaxBridges.
				if(XcodeBridge.main.isAnyMessageOpen() == false && runClosed) {
					if(!GameManager.main.isTrailVersion || area < MapManager.main.TrailVersionMaxBridges) {
						FacebookPostClassic(score, area);
					}
				}
			} else {
				FantasyBestArea = area;
				FantasyBestScore = score;
			
				if(XcodeBridge.main.isAnyMessageOpen() == false && runClosed) {
					if(!GameManager.main.isTrailVersion || area < MapManager.main.TrailVersionMaxBridges) {
						FacebookPostFantasy(score, area);
					}
				}
			}
		} else {
			newhighscore = false;
		
			// Without a record, the rate prompt comes at area 6 or more, and otherwise the trial's
			// full-version pitch at area 4 or more. Both need an open menu, and each ticket is
			// used before its prompt shows.
			if(area >= 6 && UIMenu.main.isMenuOpen == true && RateTicket.isAvailableToday()) {
				RateTicket.useTicket();
				GameManager.main.PopupRateApplication();
			} else if(area >= 4 && UIMenu.main.isMenuOpen == true && GameManager.main.isTrailVersion == true && FullVersionTicket.isAvailableToday()) {
				FullVersionTicket.useTicket();
				ShowTrailMessage();
			}
		}
		
		// Scores are reported through Acheivements. On the Swarm side, a player not logged in is
		// shown the dashboard, and Swarm is initialized when not enabled.
		if(GameCenterBinding.isPlayerAuthenticated()) {
			Acheivements.main.ReportScore();
		}
		
		Acheivements.main.ReportScore();
		if(Swarm.main.isEnabled()) {
			if(Swarm.main.isLoggedIn()) {
				Acheivements.main.ReportScore();
			} else {
				Swarm.main.ShowDashboard();
			}
		} else {
			Swarm.main.initSwarm();
		}
		
		// Shows the new best and rank right away.
		UpdateMainMenuPage();
	}
	
	/// <summary>
	/// The store opens only when the player answers Yes.
	/// </summary>
	public void ShowTrailMessage() {
		XcodeBridge.main.ShowMessageBox(XcodeMessageType.YesNo, "River Raid HD Full Version", "This is a lite version of River Raid HD. whould you like to buy it as a full version and enjoy the game without the advertise banner and any limitations on Fantasy Mode?", delegate(XcodeMessageResult result) {
			if(result == XcodeMessageResult.Yes) {
				GameManager.main.OpenFullVersionAppStorePage();
			}
		});
	}
	
	public void ShowTrailMessageAndCloseOnAnswer() {
		XcodeBridge.main.ShowMessageBox(XcodeMessageType.YesNo, "River Raid HD Full Version", "This is a lite version of River Raid HD. whould you like to buy it as a full version and enjoy the game without the advertise banner and any limitations on Fantasy Mode?", delegate(XcodeMessageResult result) {
			// The game is closed whatever the player answers. The store opens only for Yes.
			Plain.main.EndGameFromTrailFreeze();
			
			if(result == XcodeMessageResult.Yes) {
				GameManager.main.OpenFullVersionAppStorePage();
			}
		});
	}
	
	public void FacebookPostClassic(int score, int area) {
		// Refuses with a message while offline or while the plane is flying. On PublishFailed, the
		// error box's Retry calls this method again with the same score and area, once per Retry
		// pressed.
		if(Application.internetReachability == NetworkReachability.NotReachable  || Plain.main.isFlying) {
			XcodeBridge.main.ShowMessageBox(XcodeMessageType.OK, "Network not reachable!", string.Empty, null);
			return;
		}
		
		FacebookAgent.main.Publish("River Raid HD",
			GameManager.main.GetAppStoreURL(),
			"Check out my new high-score in River Raid Andrid",
			"I have maded to area " + area +
			"\nand my score is " + score,
			"http://www.examplestudio.example/online_data/fb_icons/airfox_fb.jpg", GameManager.main.GetAppStoreURL(),
			"Challenge Me", GameManager.main.GetAppStoreURL(), string.Empty, delegate(FacebookAgentEvent ev) {
				if(ev == FacebookAgentEvent.PublishSuccess) {
				} else if(ev == FacebookAgentEvent.PublishFailed) {
					XcodeBridge.main.ShowMessageBox(XcodeMessageType.RetryCancel, "Error", FacebookAgent.main.LastError, delegate(XcodeMessageResult result) {
						if(result == XcodeMessageResult.Retry) {
							FacebookPostClassic(score, area);
						}
					});
				}
			});
	}
	
	public void FacebookPostFantasy(int score, int area) {
		if(Application.internetReachability == NetworkReachability.NotReachable || Plain.main.isFlying) {
			XcodeBridge.main.ShowMessageBox(XcodeMessageType.OK, "Network not reachable!", string.Empty, null);
			return;
		}
		
		// Matches FacebookPostClassic, but its links are built from FullVersionID.
		FacebookAgent.main.Publish("River Raid Android",
			"http://itunes.apple.com/app/id" + GameManager.main.FullVersionID,
			"Check out my new high-score in River Raid Android",
			"This is my new high-score in the new Fantasy Mode! I have maded to area " + area +
			"\nand my score is " + score,
			"http://www.examplestudio.example/online_data/fb_icons/airfoxfantasy_fb.jpg", "http://itunes.apple.com/app/id" + GameManager.main.FullVersionID,
			"Challenge Me", "http://itunes.apple.com/app/id" + GameManager.main.FullVersionID, string.Empty,
			delegate(FacebookAgentEvent ev) {
				if(ev == FacebookAgentEvent.PublishSuccess) {
				} else if(ev == FacebookAgentEvent.PublishFailed) {
					XcodeBridge.main.ShowMessageBox(XcodeMessageType.RetryCancel, "Error", FacebookAgent.main.LastError, delegate(XcodeMessageResult result) {
						if(result == XcodeMessageResult.Retry) {
							FacebookPostFantasy(score, area);
						}
					});
				}
			});
	}
	
	public void CheckForNews() {
		// Sends the last-seen news stamp, or a fixed default when none is stored. Only a completed
		// request is handled, and a reply starting with "yes" sets GotNews.
		string lastnews = PlayerPrefs.GetString(PPPLastNews, "2010-01-01 12:12:21");
		URLConnection.main.RequestASyncData("http://www.examplestudio.example/online_data/news.php?job=any&appid=" + GameManager.main.AppStoreID + "&news=" + lastnews + "&device=" + (DeviceManager.main.iPadDevice?"ipad":"iphone"), 
			delegate(URLConnectionEvent ev, string data) {
			if(ev == URLConnectionEvent.ConnectionCompleted) {
				Debug.Log("News Responde: " + data);
				GotNews = data.StartsWith("yes");
				
				if(GotNews) {
					// IndexOf returns -1 when a tag is missing, which gives a start of 7 and an
					// end of -1. The end is then below the start, so LatestAppNews keeps its
					// previous value.
					int latestStart = data.IndexOf("<latest>", 0) + 8;
					int latestEnd = data.IndexOf("</latest>", 0);
					if(latestEnd >= latestStart) {
						LatestAppNews = data.Substring(latestStart , latestEnd-latestStart);
					}
					
					Debug.Log("Latest News Found On: " + LatestAppNews);
				}
			} 
		});
	}
	
	public void UpdateMultiplayerWiFiPage() {
		// The start button is shown only for a server in multiplayer, and disconnect only when
		// connected. The server/client and main menu buttons show only when not connected, and the
		// status text changes only while start is visible.
		BtnStart.gameObject.SetActiveRecursively(Multiplayer.main.isMultiplayer && Network.isServer);
		BtnDC.gameObject.SetActiveRecursively(Multiplayer.main.isConnected);
		BtnServerClient.SetActiveRecursively(!Multiplayer.main.isConnected);
		BtnMainMenuDC.SetActiveRecursively(!Multiplayer.main.isConnected);
		BtnServerIP.SetActiveRecursively(false);
		DataDCTxt.text = "IP: " + Network.player.ipAddress;
		if(BtnStart.gameObject.active)
			DataStartTxt.text = Multiplayer.main.isMultiplayer ? "Ready." : "Waiting for client connection";
	}
	
	public void UpdateMainMenuPage() {
		// Reads the best score back from PlayerPrefs rather than the field. The two agree because
		// the setter saves on every change.
		PlayerScore.text = PlayerPrefs.GetInt(PPBestScore, 0).ToString();		
		UpdateRankByBestScore(PlayerPrefs.GetInt(PPBestScore, 0));
	}
	
	public void UpdateSingleplayerPage() {
		int li, ls, ll;
		
		// Reads the saved level, score and life for whichever mode is active.
		if(Plain.main.ClassicMode) {
			li = PlayerPrefs.GetInt(Plain.PPLevel, 0);
			ls = PlayerPrefs.GetInt(Plain.PPScore, 0);
			ll = PlayerPrefs.GetInt(Plain.PPLife, 0);
		} else {
			li = PlayerPrefs.GetInt(Plain.PPFantesyLevel, 0);
			ls = PlayerPrefs.GetInt(Plain.PPFantesyScore, 0);
			ll = PlayerPrefs.GetInt(Plain.PPFantesyLife, 0);
		}
		
		// A saved score of 0 counts as no saved game: the summary and load button are hidden and
		// the title is shown. Otherwise the title is hidden so the summary has room.
		if(ls == 0) {
			if(UIMenu.main.isTitleVisible == false) {
				UIMenu.main.ShowTitle();
			}
			
			LastGameRoot.gameObject.SetActiveRecursively(false);
			BtnLoad.SetActiveRecursively(false);
		} else {
			UIMenu.main.HideTitle();
			
			LastGameRoot.gameObject.SetActiveRecursively(true);		
			BtnLoad.SetActiveRecursively(true);
			
			DataLastSaved.text = "Area: " + li + "          Life: " + ll + "\nScore: " + ls;
		}
		
		SetClassicModeEnabled(Plain.main.ClassicMode);
		SetFantasyModeEnabled(!Plain.main.ClassicMode);
	}
	
	public string Statistics_PlayTimeString {
		get {
			// Splits seconds into hours, minutes and seconds. For example, 3725 gives s = 5, m = 2
			// and h = 1, so the text is "1 Hour(s) & 2 Min(s)" and the seconds are dropped; 125
			// gives "2 Min(s) & 5 Seconds".
			int played = Statistics_PlayTime;
			int s = played % 60;
			int m = ((played - s) / 60) % 60;
			int h = ((played - s - m * 60) / 60) / 60;
			
			if(h == 0) {
				if(m == 0) {
					return s + " Seconds";
				}
				
				return m + " Min(s) & " + s + " Seconds";
			}
			
			return h + " Hour(s) & " + m + " Min(s)";
		}
	}
	
	public void OnShowPageElements(MenuPage page, int index) {
		// UIMenu calls this each time a page shows. On a record, the badge is reset to its base
		// size and then pulses between that size and 90 percent in an endless back-and-forth loop.
		if(page.Name == "End Game Single") {
			if(newhighscore) {
				NewHighscoreBadge.Visible = true;
				NewHighscoreBadge.animator.StopAll();
				NewHighscoreBadge.Size = badgesize;
				NewHighscoreBadge.animator.ScaleTo(badgesize*0.9f, ActionSetting.ParamsAnimator(0.75f, -1, true, EaseMode.Linear));
			} else {
				NewHighscoreBadge.Visible = false;
				NewHighscoreBadge.animator.StopAll();
				NewHighscoreBadge.Size = badgesize;
			}
		} else if(page.Name == "SinglePlayer") {
			// Opening SinglePlayer always resets the mode to classic before the page is filled.
			Plain.main.ClassicMode = true;
			UpdateSingleplayerPage();
		} else if(page.Name == "WiFi") {
			UpdateMultiplayerWiFiPage();
		} else if(page.Name == "Main Menu") {
			UpdateMainMenuPage();
		} else if(page.Name == "Options") {
		}else if(page.Name == "Statistics") {
			StatScore.text = Statistics_BestScore.ToString();
			StatLevel.text = Statistics_BestArea.ToString();
			// Distance is divided as an integer, so 2500 is shown as 2.
			StatDistance.text = (Statistics_Distance/1000).ToString() + "  Kilometers";
			StatFeul.text = Statistics_FuelBurned.ToString() + "  Litters";
			StatPlayTime.text = Statistics_PlayTimeString;
			StatEnemies.text = Statistics_TotalEnemies.ToString();
			StatShips.text = Statistics_TotalShips.ToString();
			StatHelis.text = Statistics_TotalHelis.ToString();
			StatAero.text = Statistics_TotalAero.ToString();
			// Achievements rely on Game Center, so the button is hidden on Android.
			if(Application.platform == RuntimePlatform.Android) {
				BtnAchievements.SetActiveRecursively(false);
			} else {
				BtnAchievements.SetActiveRecursively(true);
			}
		} else if(page.Name == "End Game Multi") {
			UpdateEndGameMultiplayer();
		}
		
		// Applies the news badge state again for whichever page just opened.
		GotNews = got_news;
	}
	
	public void OnHidePageElements(MenuPage page, int index) {
		// Statistics and Options are left out so that closing them returns to the page behind
		// them.
		if(page.Name != "Statistics" && page.Name != "Options") { //statistics
			last_opened_index = index;
		}
	}
	
	/// <summary>
	/// Collapses the options view whenever the menu opens.
	/// </summary>
	public void OnMenuOpened() {
		OptionsWnd.main.ViewClosed();
	}
	
	/// <summary>
	/// Hands the options view its out state whenever the menu closes.
	/// </summary>
	public void OnMenuClosed() {
		OptionsWnd.main.ViewOut();
	}
	
	public void OnPageElementsInited(MenuPage page, int index) {
		
	}
	
	public void UpdateEndGameMultiplayer() {
		// While the other plane is still flying, all three result labels and the restart button
		// stay hidden.
		if(Multiplayer.main.isOtherPlainFlying == true) {
			YouWin.active = false;
			YouLost.active = false;
			YouTie.active= false;
			
			BtnRestartMulEnd.gameObject.SetActiveRecursively(false);
		} else {
			BtnRestartMulEnd.gameObject.SetActiveRecursively(true);
			
			// A higher peer score counts as a loss, a lower one as a win, and an equal one as a
			// tie, and each result sets the matching text for event 184.
			if(Multiplayer.main.OtherPlayer.Score > Plain.main.Score) {
				YouWin.active = false;
				YouLost.active = true;
				YouTie.active = false;
				resulttext = " I lost!";
			} else if(Multiplayer.main.OtherPlayer.Score < Plain.main.Score) {
				YouWin.active = true;
				YouLost.active = false;
				YouTie.active = false;
				resulttext = " I won!";
			} else {
				YouWin.active = false;
				YouLost.active = false;
				YouTie.active= true;
				resulttext = " it ended in a tie!";
			}
		}
	}
	
	/// <summary>
	/// Adds a "Save Name" item to the component's context menu that writes the current label text
	/// as the stored name.
	/// </summary>
	[ContextMenu("Save Name")]
	void _editor_save_playername() {
		PlayerPrefs.SetString(PPPlayerName, PlayerName.text);
	}
}
