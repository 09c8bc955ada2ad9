/*
 * Runs a menu of named pages and fades its title and background in and out. UIMenu is a singleton:
 * Awake registers it, and Start builds each page's animator, snaps every page hidden, and then
 * opens StartPage. OpenMenu, OpenPage and CloseMenu move the menu between open and closed, keeping
 * at most one page current; each switch closes the old page before showing the new one. Each
 * MenuPage's initMenuPage picks a MenuPageAnimator from AnimatorType and records the default
 * alpha, size, position and layer of each element, which the animator restores on show. The
 * animators read PageChangeTime and SafeDeltaX through UIMenu.main, so the singleton must exist
 * and initMenuPage must have run before any page is shown or hidden.
 */
using UnityEngine;

public class UIMenu : MonoBehaviour {
	#region Variables
	/// <summary>
	/// Set in Awake; a second UIMenu waking later would overwrite it. The page animators read it,
	/// so it must be set before any page is shown.
	/// </summary>
	static private UIMenu _refrence = null;
	static public UIMenu main { 
		get { return _refrence; } 
	}

    public TextMesh TitleText;
    public TextMesh TitleTextShadow;

    public TextMesh EndResultText;
    public TextMesh EndResultShadow;
    public GameObject UIMenuCustomizerObject;
    /// <summary>
    /// Stays null when no customizer object is assigned or the object lacks the component, so every
    /// callback into it is null-checked.
    /// </summary>
    private UIMenuCustomizer usermenu = null;

	public GameObject PauseGame;
    /// <summary>
    /// The setter writes one string to both the text and its shadow so they stay identical; the
    /// getter reads only TitleText.
    /// </summary>
    public string Title {
        get { return TitleText.text; }
        set { TitleText.text = TitleTextShadow.text = value; }
    }

	public GameObject MenuRoot;
    public float YiPhone = 0f;
    public float YiPad = 7f;

    public NSpriteBase GameTitle;
    public NSpriteBase MenuBackground;
    public NSpriteBase BlackScreen;
    public FSprite MuteUnmute;

	public MenuPage[] Pages;

    /// <summary>
    /// ShowTitle picks the title's target y from these three: TitleYFull by default, and the lite
    /// values when isTrailVersion is set or the platform is Android. Example: a trail build on an
    /// iPad device moves the title to y 210.
    /// </summary>
    public float TitleYFull = 250f;
    public float TitleYLite = 180f;
    public float TitleYLitePad = 210f;
    /// <summary>
    /// Captured in Start; only its x and z are used, to park the title at y 200 before the first
    /// ShowTitle.
    /// </summary>
    Vector3 def_title_pos;
    /// <summary>
    /// Holds the title's target state and flips as soon as a show or hide starts. _openPage
    /// compares against it, so a page switch in mid-fade does not restart the title animation.
    /// isTitleVisible instead reads the live alpha.
    /// </summary>
    bool title_visible;

    public float PageChangeTime = 0.5f;

    /// <summary>
    /// Distance used to push elements off screen: ±SafeDeltaX on x for MenuAnimatorMove, and
    /// -SafeDeltaX on y for MenuAnimatorMoveH.
    /// </summary>
    public float SafeDeltaX = 700f;

    bool menu_open = false;

    public string StartPage = "MainMenu";
    public string FacebookPage = "DoFacebook";
    public string TwitterPage = "DoTwitter";
    public string WebPage = "DoWeb";
    public string MailSubject;
    public string MailBody;
    public string NewsLetterPage = "Newsletter";
    #endregion

    public string EndResult {
        get { return EndResultText.text; }
        set { EndResultText.text = EndResultShadow.text = value; }
    }

    /// <summary>
    /// Name of the last non-game page that was closed, read by OpenLastPage; null until such a page
    /// closes.
    /// </summary>
    string last_page = null;

    /// <summary>
    /// -1 means no page is shown; CloseCurrentPage returns to -1 after each close.
    /// </summary>
    int current_page = -1;
    public string CurrentPageName {
        get {
            if (current_page < 0)
                return "Unknown";
            return Pages[current_page].Name;
        }
    }
    public int CurrentPageIndex {
        get { return current_page; }
    }

