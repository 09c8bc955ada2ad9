/*
 * Sends dialog, orientation, mail and URL requests to a native Java object and routes the button
 * results back to C# callbacks. Each Show method gives its dialog an id from a counter, stores the
 * id, type and callback in result_array, and returns the id (or -1 on failure). Native code
 * reports a press through Droid_XcodeBridge_MessageResult as JSON, or through the static iOS entry
 * point. The matching entry is then found, its callback is invoked and the entry is removed. Awake
 * must run before any other call, because it sets the static instance and creates the Java object
 * that every wrapper uses.
 */
using System;
using System.Collections;
using UnityEngine;


public class XcodeBridge : MonoBehaviour {
	
	/// <summary>
	/// Called at most once per stored dialog, with the result already mapped for that dialog's
	/// type.
	/// </summary>
	public delegate void HandleMessageResult(XcodeMessageResult result);
	
	/// <summary>
	/// Created in Awake; every native wrapper below calls through it.
	/// </summary>
	AndroidJavaObject bridge;
	
	/// <summary>
	/// Set in Awake, so the most recently awakened instance serves all static wrappers and main.
	/// </summary>
	private static XcodeBridge refrence;
	
	/// <summary>
	/// Holds boxed XcodeEventPair values for dialogs still waiting for a result; an entry is
	/// removed once a result with its index arrives.
	/// </summary>
	ArrayList result_array;
	/// <summary>
	/// Starts at 0 and is post-incremented per dialog, so the first dialog gets id 0.
	/// </summary>
	int msg_id_counter;
	
	#region Native
	#region ANDROID
	/// <summary>
	/// Each wrapper calls the Java method of the same purpose by name; note the native call takes
	/// the message before the title.
	/// </summary>
	private static void __show_msgbox(int id, int type, string title, string msg)
	{

        refrence.bridge.Call("ShowMessageBox", id, type, msg, title);
	}

    private static void __show_customMSG(int id, string title, string msg, string cancel, string btn1, string btn2)
    {
        refrence.bridge.Call("ShowCustomMessageBox", id, msg, title, btn1, btn2, cancel);
    }
    
	private static void __close_msgbox(int msgid, int buttonindex)
	{
        refrence.bridge.Call("CloseMessageBox", msgid, buttonindex);
	}

    private static void __setOrientation(int ori)
    {
        refrence.bridge.Call("SetOrientation", ori);
    }

	private static bool __isAlertOpened()
	{
        return refrence.bridge.Call<bool>("isAnyMessageOpen");
	}
	
	private static bool __isAlertOpenedWidthID(int id)
	{
        return refrence.bridge.Call<bool>("isAlertOpenWithID", id);
	}
	
	private static void __openEmailPage(string mail, string subject, string body)
	{
        // The native call takes the body before the subject.
        refrence.bridge.Call("SendMail", mail, body, subject);
	}
	
	private static void __openURL(string url, string title, int x, int y, int w, int h)
	{
        refrence.bridge.Call("OpenURL", url, title, x, y, w, h);
	}
	
	private static void __presentCustomUI(string codename)
	{
		// PresentCustomUI catches this and only logs a warning.
		throw new UnityException("Android does not support this!");
	}

    private static void __showMSGWithText(int id, string text, string title, string msg, string cancel, string btn1, string btn2)
    {
        refrence.bridge.Call("ShowMessageBoxWithTextInput", id, text, msg, title, cancel, btn1, btn2);
    }

    private static string __getMSGWithText()
    {
        return refrence.bridge.Call<string>("getMSGwTextValue");
    }

    private static void __showOptionsMenu()
    {
        refrence.bridge.Call("ShowOptionsMenu", null);
    }


	#endregion	
	#endregion	
	
	#region Helper
	/// <summary>
	/// Queries the native text-input dialog on every read; it has no try/catch, so a failing native
	/// call throws to the caller.
	/// </summary>
	public string AlertInputText {
		get {
			return __getMSGWithText();
		}	
	}
	

