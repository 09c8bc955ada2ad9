/*
 * Touch payload and event kinds; collider events add Entered and Exited to the plain touch phases.
 */
using UnityEngine;
public struct TouchData
	{
		public int ID;
		public Vector2 TouchPos;
		public Vector2 World2DPos;
	}

public enum TouchColliderEvent{
	Entered,
	Exited,
	Touched,
	Detouched,
	Moved
}

public enum TouchEvent{
	Touched,
	Detouched,
	Moved
}