    /// <summary>
    /// Exact comparison with 1, so this is false for the whole fade-in and only turns true once the
    /// fade completes.
    /// </summary>
    public bool isTitleVisible { get { return GameTitle.VertexColor.a == 1f; } }
    public bool isMenuOpen { get { return menu_open; } }

    void Awake() {
        UIMenu._refrence = this;
        if (UIMenuCustomizerObject != null){
            // The as-cast yields null when the component is absent, leaving usermenu unset.
            usermenu = UIMenuCustomizerObject.GetComponent(typeof(UIMenuCustomizer)) as UIMenuCustomizer;
        }
    }

    /// <summary>
    /// Order matters: each page must build its animator in initMenuPage before ForceHideElements
    /// uses it, and every page is hidden before OpenMenu shows StartPage.
    /// </summary>
    void Start() {
        float x = MenuRoot.transform.localPosition.x;
        float z = MenuRoot.transform.localPosition.z;
        MenuRoot.transform.localPosition = new Vector3(x, YiPhone, z);

        title_visible = false;
        def_title_pos = GameTitle.transform.localPosition;

        // Parks the title at y 200 so the first ShowTitle moves it from there to its target
        // height.
        GameTitle.transform.localPosition = new Vector3(def_title_pos.x,200f,def_title_pos.z);
        for (int i = 0; i < Pages.Length; i++) {
            // Records each element's alpha, size, position and layer while they still hold their
            // scene values. Calling ForceHideElements first would record the zeroed values
            // instead.
            Pages[i].initMenuPage();
            for (int j = 0; j < Pages[i].StaticObjs.Length; j++) {
				Pages[i].StaticObjs[j].active = false;
            }
            Pages[i].my_animator.ForceHideElements(Pages[i]);
        }

        // Starting at alpha 0 makes the FadeTo(1) in OpenMenu fade the background in from
        // transparent.
        MenuBackground.SetAlpha(0f);
        OpenMenu(StartPage);
		if (MuteUnmute)
		{
			// Frame 1 shows the muted state and frame 0 the unmuted one, matched to SoundManager
			// at startup.
			if (SoundManager.main.Mute)
			{
				MuteUnmute.CurrentFrame = 1;
			}
			else
			{
				MuteUnmute.CurrentFrame = 0;
			}
		}
    }

	/// <summary>
	/// The title is toggled only when its target state differs from the page's HideTitle. Between
	/// two pages that both show the title, nothing happens to it. Static objects switch on at once,
	/// while elements animate in.
	/// </summary>
	void _openPage(int index) {
        if (!title_visible && !Pages[index].HideTitle)
            ShowTitle();
        else if (title_visible && Pages[index].HideTitle)
            HideTitle();

		for (int i = 0; i < Pages[index].StaticObjs.Length; i++) {
			Pages[index].StaticObjs[i].active = true;
		}

        Pages[index].my_animator.ShowElements(Pages[index]);

        // Set before the customizer callback so handlers that read CurrentPageIndex or
        // CurrentPageName see the new page.
        current_page = index;
        if (usermenu != null){
            usermenu.OnShowPageElements(Pages[index], index);
        }
    }

	/// <summary>
	/// The index must be within Pages. When the menu is closed, the call goes through OpenMenu by
	/// name, so with duplicate names the first page with that name opens, not necessarily this
	/// index.
	/// </summary>
	public void OpenPage(int index) {
        if (!isMenuOpen) {
			OpenMenu(Pages[index].Name);
			return;
		}	

		CloseCurrentPage();
		_openPage(index);
    }

	public void OpenPage(string page_name) {
		if (!isMenuOpen) {
			OpenMenu(page_name);
			return;
		}

        menu_open = true;
        // The current page closes before the search. An unknown name therefore leaves no page
        // shown, current_page at -1 and a warning in the log.
        CloseCurrentPage();

        int p_count = Pages.Length;
        for (int i = 0; i < p_count; i++) {
            // The first page with a matching name wins.
            if (Pages[i].Name == page_name) {
				_openPage(i);
                return;
            }
        }

        Debug.LogWarning("Page not found: " + page_name);
    }

