/*
 * Spawns a clone of the effect prefab at the marker's position and rotation, attached to that
 * marker.
 */
using UnityEngine;

public class EnemyCutInHalf : MonoBehaviour 
{
    public GameObject m_pfx1;	
	public GameObject m_pfx1Pos;

	void Start () 
	{
        if(m_pfx1 && m_pfx1Pos)
        {
            m_pfx1 = Instantiate(m_pfx1, m_pfx1Pos.transform.position , m_pfx1Pos.transform.rotation) as GameObject;
            m_pfx1.transform.parent = m_pfx1Pos.transform;
        }
	}
}
