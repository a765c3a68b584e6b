/*
 * Holds every registered path node in order; each node's ID is its index in the list at
 * registration.
 */
using System.Collections;
using UnityEngine;

public class PathSystem : MonoBehaviour 
{
	public ArrayList m_pathNodes = new ArrayList();	


	public void RegisterPathNode( GameObject a_pathNode )
	{
		a_pathNode.GetComponent<PathNode>().SetID( m_pathNodes.Count );
		m_pathNodes.Add( a_pathNode );
	}

}