    public int ShowCustomMessageWithText(string text, string title, string msg, string cancel, string btn1, string btn2, HandleMessageResult result)
    {
        try
        {
            // XcodeEventPair is a struct, so it is filled field by field and copied when boxed
            // into result_array.
            XcodeEventPair ev;

            ev.index = msg_id_counter++;
            ev.type = XcodeMessageType.CustomWithInput;
            ev.OnMessageResult = result;

            // A null button label is sent as the string "none".
            __showMSGWithText(ev.index, text, title, msg, (cancel != null ? cancel : "none"), (btn1 != null ? btn1 : "none"), (btn2 != null ? btn2 : "none"));
            // The entry is added only after the native call returns; if the call throws, nothing
            // is stored and -1 is returned.
            result_array.Add(ev);

            return ev.index;
        }
        catch (Exception x)
        {
            Debug.LogWarning(x.Message);
        }

        return -1;
    }

    /// <summary>
    /// Shows the message box.
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="title">Title.</param>
    /// <param name="msg">Message.</param>
    /// <param name="result">Result.</param>
    public int ShowMessageBox(XcodeMessageType type, string title, string msg, HandleMessageResult result) {

        // Custom dialogs need button labels, which only ShowCustomMessage sends; this returns -1
        // without showing anything.
        if (type == XcodeMessageType.Custom)
        {
            Debug.LogWarning("XcodeMessage: Use ShowCustomMessage for a custom message");
            return -1;
        }

		try{
			XcodeEventPair ev;
			
			ev.index = msg_id_counter++;
			ev.type = type;
			ev.OnMessageResult = result;
			// The message type is sent to native code as its enum's integer value.
			__show_msgbox(ev.index, (int)type, title, msg);
			result_array.Add(ev);
			
            return ev.index;
		}catch(Exception x)
		{
			Debug.LogWarning(x.Message);
		}

        return -1;
	}
	
	public bool RatedForThisVersion() {
		// True only when the PlayerPrefs flag was stored as 1, which handleInternalRateMessage
		// does on Sure or Never.
		return (PlayerPrefs.GetInt(PPAlreadyRated, 0) == 1);
	}
	
	public void ShowRateMessage(string appname, bool never_btn) {
		
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			// Goes through the static instance rather than this; the offline notice has no
			// callback.
			main.ShowMessageBox(XcodeMessageType.OK, "Internet connection seems to be offline!", string.Empty, null);
			return;
		}

