/*
 * Starts the game's scene with Play.Start and drives it with Play.Do script lines such as tap,
 * wait, touch, drag and look, to check the framework pieces the game uses. These are sprites,
 * tweens, the 2D camera, touches, device tilt, sound, message boxes, the store, the online promo,
 * the scroller, tickets and bit flags. Helpers find a shown control's screen position by its event
 * ID, and add extra buttons or labels under the Main Menu page. Play.Start(true) starts again with
 * the saved settings still there, so several tests check what survives a restart. Tests share
 * global state such as Screen size and the http_proxy variable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using R = XcodeMessageResult;
using Object = UnityEngine.Object;

// Jobs 23-35: the framework where the game uses it, through the start's scene.
public class FrameworkJobsTests
{
	/// <summary>
	/// Returns the screen position of a shown control as "x y" in invariant culture, ready for
	/// touch and drag lines. The assertion fails the test if the ID is not on screen.
	/// </summary>
	static string At(int id)
	{
		Vector2 p;
		Assert.NotNull(Commands.Shown(id, out p));
		return FormattableString.Invariant($"{p.x} {p.y}");
	}

	/// <summary>
	/// Lists the corners top-left, top-right, bottom-right, bottom-left at z 0, the order in which
	/// the sprite meshes are compared.
	/// </summary>
	static Vector3[] Quad(float l, float t, float r, float b)
	{
		return new[] { new Vector3(l, t, 0), new Vector3(r, t, 0), new Vector3(r, b, 0), new Vector3(l, b, 0) };
	}

	// A two-frame button on the main menu's page, at a free place, as the scene builds one.
	static T MenuButton<T>(int id, float x) where T : UIEvent
	{
		var go = new GameObject("Button " + id);
		go.transform.parent = GameObject.Find("Main Menu").transform;
		go.transform.localPosition = new Vector3(x, 30, -1);
		// Layer 8 is the layer that touches reach on the menu; turning it off in the touch test
		// stops menu taps.
		go.layer = 8;
		FSprite s = go.AddComponent<FSprite>();
		s.Frames = new Texture2D[2];
		// The texture is 140 wide and holds two 70-wide frames side by side, so each rect is half
		// the width and the collider covers one frame.
		s.FrameRects = new[] { new Rect(0, 0, .5f, 1), new Rect(.5f, 0, .5f, 1) };
		s.TextureSize = new Vector2(140, 50);
		go.AddComponent<BoxCollider>().size = new Vector3(70, 50, 10);
		T b = go.AddComponent<T>();
		b.EventID = id;
		return b;
	}

	/// <summary>
	/// Adds a text label under the given page at x -300, a little in front of it. The MeshRenderer
	/// is added so the TextMesh has something to draw with.
	/// </summary>
	static TextMesh Label(string name, Transform page, float y)
	{
		var go = new GameObject(name);
		go.transform.parent = page;
		go.transform.localPosition = new Vector3(-300, y, -1);
		go.AddComponent<MeshRenderer>();
		return go.AddComponent<TextMesh>();
	}

	[Fact]
	public void SpritesBuildTheirQuadShowFramesAndPlayAnimations()
	{
		Play.Start();
		FSprite hand = OptionsWnd.main.RightLeft; // 40x16, two frames side by side
		Mesh mesh = hand.GetComponent<MeshFilter>().mesh;
		// The sprite is 40x16 and centered by default, so its quad runs from -20 to 20 across and
		// from 8 to -8 down.
		Assert.Equal(Quad(-20, 8, 20, -8), mesh.vertices);
		hand.CurrentFrame = 1;
		// Frame 1 is the right half of the texture, so u runs from 0.5 to 1.
		Assert.Equal(new[] { new Vector2(.5f, 1), new Vector2(1, 1), new Vector2(1, 0), new Vector2(.5f, 0) }, mesh.uv);
		hand.VertexColor = Color.red;
		Assert.Equal(Color.red, mesh.colors[3]);
		hand.Anchor = AnchorPoint.TopLeft;
		// A top-left anchor puts the origin at that corner, so the quad spans 0 to 40 and 0 to
		// -16.
		Assert.Equal(Quad(0, 0, 40, -16), mesh.vertices);
		hand.Anchor = AnchorPoint.BottomRight;
		hand.Clockwise = false; // mirrored about the anchor, its triangles turned to face the camera
		Assert.Equal(Quad(40, 16, 0, 0), mesh.vertices);
		Assert.Equal(new[] { 0, 2, 1, 0, 3, 2 }, mesh.triangles);

		// Four frames at 12 fps last about 0.33 s, so 0.4 s covers one pass, and ending on the
		// last frame leaves ManualCoord.x at 3/4.
		ASprite half = MapBridge.main.DestroyLeft; // 4 frames at 12 fps, once, ending on the last
		var events = new List<string>();
		half.OnAnimationStarted += a => events.Add("start");
		half.OnAnimationEnded += a => events.Add("end " + a.ManualCoord.x);
		half.PlayAnim(0);
		Play.Do("wait 0.4");
		Assert.Equal(new[] { "start", "end 0.75" }, events);

		CSprite clip = new GameObject("Clip").AddComponent<CSprite>(); // a 2x2 grid of 64 cells
		clip.TextureSize = new Vector2(128, 128);
		clip.StaticCoord = new Rect(0, 0, 1, 1);
		// With 64-pixel cells on a 128 texture, each frame is a half-by-half rect, filled left to
		// right from the top row down: frame 1 is at (.5, .5) and frame 3 at (.5, 0).
		clip.Clips = new[] { new AnimClip { Frames = 4, Rows = 2, Columns = 2, CellWidth = 64, CellHeight = 64,
			FPS = 8, PlayCount = 2, PingPong = true, EndAction = AnimationEndAct.StaticTexture } };
		clip.OnAnimationLooped += a => events.Add("loop");
		clip.PlayAnim(0);
		Play.Do("wait 0.5");
		Assert.Equal(new Rect(.5f, 0, .5f, .5f), clip.ManualCoord); // frame 3: bottom right
		Play.Do("wait 0.35");
		Assert.Equal(new Rect(.5f, .5f, .5f, .5f), clip.ManualCoord); // on its way back: frame 1
		Play.Do("wait 0.2");
		// After two ping-pong plays, the StaticTexture end action puts back StaticCoord, the whole
		// texture.
		Assert.Equal(new Rect(0, 0, 1, 1), clip.ManualCoord);
		// events still holds the two entries from the bridge sprite, so the clip's first loop is
		// entry 2.
		Assert.Equal("loop", events[2]);
	}

	[Fact]
	public void OptionsPanelSlidesWithItsGOAnimator()
	{
		Play.Start();
		GOAnimator panel = OptionsWnd.main.RootAnimator;
		// This tap brings the options panel in, and its slide stops exactly at x 0.
		Play.Do("tap 105");
		Assert.Equal(0, panel.transform.localPosition.x);
		Assert.False(panel.enabled); // done: it turned itself off
		Play.Do("tap 105\ntap 131\ntap 144\ntap 145"); // the game closes the menu: the panel slides out and off
		// Sliding out leaves the panel left of 0 and its object inactive.
		Assert.True(panel.transform.localPosition.x < 0);
		Assert.False(panel.gameObject.active);
	}

	[Fact]
	public void TweensEaseToTheirEndsLoopWithoutACountAndRunTheirEndActions()
	{
		Play.Start();
		GOAnimator panel = OptionsWnd.main.RootAnimator;
		float[] half = { .5f, .125f, .875f, .5f }; // Linear, CubicIn, CubicOut, CubicInOut half way
		// The EaseMode for each pass comes from casting i, in the same order as the half-way
		// values.
		for (int i = 0; i < half.Length; i++)
		{
			panel.transform.localPosition = Vector3.zero;
			// One second, one play, no ping-pong: half way, Linear gives 40, CubicIn 80 × 0.125 =
			// 10, and CubicOut 70.
			panel.MoveTo(new Vector3(80, 0, 0), ActionSetting.ParamsGOAnimator(1, 1, false, (EaseMode)i, AnimatorEndAct.Nothing, null));
			Play.Do("wait 0.5");
			Assert.Equal(80 * half[i], panel.transform.localPosition.x, 0.5);
			// At 1.1 s the tween is past its end and held at the target.
			Play.Do("wait 0.6");
			Assert.Equal(80, panel.transform.localPosition.x);
		}
		panel.RotateZTo(90, ActionSetting.ParamsGOAnimator(.2f, 1, false, EaseMode.CubicOut, AnimatorEndAct.Nothing, null));
		var events = new List<AnimatorEvent>();
		// After a 0.5 s delay, the move plays 0.5 s twice with ping-pong, out to 100 and back. It
		// fires EndLoop between the passes and EndPlay after, then deactivates the object.
		panel.MoveTo(new Vector3(100, 0, -5), .5f, ActionSetting.ParamsGOAnimator(.5f, 2, true, EaseMode.Linear, AnimatorEndAct.DisableGameObject, (a, e) => events.Add(e)));
		Play.Do("wait 0.4");
		// By 0.4 s the 0.2-second rotation has finished at 90.
		Assert.Equal(90, panel.transform.localRotation.eulerAngles.z, 3);
		Assert.Empty(events); // the move still waits
		Play.Do("wait 1.2"); // there and back
		Assert.Equal(new[] { AnimatorEvent.StartPlay, AnimatorEvent.EndLoop, AnimatorEvent.EndPlay }, events);
		// Ping-pong brings the move back to where it started, x 80.
		Assert.Equal(80, panel.transform.localPosition.x);
		Assert.False(panel.gameObject.active);
		// Turned back on so that the next tweens can run on the panel.
		panel.gameObject.active = true;
		// Stopped while they wait, delayed starts never start.
		Animator arrow = OptionsWnd.main.ArrowObj.animator;
		ActionSetting quick = ActionSetting.ParamsGOAnimator(.1f, 1, false, EaseMode.Linear, AnimatorEndAct.Nothing, null);
		panel.MoveTo(Vector3.zero, .2f, quick);
		panel.RotateZTo(0, .2f, quick);
		arrow.RotateZTo(45, .2f, quick);
		arrow.FadeTo(0, .2f, quick);
		panel.StopMove();
		panel.StopRotate();
		arrow.StopRotate();
		arrow.StopFade();
		Play.Do("wait 0.4");
		// Position, rotation and the arrow's alpha all keep the values they had before the
		// cancelled tweens.
		Assert.Equal(80, panel.transform.localPosition.x);
		Assert.Equal(90, panel.transform.localRotation.eulerAngles.z, 3);
		Assert.Equal(0, arrow.transform.localRotation.eulerAngles.z, 3);
		Assert.Equal(1, arrow.TargetSprite.VertexColor.a);
		int loops = 0;
		// A play count of 0 with ping-pong never ends: at 0.2 s a pass, 1.1 s gives 5 EndLoop
		// events.
		panel.MoveTo(Vector3.zero, ActionSetting.ParamsGOAnimator(.2f, 0, true, EaseMode.Linear, AnimatorEndAct.DisableGOResc, (a, e) => { if (e == AnimatorEvent.EndLoop) loops++; }));
		Play.Do("wait 1.1");
		Assert.True(panel.isMoving() && loops == 5); // no count: it never ends
		// A new one-shot MoveTo replaces the endless one, so its end action runs after 0.2 s.
		panel.MoveTo(Vector3.zero, ActionSetting.ParamsGOAnimator(.2f, 1, false, EaseMode.Linear, AnimatorEndAct.DisableGOResc, null));
		Play.Do("wait 0.3");
		Assert.False(OptionsWnd.main.ArrowObj.gameObject.active); // the panel and all under it

		ASprite bridgeHalf = MapBridge.main.DestroyLeft; // 4 frames, the second one its default
		AnimFrame anim = bridgeHalf.Animations[0];
		// With DefaultFrame 1, the DefaultFrame end action lands on x 0.25.
		anim.DefaultFrame = 1;
		AnimationEndAct[] acts = { AnimationEndAct.DefaultFrame, AnimationEndAct.FirstFrame, AnimationEndAct.LastFrame, AnimationEndAct.Nothing };
		float[] x = { .25f, 0, .75f, 0 }; // the last frame played is (3 + 1) % 4
		// Frame n sits at x n/4, so each end action is checked by the x of the frame it leaves.
		for (int i = 0; i < acts.Length; i++)
		{
			anim.EndAction = acts[i];
			bridgeHalf.PlayAnim(0);
			Play.Do("wait 0.4");
			Assert.Equal(x[i], bridgeHalf.ManualCoord.x);
		}
		// A play count of 0 keeps the animation looping, so it is still playing after 0.6 s.
		anim.PlayCount = 0;
		anim.PlayEase = EaseMode.CubicOut;
		bridgeHalf.PlayAnim(0);
		Play.Do("wait 0.6");
		Assert.Equal(0, bridgeHalf.ManualCoord.x); // 0.8 into its second pass, eased to frame 3, shifted to 0
		Assert.True(bridgeHalf.isAnimPlaying());
		anim.PlayCount = 1;
		// DisableResc deactivates the sprite's object when the single play ends.
		anim.EndAction = AnimationEndAct.DisableResc;
		bridgeHalf.PlayAnim(0);
		Play.Do("wait 0.4");
		Assert.False(bridgeHalf.gameObject.active);
		// The object is turned back on first so the Destroy end action can run; afterwards nothing
		// named Bridge Left is left to find.
		anim.EndAction = AnimationEndAct.Destroy;
		bridgeHalf.gameObject.active = true;
		bridgeHalf.PlayAnim(0);
		Play.Do("wait 0.4");
		Assert.Null(GameObject.Find("Bridge Left"));
	}

	[Fact]
	public void Camera2DModesSetTheirOrthographicProjection()
	{
		Play.Start();
		Assert.Equal(960, GameManager.Main2DCamera.Width);
		// An orthographic m11 of 2/h confirms a height of 640.
		Assert.Equal(2f / 640, Camera.main.projectionMatrix.m11, 6);
		Screen.width = 1280;
		Screen.height = 720;
		// Each mode comes from casting i, in the order listed. SmartFill at 1280x720 keeps height
		// 640 and widens to 640 × 1280/720 ≈ 1137.8, which is 960 + 200/1.125.
		float[] w = { 1280, 960, 1024, 1280, 800, 480, 1280, 960 + 200 / 1.125f }, h = { 720, 640, 768, 720, 480, 320, 800, 640 };
		for (int i = 0; i < w.Length; i++) // Automatic, iPhone ... Droid_1280x800, SmartFill
		{
			var go = new GameObject("Camera");
			// The object is inactive while Mode is set, so the camera's setup on activation
			// already sees the chosen mode.
			go.active = false;
			Camera2D c = go.AddComponent<Camera2D>();
			c.Mode = (Camera2DMode)i;
			go.active = true;
			Assert.Equal(new Vector2(w[i], h[i]), new Vector2(c.Width, c.Height));
			Assert.Equal(2 / h[i], go.GetComponent<Camera>().projectionMatrix.m11, 6);
		}
	}

	[Fact]
	public void TouchesEnterMoveExitAndReleaseOnTheMenu()
	{
		Play.Start();
		var screen = new List<TouchEvent>();
		FingerManager.main.OnScreenTouchEvent += (e, t) => screen.Add(e);
		int taps = 0;
		GameManager.main.OnUIEvent += (b, e) => taps++;
		NSpriteBase name = Commands.Shown(104, out _).GetComponent<NSpriteBase>();

		Play.Do("touch 800 100\ndrag " + At(104) + "\nrelease"); // slid in and let go: no tap
		Assert.Equal(0, taps);
		Play.Do("touch " + At(104)); // down on it: tapped and tinted
		Assert.Equal(1, taps);
		Assert.Equal(Color.gray, name.VertexColor);
		Play.Do("drag 800 100\nrelease"); // out of it: the tint goes at once
		Assert.Equal(Color.white, name.VertexColor);
		// Both touches report Touched, Moved and Detouched at the screen level, whether or not
		// they hit a control.
		Assert.Equal("Touched Moved Detouched Touched Moved Detouched", string.Join(" ", screen));

		// With layer 8 off, the tap does nothing and the page stays; turned back on, the same tap
		// opens the Statistics page.
		FingerManager.main.TurnLayerOff(8);
		Assert.Equal("Page: Main Menu", Play.Do("tap 100\nlook")[0]);
		FingerManager.main.TurnLayerOn(8);
		Assert.Equal("Page: Statistics", Play.Do("tap 100\nlook")[0]);
	}

	[Fact]
	public void CustomSelectionAndTimerButtonsReportToOnUIEvent()
	{
		Play.Start();
		TapSelection sel = MenuButton<TapSelection>(901, -360);
		sel.SelectedIndex = 1;
		MenuButton<TimeTapButton>(902, -280);
		var ui = new List<string>();
		// Only IDs above 600 are kept, so the menu's own buttons stay out of the list.
		GameManager.main.OnUIEvent += (b, e) => { if (b.EventID > 600) ui.Add(b.EventID + " " + e); };
		Play.Do("tap 901");
		Assert.Equal(1, sel.Target.CurrentFrame);
		Play.Do("tap 901\nhold 902 2.5");
		Assert.Equal("901 OptionSelected,901 OptionUnselected,902 TimerTapBegin,902 TimerTapUpdate,902 TimerTapUpdate,902 TimerTapEnd", string.Join(",", ui));

		ui.Clear(); // a game with the arrow pad: 602 held, then a finger slid onto 604 and let go
		Play.Do("tap 105\ntap 209\ntap 107\ntap 131\ntap 144\nhold 602 0.1\ntouch 900 600");
		Play.Do("drag " + At(604) + "\nrelease");
		// A finger leaving 602 detouches it, and entering 604 touches it. Letting go there cancels
		// rather than taps.
		Assert.Equal(new[] { "602 CButton_Touched", "602 CButton_Moved" }, ui.GetRange(0, 2));
		Assert.Equal(new[] { "602 CButton_Detouched", "604 CButton_Touched", "604 CButton_Canceled" }, ui.GetRange(ui.Count - 3, 3));
	}

	[Fact]
	public void DeviceManagerFlipsRemapsTiltAndKeepsItsCalibration()
	{
		Play.Start();
		DeviceManager dm = DeviceManager.main;
		int changed = 0;
		dm.OnDeviceOrientationChanged += () => changed++;
		Play.Do("tilt 0.2 0.5");
		Assert.True(new Vector3(-.5f, .2f, -1) == dm.getAcceleration()); // landscape left: x is -device y
		Play.Do("tap 105\ntap 205");
		// The tapped option switches the screen to landscape right.
		Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
		Play.Do("tilt 0.1 0.1\ntap 210\ntilt 0.2 0.5");
		// The calibration (0.1, 0.1, -1) is subtracted before remapping: x is 0.5 - 0.1, y is
		// -(0.2 - 0.1), and z is -1 - (-1).
		Assert.True(new Vector3(.4f, -.1f, 0) == dm.getAcceleration());
		Play.Do("pause\nresume"); // losing focus saves the calibration
		Play.Start(true);
		Assert.True(new Vector3(.1f, .1f, -1) == DeviceManager.main.getCalibration());
		DeviceManager.main.UnityRotate = true; // following the device, within the landscape pair
		Input.deviceOrientation = DeviceOrientation.LandscapeRight;
		Play.Do("wait 0.1");
		Input.deviceOrientation = DeviceOrientation.Portrait;
		Play.Do("wait 0.1");
		// Portrait lies outside the landscape pair, so the screen stays landscape right.
		Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
		Assert.Equal(1, changed);
	}

	[Fact]
	public void SoundSourcesVolumesAndMuteAreSavedAndRestored()
	{
		Play.Start();
		SoundManager sm = SoundManager.main;
		Assert.Equal(11, Object.FindObjectsOfType(typeof(AudioSource)).Length); // one per clip
		Play.Do("tap 105\ntap 206\ntap 214"); // music and sound off
		// With sound turned off, the effect sources are at volume 0.
		Assert.Equal(0, sm.SFXSound(3).volume);
		// Mute is saved explicitly, so the restart reads it back.
		sm.Mute = true;
		sm.SaveSoundSettings();
		Play.Start(true);
		sm = SoundManager.main;
		Assert.True(sm.Mute); // so the listener is silent
		Assert.Equal(new[] { 0f, 0f, 1f, 0f }, new[] { sm.MusicVolume, sm.SFXVolume, sm.MasterVolume, AudioListener.volume });
	}

	[Fact]
	public void GameManagerCountsRunsPausesAndUnlocksOnlyWhenTold()
	{
		Play.Start();
		GameManager gm = GameManager.main;
		// A fresh start counts as the first run, with the trial flag set.
		Assert.True(gm.isFirstRun() && gm.isTrailVersion);
		Assert.NotNull(Play.Line(Play.Do("tap 106"), "OpenURL: https://play.google.com/store/apps/details?id=" + gm.AndroidFullID));
		Play.Do("pause");
		Assert.True(gm.isGamePaused() && Time.timeScale == 0);
		Play.Do("resume");
		Assert.Equal(1, Time.timeScale);
		Play.Do("pause\npause\nresume"); // focus lost twice
		Assert.Equal(1, Time.timeScale);
		Play.Start(true);
		Assert.Equal(1, GameManager.main.getAppRunCount());
		// Only MarkGameFullVersion clears the trial flag, and the change lasts across a restart.
		GameManager.main.MarkGameFullVersion();
		Play.Start(true);
		Assert.False(GameManager.main.isTrailVersion);
	}

	[Fact]
	public void XcodeBridgeShowsEachBoxTypeAndHandsBackTheAnswer()
	{
		Play.Start();
		List<string> printed = Play.Do("tap 208\ntap 109");
		Assert.NotNull(Play.Line(printed, "Mail opened: to \"\""));
		Assert.NotNull(Play.Line(printed, "news.php?job=open"));
		XcodeBridge xb = XcodeBridge.main;
		var got = new List<R>();
		// press[i] is the answer given to box type i + 1, and the last two are for the custom box
		// and the box with text. The callbacks collect answers in this same order.
		R[] press = { R.Yes, R.Cancel, R.Retry, R.OK, R.Sure, R.Never, R.Later, R.CustomButton2, R.WithTextButton1 };
		for (int type = 1; type <= 7; type++) // YesNo to NeverSureLater
		{
			// Each box gets an id that stays open until it is answered.
			int id = xb.ShowMessageBox((XcodeMessageType)type, "Box", "", r => got.Add(r));
			Assert.True(xb.isMessageOpen(id));
			Play.Do("answer " + (int)press[type - 1]);
			Assert.False(xb.isMessageOpen(id));
		}
		Assert.Equal(-1, xb.ShowMessageBox(XcodeMessageType.Custom, "Box", "", null)); // its labels are missing
		// A waiting box has no buttons, so the caller closes it by its id.
		xb.CloseMessage(xb.ShowMessageBox(XcodeMessageType.Waiting, "Wait", "", null), 0); // no buttons
		Assert.False(xb.isAnyMessageOpen());
		xb.ShowCustomMessage("Pick", "", null, "A", "B", r => got.Add(r));
		Play.Do("answer " + (int)R.CustomButton2);
		xb.ShowCustomMessageWithText("", "Name", "", "Cancel", "OK", null, r => got.Add(r));
		Play.Do("type Ace\nanswer " + (int)R.WithTextButton1);
		Assert.Equal(press, got);
		Assert.Equal("Ace", xb.AlertInputText);
		xb.SetUIScreenOrientation(DeviceOrientation.Portrait);
		Assert.Equal("Screen orientation set to 2", UnityPlayer.Printed[UnityPlayer.Printed.Count - 1]);
	}

	[Fact]
	public void PurchasesGoToBillingWhichAnswersUnpaid()
	{
		Play.Start();
		var go = new GameObject("Store");
		InAppStore store = go.AddComponent<InAppStore>();
		store.ProductIdentifiers = new[] { "com.example.full", "com.example.coins" };
		StoreKitAgent kit = go.AddComponent<StoreKitAgent>();
		kit.ProductIDs = new[] { "com.example.full" };
		Play.Do("wait 0.1"); // Start registers the products
		// Billing receives every identifier the store lists, not just the ones the agent knows.
		Assert.Equal(store.ProductIdentifiers, Billing.Products);
		var events = new List<string>();
		store.OnStoreEvent += (e, i) => events.Add(e + " " + i);
		kit.OnStoreKitEvent += (e, id) => events.Add(e + " " + id);
		store.BuyProduct(1);
		kit.BuyProduct("Full version", 0);
		// Billing answers unpaid, so both purchases report failure, one by index and one by
		// product id.
		Assert.Equal(new[] { "PaymentFailed 1", "StoreKitPurchaseFailed com.example.full" }, events);
	}

	[Fact]
	public void FpsOnlineGameAndScrollerRunOnTheMenu()
	{
		using var server = new NewsServer(0, "");
		server.Start();
		Play.Start();
		Transform page = GameObject.Find("Main Menu").transform;
		OnlineGamePrefab game = new GameObject("Promo").AddComponent<OnlineGamePrefab>();
		// While offline, the promo fills its labels and downloads nothing.
		game.isOffline = true;
		game.Name = "Sky Race";
		game.Description = "Race the clouds";
		game.txtName = Label("Promo Name", page, 0);
		game.txtNameShadow = Label("Promo Shadow", page, -2);
		game.txtDesc = Label("Promo Text", page, -30);
		game.GameImage = new GameObject("Promo Image").AddComponent<NSprite>();
		game.GameImageURL = "http://examplestudio.example/online_data/banner.png";
		game.LoadingImageAtlas = new Texture2D(64, 64);
		List<string> screen = Play.Do("wait 1.1\nlook");
		Assert.NotNull(Play.Line(screen, "Text FPS & Timing: FPS:  61   cFPS:  60"));
		Assert.NotNull(Play.Line(screen, "Text Promo Text: Race the clouds"));
		game.isOffline = false; // online: its banner is downloaded once
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.Port);
		game.LoadGameImage();
		Play.Do("wait 0.1");
		// The second call, made after the first download finished, sends no new request.
		game.LoadGameImage();
		Assert.Single(server.Requests, r => r.EndsWith("banner.png"));
		Assert.Equal(1, game.GameImage.renderer.material.mainTexture.width);
		server.Stop(); // no server: the loading atlas stays
		OnlineGamePrefab other = (OnlineGamePrefab)Object.Instantiate(game);
		other.LoadGameImage();
		Play.Do("wait 0.1");
		Assert.Same(game.LoadingImageAtlas, other.GameImage.renderer.material.mainTexture);
		using var again = new NewsServer(0, ""); // a later call tries again
		again.Start();
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + again.Port);
		other.LoadGameImage();
		Play.Do("wait 0.1");
		// Cleared so later tests do not route through this server.
		Environment.SetEnvironmentVariable("http_proxy", null);
		Assert.Single(again.Requests, r => r.EndsWith("banner.png"));

		Play.Do("tap 100\nwait 3\ntouch 480 300\ndrag 480 305\nwait 0.1"); // within the dead zone of 10
		Assert.Null(Play.Line(Play.Do("look"), "Scrolled"));
		// Dragging 100 down from 300 scrolls 100 minus the dead zone of 10, which is 90.
		Assert.Equal("Scrolled: 90", Play.Do("drag 480 400\nwait 0.1\nlook")[1]);
		// A long drag stops at 200.
		Assert.Equal("Scrolled: 200", Play.Do("drag 480 900\nwait 0.1\nlook")[1]);
		Play.Do("release\nwait 2\ntouch 480 300\ndrag 480 400\nrelease"); // it stays 2 s, then returns in 1 s; a drag meanwhile is ignored
		// After 2 s held and 1 s returning, the view is back and shows no scroll.
		Assert.Null(Play.Line(Play.Do("wait 1.1\nlook"), "Scrolled"));
	}

	[Fact]
	public void TicketsRenewEachPeriodAndFlagsPackIntoOneInt()
	{
		Play.Start();
		TicketObjectWithDate rate = AirFoxUIMenu.main.RateTicket; // one a day
		// Using the one daily ticket makes it unavailable until the next period.
		rate.useTicket();
		Assert.False(rate.isAvailableToday());
		Assert.Equal(DateTime.Now.ToShortDateString(), PlayerPrefs.GetString("Ticket:Rate")); // the period's start
		// Using a ticket when none are left throws IndexOutOfRangeException.
		Assert.Throws<IndexOutOfRangeException>(() => rate.useTicket());
		Play.Start(true); // the same day
		Assert.False(AirFoxUIMenu.main.RateTicket.isAvailableToday());
		// Moving the stored start back one day makes the next start see a new period.
		PlayerPrefs.SetString("Ticket:Rate", DateTime.Now.AddDays(-1).ToShortDateString());
		Play.Start(true); // a day later
		rate = AirFoxUIMenu.main.RateTicket;
		Assert.True(rate.isAvailableToday());
		rate.useTicket();
		// ResetForCurrentPeriod gives the ticket back within the same day.
		rate.ResetForCurrentPeriod();
		Assert.True(rate.isAvailableToday());

		// The booleans map to bits from index 0, so true, false, true is 1 + 4 = 5.
		BitwiseFlag f = BitwiseFlag.FromBooleanArray(new[] { true, false, true }, 0);
		f[30] = true;
		Assert.Equal(5 + (1 << 30), f.ToInt());
		f[0] = false;
		// Clearing bit 0 and round-tripping through an int keeps the other bits.
		Assert.Equal(new[] { false, false, true }, BitwiseFlag.FromInt(f.ToInt()).ToBooleanArray()[0..3]);
		bool[] some = new bool[40];
		// int.MaxValue has every bit below the sign bit set, so each written slot is true and the
		// slots outside the range stay false.
		BitwiseFlag.FromInt(int.MaxValue).ToBooleanArray(some, 2, 5); // slots 2 to 4
		Assert.Equal(new[] { false, false, true, true, true, false }, some[0..6]);
	}
}
