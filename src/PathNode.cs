/*
 * At Start, registers its object with the PathSystem on the Scripts-tagged object, which assigns
 * its ID.
 */
using UnityEngine;


public class PathNode : MonoBehaviour 
{
	private int m_id = -1;
	
	public void SetID( int a_id )
	{
		m_id = a_id;
	}

	public int GetID()
	{
		return m_id;
	}

	void Start()
	{
		GameObject.FindWithTag("Scripts").GetComponent<PathSystem>().RegisterPathNode(gameObject);
	}
}
