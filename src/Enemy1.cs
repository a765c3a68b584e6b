/*
 * Extends AI with a death sequence. Once health falls to 0 or below, it plays a death clip chosen
 * by the death phase, strips its physics, clears its player and drops to corpse height, all only
 * once. It then stops the clip after the clip has played for a fixed time. The base Update still
 * runs every frame.
 */
using UnityEngine;

public class Enemy1 : AI 
{
	private bool m_beStill;
	private float m_alphaValue = 255.0f;
	private float m_fadeTimer = 5.0f;
	
	public void Update()
	{
		if(m_health <= 0.0f)
        {
			if(!m_beStill)
            {
				if(GetDeathPhase() == "normal")
					SetAnimation("death");
				else if(GetDeathPhase() == "fire")
					SetAnimation("death flame");
				else if(GetDeathPhase() == "crossbow")
					SetAnimation("death crossbow");
			
				CleanObject();
				m_beStill = true;
			}
			
			foreach(AnimationState legAnim in m_model.animation)
            {
				// Death clips stop after 3 seconds, or after 4 for the flame death.
				if(legAnim.name == "death" && legAnim.time >= 3.0f)
                {
					m_model.animation.Stop();
					m_beStill = true;
				}
				else if(legAnim.name == "death flame" && legAnim.time >= 4.0f)
                {
					m_model.animation.Stop();
					m_beStill = true;
				}
				else if(legAnim.name == "death crossbow" && legAnim.time >= 3.0f)
                {
					m_model.animation.Stop();
					m_beStill = true;
				}
			}
			
			m_fadeTimer -= 1.0f * Time.deltaTime;
			if(m_fadeTimer <= 0.0f)
            {
				m_fadeTimer = 0.0f;
			}
		}
		
		base.Update();
	}
	
	private void CleanObject()
	{
		Destroy(rigidbody);
		Destroy(collider);
		SetPlayer(null,true);
		transform.position = new Vector3(transform.position.x,1.0f,transform.position.z); // standard to corpse level
	}
}
