// Stands in for the Java class galvelio.DroidBridge, the Android half of XcodeBridge. XcodeBridge
// makes it with new AndroidJavaObject("galvelio.DroidBridge") and calls its methods by name; the
// engine stand-in builds this class and calls these methods in its place. It shows message boxes
// by printing them (id, title, message, and each button with the XcodeMessageResult number Java
// sends back when it is pressed), and the start or a test presses a button through Answer, which
// sends the result to XcodeBridge as Java's UnitySendMessage would.
using System.Collections.Generic;
using UnityEngine;

namespace galvelio
{
	public class DroidBridge
	{
		/// <summary>
		/// One message box as the device shows it. Buttons holds XcodeMessageResult numbers, Labels
		/// the words on them; Text is what is typed into a box with a text field.
		/// </summary>
		public class MessageBox
		{
			public int ID;
			public string Title;
			public string Message;
			public bool WithText;
			public string Text = string.Empty;
			public List<int> Buttons = new List<int>();
			public List<string> Labels = new List<string>();
			
			public void AddButton(XcodeMessageResult result, string label)
			{
				Buttons.Add((int)result);
				Labels.Add(label);
			}
			
			/// <summary>
			/// The lines that show the box: they are printed when it opens, and again by look.
			/// </summary>
			public List<string> Lines()
			{
				List<string> lines = new List<string>();
				lines.Add("Message box " + ID + ": " + Title);
				if(!string.IsNullOrEmpty(Message))
					lines.Add("  " + Message);
				if(WithText)
					lines.Add("  text: " + Text);
				
				string buttons = "";
				for(int i = 0; i < Buttons.Count; i++)
					buttons += (i > 0 ? ", " : "") + Buttons[i] + " " + Labels[i];
				lines.Add("  buttons: " + (Buttons.Count > 0 ? buttons : "none"));
				return lines;
			}
		}
		
		// The bridge the last XcodeBridge made; the static API below works on it.
		static DroidBridge current;
		
		object activity;
		List<MessageBox> open = new List<MessageBox>();
		MessageBox lastTextBox;
		
		public DroidBridge()
		{
			current = this;
		}
		
		#region Called by XcodeBridge
		public void SetCurrentActivity(object playerActivity)
		{
			activity = playerActivity;
		}
		
		public void ShowMessageBox(int id, int type, string msg, string title)
		{
			MessageBox box = newBox(id, title, msg);
			
			switch((XcodeMessageType)type)
			{
				case XcodeMessageType.YesNo:
					box.AddButton(XcodeMessageResult.Yes, "Yes");
					box.AddButton(XcodeMessageResult.No, "No");
					break;
				case XcodeMessageType.OKCancel:
					box.AddButton(XcodeMessageResult.OK, "OK");
					box.AddButton(XcodeMessageResult.Cancel, "Cancel");
					break;
				case XcodeMessageType.RetryCancel:
					box.AddButton(XcodeMessageResult.Retry, "Retry");
					box.AddButton(XcodeMessageResult.Cancel, "Cancel");
					break;
				case XcodeMessageType.OK:
					box.AddButton(XcodeMessageResult.OK, "OK");
					break;
				case XcodeMessageType.SureLater:
					box.AddButton(XcodeMessageResult.Sure, "Sure");
					box.AddButton(XcodeMessageResult.Later, "Later");
					break;
				case XcodeMessageType.NeverLater:
					box.AddButton(XcodeMessageResult.Never, "Never");
					box.AddButton(XcodeMessageResult.Later, "Later");
					break;
				case XcodeMessageType.NeverSureLater:
					box.AddButton(XcodeMessageResult.Never, "Never");
					box.AddButton(XcodeMessageResult.Sure, "Sure");
					box.AddButton(XcodeMessageResult.Later, "Later");
					break;
				// Waiting is a box without buttons; only CloseMessageBox takes it away.
			}
			
			show(box);
		}
		
		public void ShowCustomMessageBox(int id, string msg, string title, string btn1, string btn2, string cancel)
		{
			// XcodeBridge sends "none" for a button that is not wanted.
			MessageBox box = newBox(id, title, msg);
			if(btn1 != "none")
				box.AddButton(XcodeMessageResult.CustomButton1, btn1);
			if(btn2 != "none")
				box.AddButton(XcodeMessageResult.CustomButton2, btn2);
			if(cancel != "none")
				box.AddButton(XcodeMessageResult.CustomCancel, cancel);
			show(box);
		}
		
