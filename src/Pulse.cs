/*
 * Grows and shrinks the object's uniform scale between a minimum and a maximum while both its
 * renderer and pulsing are enabled. It can switch pulsing off after a set time. Reset snaps the
 * scale back to zero or to the minimum.
 */
using UnityEngine;

public class Pulse : MonoBehaviour 
{
	float m_scaleVal;
	public float m_scaleMin = 1.0f;
	public float m_scaleMax = 2.0f;
	public float m_scaleSpeed = 1.0f;
	public bool m_resetToZero;
	public bool m_plusEnabled;
	public bool m_initOnMinScale;
	public bool m_resetToMinScale;
	bool m_scaleUp = true;
	public float m_timerToPulseFor;
	float m_timerToPulseForStore;

	public void SetPlusEnabled(bool a_plus, bool a_reset = false)
	{
		m_plusEnabled = a_plus;

		if(a_reset)
		{
			Reset();
		}
	}

	void Start () 
	{
		if(m_initOnMinScale)
		{
			m_scaleVal = m_scaleMin;
			transform.localScale = new Vector3(m_scaleMin, m_scaleMin, m_scaleMin);
		}
	}
	
	void Update () 
	{
		if(renderer.enabled && m_plusEnabled)
		{
			// A zero or negative duration pulses without end. Otherwise the counter is cleared
			// when it expires, so the next enable runs for the full time.
			if(m_timerToPulseFor > 0.0f)
			{
				m_timerToPulseForStore += 1.0f * Time.deltaTime;

				if(m_timerToPulseForStore > m_timerToPulseFor)
				{
					m_timerToPulseForStore = 0.0f;
					m_plusEnabled = false;
				}
			}

			// Any overshoot is clamped before the direction reverses; with speed 1, min 1 and max
			// 2, each half-cycle takes about a second.
			if(m_scaleUp)
			{
				m_scaleVal += m_scaleSpeed * Time.deltaTime;

				if(m_scaleVal > m_scaleMax)
				{
					m_scaleVal = m_scaleMax;
					m_scaleUp = false;
				}
			}
			else
			{
				m_scaleVal -= m_scaleSpeed * Time.deltaTime;

				if(m_scaleVal < m_scaleMin)
				{
					m_scaleVal = m_scaleMin;
					m_scaleUp = true;
				}
			}

			transform.localScale = new Vector3(m_scaleVal, m_scaleVal, m_scaleVal);
		}
	}

	public void Reset()
	{
		if(m_resetToZero)
		{
			m_scaleVal = 0.0f;
			m_scaleUp = true;
			transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
			m_timerToPulseForStore = 0.0f;
		}

		// Runs after the zero reset, so when both flags are set the scale ends at the minimum.
		if(m_resetToMinScale)
		{
			m_scaleVal = m_scaleMin;
			m_scaleUp = true;
			transform.localScale = new Vector3(m_scaleMin, m_scaleMin, m_scaleMin);
			m_timerToPulseForStore = 0.0f;
		}
	}
}
