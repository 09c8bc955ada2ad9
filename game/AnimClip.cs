using UnityEngine;

[System.Serializable]
public class AnimClip : AnimDef
{
	/// <summary>
	/// Number of frame in clip
	/// </summary>
	public int Frames;
	 
	/// <summary>
	/// Top left pixel of clip texture frames
	/// </summary>
	public int x;
	
	/// <summary>
	/// Top left pixel of clip texture frames
	/// </summary>
	public int y;
	
	/// <summary>
	/// Rows numbers of clip frames
	/// </summary>
	public int Rows;
	
	/// <summary>
	/// Columns number of clip frames
	/// </summary>
	public int Columns;
	
	/// <summary>
	/// Width of each cell in pixels
	/// </summary>
	public int CellWidth;
	
	/// <summary>
	/// Height of each cell in pixels
	/// </summary>
	public int CellHeight;
}
