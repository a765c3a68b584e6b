// Stand-in for the Unity engine's audio (not the real engine): no sound is made. An AudioSource "plays" its clip for
// the clip's length in scaled time (forever when it loops). The host makes clips with new AudioClip(name, length).
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		private float m_length;

		// Host hook: a clip of the given length in seconds.
		public AudioClip(string a_name, float a_length)
		{
			name = a_name;
			m_length = a_length;
		}

		public float length { get { return m_length; } }
	}

	public sealed class AudioSource : Behaviour
	{
		private bool m_playing;
		private float m_startTime;
		private int m_oneShots;

		public AudioClip clip;
		public float pitch = 1.0f;
		public bool loop = false;

		public bool isPlaying
		{
			get { return m_playing && clip != null && (loop || Time.time - m_startTime < clip.length); }
		}

		// A copy made by Instantiate is silent.
		internal override void Cloned(Component a_original)
		{
			m_playing = false;
			m_oneShots = 0;
			lastOneShot = null;
		}

		public void Play()
		{
			m_playing = true;
			m_startTime = Time.time;
		}

		public void Stop()
		{
			m_playing = false;
		}

		// Does not change isPlaying; counted for the host in oneShotCount.
		public void PlayOneShot(AudioClip a_clip, float a_volumeScale = 1.0f)
		{
			m_oneShots++;
			lastOneShot = a_clip;
		}

		// Host: how many PlayOneShot calls this source had, and the last clip given.
		public int oneShotCount { get { return m_oneShots; } }
		public AudioClip lastOneShot { get; private set; }
	}
}
