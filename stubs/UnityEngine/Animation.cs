// Stand-in for the Unity engine's legacy Animation component (not the real engine): named clips with a length and
// timing only, no poses. The host adds clips with AddClip(name, length[, wrapMode]). Playing states advance by scaled
// time * speed whenever the component is read; a clip that does not loop or clamp forever stops at its end.
// Cross-fades switch at once (no blending).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Loop = 2,
		ClampForever = 8
	}

	public enum QueueMode
	{
		PlayNow = 2
	}

	public class TrackedReference
	{
		public static implicit operator bool(TrackedReference a_exists)
		{
			return !ReferenceEquals(a_exists, null);
		}
	}

	public sealed class AnimationState : TrackedReference
	{
		internal Animation m_owner;
		internal string m_name;
		internal float m_length;
		internal float m_time;
		internal float m_speed = 1.0f;
		internal bool m_enabled;
		internal WrapMode m_wrapMode = WrapMode.Default;

		internal AnimationState Copy(Animation a_owner)
		{
			AnimationState t_copy = (AnimationState)MemberwiseClone();
			t_copy.m_owner = a_owner;
			return t_copy;
		}

		public string name { get { return m_name; } }
		public float time { get { m_owner.Sync(); return m_time; } }
		public float speed { get { m_owner.Sync(); return m_speed; } set { m_owner.Sync(); m_speed = value; } }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		private List<AnimationState> m_states = new List<AnimationState>();
		private float m_lastTime = float.NaN;

		// Host hook: adds (or replaces) a clip; returns its state.
		public AnimationState AddClip(string a_name, float a_length = 1.0f, WrapMode a_wrapMode = WrapMode.Default)
		{
			Sync();
			AnimationState t_state = Find(a_name);
			if (t_state == null)
			{
				t_state = new AnimationState();
				t_state.m_owner = this;
				t_state.m_name = a_name;
				m_states.Add(t_state);
			}
			t_state.m_length = a_length;
			t_state.m_wrapMode = a_wrapMode;
			return t_state;
		}

		public AnimationState this[string a_name]
		{
			get { Sync(); return Find(a_name); }
		}

		public bool IsPlaying(string a_name)
		{
			Sync();
			AnimationState t_state = Find(a_name);
			return t_state != null && t_state.m_enabled;
		}

		// Starts the clip (keeping its time if it already plays) and stops the others.
		public bool Play(string a_name)
		{
			Sync();
			AnimationState t_state = Find(a_name);
			if (t_state == null)
			{
				return false;
			}
			foreach (AnimationState t_other in m_states)
			{
				if (t_other != t_state)
				{
					StopState(t_other);
				}
			}
			t_state.m_enabled = true;
			return true;
		}

		public void CrossFade(string a_name)
		{
			Play(a_name);
		}

		// PlayNow (the only mode) restarts the clip at once.
		public AnimationState CrossFadeQueued(string a_name, float a_fadeLength, QueueMode a_queue)
		{
			Sync();
			AnimationState t_state = Find(a_name);
			if (t_state == null)
			{
				return null;
			}
			t_state.m_time = 0.0f;
			Play(a_name);
			return t_state;
		}

		public void Stop()
		{
			Sync();
			foreach (AnimationState t_state in m_states)
			{
				StopState(t_state);
			}
		}

		public IEnumerator GetEnumerator()
		{
			Sync();
			return m_states.ToArray().GetEnumerator();
		}

		private AnimationState Find(string a_name)
		{
			return m_states.Find(t_state => t_state.m_name == a_name);
		}

		private static void StopState(AnimationState a_state)
		{
			a_state.m_enabled = false;
			a_state.m_time = 0.0f;
		}

		// A copy made by Instantiate gets its own states.
		internal override void Cloned(Component a_original)
		{
			m_states = m_states.ConvertAll(t_state => t_state.Copy(this));
		}

		// Brings the states up to Time.time.
		internal void Sync()
		{
			float t_now = Time.time;
			float t_dt = float.IsNaN(m_lastTime) || t_now < m_lastTime || !enabled ? 0.0f : t_now - m_lastTime;
			m_lastTime = t_now;
			foreach (AnimationState t_state in m_states)
			{
				if (!t_state.m_enabled || t_dt <= 0.0f)
				{
					continue;
				}
				t_state.m_time += t_dt * t_state.m_speed;
				bool t_ended = t_state.m_speed >= 0 ? t_state.m_time >= t_state.m_length : t_state.m_time <= 0.0f;
				if (t_ended && t_state.m_wrapMode == WrapMode.Default)
				{
					StopState(t_state);
				}
			}
		}
	}
}
