/*
 * One enemy placement, holding its area, map and pool slots, type, behaviour, position and
 * movement settings.
 */
using UnityEngine;

public struct PatternUnit
{
	public int AreaIndex;
	public int MapIndex;
	public int UnitIndexInPool;
	public int UnitIndexInArea;
	
	public EnemyType Type;
	public BehaveType Behave;
	public Vector2 LocalPos;
	
	// move params
	public int HalfDistance;
	public int WayToMove;
	public int Dir;
}
