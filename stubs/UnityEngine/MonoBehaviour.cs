// Stand-in for the Unity engine (not the engine itself): MonoBehaviour and coroutines. Messages
// (Awake, Start, Update, ...) are found by name at any access level; a coroutine runs to its first
// yield at once and is resumed by the frame loop (null: next frame; WaitForSeconds: scaled time;
// WaitForFixedUpdate: after the next FixedUpdate; WWW: next frame, its download is done when made;
// a Coroutine or IEnumerator: when that one has finished).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_started;
		/// <summary>OnEnable has been sent and OnDisable not yet.</summary>
		internal bool m_running;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public void StopAllCoroutines() { Engine.StopCoroutines(this); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	/// <summary>What StartCoroutine returns; `yield return` it to wait until it has finished.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingFor;
		internal int yieldFrame;
		internal float resumeTime;
		internal bool done;

		internal Coroutine() { }
	}
}
