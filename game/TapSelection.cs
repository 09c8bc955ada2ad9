/*
 * Works as an on/off toggle that flips Selected when the touch is released. Each flip sends
 * OptionSelected or OptionUnselected. updateSelection shows the frame that matches the state:
 * SelectedIndex when selected, DefaultIndex otherwise. Awake finds Target if needed and applies
 * the serialized state.
 */
using UnityEngine;

[AddComponentMenu("Galvelio GUI/Tap Selection")]
public class TapSelection : UIEvent {
	
	public FSprite Target;

	public int DefaultIndex;
	public int SelectedIndex;

	public int DefaultDisabled = 0;
	public int SelectedDisabled = 0;

	public Color Default = Color.white;
	public Color TapColor = Color.gray;

	public int TapSFXIndex = -1;
	
	
	public bool DoRecting = true;
	public bool DoColoring = true;
	
	
	[SerializeField]
	private bool _Selected = false;
	
	/// <summary>
	/// The setter refreshes the frame on every assignment, even when the value is unchanged.
	/// </summary>
	public bool Selected { 
		get { return _Selected; } 
		set { 
				_Selected = value; 
				updateSelection();
			} 
	}
	
	void Awake() {
		if(Target == null && DoRecting) {
			Target = GetComponent(typeof(FSprite)) as FSprite;
		}
		// With no sprite found, both frame switching and tinting are turned off, but Selected is
		// still tracked and events are still sent.
		if(Target == null) {
			DoRecting = false;
			DoColoring = false;
		}
		updateSelection();
	}
	
	
	protected override void _uiTouched(Vector3 pos, int index) {
		if(DoColoring) {
			Target.VertexColor = TapColor;
		}
	}	
	
	protected override void _uiDetouched(Vector3 pos, int index) {
		// The toggle happens only on release, so a canceled touch leaves the selection unchanged.
		Selected = !Selected;
		if(TapSFXIndex >= 0) {
			SoundManager.main.PlaySFXSound(TapSFXIndex);
		}
		if(DoColoring) {
			Target.VertexColor = Default;
		}
		
		if(Selected) {
			GameManager.RecieveUIEvent(this, UIEventEvent.OptionSelected);
		}
		else {
			GameManager.RecieveUIEvent(this, UIEventEvent.OptionUnselected);
		}

	}

	protected override void _uiCanceled(Vector3 pos, int index) {
		
		if(DoColoring) {
			Target.VertexColor = Default;
		}
	}
	
	private void updateSelection() {
		if(!DoRecting) { return; }
		Target.CurrentFrame = (_Selected)? SelectedIndex : DefaultIndex;
	}
	

}