        // Once the flag is set, this call shows nothing; ForceRateMessage skips this check.
        if (PlayerPrefs.GetInt(PPAlreadyRated, 0) == 0)
            ForceRateMessage(appname, never_btn);

	}


    /// <summary>
    /// Shows a custom message box.
    /// </summary>
    /// <param name="title">Title.</param>
    /// <param name="msg">Message.</param>
    /// <param name="cancel">Cancel Button Text. Leave null for no cancel button.</param>
    /// <param name="btn1">Button1 Text. Leave null for no button.</param>
    /// <param name="btn2">Button2 Text. Leave null for no button.</param>
    /// <param name="result">Result.</param>
    public int ShowCustomMessage(string title, string msg, string cancel, string btn1, string btn2, HandleMessageResult result)
    {
        try
        {
            XcodeEventPair ev;

            ev.index = msg_id_counter++;
            ev.type = XcodeMessageType.Custom;
            ev.OnMessageResult = result;

            __show_customMSG(ev.index, title, msg, (cancel != null ? cancel : "none"), (btn1 != null ? btn1 : "none"), (btn2 != null ? btn2 : "none"));
            result_array.Add(ev);

            return ev.index;
        }
        catch (Exception x)
        {
            Debug.LogWarning(x.Message);
        }

        return -1;
    }

	public void ForceRateMessage(string appname, bool never_btn)
	{

        // never_btn chooses a three-button dialog with Never over the two-button one; both report
        // to handleInternalRateMessage.
        if (never_btn)
            ShowMessageBox(XcodeMessageType.NeverSureLater, "Enjoying " + appname + "?", "If so please rate it as a 5 star, so we can keep the free updates comming.", handleInternalRateMessage);
        else
            ShowMessageBox(XcodeMessageType.SureLater, "Enjoying " + appname + "?", "If so please rate it as a 5 star, so we can keep the free updates comming.", handleInternalRateMessage);
	}
	


    /// <summary>
    /// Sets the UI screen orientation.
    /// </summary>
    /// <param name="or">Or.</param>
	public void SetUIScreenOrientation(DeviceOrientation or) {


        try
        {
            // Maps Unity orientations to native codes: LandscapeRight 0, Portrait 2,
            // PortraitUpsideDown 3, and every other value, including LandscapeLeft and FaceUp, to
            // 1.
            switch (or)
            {
                case DeviceOrientation.LandscapeRight:
                    __setOrientation(0);
                    break;
                case DeviceOrientation.Portrait:
                    __setOrientation(2);
                    break;
                case DeviceOrientation.PortraitUpsideDown:
                    __setOrientation(3);
                    break;
                default:
                    __setOrientation(1);
                    break;

            }
        }
        catch (Exception x)
        {
            Debug.LogWarning(x.Message);
        }

	}

    public void ShowOptionsMenu()
    {
        __showOptionsMenu();
    }
	
	/// <summary>
	/// Returns false both when no dialog is open and when the native query fails.
	/// </summary>
	public bool isAnyMessageOpen() {
		try{
			return __isAlertOpened();
		}catch(Exception x) {
			Debug.LogWarning(x.Message);
		}
        return false;
	}
	
	
	/// <summary>
	/// Same as isAnyMessageOpen, for a single id; false on failure.
	/// </summary>
	public bool isMessageOpen(int msgid) {
		try{
            return __isAlertOpenedWidthID(msgid);
		}catch(Exception x) {
			Debug.LogWarning(x.Message);
		}
        return false;
	}
	
	public void CloseMessage(int msgid, int button) {
		try{
            
			__close_msgbox(msgid, button);
		}catch(Exception x) {
			Debug.LogWarning(x.Message);
		}
	}

	public void SendMail (string mail, string subject, string body)
	{
		try{
			__openEmailPage(mail,subject, body);
		}catch(Exception x) {
			Debug.LogWarning(x.Message);
		}
	}
	
	public void OpenURL(string url, string title, Rect window)
	{
		try{
				__openURL(url,title, (int)window.x, (int)window.y, (int)window.width,(int)window.height);
		}catch(Exception x) {
			Debug.LogWarning(x.Message);
		}
	}
	
	public void PresentCustomUI(string classname)
	{
		try{
			__presentCustomUI(classname);
		}catch(Exception x) {
			Debug.LogWarning(x.Message);
		}
	}

    
	#endregion
	
	#region ANDROID HELPER
    /// <summary>
    /// Must run before any other member: it sets the static instance, creates the pending list and
    /// the Java bridge.
    /// </summary>
    void Awake()
    {
        refrence = this;

        result_array = new ArrayList();

        // Reads the current activity from UnityPlayer's static field and hands it to the bridge
        // object.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject playerActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

        bridge = new AndroidJavaObject("galvelio.DroidBridge");
        bridge.Call("SetCurrentActivity", playerActivity);

        // Renames the GameObject so that native messages can find it by this name; renaming it
        // elsewhere would break that lookup.
        name = "Manager - Core";
    }
	#endregion

	/// <summary>
	/// Sure and Never both set the rated flag, so the prompt is not shown again; Later leaves it
	/// unset, so ShowRateMessage will ask again.
	/// </summary>
	void handleInternalRateMessage(XcodeMessageResult r)
	{
        switch (r)
        {
            case XcodeMessageResult.Sure:
                PlayerPrefs.SetInt(PPAlreadyRated, 1);
                GameManager.main.OpenAppRatePage();
                break;
            case XcodeMessageResult.Never:
                PlayerPrefs.SetInt(PPAlreadyRated, 1);
                break;
            case XcodeMessageResult.Later:

                break;
        }
	}

	#region Reciever
	
	//Called on Reciver Gameobject from IOS Land
    static void iOS_XcodeBridge_MessageResult(int result, int id)
    {
        // Native code passes the result before the id; they are swapped here into the instance
        // method's order.
        refrence._reciveMessageEvent(id, result);
    }
	
	void Droid_XcodeBridge_MessageResult(string args)
	{	
		Debug.Log("Droid_XcodeBridge_MessageResult: "+args);
		
		// Expects a JSON object with "ID" and "Button" keys; a missing key or non-numeric value
		// throws here.
		Hashtable h = (Hashtable)MiniJSON.JsonDecode(args);
		int id = int.Parse(h["ID"].ToString());
		int but = int.Parse(h["Button"].ToString());
		
		// The button number is cast straight to XcodeMessageResult, with no per-type mapping as on
		// the iOS path.
		refrence._reciveMessageEventDroid(id, (XcodeMessageResult)but);
	}

    /// <summary>
    /// Turns a raw button index into a result that depends on the stored dialog type, then fires
    /// the callback.
    /// </summary>
    void _reciveMessageEvent(int id, int result)
    {
        for (int i = 0; i < result_array.Count; i++)
        {
            XcodeEventPair ev = (XcodeEventPair)result_array[i];
            if (ev.index == id)
            {

                XcodeMessageResult xres = XcodeMessageResult.EndWaiting;

                switch (ev.type)
                {
                    case XcodeMessageType.Custom:
                        // Example: a Custom dialog with result 0 gives CustomButton1, 1 gives
                        // CustomButton2, and any other value such as 2 gives CustomCancel.
                        xres = (result == 0 ? XcodeMessageResult.CustomButton1 : (result == 1 ? XcodeMessageResult.CustomButton2 : XcodeMessageResult.CustomCancel));             
                        break;
                    case XcodeMessageType.YesNo:
                        xres = (result == 0 ? XcodeMessageResult.No : XcodeMessageResult.Yes);
                        break;
                    case XcodeMessageType.OKCancel:
                        xres = (result == 0 ? XcodeMessageResult.Cancel : XcodeMessageResult.OK);
                        break;
                    case XcodeMessageType.OK:
                        // A plain OK dialog reports OK whatever index arrives.
                        xres = XcodeMessageResult.OK;
                        break;
                    case XcodeMessageType.NeverLater:
                        xres = (result == 0 ? XcodeMessageResult.Never : XcodeMessageResult.Later);
                        break;
                    case XcodeMessageType.RetryCancel:
                        xres = (result == 0 ? XcodeMessageResult.Cancel : XcodeMessageResult.Retry);
                        break;
                    case XcodeMessageType.SureLater:
                        xres = (result == 0 ? XcodeMessageResult.Later : XcodeMessageResult.Sure);
                        break;
                    case XcodeMessageType.Waiting:
                        xres = XcodeMessageResult.EndWaiting;
                        break;
                    case XcodeMessageType.NeverSureLater:
                        xres = (result == 0 ? XcodeMessageResult.Never : (result == 1 ? XcodeMessageResult.Sure : XcodeMessageResult.Later));
                        break;
                    case XcodeMessageType.CustomWithInput:
                        xres = (result == 0 ? XcodeMessageResult.WithTextCancel : (result == 1 ? XcodeMessageResult.WithTextButton1 : XcodeMessageResult.WithTextButton2));
                        break;
                    default:
                        // Types without a case pass the raw index through as a cast.
                        xres = (XcodeMessageResult)result;
                        break;

                }


                if (ev.OnMessageResult != null)
                    ev.OnMessageResult(xres);

                
                

                
                Debug.Log(xres);
                // The entry is removed after the callback runs, and the return stops at the first
                // match.
                result_array.RemoveAt(i);

                return;
            }
        }


        // Reached when no pending entry has this id, for example when a result arrives a second
        // time.
        Debug.Log("Could not find event for id: " + id + " R: " + result);
		
	}

    /// <summary>
    /// Unlike the iOS path, the loop does not return after a match and keeps scanning the list.
    /// </summary>
    void _reciveMessageEventDroid(int id, XcodeMessageResult button)
    {
        Debug.Log("Droid Button: " + id + " : " + button);

        for (int i = 0; i < result_array.Count; i++)
        {

            XcodeEventPair ev = (XcodeEventPair)result_array[i];
            if (ev.index == id)
            {

                if (ev.OnMessageResult != null)
                    ev.OnMessageResult(button);

                Debug.Log(button);
                result_array.RemoveAt(i);
            }



        }
    }
	#endregion


	#region Gets and Static
    /// <summary>
    /// Returns the instance stored by the last Awake; null before any Awake has run.
    /// </summary>
    public static XcodeBridge main
    {
        get
        {
            return refrence;
        }
    }

    /// <summary>
    /// PlayerPrefs key for the rated flag; a different key starts with no stored flag, so the
    /// prompt would show again.
    /// </summary>
    public static string PPAlreadyRated
    {
        get
        {
            return "AlreadyRatedV1.0";
        }
    }
	#endregion

}
