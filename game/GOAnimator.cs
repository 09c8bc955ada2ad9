using UnityEngine;
using System.Collections;

/// <summary>
/// Tweens local position and local z rotation in Update. It disables itself when neither action is
/// playing, and MoveTo or RotateZTo turn it back on.
/// </summary>
public class GOAnimator : MonoBehaviour {

	private Vector3 start_pos;		// Starting position at the beginning of whole movement
	private Vector3 target_pos;		// The target position to reach
	
	private float target_z;
	private Quaternion start_z;
	
	
	private ActionSetting Move;
	private ActionSetting Rotate;
	
	// Each Stop method counts its stops, so a delayed start still waiting sees that it was stopped.
	private int move_stops, rotate_stops;
	
	/// <summary>
	/// Starts disabled when nothing is playing, so Update costs nothing until a move or rotation
	/// begins.
	/// </summary>
	void Awake() {
		_CheckForDisabling();
		
	}
	
	void _CheckForDisabling() {
		if(!Move.playing && !Rotate.playing) {
			enabled = false;
		}
	}
	
	/// <summary>
	/// Runs when an action reaches an end of its range. It stops after PlayCount plays only when
	/// PlayCount is above 0; otherwise the action repeats without end. Without PingPong, flow
	/// restarts at 0. With PingPong, it turns back from 1 and forward again from 0.
	/// </summary>
	void _CommonActionCheck(ref ActionSetting act) {
		if(act.playedcount >= act.PlayCount && act.PlayCount > 0) {
			act.playing = false;
			act.SendEvent(this, AnimatorEvent.EndPlay);
			if(act.ActionEnd == AnimatorEndAct.DisableGameObject) {
				gameObject.active = false;
			}
			else if(act.ActionEnd == AnimatorEndAct.DisableGOResc) {
				gameObject.SetActiveRecursively(false);
			}
			_CheckForDisabling();
		}
		else {
			if(!act.PingPong) {
				act.SendEvent(this, AnimatorEvent.EndLoop);
				act.flow = 0;
			}
			else {
				act.SendEvent(this, AnimatorEvent.EndLoop);
				if(act.flow == 0) {
					act.playDir = 1;
				}
				else {
					act.playDir = -1;
				}
			}
		}
	}
	
	// This function is short enough to run faster each frame instead of coroutins
	void Update () {
		if(Rotate.playing) {
			// Each frame adds deltaTime / Duration in the play direction. For example, Duration 2
			// at 30 fps adds about 0.0167 per frame.
			Rotate.flow += Time.deltaTime * (1f/Rotate.Duration) * Rotate.playDir;
			if(Rotate.flow >= 1 || (Rotate.flow <= 0 && Rotate.playDir == -1)) {
				// Snaps to the exact end so the last pose sits on start or target before the end
				// check.
				Rotate.flow = (Rotate.flow >= 1)? 1 : 0;
				Rotate.playedcount ++;
				// target_z is a turn relative to start_z, so eased 1 gives the start rotation plus
				// that turn.
				transform.localRotation = start_z * Quaternion.Euler(0,0,Rotate.ease_flow() * target_z);
				_CommonActionCheck(ref Rotate);
			}
			else {
				transform.localRotation = start_z * Quaternion.Euler(0,0,Rotate.ease_flow() * target_z);
			}
		}
		if(Move.playing) {
			Move.flow += Time.deltaTime * (1f/Move.Duration) * Move.playDir;
			if(Move.flow >= 1 || (Move.flow <= 0 && Move.playDir == -1)) {
				Move.flow = (Move.flow >= 1)? 1 : 0;
				Move.playedcount ++;
				// target_pos is an offset from start_pos, not the absolute target.
				transform.localPosition = start_pos + Move.ease_flow() * target_pos;
				_CommonActionCheck(ref Move);
			}
			else {
				transform.localPosition = start_pos + Move.ease_flow() * target_pos;
			}
		}
	}
	

	public bool isMoving() {
		return Move.playing;
	}
	
	public bool isRotating() {
		return Rotate.playing;
	}
	
	
	public void StopMove() { 
		Move.playing = false;
		move_stops++;
	}
	public void StopRotate() {
		Rotate.playing = false;
		rotate_stops++;
	}
	/// <summary>
	/// Only stops delayed starts still waiting. Actions already playing keep running, because their
	/// playing flags are untouched.
	/// </summary>
	public void StopAll() {
		StopAllCoroutines(); 		
	}
	
	IEnumerator _RotateZTo( float  z,  float wait) {
		int stops = rotate_stops;
		yield return new WaitForSeconds(wait);
		// Uses the Rotate stored when the delay was scheduled; a RotateZTo call during the wait
		// replaces it.
		if(stops == rotate_stops) { RotateZTo(z, Rotate); }
	}
	
	
	/// <summary>
	/// Rotates GameObject (in this case UIObject) in local coordinate around z axis
	/// </summary>
	/// <param name="z">
	/// Target angle around z axis.
	/// </param>
	/// <param name="wait">
	/// Wait time before starting the movement.
	/// </param>
	/// <param name="setting">
	/// ActionSetting containing Loop, PingPong, Duration, etc.
	/// </param>
	public void RotateZTo( float  z,  float wait,  ActionSetting setting) {
		// The setting is stored now, but the start rotation is read only after the wait.
		Rotate = setting;
		StartCoroutine(_RotateZTo(z, wait));      
	}

	public void RotateZTo( float z,  ActionSetting setting) {
		if(!enabled) { enabled = true; }
		Rotate = setting;
		Rotate.playing = true;
		start_z = transform.localRotation;
		// For example, from 30° with z = 90 this is a 60° turn. Euler z reads back as 0 to 360, so
		// z = -10 from 30 gives -40.
		target_z = z - start_z.eulerAngles.z;
		Rotate.SendEvent(this, AnimatorEvent.StartPlay);
	}

	IEnumerator _MoveTo(Vector3 pos, float wait) {
		int stops = move_stops;
		yield return new WaitForSeconds(wait);
		if(stops == move_stops) { MoveTo(pos, Move); }
	}

	public void MoveTo(Vector3 pos, float wait, ActionSetting  setting) {
		Move = setting;
		StartCoroutine(_MoveTo(pos, wait));      
	}
	
	/// <summary>
	/// Moves a GameObject in local coordinates
	/// </summary>
	/// <param name="pos">
	/// Target position.
	/// </param>
	/// <param name="setting">
	/// ActionSetting containing Loop, PingPong, Duration, etc.
	/// </param>
	public void MoveTo(Vector3 pos,  ActionSetting setting) {
		if(!enabled) { enabled = true; }
		Move = setting;
		Move.playing = true;
		start_pos = transform.localPosition;
		// For example, moving from (1,0,0) to (4,2,0) stores (3,2,0).
		target_pos = pos - start_pos;
		Move.SendEvent(this, AnimatorEvent.StartPlay);
	}
}
