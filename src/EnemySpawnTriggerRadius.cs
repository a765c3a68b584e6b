using UnityEngine;

public class EnemySpawnTriggerRadius : MonoBehaviour 
{
	private GameObject m_parent;
	public bool m_active;
	
	/// <summary>
	/// Must be called before a player can enter, or FireTrigger has no target.
	/// </summary>
	public void SetParent( GameObject a_parent )
	{
		m_parent = a_parent;
	}
    
	void OnTriggerEnter( Collider other )
	{
	    // One-shot: once set, later entries are ignored until m_active is cleared.
	    if( m_active )
        return;
        
	    if( other.gameObject.tag == "Player" )
		{
			m_parent.GetComponent<EnemySpawnTrigger>().FireTrigger(true);
            SetActive();
		}
	}
	
	//the box can only be triggered once unless spawned multiple times
	void SetActive()
	{
		m_active = true;
	}
}