    /// <summary>
    /// Does nothing when no page is current, so calling it twice in a row has no further effect.
    /// </summary>
    public void CloseCurrentPage() {
        if (current_page < 0)
            return;
        // Game pages are not recorded, so OpenLastPage returns to the last menu page rather than
        // to a game page.
        if (!Pages[current_page].isGamePage) last_page = CurrentPageName;

        for (int i = 0; i < Pages[current_page].StaticObjs.Length; i++) {
			Pages[current_page].StaticObjs[i].active = false;
        }

        // Static objects switch off instantly, while the elements animate out through the page's
        // animator.
        Pages[current_page].my_animator.HideElements(Pages[current_page]);
        if (usermenu != null){
            usermenu.OnHidePageElements(Pages[current_page], current_page);
        }
        current_page = -1;
    }

    /// <summary>
    /// Activates the title, sets its alpha to 0, then fades it to 1 while moving it to x 35 and the
    /// chosen y, both over PageChangeTime.
    /// </summary>
    public void ShowTitle() {
        title_visible = true;
        GameTitle.gameObject.SetActiveRecursively(true);
        GameTitle.SetAlpha(0f);
        GameTitle.animator.FadeTo(1f,ActionSetting.ParamsAnimator(PageChangeTime,1,false,EaseMode.CubicInOut,AnimatorEndAct.Nothing,null));
        GameTitle.animator.MoveTo(new Vector3(35f, (GameManager.main.isTrailVersion || Application.platform == RuntimePlatform.Android) ? (DeviceManager.main.iPadDevice ? TitleYLitePad : TitleYLite) : TitleYFull,0f),ActionSetting.ParamsAnimator(PageChangeTime,1,false,EaseMode.CubicOut,AnimatorEndAct.Nothing,null));
    }

    public void HideTitle() {
        title_visible = false;
        // DisableGameObject switches the title off once the fade to 0 and the move to y 500 have both ended.
        GameTitle.animator.FadeTo(0f,ActionSetting.ParamsAnimator(PageChangeTime,1,false,EaseMode.CubicOut,AnimatorEndAct.DisableGameObject,null));
        GameTitle.animator.MoveTo(new Vector3(35f, 500f, 0f), ActionSetting.ParamsAnimator(PageChangeTime, 1, false, EaseMode.CubicOut, AnimatorEndAct.DisableGameObject, null));
    }

    /// <summary>
    /// Hides the current page, the title and the title text, and reactivates PauseGame. The
    /// background fades out over a fixed 0.5 s, and its end is reported to
    /// handleBackgroundDisapear.
    /// </summary>
    public void CloseMenu() {
        menu_open = false;
        if(PauseGame != null) PauseGame.active = true;
        CloseCurrentPage();
        HideTitle();
		HideTitleText();
        MenuBackground.animator.FadeTo(0f, ActionSetting.ParamsAnimator(0.5f,1,false,EaseMode.CubicInOut,AnimatorEndAct.DisableGameObject, handleBackgroundDisapear));
        if (usermenu != null){
            usermenu.OnMenuClosed();
        }
    }

    public void OpenLastPage() {
        // Copied first because CloseCurrentPage overwrites last_page with the name of the page
        // being closed; without the copy, the current page would reopen. If last_page is null, no
        // page matches and the menu is left with no page and a warning.
        string lp = last_page;
        CloseCurrentPage();
        OpenPage(lp);
    }

