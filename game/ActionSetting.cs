using UnityEngine;

/// <summary>
/// A value type, so each Animator field holds its own copy, and callers must pass it by ref or
/// reassign it to change it.
/// </summary>
public struct ActionSetting
{
	public delegate void HandleAnimatorEvent(Animator anim,AnimatorEvent ev);
	
	public delegate void HandleGOAnimatorEvent(GOAnimator anim,AnimatorEvent ev);
	
	/// <summary>
	/// Total time in Second to perform an Action
	/// </summary>
	public float Duration;
	
	/// <summary>
	/// Should this Action perform with PingPong style
	/// </summary>
	public bool PingPong;
	
	/// <summary>
	/// How many times should current Action looping
	/// </summary>
	public int PlayCount;
	
	/// <summary>
	/// Easing for Flow value
	/// </summary>
	public EaseMode ActionEase;
	
	/// <summary>
	/// Action on ends of animation 
	/// </summary>
	public AnimatorEndAct ActionEnd;
	
	/// <summary>
	/// Determine wether current action is playing, DON'T change it.
	/// </summary>
	public bool playing;
	
	/// <summary>
	/// Sensitive [0,1], DON'T change it.
	/// </summary>
	public float flow;
	
	/// <summary>
	/// Direction of playing [-1,1] , DON'T change it
	/// </summary>
	public int playDir; 		
	
	/// <summary>
	/// Count of animation played. DON'T change it
	/// </summary>
	public int playedcount;
	
	/// <summary>
	/// Functions to called while Action Event invoke
	/// </summary>
	public HandleAnimatorEvent ev;
	
	/// <summary>
	/// Functions to called while Action Event invoke
	/// </summary>
	public HandleGOAnimatorEvent go_ev;
	
	/// <summary>
	/// The struct needs every field assigned before it is returned, so all of them are set here.
	/// </summary>
	public static ActionSetting ParamsGOAnimator(float dur, int pc, bool pp, EaseMode em, AnimatorEndAct end, HandleGOAnimatorEvent handle)
	{
		ActionSetting a;
		a.playing = false;
		a.flow = 0f;
		a.playedcount = 0;
		a.playDir = 1;		
		a.ActionEnd = end;
		a.Duration = dur;
		a.PlayCount = pc;
		a.ActionEase = em;
		a.PingPong = pp;
		a.go_ev = handle;
		a.ev = null;
		return a;
	}
	
	public static ActionSetting ParamsAnimator(float dur, int pc, bool pp, EaseMode em = EaseMode.Linear, AnimatorEndAct end = AnimatorEndAct.Nothing, HandleAnimatorEvent handle = null)
	{
		ActionSetting a;
		a.playing = false;
		a.flow = 0f;
		a.playedcount = 0;
		a.playDir = 1;		
		a.ActionEnd = end;
		a.Duration = dur;
		a.PlayCount = pc;
		a.ActionEase = em;
		a.PingPong = pp;
		a.go_ev = null;
		a.ev = handle;
		return a;
	}
	
	/// <summary>
	/// Clears the play state first, so a reused setting starts a fresh pass.
	/// </summary>
	public void ResetAction(float dur, int pc, bool pp, EaseMode em, AnimatorEndAct end)
	{
		ResetPlayParams();
		
		this.Duration = dur;
		this.PlayCount = pc;
		this.ActionEase = em;
		this.PingPong = pp;
		this.ActionEnd = end;
	}
	
	public void ResetPlayParams()
	{
		playing = false;
		flow = 0;
		playedcount = 0;
		playDir = 1;
	}
	
	/// <summary>
	/// Unknown modes fall back to linear here.
	/// </summary>
	public float ease_flow()
	{
		switch(this.ActionEase)
		{
		case EaseMode.CubicInOut:
			return flow * 2 < 1 ? flow * flow * flow * 4 : ((flow - 1) * (flow - 1) * (flow - 1) * 8 + 1) / 2 + 0.5f;
		
		case EaseMode.CubicIn:
			return flow * flow * flow;
			
		case EaseMode.CubicOut:
			return (flow - 1) * (flow - 1) * (flow - 1) + 1;
		}
		return flow;
	}
	
	public void SendEvent(Animator a, AnimatorEvent e)
	{
		if(ev!= null)
			ev(a, e);
	}
	
	public void SendEvent(GOAnimator a, AnimatorEvent e)
	{
		if(go_ev != null)
			go_ev(a, e);
	}
}
