using UnityEngine;
using System.Collections;

/// <summary>
/// Singleton that fetches a URL in the background with the engine's WWW and answers the caller's
/// handler: ConnectionCompleted with the body, or ConnectionFailed with the error.
/// </summary>
public class URLConnection : MonoBehaviour {
	
	public delegate void HandleURLConnectionEvent(URLConnectionEvent ev, string data);
	
	private static URLConnection _refrence = null;
	public static URLConnection main { get { return _refrence; } }
	
	void Awake() {
		_refrence = this;
	}
	
	public void RequestASyncData(string url, HandleURLConnectionEvent handler) {
		StartCoroutine(request(url, handler));
	}
	
	IEnumerator request(string url, HandleURLConnectionEvent handler) {
		WWW www = new WWW(url);
		yield return www;
		
		if(handler == null) {
			yield break;
		}
		if(string.IsNullOrEmpty(www.error)) {
			handler(URLConnectionEvent.ConnectionCompleted, www.text);
		} else {
			handler(URLConnectionEvent.ConnectionFailed, www.error);
		}
	}
}
