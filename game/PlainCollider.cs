/*
 * Forwards this collider's trigger events to Plain.main; ongoing overlaps are reported as repeated
 * enters.
 */
using UnityEngine;

public class PlainCollider : MonoBehaviour
{
	/*碰撞信息转发给Plain处理*/
	public void OnTriggerEnter(Collider c)
	{
		Plain.main.OnTriggerEnter(c);
	}
	
	private void OnTriggerStay(Collider c)
	{
		Plain.main.OnTriggerEnter(c);
	}
	
	public void OnTriggerExit(Collider c)
	{
		Plain.main.OnTriggerExit(c);
	}
}
