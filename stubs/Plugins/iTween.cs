// Stand-in for the iTween tweening plugin (not the real plugin): only ScaleTo, Stop and Hash, as the
// game uses them. ScaleTo adds an iTween component to the target that eases its localScale towards
// "scale" over "time" seconds, once, looping or ping-ponging, optionally on unscaled time.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeOutCirc
	}

	public enum LoopType
	{
		none,
		loop,
		pingPong
	}

	static List<iTween> s_tweens = new List<iTween>();

	[SerializeField] Vector3 m_from;
	[SerializeField] Vector3 m_to;
	[SerializeField] float m_time = 1.0f;
	[SerializeField] EaseType m_ease = EaseType.easeOutCirc;
	[SerializeField] LoopType m_loop = LoopType.none;
	[SerializeField] bool m_ignoreTimeScale;
	[SerializeField] float m_elapsed;
	[SerializeField] float m_lastRealtime;

	static iTween()
	{
		EngineHost.Resetting += () => s_tweens.Clear();
	}

	public static Hashtable Hash(params object[] a_args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < a_args.Length; i += 2)
		{
			table[a_args[i]] = a_args[i + 1];
		}
		return table;
	}

	public static void ScaleTo(GameObject a_target, Hashtable a_args)
	{
		iTween tween = a_target.AddComponent<iTween>();
		tween.m_from = a_target.transform.localScale;
		tween.m_to = a_args.ContainsKey("scale") ? (Vector3)a_args["scale"] : tween.m_from;
		if (a_args.ContainsKey("time"))
		{
			tween.m_time = Convert.ToSingle(a_args["time"]);
		}
		if (a_args.ContainsKey("easetype"))
		{
			tween.m_ease = (EaseType)a_args["easetype"];
		}
		if (a_args.ContainsKey("looptype"))
		{
			tween.m_loop = (LoopType)a_args["looptype"];
		}
		if (a_args.ContainsKey("ignoretimescale"))
		{
			tween.m_ignoreTimeScale = (bool)a_args["ignoretimescale"];
		}
		tween.m_lastRealtime = Time.realtimeSinceStartup;
		tween.Awake();
	}

	// Stops and removes every tween running on the target.
	public static void Stop(GameObject a_target)
	{
		s_tweens.RemoveAll(t => !t);
		foreach (iTween tween in s_tweens.ToArray())
		{
			if (tween.gameObject == a_target)
			{
				tween.enabled = false;
				s_tweens.Remove(tween);
				Destroy(tween);
			}
		}
	}

	// Registers the tween (also a clone's) so Stop finds it.
	void Awake()
	{
		if (!s_tweens.Contains(this))
		{
			s_tweens.Add(this);
		}
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		float dt = m_ignoreTimeScale ? now - m_lastRealtime : Time.deltaTime;
		m_lastRealtime = now;
		m_elapsed += dt;

		float phase = m_time > 0.0f ? m_elapsed / m_time : 1.0f;
		float t;
		bool finished = false;
		if (m_loop == LoopType.loop)
		{
			t = phase % 1.0f;
		}
		else if (m_loop == LoopType.pingPong)
		{
			float cycle = phase % 2.0f;
			t = cycle <= 1.0f ? cycle : 2.0f - cycle;
		}
		else
		{
			finished = phase >= 1.0f;
			t = Math.Min(phase, 1.0f);
		}

		transform.localScale = m_from + (m_to - m_from) * Ease(t);

		if (finished)
		{
			enabled = false;
			s_tweens.Remove(this);
			Destroy(this);
		}
	}

	float Ease(float a_t)
	{
		if (m_ease == EaseType.easeOutCirc)
		{
			float u = a_t - 1.0f;
			return (float)Math.Sqrt(1.0f - u * u);
		}
		return a_t;
	}
}
