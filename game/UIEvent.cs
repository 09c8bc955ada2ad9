using UnityEngine;

public enum UIEventType{
	TapButton,
	SliderVertical,
	SliderHorizontal,
	TapTimerButton,
	OptionButton
}

/// <summary>
/// Values count up from zero in listed order, so appending keeps earlier codes stable.
/// </summary>
public enum UIEventEvent{
	ButtonTapped,
	SliderValueChanged,	
	TimerTapBegin,
	TimerTapUpdate,
	TimerTapEnd,
	OptionSelected,
	OptionUnselected,
	CButton_Touched,
	CButton_Detouched,
	CButton_Canceled,
	CButton_Moved
}

/// <summary>
/// Base of the touch elements (TapButton, CustomButton, TapSelection, TimeTapButton). It turns the
/// collider events of EasyColliderTouch into _ui* calls. down_on_me is true while a touch that went
/// down on this element lasts; a release without it is a cancel, so a finger that slid in does not tap.
/// </summary>
public abstract class UIEvent : EasyColliderTouch {
	
	/// <summary>
	/// Read by the listeners of GameManager.OnUIEvent to tell the elements apart.
	/// </summary>
	public int EventID;
	
	[HideInInspector]
	public Vector3 LastEventPos;
	
	[HideInInspector]
	public bool down_on_me = false;
	
	protected override void Start() {
		base.Start();
	}
	
	protected override void _implColliderEntered(Vector3 pos, int index) {
		_uiEntered(pos, index);
	}
	
	protected override void _implColliderTouched(Vector3 pos, int index) {
		down_on_me = true;
		_uiTouched(pos, index);
	}
	
	protected override void _implColliderDetouched(Vector3 pos, int index) {
		if(down_on_me) {
			down_on_me = false;
			_uiDetouched(pos, index);
		}
		else {
			_uiCanceled(pos, index);
		}
	}
	
	protected override void _implColliderTouchCanceled(Vector3 pos, int index) {
		down_on_me = false;
		_uiCanceled(pos, index);
	}
	
	protected override void _implColliderTouchMoved(Vector3 pos, int index) {
		_uiMoved(pos, index);
	}
	
	// to be overridden:
	protected virtual void _uiEntered(Vector3 pos, int index) {}
	protected virtual void _uiTouched(Vector3 pos, int index) {}
	protected virtual void _uiDetouched(Vector3 pos, int index) {}
	protected virtual void _uiCanceled(Vector3 pos, int index) {}
	protected virtual void _uiMoved(Vector3 pos, int index) {}
}