    public void OpenMenu(string page_name) {
        // Set before OpenPage so that OpenPage takes its direct path instead of calling back into
        // OpenMenu.
        menu_open = true;
        OpenPage(page_name);

        // Each open reattaches MenuRoot under Plain.main.ParentMove at local position (0, 0, 40).
        // handleBackgroundDisapear detaches it after a close.
        MenuRoot.transform.parent = Plain.main.ParentMove;
        MenuRoot.transform.localPosition = new Vector3(0f, 0f, 40f);

        if (PauseGame != null) PauseGame.active = false;

		if (TitleText)	 TitleText.gameObject.active = true;
		if (TitleTextShadow)	 TitleTextShadow.gameObject.active = true;

        MenuBackground.gameObject.SetActiveRecursively(true);
        // The fade uses a fixed 0.5 s rather than PageChangeTime.
        MenuBackground.animator.FadeTo(1f, ActionSetting.ParamsAnimator(0.5f,1,false,EaseMode.CubicOut,AnimatorEndAct.Nothing,null));

        if (usermenu != null){
            usermenu.OnMenuOpened();
        }
    }

	public void HideTitleText() {
		if (TitleText)	 TitleText.gameObject.active = false;
		if (TitleTextShadow)	 TitleTextShadow.gameObject.active = false;
	}

    /// <summary>
    /// Detaches MenuRoot only when the fade-out has ended and the menu was not reopened during it,
    /// so a quick reopen keeps the menu attached.
    /// </summary>
    void handleBackgroundDisapear(Animator a, AnimatorEvent e) {
        if (e == AnimatorEvent.EndPlay && !isMenuOpen) {
            MenuRoot.transform.parent = null;
        }
    }
}

/// <summary>
/// Each page animator has three operations: Show reactivates the elements, restores their recorded
/// layers and animates them to their recorded defaults; Hide animates them out; ForceHide snaps
/// them to the hidden state with no animation, as Start uses.
/// </summary>
public abstract class MenuPageAnimator {
    public abstract void ShowElements(MenuPage page);
    public abstract void HideElements(MenuPage page);

    public abstract void ForceHideElements(MenuPage page);
}

/// <summary>
/// Colliders become triggers while shown and non-triggers when hidden.
/// </summary>
public class MenuAnimatorFade : MenuPageAnimator {

    public override void ShowElements(MenuPage page) {
        for (int i = 0; i < page.Elements.Length; i++) {
            if (page.Elements[i].collider != null)
                page.Elements[i].collider.isTrigger = true;
            page.Elements[i].gameObject.SetActiveRecursively(true);
            page.Elements[i].gameObject.layer = page.layer[i];
            // Fades back to the alpha recorded by initMenuPage, so an element authored
            // half-transparent returns to that value rather than to 1. def_alpha exists only for
            // the Fade and ScaleFade modes.
            page.Elements[i].animator.FadeTo(page.def_alpha[i], ActionSetting.ParamsAnimator(UIMenu.main.PageChangeTime, 1, false, EaseMode.CubicOut, AnimatorEndAct.Nothing, null));
        }
    }

    public override void HideElements(MenuPage page) {
        for (int i = 0; i < page.Elements.Length; i++) {
            if (page.Elements[i].collider != null)
                page.Elements[i].collider.isTrigger = false;
            // Elements keep their layer until the fade ends; DisableGameObject then switches them off.
            page.Elements[i].animator.FadeTo(0f, ActionSetting.ParamsAnimator(UIMenu.main.PageChangeTime, 1, false, EaseMode.CubicInOut, AnimatorEndAct.DisableGameObject, null));
        }
    }

    /// <summary>
    /// Stops any running animation and zeroes alpha, so the next ShowElements fades in from 0.
    /// </summary>
    public override void ForceHideElements(MenuPage page) {
        for (int i = 0; i < page.Elements.Length; i++) {
            page.Elements[i].gameObject.layer = 0;
            page.Elements[i].gameObject.SetActiveRecursively(false);
            page.Elements[i].animator.StopAll();
            page.Elements[i].SetAlpha(0f);
        }
    }
}

/// <summary>
/// Grows elements to their recorded def_size on show and shrinks them to zero on hide. Layer 0 is
/// applied at the start of the hide rather than at its end.
/// </summary>
public class MenuAnimatorScale : MenuPageAnimator {

