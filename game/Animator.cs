using UnityEngine;
using System.Collections;

[AddComponentMenu("Galvelio 2D/Animator")]
// Simple class to animate any NSprite property. e.g. Position, Rotation
public class Animator : MonoBehaviour
{
	[HideInInspector]
	public NSpriteBase TargetSprite;
	
	private Vector2 start_size;
	private Vector2 target_size;
	private Vector3 start_pos;
	private Vector3 target_pos;
	private float target_z;
	private float start_a;
	private float target_a;
	private Quaternion start_z;
	private Color start_vc;
	private Color target_vc;
	private ActionSetting Fade;
	private ActionSetting Move;
	private ActionSetting Rotate;
	private ActionSetting Scale;
	private ActionSetting VertexColor;
	
	private float flow_synch;
	
	// Each Stop method counts its stops, so a delayed start still waiting sees that it was stopped.
	private int fade_stops, move_stops, rotate_stops, scale_stops, color_stops;
	
	void Awake()
	{
		_CheckForDisabling();
	}
	
	/// <summary>
	/// Turns the component off when nothing is playing, so Update stops running until a new action
	/// re-enables it.
	/// </summary>
	void _CheckForDisabling()
	{
		if(!this.Fade.playing && !this.Move.playing && !this.Rotate.playing && !this.Scale.playing && !this.VertexColor.playing)
		{
			this.enabled = false;
		}
	}
	
	void _CommonActionCheck(ref ActionSetting act)
	{
		// A PlayCount of 0 or less never ends, and the action loops forever.
		if(act.playedcount >= act.PlayCount && act.PlayCount > 0)
		{
			act.playing = false;
			// --> here for anim end														
			act.SendEvent(this, AnimatorEvent.EndPlay);
			// Only the disable end actions are applied here. Any other end action just stops.
			if(act.ActionEnd == AnimatorEndAct.DisableGameObject)
				this.TargetSprite.gameObject.active = false;
			else if(act.ActionEnd == AnimatorEndAct.DisableGOResc)
				this.TargetSprite.gameObject.SetActiveRecursively(false);
			
			
			
			_CheckForDisabling();
		}
		else
		{
			if(!act.PingPong)
			{
				act.SendEvent(this, AnimatorEvent.EndLoop);
				act.flow = 0;
				// --> here for each loop
			}
			else
			{
				// --> here for each loop
				act.SendEvent(this, AnimatorEvent.EndLoop);
				// In ping-pong, flow was clamped to 0 or 1, so the direction flips back from
				// whichever end was reached.
				if(act.flow == 0)
					act.playDir = 1;
				else
					act.playDir = -1;
			}
		}
	}
	
	void Update()
	{
		if(Fade.playing)
		{		
			// Flow advances by 1/Duration per second. A Duration of 0 makes this infinite and ends
			// the pass in one frame.
			Fade.flow += Time.deltaTime * (1 / Fade.Duration) * Fade.playDir;
			if(Fade.flow >= 1 || (Fade.flow <= 0 && Fade.playDir == -1))
			{
				Fade.flow = Fade.flow >= 1 ? 1 : 0;
				Fade.playedcount++;
				// Targets are stored as deltas from the start, so an ease of 1 lands exactly on
				// the requested value.
				TargetSprite.SetAlpha(start_a + target_a * Fade.ease_flow());
				_CommonActionCheck(ref Fade);
			}
			else
			{
				TargetSprite.SetAlpha(start_a + target_a * Fade.ease_flow());
			}
		}
		if(VertexColor.playing)
		{		
			VertexColor.flow += Time.deltaTime * (1 / VertexColor.Duration) * VertexColor.playDir;
			if(VertexColor.flow >= 1 || (VertexColor.flow <= 0 && VertexColor.playDir == -1))
			{
				VertexColor.flow = VertexColor.flow >= 1 ? 1 : 0;
				VertexColor.playedcount++;
				TargetSprite.SetColor(start_vc + target_vc * VertexColor.ease_flow());
				_CommonActionCheck(ref VertexColor);
			}
			else
			{
				TargetSprite.SetColor(start_vc + target_vc * VertexColor.ease_flow());
			}
		}
		if(Rotate.playing)
		{
			Rotate.flow += Time.deltaTime * (1 / Rotate.Duration) * Rotate.playDir;
			if(Rotate.flow >= 1 || (Rotate.flow <= 0 && Rotate.playDir == -1))
			{
				Rotate.flow = Rotate.flow >= 1 ? 1 : 0;
				Rotate.playedcount++;
				// Rotation is applied relative to the starting rotation, by the eased share of the
				// angle delta.
				TargetSprite.transform.localRotation = start_z * Quaternion.Euler(0,0,Rotate.ease_flow() * target_z);
				_CommonActionCheck(ref Rotate);
			}
			else
			{
				TargetSprite.transform.localRotation = start_z * Quaternion.Euler(0,0,Rotate.ease_flow() * target_z);
			}
		}
		if(Move.playing)
		{
			Move.flow += Time.deltaTime * (1 / Move.Duration) * Move.playDir;
			if(Move.flow >= 1 || (Move.flow <= 0 && Move.playDir == -1))
			{
				Move.flow = Move.flow >= 1 ? 1 : 0;
				Move.playedcount++;
				TargetSprite.transform.localPosition = start_pos + Move.ease_flow() * target_pos;
				_CommonActionCheck(ref Move);
			}
			else
			{
				TargetSprite.transform.localPosition = start_pos + Move.ease_flow() * target_pos;
			}
		}
		if(Scale.playing)
		{
			Scale.flow += Time.deltaTime * (1 / Scale.Duration) * Scale.playDir;
			if(Scale.flow >= 1 || (Scale.flow <= 0 && Scale.playDir == -1))
			{
				Scale.flow = Scale.flow >= 1 ? 1 : 0;
				Scale.playedcount++;
				TargetSprite.Size = start_size + Scale.ease_flow() * target_size;
				_CommonActionCheck(ref Scale);
			}
			else
			{
				TargetSprite.Size = start_size + Scale.ease_flow() * target_size;
			}
		}
		
		// Runs after every action, so the component disables itself once the last action finishes.
		_CheckForDisabling();
	}
	
