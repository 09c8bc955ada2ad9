/*
 * Turns touch or mouse input into events for colliders and for the whole screen. In each
 * LateUpdate, every input position is converted to a world point through Camera.main and raycast
 * along +z through the Culling layers. The hits go to a Finger, which compares them with the
 * colliders it touched before. The Finger reports Touched, Entered, Moved, Exited or Detouched
 * through callColliderTouches, which looks up the handler registered for that collider. After the
 * collider calls, OnScreenTouchEvent gets the finger's TouchData. The mouse drives finger 0 unless
 * the touch path runs and returns first.
 */
using System.Collections;
using UnityEngine;



/// <summary>
/// State of one tracked touch: its ID, its last world position and the colliders hit by the last
/// raycast.
/// </summary>
class Finger
{
	public int index;
	public Vector2 world2DPos;
	public Collider[] colliders;
	
	public Finger()
	{
	}
	
	/// <summary>
	/// Returns a new instance with colliders null, so a following doMoveColliders treats every hit
	/// as Entered.
	/// </summary>
	public static Finger resetFinger(int index, Vector2 w2d)
	{
		Finger inst = new Finger();
		inst.index = index;
		inst.world2DPos = w2d;
		return inst;
	}
	
	/// <summary>
	/// Stores the hits as the current set and sends Touched to each of them; TouchPos and
	/// World2DPos both get the world position.
	/// </summary>
	public TouchData doTouchingColliders(FingerManager fm, RaycastHit[] c)
	{
		// find all touched colliders
		this.colliders = new Collider[c.Length];
		TouchData td = new TouchData();
		td.ID = this.index;
		td.TouchPos = this.world2DPos;
		td.World2DPos = this.world2DPos;
		
		for(int i=0;i < c.Length;i++)
		{
			this.colliders[i] = c[i].collider;
			fm.callColliderTouches(colliders[i],TouchColliderEvent.Touched,td);
		}
		
		return td;
	}
	
	
	/// <summary>
	/// Hits at release get Detouched and are crossed out of the stored set, and stored colliders
	/// still left get Exited. Example: stored {A,B}, hits {B,C}: B and C are Detouched and A is
	/// Exited.
	/// </summary>
	public TouchData doDetouchingColliders(FingerManager fm, RaycastHit[] c)
	{
		// call Detouched on every current collider.

		TouchData td = new TouchData();
		td.ID = this.index;
		td.TouchPos = this.world2DPos;
		td.World2DPos = this.world2DPos;
		
		for(int i=0;i < c.Length;i++)
		{
			if( colliders != null )
			{
				for(int k=0;k < colliders.Length;k++)
				{
					if( c[i].collider == colliders[k] )
					{
						colliders[k] = null;
					}
				}
			}
			
			fm.callColliderTouches(c[i].collider,TouchColliderEvent.Detouched,td);
		}
		
		// and set every other one to Exited
		if( colliders != null )
		{
			for(int k=0;k < colliders.Length;k++)
			{
				if( colliders[k] != null )
				{
					fm.callColliderTouches(colliders[k],TouchColliderEvent.Exited,td);
				}
			}
		}
		// finally reset the finger
		this.index = -1;
		// The Finger stays in the array in this cleared state; colliders null makes the next move
		// treat every hit as Entered.
		this.world2DPos = Vector2.zero;
		this.colliders = null;
		
		return td;
	}
	