    public override void ShowElements(MenuPage page) {
        for (int i = 0; i < page.Elements.Length; i++) {
            page.Elements[i].gameObject.SetActiveRecursively(true);
            page.Elements[i].gameObject.layer = page.layer[i];
            page.Elements[i].animator.ScaleTo(page.def_size[i], ActionSetting.ParamsAnimator(UIMenu.main.PageChangeTime, 1, false,EaseMode.CubicOut,AnimatorEndAct.Nothing,null));
        }
    }

    public override void HideElements(MenuPage page) {
        for (int i = 0; i < page.Elements.Length; i++) {
            page.Elements[i].gameObject.layer = 0;
            page.Elements[i].animator.ScaleTo(Vector2.zero, ActionSetting.ParamsAnimator(UIMenu.main.PageChangeTime, 1, false, EaseMode.CubicInOut, AnimatorEndAct.DisableGameObject, null));
        }
    }

    public override void ForceHideElements(MenuPage page) {
        for (int i = 0; i < page.Elements.Length; i++) {
            if (page.Elements[i].collider != null)
                page.Elements[i].collider.isTrigger = false;
            page.Elements[i].gameObject.SetActiveRecursively(false);
            page.Elements[i].animator.StopAll();
            // Size zero makes the next ShowElements grow each element from nothing.
            page.Elements[i].Size = Vector2.zero;
        }
    }
}

public class MenuAnimatorMove : MenuPageAnimator {

    public override void ShowElements(MenuPage page) {
        for (int i = 0; i < page.Elements.Length; i++) {
            if (page.Elements[i].collider != null)
                page.Elements[i].collider.isTrigger = true;
            page.Elements[i].gameObject.SetActiveRecursively(true);
            page.Elements[i].gameObject.layer = page.layer[i];
            page.Elements[i].animator.MoveTo(page.def_pos[i], ActionSetting.ParamsAnimator(UIMenu.main.PageChangeTime, 1, false, EaseMode.CubicOut, AnimatorEndAct.Nothing, null));
        }
    }

    public override void HideElements(MenuPage page) {
        float y, z;
        int sign = 1;
        for (int i = 0; i < page.Elements.Length; i++) {
            y = page.def_pos[i].y;
            z = page.def_pos[i].z;
            // The exit side follows the default x: positive exits right, negative left, and
            // exactly 0 picks a side at random. Example: default x -120 with SafeDeltaX 700 gives
            // a target of (-700, y, z).
            sign = page.def_pos[i].x > 0f ? 1 : (page.def_pos[i].x < 0f) ? -1 : (Random.value < 0.5f ? 1 : -1);
            page.Elements[i].gameObject.layer = 0;
            page.Elements[i].animator.MoveTo(new Vector3(sign * UIMenu.main.SafeDeltaX, y, z), ActionSetting.ParamsAnimator(UIMenu.main.PageChangeTime, 1, false, EaseMode.CubicInOut, AnimatorEndAct.DisableGameObject, null));
        }
    }

    public override void ForceHideElements(MenuPage page) {
        float y, z;
        int sign = 1;
        for (int i = 0; i < page.Elements.Length; i++) {
            y = page.def_pos[i].y;
            z = page.def_pos[i].z;
            sign = page.def_pos[i].x > 0f ? 1 : (page.def_pos[i].x < 0f) ? -1 : (Random.value < 0.5f ? 1 : -1);
            if (page.Elements[i].collider != null)
                page.Elements[i].collider.isTrigger = false;
            page.Elements[i].gameObject.SetActiveRecursively(false);
            page.Elements[i].animator.StopAll();
            // Snaps to the same off-screen point HideElements targets, so the next show slides in
            // from that side.
            page.Elements[i].transform.localPosition = new Vector3(sign * UIMenu.main.SafeDeltaX, y, z);
        }
    }
}

/// <summary>
/// Slides elements vertically: hide keeps each element's x and z and moves it to y -SafeDeltaX.
/// Example: default (50, 30, 0) with SafeDeltaX 700 gives (50, -700, 0). Show moves it back to
/// def_pos.
/// </summary>
public class MenuAnimatorMoveH : MenuPageAnimator {