	public bool isColoring()
	{
		return this.VertexColor.playing;
	}
	
	public bool isFading()
	{
		return this.Fade.playing;
	}
	
	public bool isMoving()
	{
		return this.Move.playing;
	}
	
	public bool isScaling()
	{
		return this.Scale.playing;
	}
	
	public bool isRotating()
	{
		return this.Rotate.playing;
	}
	
	public bool isPlaying()
	{
		return this.isRotating () || this.isScaling () || this.isMoving () || this.isFading () || this.isColoring ();
	}
	
	public void StopColoring()
	{
		VertexColor.playing = false;
		// Also cancels a delayed start that is still waiting.
		color_stops++;
	}
	
	public void StopFade()
	{
		Fade.playing = false;
		fade_stops++;
	}
	
	public void StopMove()
	{
		Move.playing = false;
		move_stops++;
	}
	
	public void StopScale()
	{
		Scale.playing = false;
		scale_stops++;
	}
	
	public void StopRotate()
	{
		Rotate.playing = false;
		rotate_stops++;
	}
	
	public void StopAll()
	{
		Rotate.playing = Scale.playing = Move.playing = Fade.playing = this.VertexColor.playing = false;
		StopAllCoroutines();
	}
	
	
	IEnumerator _FadeTo(float alpha, float wait)
	{
		// After the delay, the stored setting is reused, so this call must come after Fade is
		// assigned.
		int stops = fade_stops;
		yield return new WaitForSeconds(wait);
		if(stops == fade_stops)
			FadeTo(alpha, Fade);
	}
	
	/// <summary>
	/// Fads the target sprite.
	/// </summary>
	/// <param name='alpha'>
	/// Target Alpha value
	/// </param>
	/// <param name='wait'>
	/// Time to wait before action applied in Seconds
	/// </param>
	/// <param name='setting'>
	/// Action setting e.g. PlayCount, Easing, etc
	/// </param>
	public void FadeTo(float alpha, float wait, ActionSetting setting)
	{
		// Assigned before the coroutine starts, because the delayed call reads Fade back.
		Fade = setting;
		StartCoroutine(_FadeTo(alpha,wait));
	}
	
	/// <summary>
	/// Fads the target sprite.
	/// </summary>
	/// <param name='alpha'>
	/// Target Alpha value
	/// </param>
	/// <param name='setting'>
	/// Action setting e.g. PlayCount, Easing, etc
	/// </param>
	public void FadeTo(float alpha, ActionSetting setting)
	{
		// Re-enables Update, which may have been turned off when the last action ended.
		if(!this.enabled)
			this.enabled = true;
		Fade = setting;
		Fade.playing = true;
		start_a = TargetSprite.VertexColor.a;
		// Stored as the change from the current alpha. Example: from 0.2 to 1 gives 0.8.
		target_a = alpha - start_a;
		this.Fade.SendEvent(this, AnimatorEvent.StartPlay);
	}
	
	IEnumerator _RotateZTo(float z, float wait)
	{
		int stops = rotate_stops;
		yield return new WaitForSeconds(wait);
		if(stops == rotate_stops)
			RotateZTo(z, Rotate);
	}
	
	/// <summary>
	/// Rotate target sprite
	/// </summary>
	/// <param name='z'>
	/// Target Z axisi angle
	/// </param>
	/// <param name='wait'>
	/// Time to wait before action applied in Seconds
	/// </param>
	/// <param name='setting'>
	/// Action setting e.g. PlayCount, Easing, etc
	/// </param>
	public void RotateZTo(float z, float wait, ActionSetting setting)
	{
		Rotate = setting;
		StartCoroutine(_RotateZTo(z, wait));
	}
	
