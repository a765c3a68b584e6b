/*
 * Keeps a fixed pool of particle objects created in Awake, parked off screen with emission off.
 * PushPFXObject moves the first inactive one to a position and starts it, and PopPFXObject parks
 * one again.
 */
using UnityEngine;
using System.Collections;



public class PFXController : MonoBehaviour 
{
	public GameObject m_pfxObject;

	private int m_pfxObjectIndex = 0;
	/// <summary>
	/// Number of copies made in Awake and scanned in PushPFXObject.
	/// </summary>
	private int m_pfxObjectPoolAmount = 20;
	private ArrayList m_pfxObjectPool = new ArrayList();

	private Vector3 m_offScreenPos = new Vector3(0,-100,0);



	void PushPFXObject( Vector3 a_pos )
	{
		if( m_pfxObjectIndex < m_pfxObjectPool.Count - 1)
		{
			for (int i=0; i<m_pfxObjectPoolAmount; i++) {
				GameObject tempObject = m_pfxObjectPool[i] as GameObject;
				// Picks the first pooled object whose PFXPool reports inactive; if every one is
				// active, nothing is emitted.
				if( tempObject.GetComponent<PFXPool>().IsActive() == false )
				{
					tempObject.transform.position = a_pos;
					tempObject.GetComponent<PFXPool>().SetActive(true);
					tempObject.particleEmitter.emit = true;

					break;
				}
			}
		}
	}

	public void PopPFXObject( GameObject a_gameObject )
	{
		a_gameObject.transform.position = m_offScreenPos;
		a_gameObject.particleEmitter.emit = false;
	}

	void Awake()
	{
		for (int i=0; i<m_pfxObjectPoolAmount; i++) {
			GameObject go = Instantiate( m_pfxObject, m_offScreenPos, transform.rotation ) as GameObject;
			go.particleEmitter.emit = false;
			m_pfxObjectPool.Add(go);
		}
	}

}
