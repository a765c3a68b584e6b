/*
 * Destroys its object once more than 3 seconds of frame time have passed since updating began.
 */
using UnityEngine;

public class EnemyExplode : MonoBehaviour 
{
	private float m_killTimer;
	private float m_killTimerMax = 3.0f;
	
	void Start () 
	{
		
	}
	
	void Update () 
	{
		m_killTimer += 1.0f * Time.deltaTime;
		if(m_killTimer > m_killTimerMax)
        {
			Kill();
		}
	}
	
	public void Kill()
	{
		Destroy(gameObject);
		Destroy(this);
	}
}
