// The start's command handler: it turns what the user types into what the device would feel
// (touches, tilt, keyboard text, message-box answers, focus changes), drives the frames, and prints
// what the screen and the device show. Tests drive the scene through the same commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Commands
{
	public const float FrameTime = 1f / 60f;

	class Finger { public int id; public Vector2 pos; public TouchPhase phase; }
	/// <summary>
	/// Fingers stay in this list from one command to the next, so a touch put down by one command
	/// is still down during later ones until its release frame; Reset empties the list without
	/// running a frame.
	/// </summary>
	static List<Finger> fingers = new List<Finger>();

	// The finger of touch/drag/release; tap and hold use the next one, so both can be down at once.
	const int ScreenFinger = 0, ButtonFinger = 1;

	public static void Reset()
	{
		fingers.Clear();
	}

	/// <summary>One frame, with the fingers on the screen as touches.</summary>
	public static void Frame()
	{
		// Each frame reports every finger in the list with its current phase; Down, Move and Up
		// set that phase just before they call Frame.
		Touch[] touches = new Touch[fingers.Count];
		for (int i = 0; i < fingers.Count; i++)
		{
			touches[i].fingerId = fingers[i].id;
			touches[i].position = fingers[i].pos;
			touches[i].phase = fingers[i].phase;
		}
		Input.touches = touches;
		UnityPlayer.Frame(FrameTime);
		// A finger reported as Ended is dropped after its frame, and the rest turn Stationary, so
		// Began or Moved is reported for one frame only: touch followed by wait 0.1 gives one
		// Began frame, then six Stationary ones.
		fingers.RemoveAll(f => f.phase == TouchPhase.Ended);
		foreach (Finger f in fingers) f.phase = TouchPhase.Stationary;
		// Touches are cleared after the frame, so anything reading Input.touches between frames
		// sees no finger.
		Input.touches = new Touch[0];
	}

	public static void Wait(float seconds)
	{
		// Seconds become whole frames at 60 per second, rounded, with at least one: 0.6 gives 36
		// frames, 0.1 gives 6, and 0 or a negative value still runs one frame.
		int n = Math.Max(1, (int)Math.Round(seconds * 60f));
		for (int i = 0; i < n; i++) Frame();
	}

	static Finger Get(int id)
	{
		return fingers.Find(f => f.id == id);
	}

	static void Down(int id, Vector2 pos)
	{
		Finger f = Get(id);
		// Putting down a finger that is already down reuses it, so it is reported as Began again
		// at the new place rather than as a second touch.
		if (f == null) { f = new Finger(); f.id = id; fingers.Add(f); }
		f.pos = pos;
		f.phase = TouchPhase.Began;
		Frame();
	}

	static void Move(int id, Vector2 pos)
	{
		Finger f = Get(id);
		// Without an earlier Down nothing is reported and no frame runs.
		if (f == null) { UnityPlayer.Print("No finger is down."); return; }
		f.pos = pos;
		f.phase = TouchPhase.Moved;
		Frame();
	}

	static void Up(int id)
	{
		Finger f = Get(id);
		if (f == null) { UnityPlayer.Print("No finger is down."); return; }
		f.phase = TouchPhase.Ended;
		Frame();
	}

	/// <summary>The shown button with this EventID, at its place on the screen.</summary>
	public static UIEvent Shown(int id, out Vector2 at)
	{
		at = Vector2.zero;
		// The first match in the order FindObjectsOfType returns wins; a button must be active,
		// enabled, have its collider enabled and project inside the screen (edges included), and
		// when none qualifies, at stays zero and null is returned.
		foreach (UIEvent b in UnityEngine.Object.FindObjectsOfType(typeof(UIEvent)))
		{
			if (b.EventID != id || !b.gameObject.active || !b.enabled || !b.collider.enabled) continue;
			Vector3 p = Camera.main.WorldToScreenPoint(b.transform.position);
			if (p.x < 0 || p.y < 0 || p.x > Screen.width || p.y > Screen.height) continue;
			at = new Vector2(p.x, p.y);
			return b;
		}
		return null;
	}

	static bool Press(string arg, float seconds)
	{
		int id;
		Vector2 at;
		// A non-numeric id and a hidden button give the same message, and no frame runs.
		if (!int.TryParse(arg, out id) || Shown(id, out at) == null)
		{
			UnityPlayer.Print("Button " + arg + " is not shown.");
			return false;
		}
		// ButtonFinger is used so a finger held by touch stays down meanwhile; a press takes at
		// least two frames, the Began one and the Ended one, plus any held time between them.
		Down(ButtonFinger, at);
		if (seconds > 0) Wait(seconds);
		Up(ButtonFinger);
		return true;
	}

	static float F(string s)
	{
		// Invariant culture makes "0.5" parse the same on every machine; bad text throws
		// FormatException, which Run reports.
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>Runs one typed line; false when the user quits.</summary>
	public static bool Run(string line)
	{
		// Empty entries are dropped, so repeated spaces make no empty arguments, and a blank line
		// runs nothing.
		string[] a = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return true;
		try
		{
			switch (a[0])
			{
			case "tap":
				// The page change that a tap starts takes PageChangeTime; the device goes on meanwhile.
				if (Press(a[1], 0)) Wait(0.6f);
				break;
			case "hold": Press(a[1], F(a[2])); break;
			case "touch": Down(ScreenFinger, new Vector2(F(a[1]), F(a[2]))); break;
			case "drag": Move(ScreenFinger, new Vector2(F(a[1]), F(a[2]))); break;
			case "release": Up(ScreenFinger); break;
			// The z of the acceleration is fixed at -1; only x and y come from the command.
			case "tilt": Input.acceleration = new Vector3(F(a[1]), F(a[2]), -1f); Frame(); break;
			case "offline": Application.internetReachability = NetworkReachability.NotReachable; Frame(); break;
			case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; Frame(); break;
			case "wait": Wait(F(a[1])); break;
			case "type":
			case "enter":
				// The text is everything after the five characters of the command word and its
				// space, with inner spaces kept: "type a b" gives "a b", while a bare "type" or
				// "enter" gives an empty string.
				Keyboard(a[0] == "enter", line.Trim().Length > 4 ? line.Trim().Substring(5) : string.Empty);
				break;
			case "answer":
				if (!galvelio.DroidBridge.Answer(int.Parse(a[1]))) UnityPlayer.Print("No message box has button " + a[1] + ".");
				// Six frames run after an answer, whether or not a box had that button.
				Wait(0.1f);
				break;
			case "pause": UnityPlayer.ApplicationPause(true); Frame(); break;
			case "resume": UnityPlayer.ApplicationPause(false); Frame(); break;
			case "look": Look(); break;
			case "quit": return false;
			default: UnityPlayer.Print("Unknown command: " + a[0]); break;
			}
		}
		catch (IndexOutOfRangeException)
		{
			UnityPlayer.Print("Missing argument: " + line.Trim());
		}
		catch (FormatException)
		{
			UnityPlayer.Print("Not a number: " + line.Trim());
		}
		return true;
	}

	static void Keyboard(bool enter, string text)
	{
		// An open keyboard takes the text as a whole replacement, or closes on enter; without one,
		// the text goes to galvelio.DroidBridge.Type, and enter has nowhere to go.
		TouchScreenKeyboard k = TouchScreenKeyboard.current;
		if (k != null && k.active)
		{
			if (enter) k.done = true; else k.text = text;
		}
		else if (enter || !galvelio.DroidBridge.Type(text))
		{
			UnityPlayer.Print("No keyboard is open.");
			return;
		}
		// Only delivered text or a delivered enter runs a frame.
		Frame();
	}

	static bool OnScreen(Component c)
	{
		// Unlike Shown, this checks only that the object is active and projects inside the screen,
		// not whether the component is enabled.
		Vector3 p = Camera.main.WorldToScreenPoint(c.transform.position);
		return c.gameObject.active && p.x >= 0 && p.y >= 0 && p.x <= Screen.width && p.y <= Screen.height;
	}

	/// <summary>Prints the screen.</summary>
	public static void Look()
	{
		// The output comes in a fixed order, one item per line: page, scroll, title, badge, texts,
		// plane, enemies, bridges, ad, message box and keyboard.
		UIMenu menu = UIMenu.main;
		UnityPlayer.Print("Page: " + (menu.isMenuOpen ? menu.CurrentPageName : "(game)"));
		foreach (Scroller s in UnityEngine.Object.FindObjectsOfType(typeof(Scroller)))
		{
			// A scroller is reported only when it belongs to the open page and its root has moved
			// off zero.
			if (menu.isMenuOpen && s.RootTransform.name == menu.CurrentPageName && s.RootTransform.localPosition.y != 0)
				UnityPlayer.Print(string.Format(CultureInfo.InvariantCulture, "Scrolled: {0:0.#}", s.RootTransform.localPosition.y));
		}
		if (menu.GameTitle.gameObject.active) UnityPlayer.Print("Title: " + menu.Title);
		if (OnScreen(AirFoxUIMenu.main.NewsBadge)) UnityPlayer.Print("News badge");
		foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)))
		{
			// The title meshes are skipped because the title is printed from menu.Title above;
			// newlines become " / " so each text stays on one line.
			if (OnScreen(t) && t.renderer.enabled && !string.IsNullOrEmpty(t.text) && t != menu.TitleText && t != menu.TitleTextShadow)
				UnityPlayer.Print("Text " + t.name + ": " + t.text.Replace("\n", " / "));
		}
		foreach (GUIText t in UnityEngine.Object.FindObjectsOfType(typeof(GUIText)))
		{
			if (t.gameObject.active && t.enabled && !string.IsNullOrEmpty(t.text))
				UnityPlayer.Print("Text " + t.name + ": " + t.text.Trim().Replace("\n", " / "));
		}
		Plain p = Plain.main;
		// The plane line appears only while the game UI is active, with positions rounded to whole
		// units.
		if (p.GameUI.active)
		{
			Vector3 pos = p.MyTransform.position;
			UnityPlayer.Print(string.Format(CultureInfo.InvariantCulture,
				"Plane: {0} at {1:0},{2:0} frame {3} fuel needle {4:0} lives {5} score {6}",
				p.State, pos.x, pos.y, p.PlainSprite.CurrentFrame, p.FeulIndc.localPosition.x, p.Life, p.Score));
		}
		foreach (Target t in UnityEngine.Object.FindObjectsOfType(typeof(Target)))
		{
			if (OnScreen(t))
				UnityPlayer.Print(string.Format(CultureInfo.InvariantCulture, "Enemy {0} at {1:0},{2:0}", t.Type, t.transform.position.x, t.transform.position.y));
		}
		foreach (MapBridge b in UnityEngine.Object.FindObjectsOfType(typeof(MapBridge)))
		{
			if (OnScreen(b))
				UnityPlayer.Print(string.Format(CultureInfo.InvariantCulture, "Bridge at {0:0},{1:0}", b.transform.position.x, b.transform.position.y));
		}
		MobclixBanner ad = MobclixAgent.main.ShownBanner;
		if (ad != null) UnityPlayer.Print("Ad banner: " + ad.Place + " " + ad.Size);
		galvelio.DroidBridge.MessageBox box = galvelio.DroidBridge.OpenBox;
		if (box != null) foreach (string l in box.Lines()) UnityPlayer.Print(l);
		TouchScreenKeyboard k = TouchScreenKeyboard.current;
		if (k != null && k.active) UnityPlayer.Print("Keyboard: " + k.text);
	}
}
