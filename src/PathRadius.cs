/*
 * Trigger sphere tied to an AI. Entering or leaving snaps it to the AI's position, and time spent
 * inside, totalling over 10 seconds, resets the AI's pathing.
 */
using UnityEngine;

public class PathRadius : MonoBehaviour
{
	private float m_timeInsideSphere = 0;
	private float m_timeInsideSphereMax = 10;

	private GameObject m_parent;

	public void SetParent(GameObject a_parent)
	{
		m_parent = a_parent;
	}

	private void RepositionSphere()
	{
		transform.position = m_parent.transform.position;
		m_timeInsideSphere = 0;
	}

	void Update()
	{
		if( m_parent == null )
			return;
	
		if( m_timeInsideSphere > m_timeInsideSphereMax )
		{
			GameObject potentialPlayer = m_parent.GetComponent<PathController>().GetPlayer();
			GameObject gotoObject = m_parent.GetComponent<PathController>().GetGoToObject();
			
			// Resets only when the goto object and player are both set or both null.
			if( ( gotoObject != null ) == ( potentialPlayer != null ) )
			{
				m_parent.GetComponent<PathController>().ResetPathing();
				RepositionSphere();
			}
		}
	}

	void OnTriggerStay(Collider other) 
	{
		m_timeInsideSphere += 1.0f * Time.deltaTime;

	}
	
	void OnTriggerEnter(Collider other) 
	{
		if( m_parent )
		{
			RepositionSphere();
		}
	}

	void OnTriggerExit(Collider other) 
	{
		if( m_parent )
		{
			RepositionSphere();
		}			
	}
}
