using UnityEngine;

[System.Serializable]
public class AnimFrame : AnimDef
{
    /// <summary>
    /// Set of animation frame textures respectively
    /// </summary>
    public Texture2D[] Frames;

    /// <summary>
    /// Coords of each frame, is generated automatically
    /// </summary>
    [HideInInspector]
	public Rect[] FrameRect;	
}