    public override void ShowElements(MenuPage page) {
        for (int i = 0; i < page.Elements.Length; i++) {
            if (page.Elements[i].collider != null)
                page.Elements[i].collider.isTrigger = true;
            page.Elements[i].gameObject.SetActiveRecursively(true);
            page.Elements[i].gameObject.layer = page.layer[i];
            page.Elements[i].animator.MoveTo(page.def_pos[i], ActionSetting.ParamsAnimator(UIMenu.main.PageChangeTime, 1, false, EaseMode.CubicOut, AnimatorEndAct.Nothing, null));
        }
    }

    public override void HideElements(MenuPage page) {
        float x, z;
        int sign = 1;
        for (int i = 0; i < page.Elements.Length; i++) {
            x = page.def_pos[i].x;
            z = page.def_pos[i].z;
            sign = -1;
            page.Elements[i].animator.MoveTo(new Vector3(x, sign * UIMenu.main.SafeDeltaX, z), ActionSetting.ParamsAnimator(UIMenu.main.PageChangeTime, 1, false, EaseMode.CubicInOut, AnimatorEndAct.DisableGameObject, null));
        }
    }

    public override void ForceHideElements(MenuPage page) {
        float x, z;
        int sign = 1;
        for (int i = 0; i < page.Elements.Length; i++) {
            x = page.def_pos[i].x;
            z = page.def_pos[i].z;
            sign = -1;
            page.Elements[i].gameObject.SetActiveRecursively(false);
            page.Elements[i].gameObject.layer = 0;
            page.Elements[i].animator.StopAll();
            // Snaps to the hide target, so the next show rises from y -SafeDeltaX.
            page.Elements[i].transform.localPosition = new Vector3(x, sign * UIMenu.main.SafeDeltaX, z);
        }
    }
}

/// <summary>
/// Fades and scales at once and needs both def_alpha and def_size, which only the ScaleFade case of
/// initMenuPage records.
/// </summary>
public class MenuAnimatorScaleFade : MenuPageAnimator {

    public override void ShowElements(MenuPage page) {
        for (int i = 0; i < page.Elements.Length; i++) {
            page.Elements[i].gameObject.SetActiveRecursively(true);
            page.Elements[i].gameObject.layer = page.layer[i];
            page.Elements[i].animator.FadeTo(page.def_alpha[i], ActionSetting.ParamsAnimator(UIMenu.main.PageChangeTime, 1, false, EaseMode.CubicOut, AnimatorEndAct.Nothing, null));
            page.Elements[i].animator.ScaleTo(page.def_size[i], ActionSetting.ParamsAnimator(UIMenu.main.PageChangeTime, 1, false, EaseMode.CubicOut, AnimatorEndAct.Nothing, null));
        }
    }

    public override void HideElements(MenuPage page) {
        for (int i = 0; i < page.Elements.Length; i++) {
            page.Elements[i].gameObject.layer = 0;
            page.Elements[i].animator.FadeTo(0f, ActionSetting.ParamsAnimator(UIMenu.main.PageChangeTime, 1, false, EaseMode.CubicOut, AnimatorEndAct.Nothing, null));
            // The scale runs 0.1 s longer than the fade. Its DisableGameObject therefore fires only after
            // the fade has finished.
            page.Elements[i].animator.ScaleTo(Vector2.zero, ActionSetting.ParamsAnimator(UIMenu.main.PageChangeTime + 0.1f, 1, false, EaseMode.CubicInOut, AnimatorEndAct.DisableGameObject, null));
        }
    }
    public override void ForceHideElements(MenuPage page) {

        for (int i = 0; i < page.Elements.Length; i++) {
            page.Elements[i].gameObject.SetActiveRecursively(false);
            page.Elements[i].animator.StopAll();
            page.Elements[i].Size = Vector2.zero;
            page.Elements[i].SetAlpha(0f);
            page.Elements[i].gameObject.layer = 0;
        }
    }
}

/// <summary>
/// Switches elements on or off at once. Show and hide change only active state and layer.
/// </summary>
public class MenuAnimatorNoAnim : MenuPageAnimator {

