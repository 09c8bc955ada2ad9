/*
 * Acts as a one-shot button. ButtonTapped is sent as soon as the touch begins, not on release. The
 * tint is cleared after a quarter of a second or on release or cancel, whichever comes first.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Galvelio GUI/Tap Button")]
public class TapButton  : UIEvent {

	public NSpriteBase Target;

	public Color Default = Color.white;
	public Color TapColor = Color.gray;
	
	public bool DoColoring = true;
	
	public int TapSFXIndex = -1;
	
	protected override void Start () {
		base.Start();
		if(Target == null && DoColoring) {
			Target = GetComponent(typeof(NSpriteBase)) as NSpriteBase;
		}
		if(Target == null) {
			DoColoring = false;
		}
	}

	protected override void _uiTouched(Vector3 pos, int index) {
		if(DoColoring) {
			Target.VertexColor = TapColor;
		}
		
		if(TapSFXIndex >= 0) {
			SoundManager.main.PlaySFXSound(TapSFXIndex);
		}
		GameManager.RecieveUIEvent(this, UIEventEvent.ButtonTapped);
		
		// Unity cannot start a coroutine on an inactive object. In that case the tint remains
		// until a release or cancel resets it.
		if(gameObject.active) {
			StartCoroutine(waitAndRestoreColor(.25f));
		}
		
	}	
	
	protected override void _uiDetouched(Vector3 pos, int index) {
		if(DoColoring) {
			Target.VertexColor = Default;
		}
	}

	protected override void _uiCanceled(Vector3 pos, int index) {
		if(DoColoring) {
			Target.VertexColor = Default;
		}
	}
	
	/// <summary>
	/// This checks DoColoring again after the wait, because coloring may have been turned off in
	/// the meantime.
	/// </summary>
	IEnumerator waitAndRestoreColor(float wait) {
		yield return new WaitForSeconds(wait);
		if(DoColoring) {
			Target.VertexColor = Default;
		}
	}
	
}
