/*
 * Chooses which registered spawn point gets the gun box and instantiates the box there. Points add
 * themselves through RegisterPosition in their Awake, which Unity runs before this Start, so the
 * first SpawnGunBox sees the full list. Each spawn turns off the previous point's lights and turns
 * on the new point's lights.
 */
using UnityEngine;
using System.Collections;

public class GunBoxController : MonoBehaviour {
	
	private ArrayList m_positions = new ArrayList();
	private GameObject m_currentPos;
	private int m_currentPosIndex;
	private int m_lastPosIndex;
	public GameObject m_gunBox;
	private GameObject m_currentGunBox;
	public GameObject m_veryFirstSpawnPos;
	
	public void RegisterPosition(GameObject a_pos){
		m_positions.Add(a_pos);	
	}
	
	void Start () {
		SpawnGunBox();
	}
	
	public void SpawnGunBox(){
		// m_currentPos is null on the first spawn, so no lights are switched off then.
		if(m_currentPos)
			m_currentPos.GetComponent<GunBoxRandomPos>().SwitchLights(false);
		
		m_currentPosIndex = Random.Range(0, m_positions.Count);
		
		GameObject l_gunBoxPos = m_positions[m_currentPosIndex] as GameObject;
		
		//special position
		if(m_veryFirstSpawnPos){
			// The one-time override records index 0 as the last index, so the next spawn redraws
			// if it lands on index 0.
			l_gunBoxPos = m_veryFirstSpawnPos;
			m_currentPosIndex = 0;
			m_veryFirstSpawnPos = null;	
		}else{
			// A repeat of the last index is redrawn at most five times, so the same point can
			// still come up again.
			if(m_currentPosIndex == m_lastPosIndex){
				for(int i = 0; i < 5; i++){
					if(m_currentPosIndex == m_lastPosIndex){
						m_currentPosIndex  = Random.Range(0, m_positions.Count);
						l_gunBoxPos = m_positions[m_currentPosIndex] as GameObject;
					}
				}
			}
		}
		
		if(m_gunBox){
			//instantiate gun box object in position
			m_currentGunBox = GameObject.Instantiate(m_gunBox, l_gunBoxPos.transform.position, l_gunBoxPos.transform.rotation)as GameObject;
			m_currentPos = l_gunBoxPos;
			m_currentPos.GetComponent<GunBoxRandomPos>().SwitchLights(true);
		}
		
		// The index is stored even when no box was spawned.
		m_lastPosIndex = m_currentPosIndex;
	}
}
