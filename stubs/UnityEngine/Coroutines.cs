// Stand-in for the Unity engine's coroutines (not the real engine): YieldInstruction,
// Coroutine, and the scheduler that resumes them once a frame after Update.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal object m_wait;
		internal int m_lastFrame;
		internal bool m_done;
	}

	internal static partial class Engine
	{
		internal static List<Coroutine> s_coroutines = new List<Coroutine>();

		// runs at once up to the first yield, as the engine does
		internal static Coroutine StartCoroutine(MonoBehaviour a_owner, IEnumerator a_routine)
		{
			Coroutine c = new Coroutine();
			c.m_owner = a_owner;
			c.m_routine = a_routine;
			Advance(c);
			if (!c.m_done)
			{
				s_coroutines.Add(c);
			}
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour a_owner)
		{
			if (a_owner == null)
			{
				return;
			}
			foreach (Coroutine c in s_coroutines)
			{
				if (c.m_owner == (object)a_owner)
				{
					c.m_done = true;
				}
			}
		}

		internal static void StopCoroutines(GameObject a_go)
		{
			foreach (Coroutine c in s_coroutines)
			{
				if (c.m_owner.m_gameObject == (object)a_go)
				{
					c.m_done = true;
				}
			}
		}

		// the coroutine phase of a frame
		internal static void RunCoroutines()
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (!c.m_done && c.m_lastFrame != Time.s_frameCount && Ready(c))
				{
					Advance(c);
				}
			}
			s_coroutines.RemoveAll(c => c.m_done);
		}

		static bool Ready(Coroutine a_c)
		{
			object wait = a_c.m_wait;
			if (wait is Coroutine)
			{
				return ((Coroutine)wait).m_done;
			}
			if (wait is AsyncOperation)
			{
				return ((AsyncOperation)wait).isDone;
			}
			if (wait is WWW)
			{
				return ((WWW)wait).isDone;
			}
			// Any other yielded value, including null, resumes the coroutine on the next frame;
			// Unity would instead hold it for yield instructions such as WaitForSeconds until
			// their time has passed.
			return true;
		}

		static void Advance(Coroutine a_c)
		{
			MonoBehaviour owner = a_c.m_owner;
			if (owner.m_destroyed || !owner.m_gameObject.m_active)
			{
				a_c.m_done = true;
				return;
			}
			a_c.m_lastFrame = Time.s_frameCount;
			bool more = false;
			try
			{
				more = a_c.m_routine.MoveNext();
			}
			catch (Exception e)
			{
				ReportException(e, owner.GetType().Name + " coroutine");
			}
			if (!more || a_c.m_done)
			{
				a_c.m_done = true;
				return;
			}
			object wait = a_c.m_routine.Current;
			if (wait is IEnumerator)
			{
				wait = StartCoroutine(owner, (IEnumerator)wait);
			}
			a_c.m_wait = wait;
		}
	}
}
