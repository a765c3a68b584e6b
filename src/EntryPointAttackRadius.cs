/*
 * Each physics step an EntryPoint-tagged collider stays inside, the parent's AI is told to damage
 * it.
 */
using UnityEngine;

public class EntryPointAttackRadius : MonoBehaviour 
{
	public GameObject m_parent;
	void OnTriggerStay( Collider other )
	{
		Attack ( other );
	}
	
	void Attack ( Collider other )
	{

	    if( other.gameObject.tag == "EntryPoint" )
		{
            
			m_parent.GetComponent<AI>().Damage( other.gameObject );
		}
	}
}
