/*
 * Picks a target for the parent's Player component from enemies inside this trigger. An enemy is
 * set as the target only when a linecast from the parent hits nothing on layer 9.
 */
using UnityEngine;

public class PlayerTargetLock : MonoBehaviour {

	public GameObject m_parent;
	int m_frameCountPrev = 0;
	GameObject m_target;

	public void SetParent(GameObject a_parent)
	{
		m_parent = a_parent;
	}

	void OnTriggerStay(Collider other)
	{
		if(other.gameObject.tag == "Enemy")
		{
			RaycastHit hit = new RaycastHit();
			Vector3 from = m_parent.transform.position;
			Vector3 to = other.gameObject.transform.position;
			int layerMask = 1 << 9;
			if(!Physics.Linecast(from, to, out hit, layerMask))
			{
				m_parent.GetComponent<Player>().SetTarget(other.gameObject);
				m_target = other.gameObject;
			}
		}

		// Runs only for the first collider reported in each frame: if it is not the last locked
		// target, the Player target is cleared, and a later enemy in the same frame can set it
		// again.
		if(m_frameCountPrev < Time.frameCount)
		{
			m_frameCountPrev = Time.frameCount;

			if(m_target != other.gameObject)
			{
				m_parent.GetComponent<Player>().SetTarget(null);
			}
		}
	}
}