	/// <summary>
	/// Example: stored {A,B}, hits {B,C}: B gets Moved, C gets Entered, A gets Exited, and the
	/// stored set becomes {B,C}.
	/// </summary>
	public TouchData doMoveColliders(FingerManager fm, RaycastHit[] c)
	{
		TouchData td = new TouchData();
		td.ID = this.index;
		td.TouchPos = this.world2DPos;
		td.World2DPos = this.world2DPos;
		
		// check for new colliders ( Entered )
		// and call Moved for the old colliders
		if( colliders != null )
		{
			bool found = false;
			for(int i=0;i < c.Length;i++)
			{
				found = false;
				for(int k=0;k < colliders.Length;k++)
				{
					if( colliders[k] == c[i].collider )
					{
						found = true;
						break;
					}
				}
				
				if( found )
				{
					fm.callColliderTouches(c[i].collider,TouchColliderEvent.Moved,td);
				}else{
					fm.callColliderTouches(c[i].collider,TouchColliderEvent.Entered,td);
				}
			}
			
			// check for colliders that are no longer touched
			for(int i=0;i < colliders.Length;i++)
			{
				found = false;
				for(int k=0;k < c.Length;k++)
				{
					if( c[k].collider == colliders[i] )
					{
						found = true;
						break;
					}
				}
				if( !found )
				{
					fm.callColliderTouches(colliders[i],TouchColliderEvent.Exited,td);
				}
			}
			
			// copy+renew the collider array
			colliders = new Collider[c.Length];
			// Replacing the set means the next frame is compared with this frame's hits.
			for(int i=0;i < c.Length;i++)
			{
				colliders[i] = c[i].collider;
			}
			
		}else{
			// no previous collider exists, so create new collider collection and call Entered
			colliders = new Collider[c.Length];
			// Reached for a fresh Finger or one reset by doDetouchingColliders.
			for(int i=0;i < c.Length;i++)
			{
				colliders[i] = c[i].collider;
				fm.callColliderTouches(c[i].collider,TouchColliderEvent.Entered,td);
			}
		}
		
		return td;
	}
    
}
public class FingerManager : MonoBehaviour
{
    private static FingerManager manager;
	/// <summary>
	/// When set, the touch path runs even in the editor.
	/// </summary>
	public bool UnityRemote;
	
	/// <summary>
	/// When true (the default), the touch path is skipped even on a device and the mouse path runs.
	/// </summary>
	public bool ForceMouseTouch = true;
	/// <summary>
	/// Read once in Awake to size the fingers array; touches beyond this count are ignored.
	/// </summary>
	public int MaxMultitouchFingers = 4;
	public LayerMask Culling;
	
	/// <summary>
	/// Slots are indexed by position in Input.touches, not by fingerId; the fingerId is kept as
	/// Finger.index and reported as TouchData.ID.
	/// </summary>
	Finger[] fingers;
	
	Hashtable touchlisteners;
	
    public static FingerManager main { get { return manager; } }
    public delegate void handleTouchEvent(TouchEvent e, TouchData t);
    public event handleTouchEvent OnScreenTouchEvent;
	
    void Awake()
    {
        manager = this;
		
		fingers = new Finger[MaxMultitouchFingers];
		for(int i=0;i < fingers.Length;i++)
		{
			fingers[i] = new Finger();
		}
		
		touchlisteners = new Hashtable();
    }
    void Start()
    {
    }
	
	public bool isLayerOn(int l)
	{
        // Tests bit l of the mask. Example: Culling 5 has layers 0 and 2 on, so isLayerOn(2) is
        // true.
        return ((int)this.Culling & (1<<l)) != 0;
	}
    public void TurnLayerOff(int l)
    {
        Culling = (Culling & ~(1 << (l & 31)));
    }
    public void TurnLayerOn(int l)
    {
        Culling = (Culling | 1 << (l & 31));
    }
    public void TurnOnAllLayers()
    {
        // -1 has all 32 bits set, turning every layer on.
        Culling = -1;
    }
    public void TurnOffExcept(int l)
    {
        // Culling becomes l itself as a bit mask; passing 4 leaves only layer 2 on.
        Culling = l;
    }
	
	public void RegisterColliderListener(handleTouchColliderEvent e, Collider c)
	{
		// One handler per collider; adding a second one for the same collider throws.
		touchlisteners.Add(c, e);
	}
	public void UnregisterColliderListener(Collider c)
	{
		touchlisteners.Remove(c);
	}
	
	public void callColliderTouches(Collider c, TouchColliderEvent ev, TouchData data)
	{
		// The Hashtable indexer returns null for a missing key, so a hit on an unregistered
		// collider is only logged.
		handleTouchColliderEvent he = touchlisteners[c] as handleTouchColliderEvent;
		if( he != null )
		{
			he(ev, data);
		}else{ 
            Debug.Log("No event found for collider: "+c);
		}
	}
	
	public delegate void handleTouchColliderEvent(TouchColliderEvent e, TouchData t);
	
