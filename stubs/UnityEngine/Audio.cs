// Stand-in for the Unity engine (not the engine itself): audio as plain state, no sound. A source
// plays from Play until Stop, or, for a clip without loop, until the clip's length (at its pitch)
// has passed in real time.
using System;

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
		static AudioListener() { Reset(); }
		internal static void Reset() { volume = 1f; }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float pitch = 1f;
		public bool playOnAwake = true;

		bool m_playing;
		float m_started;

		public bool isPlaying
		{
			get
			{
				if (!m_playing || clip == null) return false;
				if (loop) return true;
				float p = Math.Abs(pitch);
				if (p < 1e-6f) return true;
				if (Time.realtime - m_started >= clip.length / p) { m_playing = false; return false; }
				return true;
			}
		}

		public void Play() { if (clip == null) return; m_playing = true; m_started = Time.realtime; }
		public void Stop() { m_playing = false; }
		/// <summary>Plays the clip over whatever the source plays; isPlaying does not change.</summary>
		public void PlayOneShot(AudioClip clip) { }

		internal override void EngineAwake()
		{
			if (playOnAwake && m_enabled && clip != null) Play();
		}

		internal override void CopySettings(Component original, Func<object, object> remap)
		{
			base.CopySettings(original, remap);
			AudioSource o = (AudioSource)original;
			clip = (AudioClip)remap(o.clip); loop = o.loop; volume = o.volume; pitch = o.pitch;
			playOnAwake = o.playOnAwake;
		}
	}
}