	/// <summary>
	/// Rotate target sprite
	/// </summary>
	/// <param name='z'>
	/// Target Z axisi angle.
	/// </param>
	/// <param name='setting'>
	/// Action setting e.g. PlayCount, Easing, etc
	/// </param>
	public void RotateZTo(float z, ActionSetting setting)
	{
		if(!this.enabled)
			this.enabled = true;
		Rotate = setting;
		Rotate.playing = true;
		start_z = TargetSprite.transform.localRotation;
		// The delta uses Euler z in the range 0 to 360. Example: from 350 to 10 gives -340, the
		// long way round.
		target_z = z - start_z.eulerAngles.z;
		this.Rotate.SendEvent(this, AnimatorEvent.StartPlay);
	}
	
	IEnumerator _MoveTo(Vector3 pos, float wait)
	{
		int stops = move_stops;
		yield return new WaitForSeconds(wait);
		if(stops == move_stops)
			MoveTo(pos, Move);
	}
	
	/// <summary>
	/// Move target sprite
	/// </summary>
	/// <param name='pos'>
	/// Target position
	/// </param>
	/// <param name='wait'>
	/// Time to wait before action applied in Seconds
	/// </param>
	/// <param name='setting'>
	/// Action setting e.g. PlayCount, Easing, etc
	/// </param>
	public void MoveTo(Vector3 pos, float wait, ActionSetting setting)
	{
		Move = setting;
		StartCoroutine(_MoveTo(pos, wait));
	}
	
	/// <summary>
	/// Move target sprite
	/// </summary>
	/// <param name='pos'>
	/// Target position.
	/// </param>
	/// <param name='setting'>
	/// Action setting e.g. PlayCount, Easing, etc
	/// </param>
	public void MoveTo(Vector3 pos, ActionSetting setting)
	{
		if(!this.enabled)
			this.enabled = true;
		Move = setting;
		Move.playing = true;
		start_pos = TargetSprite.transform.localPosition;
		// Position and target are both local, so pos is in the parent's space.
		target_pos = pos - start_pos;
		this.Move.SendEvent(this, AnimatorEvent.StartPlay);
	}
	
	IEnumerator _ScaleTo(Vector2 size, float wait)
	{
		int stops = scale_stops;
		yield return new WaitForSeconds(wait);
		if(stops == scale_stops)
			ScaleTo(size, Scale);
	}
	
	/// <summary>
	/// Scale target sprite
	/// </summary>
	/// <param name='size'>
	/// Target size
	/// </param>
	/// <param name='wait'>
	/// Time to wait before action applied in Seconds
	/// </param>
	/// <param name='setting'>
	/// Action setting e.g. PlayCount, Easing, etc
	/// </param> 
	public void ScaleTo(Vector2 size, float wait, ActionSetting setting)
	{
		Scale = setting;
		StartCoroutine(_ScaleTo(size, wait));
	}
	
	/// <summary>
	/// Scale target sprite
	/// </summary>
	/// <param name='size'>
	/// Target size.
	/// </param>
	/// <param name='setting'>
	/// Action setting e.g. PlayCount, Easing, etc
	/// </param>
	public void ScaleTo(Vector2 size, ActionSetting setting)
	{
		if(!this.enabled)
			this.enabled = true;
		Scale = setting;
		Scale.playing = true;
		start_size = TargetSprite.Size;
		target_size = size - start_size;
		this.Scale.SendEvent(this, AnimatorEvent.StartPlay);
	}
	
	IEnumerator _VertexColorTo(Color c, float wait)
	{
		int stops = color_stops;
		yield return new WaitForSeconds(wait);
		if(stops == color_stops)
			VertexColorTo(c, VertexColor);
	}
	
	/// <summary>
	/// Colorize target sprite
	/// </summary>
	/// <param name='c'>
	/// Target color
	/// </param>
	/// <param name='wait'>
	/// Time to wait before action applied in Seconds
	/// </param>
	/// <param name='setting'>
	/// Action setting e.g. PlayCount, Easing, etc
	/// </param>
	public void VertexColorTo(Color c, float wait, ActionSetting setting)
	{
		VertexColor = setting;
		StartCoroutine(_VertexColorTo(c, wait));
	}
	
	/// <summary>
	/// Colorize target sprite
	/// </summary>
	/// <param name='c'>
	/// Target color.
	/// </param>
	/// <param name='setting'>
	/// Action setting e.g. PlayCount, Easing, etc
	/// </param>
	public void VertexColorTo(Color c, ActionSetting setting)
	{
		if(!this.enabled)
			this.enabled = true;
		VertexColor = setting;
		VertexColor.playing = true;
		start_vc = TargetSprite.VertexColor;
		// Colour is added per channel, alpha included, at the eased share of the difference.
		target_vc = c - start_vc;
		this.VertexColor.SendEvent(this, AnimatorEvent.StartPlay);
	}
}
