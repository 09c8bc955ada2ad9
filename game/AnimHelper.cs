/*
 * Maps a flow value between 0 and 1 to an eased value for the given mode; any mode the switch does
 * not handle returns 0.
 */
using UnityEngine;

public static class AnimHelper
{
	public static float getEaseFlow(float flow, EaseMode easemode)
	{
		switch(easemode)
		{
		case EaseMode.CubicInOut:
			return flow * 2 < 1 ?  flow * flow * flow * 4 : ((flow - 1) * (flow - 1) * (flow - 1) * 8 + 1) / 2 + 0.5f;
			
		case EaseMode.Linear:
			return flow;
		
		case EaseMode.CubicIn:
			return flow * flow * flow;
			
		case EaseMode.CubicOut:
			return (flow - 1) * (flow - 1) * (flow - 1) + 1;
		}
		
		return 0;
	}
}
