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
