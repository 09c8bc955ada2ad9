/*
 * Lets the player drag a menu root vertically while the menu is open, then springs it back.
 * FingerManager touch events record the start point and an offset, and Update applies that offset
 * to RootTransform. Releasing starts a GOAnimator move back to DefaultPosition, and new touches
 * are ignored until that move ends.
 */
using UnityEngine;

public class Scroller : MonoBehaviour {
	//初始化位
	public Vector3 DefaultPosition;
	public GOAnimator RootHandle;
	public Transform RootTransform;
	public float MaxDeltaValue = 200;
	public float StayTime = 2;
	public float MinDeltaToScroll = 10;
	public float ReturnDuration = 1; 
	//控制
	private float touch_value;
	private Vector2 touchpos;
	private bool reseting;
	private bool touched;

	void Start()
	{
		touch_value = 0;
		FingerManager.main.OnScreenTouchEvent += delegate(TouchEvent e, TouchData t) {
			if(!UIMenu.main.isMenuOpen)
				return;
			
			switch(e)
			{
			case TouchEvent.Touched:
				if(reseting)
					break;
				touchpos = t.World2DPos;
				touched = true;
				break;
			
			case TouchEvent.Detouched:
				if(touched)
				{
					ResetScroll();
					touched = false;
				}
				break;
			
			case TouchEvent.Moved:
				//update touch value
				if(touched)
				{
					// The dead zone is subtracted so scrolling starts from zero: with
					// MinDeltaToScroll 10 and MaxDeltaValue 200, a 25-unit drag gives 15, a
					// 300-unit drag clamps to 200, and a 5-unit drag leaves touch_value unchanged.
					float val = (t.World2DPos.y - touchpos.y);
					if(val >= MinDeltaToScroll)
						touch_value = Mathf.Clamp(val - MinDeltaToScroll, -MaxDeltaValue, MaxDeltaValue);
					else if(val <= -MinDeltaToScroll)
						touch_value = Mathf.Clamp(val + MinDeltaToScroll, -MaxDeltaValue, MaxDeltaValue);
				}
				break;
			}
		};
	}
	
	void ResetScroll()
	{
		reseting = true;
		touch_value = 0;
		RootHandle.MoveTo(DefaultPosition, StayTime, ActionSetting.ParamsGOAnimator(ReturnDuration, 1, true, EaseMode.CubicOut, AnimatorEndAct.Nothing,
				
				delegate(GOAnimator a, AnimatorEvent e) {
					if(e == AnimatorEvent.EndPlay)
					{
						// Dragging is blocked until the return animation reports EndPlay.
						reseting = false;
					}
				})
		);
	}
	
	void Update()
	{
		// Position is driven only while touched and not resetting, so the return animation is not
		// overwritten.
		if(UIMenu.main.isMenuOpen && !reseting && touched)
		RootTransform.localPosition = DefaultPosition + new Vector3(0, touch_value, 0);
	}
}
