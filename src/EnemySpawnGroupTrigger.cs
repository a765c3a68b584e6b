/*
 * Marks a spawn area. While the player is inside its trigger, it registers itself with the
 * WaveController found by tag. It can also toggle its own active flag and those of its listed
 * spawn points.
 */
using UnityEngine;

public class EnemySpawnGroupTrigger : MonoBehaviour 
{
	public GameObject[] m_spawnPoints;
    public GameObject[] m_enemyRepositionPoints;
	public bool m_active;
	private GameObject m_scripts;

    private float m_safeDistanceFromPlayer = 75;

    void Awake()
    {
        m_scripts = GameObject.FindWithTag("Scripts");
    }

    /// <summary>
    /// Returns the first point, in array order, that lies more than 75 units from the player, or
    /// null when none does. For example, with points at distances 40 and 90, the second point is
    /// returned.
    /// </summary>
    public GameObject GetRepositionPoint(GameObject a_player)
    {
        foreach(GameObject p in m_enemyRepositionPoints)
        {
            Vector3 t_playerDistance = p.transform.position - a_player.transform.position;
            float t_distanceMagnitude = t_playerDistance.magnitude;
            if(t_distanceMagnitude > m_safeDistanceFromPlayer)
            {
                return p;
            }
        }
        return null;
    }
	
	void OnTriggerEnter(Collider other) 
	{	
		if(other.gameObject.tag == "Player" && m_scripts)
        {
			m_scripts.GetComponent<WaveController>().SetCurrentActiveEnemySpawnTrigger(gameObject);
		}
	}
	
	void OnTriggerStay(Collider other) 
	{	
		if(other.gameObject.tag == "Player" && m_scripts)
        {
			m_scripts.GetComponent<WaveController>().SetCurrentActiveEnemySpawnTrigger(gameObject);
		}
	}
	
	void OnTriggerExit(Collider other) 
	{
		
	}
	
	public void SetActive(bool a_value)
	{
		m_active = a_value;
	}
	
	public void SetActiveEnemySpawnTriggers(bool a_value)
	{
		m_active = a_value;
		
		foreach(GameObject p in m_spawnPoints)
        {
			p.GetComponent<EnemySpawnTrigger>().SetActive(a_value);
		}
	}
}
