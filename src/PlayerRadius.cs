/*
 * Holds a player reference and checks the tag of colliders that stay in its trigger.
 */
using UnityEngine;

public class PlayerRadius : MonoBehaviour 
{
	public GameObject m_player;

	void OnTriggerStay(Collider other)
	{
		if(other.gameObject.tag == "Enemy")
		{
		}
	}
}
