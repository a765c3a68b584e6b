/*
 * Walks an animated object around a closed loop of nodes at m_speed units per second, facing its
 * direction of travel. Within 2 units of the current node it turns to the next, wrapping from the
 * last back to the first. With no nodes it stands still.
 */
using UnityEngine;

public class MenuPath : MonoBehaviour {
	
	public GameObject[] m_pathNodes;
	private GameObject m_currentPathNode;
	private int m_pathNodeIndex;
	private float m_pathNodeThreshold = 2.0f;
	
	public float m_speed = 5.0f;
	
	public string m_animation = "walk";

	// Use this for initialization
	void Start ()
	{		
		// Prepare data
		if (m_pathNodes.Length > 0)
		{
			m_currentPathNode = m_pathNodes[m_pathNodeIndex];
		}
		
		// Prepare animation
		if (animation[m_animation])
		{
			animation.CrossFade(m_animation);
			// Playback scales with walking speed: an m_speed of 5 plays the clip at 0.5.
			animation[m_animation].speed	= m_speed * 0.1f;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(m_currentPathNode)
		{
			Vector3 position		= transform.position;
			Vector3 dir				= m_currentPathNode.transform.position - position;
			float distanceToNode	= dir.magnitude;
			dir						= dir.normalized * m_speed * Time.deltaTime;
			transform.position		+= dir;
			transform.forward		= dir;
		
			// Check to see if we are near the node
			if(distanceToNode < m_pathNodeThreshold)
			{
				NextPathNode();
			}
		}
	}
	
	private void NextPathNode()
	{		
		if((m_pathNodeIndex + 1) >= m_pathNodes.Length)
		{
			m_pathNodeIndex = 0;
		}
		else
		{
			m_pathNodeIndex++;
		}
		
		m_currentPathNode = m_pathNodes[m_pathNodeIndex];
	}
}
