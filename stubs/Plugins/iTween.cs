// Stand-in for the iTween tweening plugin (not the real plugin): only ScaleTo, Stop and Hash, as the
// game uses them. ScaleTo adds an iTween component to the target that eases its localScale (easeOutCirc)
// towards "scale" over "time" seconds and back, ping-ponging on unscaled time: the only easetype,
// looptype and ignoretimescale the game passes.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeOutCirc
	}

	public enum LoopType
	{
		pingPong
	}

	static List<iTween> s_tweens = new List<iTween>();

	[SerializeField] Vector3 m_from;
	[SerializeField] Vector3 m_to;
	[SerializeField] float m_time;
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
		tween.m_to = (Vector3)a_args["scale"];
		tween.m_time = Convert.ToSingle(a_args["time"]);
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
		m_elapsed += now - m_lastRealtime;
		m_lastRealtime = now;

		float phase = m_time > 0.0f ? m_elapsed / m_time : 1.0f;
		float cycle = phase % 2.0f;
		float t = cycle <= 1.0f ? cycle : 2.0f - cycle;

		// easeOutCirc
		float u = t - 1.0f;
		transform.localScale = m_from + (m_to - m_from) * (float)Math.Sqrt(1.0f - u * u);
	}
}
