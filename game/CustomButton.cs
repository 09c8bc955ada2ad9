/*
 * Gives press-and-hold feedback for a touch control and forwards each touch phase to GameManager
 * as a CButton_ event. While a finger is down, Target is tinted with TapColor, and Default is
 * restored on release or cancel. Sound effects play only for indices zero or above. Each handler
 * stores the latest touch position in currentpos and LastEventPos. downpos is set only when the
 * touch begins, so _uiMoved can compare later positions against it.
 */
using UnityEngine;
using System;

public class CustomButton : UIEvent {

	public NSpriteBase Target;
	
	public bool DiableOnMove;

	public Color Default = Color.white;
	public Color TapColor = Color.gray;
	
	public bool DoColoring = true;
	
	public int TouchSFXIndex = -1;
	public int DeTouchSFXIndex = -1;

	[NonSerialized]
	public Vector3 downpos = Vector3.zero;
	
	[NonSerialized]
	public Vector3 currentpos;
	
	/// <summary>
	/// If coloring is wanted and no Target is given, the NSpriteBase on the same object is used. If
	/// none is found, coloring is switched off, so no handler ever dereferences a null Target.
	/// </summary>
	protected override void Start () {
		base.Start();
		if(Target == null && DoColoring) {
			Target = GetComponent(typeof(NSpriteBase)) as NSpriteBase;
		}
		if(Target == null) {
			DoColoring = false;
		}
	}

	
	protected override void _uiEntered(Vector3 pos, int index) {
		if(DoColoring) {
			Target.VertexColor = TapColor;
		}
		
		// The chained assignment sets all three fields to pos. downpos then stays fixed until the
		// next touch begins.
		LastEventPos = (downpos = currentpos = pos);
		
		if(TouchSFXIndex >= 0) {
			SoundManager.main.PlaySFXSound(TouchSFXIndex);
		}
		GameManager.RecieveUIEvent(this, UIEventEvent.CButton_Touched);
	}
	
	protected override void _uiTouched(Vector3 pos, int index) {
		if(DoColoring) {
			Target.VertexColor = TapColor;
		}
	
		LastEventPos = (downpos = currentpos = pos);
		
		if(TouchSFXIndex >= 0) {
			SoundManager.main.PlaySFXSound(TouchSFXIndex);
		}
		GameManager.RecieveUIEvent(this, UIEventEvent.CButton_Touched);
		
	}
	
	protected override void _uiDetouched(Vector3 pos, int index) {
		if(DoColoring) {
			Target.VertexColor = Default;
		}
		
		if(DeTouchSFXIndex >= 0) {
			SoundManager.main.PlaySFXSound(DeTouchSFXIndex);
		}
		
		LastEventPos = currentpos = pos;
		
		GameManager.RecieveUIEvent(this, UIEventEvent.CButton_Detouched);

		
	}

	/// <summary>
	/// Unlike a release, a cancel plays no sound.
	/// </summary>
	protected override void _uiCanceled(Vector3 pos, int index) {
		
		if(DoColoring) {
			Target.VertexColor = Default;
		}
		LastEventPos = currentpos = pos;

		GameManager.RecieveUIEvent(this, UIEventEvent.CButton_Canceled);
		
	}
	
	protected override void _uiMoved(Vector3 pos, int index) {
		
		if(DiableOnMove) {
			// Vector3.Equals compares components exactly, so any drift from downpos clears
			// down_on_me and restores the color. The Moved event is still sent afterwards.
			if(down_on_me && !pos.Equals(downpos)) {
				down_on_me = false;
				
				if(DoColoring) {
					Target.VertexColor = Default;
				}
			}
		}		
		
		LastEventPos = currentpos = pos;
		GameManager.RecieveUIEvent(this, UIEventEvent.CButton_Moved);
	}
}
