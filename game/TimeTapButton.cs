/*
 * Reports a held touch to GameManager as timer events: a begin on touch, an end on release, and
 * updates from move callbacks once TimerDelay has passed since the touch or the last update.
 */
using UnityEngine;

[AddComponentMenu("Galvelio GUI/Tap Timer")]
public class TimeTapButton : UIEvent {
	
	private float _touch_time = 0;
	
	public float TimerDelay = 1;
	
	protected override void _uiTouched(Vector3 pos, int index) {
		_touch_time = Time.time;
		GameManager.RecieveUIEvent(this, UIEventEvent.TimerTapBegin);
	}	
	
	protected override void _uiDetouched(Vector3 pos, int index) {
		GameManager.RecieveUIEvent(this, UIEventEvent.TimerTapEnd);
	}
	
	protected override void _uiMoved(Vector3 pos, int index) {
		// While the finger stays down, this reports at most once per TimerDelay seconds.
		if((Time.time - _touch_time) >= TimerDelay) {
			GameManager.RecieveUIEvent(this, UIEventEvent.TimerTapUpdate);
			// Timing restarts from this report. With TimerDelay 1, a move at 1.3 s sends an
			// update, and the next can come at 2.3 s.
			_touch_time = Time.time;
		}
	}
}