    public override void ShowElements(MenuPage page) {
        for (int i = 0; i < page.Elements.Length; i++) {
            page.Elements[i].gameObject.SetActiveRecursively(true);
            page.Elements[i].gameObject.layer = page.layer[i];
        }
    }

    public override void HideElements(MenuPage page) {
        for (int i = 0; i < page.Elements.Length; i++) {
            page.Elements[i].gameObject.layer = 0;
            page.Elements[i].gameObject.SetActiveRecursively(false);
        }
    }
    public override void ForceHideElements(MenuPage page) {

        for (int i = 0; i < page.Elements.Length; i++) {
            page.Elements[i].gameObject.SetActiveRecursively(false);
            page.Elements[i].gameObject.layer = 0;
        }
    }
}

/// <summary>
/// Page settings edited in the inspector. The NonSerialized fields are filled at runtime by
/// initMenuPage and are index-aligned with Elements, so entry i belongs to Elements[i].
/// </summary>
[System.Serializable]
public class MenuPage {
    public string Name;
    public GameObject[] StaticObjs;
    public NSpriteBase[] Elements;
    public bool HideTitle;
	public bool HideQuickLunch;
    /// <summary>
    /// Pages flagged here are never stored in last_page, so OpenLastPage skips them.
    /// </summary>
    public bool isGamePage;
    public MenuPageChangeMode AnimatorType;

    [System.NonSerialized]
    [HideInInspector]
    public Vector3[] def_pos;
    [System.NonSerialized]
    [HideInInspector]
    public Vector2[] def_size;
    [System.NonSerialized]
    [HideInInspector]
    public float[] def_alpha;
    [System.NonSerialized]
    [HideInInspector]
    public MenuPageAnimator my_animator;
    [System.NonSerialized]
    [HideInInspector]
    public int[] layer;
		
	/// <summary>
	/// layer is allocated for every case. The default arrays are allocated only for the data the
	/// chosen animator reads. An AnimatorType matching none of the five cases leaves my_animator
	/// null. An empty Elements array gives empty arrays, and the animators then loop zero times.
	/// </summary>
	public void initMenuPage() {
        layer = new int[Elements.Length];

        switch (AnimatorType) {
            case MenuPageChangeMode.Fade:
                my_animator = new MenuAnimatorFade();
                def_alpha = new float[Elements.Length];
                for (int i = 0; i < Elements.Length; i++) {
                    def_alpha[i] = Elements[i].VertexColor.a;
                    layer[i] = Elements[i].gameObject.layer;
                }
                break;
            case MenuPageChangeMode.Move:
                // The Move mode creates MenuAnimatorMoveH, so elements of such pages slide
                // vertically.
                my_animator = new MenuAnimatorMoveH();
                def_pos = new Vector3[Elements.Length];
                for (int i = 0; i < Elements.Length; i++) {
                    def_pos[i] = Elements[i].transform.localPosition;
                    layer[i] = Elements[i].gameObject.layer;
                }
                break;
            case MenuPageChangeMode.Scale:
                my_animator = new MenuAnimatorScale();
                def_size = new Vector2[Elements.Length];
                for (int i = 0; i < Elements.Length; i++) {
                    def_size[i] = Elements[i].Size;
                    layer[i] = Elements[i].gameObject.layer;
                }
                break;
            case MenuPageChangeMode.ScaleFade:
                my_animator = new MenuAnimatorScaleFade();
                def_size = new Vector2[Elements.Length];
                def_alpha = new float[Elements.Length];
                for (int i = 0; i < Elements.Length; i++) {
                    def_size[i] = Elements[i].Size;
                    def_alpha[i] = Elements[i].VertexColor.a;
                    layer[i] = Elements[i].gameObject.layer;
                }
                break;
            case MenuPageChangeMode.NoneAnimate :
                my_animator = new MenuAnimatorNoAnim();
                for (int i = 0; i < Elements.Length; i++) {
                    layer[i] = Elements[i].gameObject.layer;
                }
                break;
        }
    }
}