    void LateUpdate()
    {
        RaycastHit[] cs;
		TouchData td = new TouchData();
		
		// && binds tighter than ||, so this is (mobile player outside the editor) or UnityRemote.
		if( ((Application.platform == RuntimePlatform.IPhonePlayer) || 
			(Application.platform == RuntimePlatform.Android))
			&& !Application.isEditor || this.UnityRemote)
		{
			if( ForceMouseTouch == false )
			{
				Touch[] myTouches = Input.touches;
				// Processes at most MaxMultitouchFingers touches, in the order of Input.touches.
				for(int i=0;i < Mathf.Min(myTouches.Length,this.MaxMultitouchFingers);i++)
				{
					switch(myTouches[i].phase)
					{
					case TouchPhase.Began:
						// Touch.position converts to a Vector3 with z 0, and the cast to Vector2
						// drops the result's z.
						fingers[i] = Finger.resetFinger(myTouches[i].fingerId, (Vector2)Camera.main.ScreenToWorldPoint(myTouches[i].position));
						
						
						// The ray starts at z -1000 and runs 2000 units along +z, so it reaches
						// colliders between z -1000 and 1000 at that point, limited to the Culling
						// layers.
						cs = Physics.RaycastAll(vector3(fingers[i].world2DPos,-1000), Vector3.forward, 2000, Culling);
						td = fingers[i].doTouchingColliders(this,cs);
						
						if( OnScreenTouchEvent != null )
						{
							OnScreenTouchEvent(TouchEvent.Touched,td);
						}
						
						break;
						
					// Canceled is handled exactly like Ended.
					case TouchPhase.Canceled:
					case TouchPhase.Ended:
						fingers[i].world2DPos = (Vector2)Camera.main.ScreenToWorldPoint(myTouches[i].position);
						
						
						cs = Physics.RaycastAll(vector3(fingers[i].world2DPos,-1000), Vector3.forward, 2000,Culling);
						
						td = fingers[i].doDetouchingColliders(this,cs);

						if( OnScreenTouchEvent != null )
						{
							OnScreenTouchEvent(TouchEvent.Detouched,td);
						}
						break;
						
					case TouchPhase.Stationary:
					case TouchPhase.Moved:
						if( fingers[i] != null )
						{
							fingers[i].world2DPos = (Vector2)Camera.main.ScreenToWorldPoint(myTouches[i].position);
							
							
							cs = Physics.RaycastAll(vector3(fingers[i].world2DPos,-1000), Vector3.forward, 2000, Culling);
							td = fingers[i].doMoveColliders(this,cs);

							if( OnScreenTouchEvent != null )
							{
								OnScreenTouchEvent(TouchEvent.Moved,td);
							}
						}else{
							Debug.LogWarning("Finger "+i+" is null!");
						}
						break;
						
					}
				}
				// Returning here keeps the mouse code from also driving finger 0 in the same
				// frame.
				return;
			}
		}
		
		// mouse support
		Vector2 m2d = Input.mousePosition;
		// Only one branch runs per frame; if the button goes down and up in the same frame, only
		// the press is handled.
		if(Input.GetMouseButtonDown(0))
		{
			fingers[0] = Finger.resetFinger(0, (Vector2)Camera.main.ScreenToWorldPoint(m2d));
			
			cs = Physics.RaycastAll(vector3(fingers[0].world2DPos,-1000), Vector3.forward, 2000, Culling);
			td = fingers[0].doTouchingColliders(this,cs);
			
			if( OnScreenTouchEvent != null )
			{
				OnScreenTouchEvent(TouchEvent.Touched,td);
			}
		}else if( Input.GetMouseButtonUp(0) )
		{
			fingers[0].world2DPos = (Vector2)Camera.main.ScreenToWorldPoint(m2d);
			
			cs = Physics.RaycastAll(vector3(fingers[0].world2DPos,-1000), Vector3.forward, 2000, Culling);
			
			td = fingers[0].doDetouchingColliders(this,cs);
			
			if( OnScreenTouchEvent != null )
			{
				OnScreenTouchEvent(TouchEvent.Detouched,td);
			}
		}else if( Input.GetMouseButton(0) )
		{
			fingers[0].world2DPos = (Vector2)Camera.main.ScreenToWorldPoint(m2d);
			
			cs = Physics.RaycastAll(vector3(fingers[0].world2DPos,-1000), Vector3.forward, 2000, Culling);
			td = fingers[0].doMoveColliders(this,cs);
			
			if( OnScreenTouchEvent != null )
			{
				OnScreenTouchEvent(TouchEvent.Moved,td);
			}
		}
    }
	
	/// <summary>
	/// Lifts a 2D world point to 3D at the given z, used for the ray origins.
	/// </summary>
	public static Vector3 vector3(Vector2 v, float z)
	{
		return new Vector3(v.x,v.y,z);
	}
}
