/*
 * Lets a child trigger make its parent AI attack the player. Entering stores the parent's speed.
 * Each frame inside, the parent attacks and halts when nothing blocks the line to the player.
 * Leaving restores the run animation and the stored speed. Nothing happens once the parent is
 * dead.
 */
using UnityEngine;

public class EnemyAttackRadius : MonoBehaviour 
{
	public GameObject m_parent;
	private float m_speed;
	
	void OnTriggerStay(Collider other) 
	{	
		if(m_parent.GetComponent<AI>().IsDead())
        {
			return;
		}
		
		Attack(other);
	}
	
	void OnTriggerEnter(Collider other) 
	{
		if(m_parent.GetComponent<AI>().IsDead())
        {
			return;
		}

        GameObject t_player = GameObject.FindWithTag("Player");
        if(!t_player)
        {
            return;
        }
		
        if(other.gameObject == t_player)
		{
            m_speed = m_parent.GetComponent<AI>().m_speed;
		}
	}
	
	void OnTriggerExit(Collider other) 
	{
		if(m_parent.GetComponent<AI>().IsDead())
        {
			return;
		}

        GameObject t_player = GameObject.FindWithTag("Player");
        if(!t_player)
        {
            return;
        }
		
		if(other.gameObject == t_player)
		{
            m_parent.GetComponent<AI>().SetAnimation("run");
            m_parent.GetComponent<AI>().m_speed = m_speed;
		}
	}
	
	private void Attack(Collider other)
	{		
        GameObject t_player = GameObject.FindWithTag("Player");
        if(!t_player)
        {
            return;
        }
		
        if(other.gameObject == t_player)
		{
			RaycastHit hit = new RaycastHit();
			
			// attack
			if(!Physics.Linecast(m_parent.transform.position,other.gameObject.transform.position, out hit,512))
			{
                m_parent.GetComponent<AI>().SetAnimation("attack");
                m_parent.GetComponent<AI>().Damage(other.gameObject);
                m_parent.GetComponent<AI>().m_speed = 0.0f;
			}
		}
	}
}
