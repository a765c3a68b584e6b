/*
 * Spawns a particle effect prefab at this object, or at m_spawnPos when set, with this object's
 * rotation and optionally parented to it. With m_spawnEveryHit, each call makes a new copy;
 * otherwise later calls do nothing while the stored copy still exists.
 */
using UnityEngine;

public class PFXCollider : MonoBehaviour {
	
	public GameObject m_pfxSpawnObject;
	GameObject m_pfxSpawnObjectStore;
	
	public bool m_spawnEveryHit;
	
	public GameObject m_spawnPos;
	
	public bool m_attachToParent;
	
	public void SpawnPFX()
	{
		if(m_pfxSpawnObject)
		{
			Vector3 pos = transform.position;
			
			if(m_spawnPos)
			{
				pos = m_spawnPos.transform.position;
			}
			
			if(m_spawnEveryHit)
			{
				m_pfxSpawnObjectStore = Instantiate(m_pfxSpawnObject, pos, transform.rotation) as GameObject;
				if(m_attachToParent)
				{
					m_pfxSpawnObjectStore.transform.parent = transform;	
				}
			}
			else 
			{
				if(!m_pfxSpawnObjectStore)
				{
					m_pfxSpawnObjectStore = Instantiate(m_pfxSpawnObject, pos, transform.rotation) as GameObject;
					if(m_attachToParent)
					{
						m_pfxSpawnObjectStore.transform.parent = transform;	
					}
				}
			}
		}
	}
}
