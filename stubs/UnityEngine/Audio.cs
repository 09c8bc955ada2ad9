// Stand-in for the Unity engine (not the engine itself): audio as plain state, no sound. A source
// plays from Play until Stop, or, for a clip without loop, until the clip's length (at its pitch)
// has passed in real time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; private set; }

		/// <summary>A clip of that length in seconds (the start makes one per sound).</summary>
		public AudioClip(string name, float length) { this.name = name; this.length = length; }

		internal override Object CloneAsset() { return new AudioClip(name, length); }
	}

	public static class AudioListener
	{
		public static float volume { get; set; }
		public static bool pause { get; set; }
		static AudioListener() { Reset(); }
		internal static void Reset() { volume = 1f; pause = false; }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float pitch = 1f;
		public bool playOnAwake = true;
		public bool mute;
		public int priority = 128;

		bool m_playing;
		float m_started;

		/// <summary>The one-shot clips played on this source (most recent last), for the start and tests.</summary>
		public readonly List<AudioClip> OneShots = new List<AudioClip>();

		public bool isPlaying
		{
			get
			{
				if (!m_playing || clip == null) return false;
				if (loop) return true;
				float p = Math.Abs(pitch);
				if (p < 1e-6f) return true;
				if (Time.realtimeSinceStartup - m_started >= clip.length / p) { m_playing = false; return false; }
				return true;
			}
		}

		public float time { get { return m_playing ? Time.realtimeSinceStartup - m_started : 0f; } }

		public void Play() { if (clip == null) return; m_playing = true; m_started = Time.realtimeSinceStartup; }
		public void Play(ulong delay) { Play(); }
		public void Stop() { m_playing = false; }
		public void Pause() { m_playing = false; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) OneShots.Add(clip); }

		internal override void EngineAwake()
		{
			if (playOnAwake && m_enabled && clip != null) Play();
		}

		internal override void CopySettings(Component original, Func<object, object> remap)
		{
			base.CopySettings(original, remap);
			AudioSource o = (AudioSource)original;
			clip = (AudioClip)remap(o.clip); loop = o.loop; volume = o.volume; pitch = o.pitch;
			playOnAwake = o.playOnAwake; mute = o.mute; priority = o.priority;
		}
	}
}
