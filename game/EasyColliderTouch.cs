/*
 * Base class for components that react to touches on their own collider. Start registers a handler
 * with FingerManager.main keyed by this collider, and the handler forwards each TouchColliderEvent
 * to one overridable method, passing the touch's world position and ID.
 */
using UnityEngine;

// touch base script for the easy touch collider system
[RequireComponent(typeof(Collider))]
public abstract class EasyColliderTouch : MonoBehaviour
{
    /// <summary>
    /// A subclass that overrides Start must call base.Start or it gets no events.
    /// FingerManager.main must already be set, and registering the same collider twice throws,
    /// because Hashtable.Add rejects duplicate keys.
    /// </summary>
    protected virtual void Start()
    {
		FingerManager.main.RegisterColliderListener(handleColliderEvent,collider);
    }
	
	private void handleColliderEvent(TouchColliderEvent e, TouchData t)
	{
		// call default functions.
		switch(e)
		{
		case TouchColliderEvent.Entered:
			_implColliderEntered(t.World2DPos,t.ID);
			break;
		case TouchColliderEvent.Touched:
			_implColliderTouched(t.World2DPos,t.ID);
			break;
		case TouchColliderEvent.Detouched:
			_implColliderDetouched(t.World2DPos,t.ID);
			break;
		case TouchColliderEvent.Moved:
			_implColliderTouchMoved(t.World2DPos,t.ID);
			break;
		// Exited is delivered as _implColliderTouchCanceled.
		case TouchColliderEvent.Exited:
			_implColliderTouchCanceled(t.World2DPos,t.ID);
			break;
		}
	}
	
	// to be overridden:
	protected virtual void _implColliderEntered(Vector3 pos, int index) {}
	protected virtual void _implColliderTouched(Vector3 pos, int index) {}
	protected virtual void _implColliderDetouched(Vector3 pos, int index) {}
    protected virtual void _implColliderTouchCanceled(Vector3 pos, int index) { }
    protected virtual void _implColliderTouchMoved(Vector3 pos, int index) {}
}