		public void ShowMessageBoxWithTextInput(int id, string text, string msg, string title, string cancel, string btn1, string btn2)
		{
			MessageBox box = newBox(id, title, msg);
			box.WithText = true;
			box.Text = text != null ? text : string.Empty;
			if(btn1 != "none")
				box.AddButton(XcodeMessageResult.WithTextButton1, btn1);
			if(btn2 != "none")
				box.AddButton(XcodeMessageResult.WithTextButton2, btn2);
			if(cancel != "none")
				box.AddButton(XcodeMessageResult.WithTextCancel, cancel);
			lastTextBox = box;
			show(box);
		}
		
		/// <summary>
		/// The text of the last box with a text field, still there after it was answered.
		/// </summary>
		public string getMSGwTextValue()
		{
			return lastTextBox != null ? lastTextBox.Text : string.Empty;
		}
		
		public void CloseMessageBox(int msgid, int buttonindex)
		{
			// Closed from code: the box goes away and no result is sent back.
			MessageBox box = find(msgid);
			if(box != null) {
				open.Remove(box);
				UnityPlayer.Print("Message box " + msgid + " closed");
			}
		}
		
		public bool isAnyMessageOpen()
		{
			return open.Count > 0;
		}
		
		public bool isAlertOpenWithID(int id)
		{
			return find(id) != null;
		}
		
		public void SetOrientation(int ori)
		{
			UnityPlayer.Print("Screen orientation set to " + ori);
		}
		
		public void SendMail(string mail, string body, string subject)
		{
			UnityPlayer.Print("Mail opened: to \"" + mail + "\", subject \"" + subject + "\"");
			UnityPlayer.Print("  body: " + body);
		}
		
		public void OpenURL(string url, string title, int x, int y, int w, int h)
		{
			UnityPlayer.Print("Web window \"" + title + "\" at " + x + "," + y + " size " + w + "x" + h + ": " + url);
		}
		
		public void ShowOptionsMenu()
		{
			UnityPlayer.Print("Options menu shown");
		}
		#endregion
		
		#region For the start and tests
		/// <summary>
		/// The message box on top (the last opened of those still open), or null.
		/// </summary>
		public static MessageBox OpenBox {
			get {
				if(current == null || current.open.Count == 0)
					return null;
				return current.open[current.open.Count - 1];
			}
		}
		
		/// <summary>
		/// Presses the button with this XcodeMessageResult number on the box on top: the box closes
		/// and XcodeBridge gets {"ID":id,"Button":button}. False when no box is open or it has no
		/// such button.
		/// </summary>
		public static bool Answer(int button)
		{
			MessageBox box = OpenBox;
			if(box == null || !box.Buttons.Contains(button))
				return false;
			
			current.open.Remove(box);
			UnityPlayer.Print("Message box " + box.ID + ": " + box.Labels[box.Buttons.IndexOf(button)] + " pressed");
			
			GameObject core = GameObject.Find("Manager - Core");
			if(core != null)
				core.SendMessage("Droid_XcodeBridge_MessageResult", "{\"ID\":" + box.ID + ",\"Button\":" + button + "}");
			return true;
		}
		
		/// <summary>
		/// Writes into the text field of the box on top. False when that box has no text field.
		/// </summary>
		public static bool Type(string text)
		{
			MessageBox box = OpenBox;
			if(box == null || !box.WithText)
				return false;
			
			box.Text = text;
			return true;
		}
		#endregion
		
		MessageBox newBox(int id, string title, string msg)
		{
			MessageBox box = new MessageBox();
			box.ID = id;
			box.Title = title;
			box.Message = msg;
			return box;
		}
		
		void show(MessageBox box)
		{
			open.Add(box);
			foreach(string line in box.Lines())
				UnityPlayer.Print(line);
		}
		
		MessageBox find(int id)
		{
			foreach(MessageBox box in open) {
				if(box.ID == id)
					return box;
			}
			return null;
		}
	}
}
