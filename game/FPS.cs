/*
 * Shows frame-rate text in a GUIText object that it creates at Start. The first figure is the
 * number of frames counted in the last window of just over one second. The second is the instant
 * rate 1/deltaTime, so a deltaTime of 0.02 gives 50. Awake stores the latest instance as main.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{
	
	public Font font;
	public Color TextColor = Color.white;
	public string ExtraMSG;
	
	private static FPS _ref;
	private GUIText txt;
	
	private GameObject textObject;
	
	public static FPS main { get { return _ref; } }
	
	private int interval_conter;
	private int _lastf;
	private float interval;
		
	void Awake() { _ref = this; }
	
	void Start () {
		textObject = new GameObject();
		textObject.transform.parent = null;
		textObject.transform.localPosition = new Vector3(0.01f,0.15f,0);
		textObject.name = "FPS & Timing";
		txt = textObject.AddComponent(typeof(GUIText)) as GUIText;
		txt.material.color = TextColor;
		txt.font = font;
		interval = 0;
		interval_conter = 0;
	}
	
	void LateUpdate () {
		interval_conter ++;
		// The window closes once more than one second has passed since the last reset. The count
		// from that window is shown until the next one closes.
		if(Time.timeSinceLevelLoad - interval > 1) {
			interval = Time.timeSinceLevelLoad;
			_lastf = interval_conter;
			interval_conter = 0;
		}
		
		// ExtraMSG is appended after formatting, so braces in it are shown as they are.
		txt.text = string.Format("FPS: {0: #}   cFPS: {1: #.#}\n", _lastf, 1f/Time.deltaTime) + ExtraMSG;
	}
}
