// Stand-in for the Unity engine (not the engine itself): UnityPlayer is outside Unity's API. It is
// what the Android player does for the scripts, and how the start (host) and tests drive the
// engine: reset, load the built scene, run frames, send pause/resume, and print what the device
// shows.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class UnityPlayer
	{
		/// <summary>Every line printed since the last Reset.</summary>
		public static List<string> Printed = new List<string>();

		/// <summary>
		/// Forgets every object (old references compare equal to null) and all static engine state
		/// (Time, Input, Screen, Application, Network, layer matrix and names, keyboard, audio
		/// listener; Random's seed is left as it is). PlayerPrefs are now kept in prefsFile (null:
		/// in memory only) and loaded from it if it exists.
		/// </summary>
		public static void Reset(string prefsFile)
		{
			Engine.Clear();
			Renderer.All.Clear();
			Physics.ResetTriggers();
			Physics.ResetMatrix();
			LayerMask.ResetNames();
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Application.Reset();
			SystemInfo.Reset();
			AudioListener.Reset();
			TouchScreenKeyboard.Reset();
			Network.Reset();
			NetworkPeer.Reset();
			PlayerPrefs.SetFile(prefsFile);
			if (Printed == null) Printed = new List<string>(); else Printed.Clear();
		}

		/// <summary>
		/// The scene is built: every active object built so far gets Awake (and OnEnable), in the order
		/// built, as a scene load does. Objects made from now on are awoken when they are created
		/// active, or when they are activated.
		/// </summary>
		public static void LoadScene()
		{
			Time.timeSinceLevelLoad = 0;
			Engine.LoadScene();
		}

		/// <summary>
		/// One frame of deltaTime seconds (real time; scaled time advances by deltaTime * Time.timeScale):
		/// network messages, Start for what is new, FixedUpdate and the trigger pass (not while
		/// timeScale is 0), Update, coroutines, LateUpdate, the visibility pass, then destroys.
		/// </summary>
		public static void Frame(float deltaTime)
		{
			if (!Engine.SceneLoaded) LoadScene();
			Engine.FrameCount++;
			Time.Advance(deltaTime);
			Input.BeginFrame();

			Engine.StartPass();
			Network.ProcessQueue();
			if (Time.timeScale > 0)
			{
				Engine.StartPass();
				Engine.UpdatePass("FixedUpdate");
				Physics.TriggerPass();
				Engine.ResumeWaiting<WaitForFixedUpdate>();
			}
			Engine.StartPass();
			Engine.UpdatePass("Update");
			Engine.CoroutinePass();
			Engine.StartPass();
			Engine.UpdatePass("LateUpdate");
			Camera.VisibilityPass();
			Engine.DestroyPass();
		}

		/// <summary>
		/// Makes the object (with its children) a prefab asset, as the project's prefabs are: it leaves
		/// the scene (no messages, not found by Find or FindObjectsOfType, no physics, no rendering)
		/// and is only there to be cloned by Instantiate. Clones are scene objects and keep its active
		/// flag. Call it while building, before LoadScene.
		/// </summary>
		public static void MakePrefab(GameObject root)
		{
			Engine.MakePrefab(root);
		}

		/// <summary>OnApplicationPause(paused) to every enabled behaviour of an active object.</summary>
		public static void ApplicationPause(bool paused)
		{
			Engine.Broadcast("OnApplicationPause", paused, true, true);
		}

		/// <summary>How the device shows something: written to the console and kept in Printed.</summary>
		public static void Print(string line)
		{
			Console.WriteLine(line);
			Printed.Add(line);
		}
	}
}
