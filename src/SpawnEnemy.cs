using UnityEngine;

/// <summary>
/// SpawnEnemy
/// </summary>
public class SpawnEnemy : MonoBehaviour {
	/// <summary>
	/// Public
	/// </summary>
	public GameObject m_enemy;

	/// <summary>
	/// Private
	/// </summary>
	private GameObject m_enemySpawned;
	private bool m_spawned;
	private bool m_used;
	public bool m_onceSpawnDisplayAlways = true;

	/// <summary>
	/// SpawnEnemy
	/// </summary>
	public SpawnEnemy() {
	}

	/// <summary>
	/// SetSpawned.
	/// </summary>
	/// <param name="a_value"></param>
	public void SetSpawned(bool a_value) {
		// set spawned flag
		m_spawned = a_value;
	}

	/// <summary>
	/// GetSpawned.
	/// </summary>
	/// <returns></returns>
	public bool GetSpawned() {
		// check for spawned flag
		return m_spawned;
	}

	/// <summary>
	/// Start
	/// </summary>
	void Start () {
	}
	
	/// <summary>
	/// Update
	/// </summary>
	void Update () {
	}

	/// <summary>
	/// OnTriggerEnter.
	/// </summary>
	/// <param name="other"></param>
	void OnTriggerEnter(Collider other) {
		// check for trigger with player to spawn enemy
		if(other.gameObject.tag == "Player" && m_enemySpawned == null && m_used == false) {
			// create enemy
			if(Network.isServer) {
				// Only the server spawns, and only while the wave controller reports room; clients
				// just mark the zone used.
				if(GameObject.FindWithTag("Scripts").GetComponent<WaveController>().DoesMaxEnemiesExist() == false) {
					// create an enemy object
					m_enemySpawned = (GameObject) Network.Instantiate(m_enemy, transform.position, transform.rotation, 0);
					
					// use wave controller to keep track of the enemies
					GameObject.FindWithTag("Scripts").GetComponent<WaveController>().AddEnemyToList(m_enemySpawned);
				}
			}

			// set wave not to fire again and kill (with display option)
			m_used = true;
			// With this option the zone removes itself after the first player entry even when no
			// enemy was spawned, so it can never fire again.
			if(m_onceSpawnDisplayAlways) {
				Kill();
			}
		}
	}
	
	/// <summary>
	/// OnTriggerExit
	/// </summary>
	void OnTriggerExit(Collider other) {
		// Only reached when the zone still exists, that is when the kill-on-spawn option is off.
		if( other.gameObject.tag == "Player" && m_enemySpawned != null )
		{
			// Child index 1 must carry EnemyAwarenessRadius; an enemy that has noticed the player
			// is left alive when the player leaves.
			if( m_enemySpawned.transform.GetChild( 1 ).GetComponent<EnemyAwarenessRadius>().GetPlayerActiviated() == false )
			{
				// kill enemy AI
				m_enemySpawned.GetComponent<AI>().Kill();
				
				// reset
				m_used = false;

				// use wave controller to keep track of the enemies
				if(Network.isServer) {
					// The reference is kept after the AI is killed, so the entry check stays
					// blocked while it is not null; m_used is reset so re-entry can spawn once the
					// reference clears.
					GameObject.FindWithTag("Scripts").GetComponent<WaveController>().RemoveEnemyFromList(m_enemySpawned);
				}
			}
		}
	}
	
	/// <summary>
	/// Kill
	/// </summary>
	public void Kill() {
		// destory the object (enemy killed by wave controller or by the background level)
		Destroy(gameObject);
		// Removes the whole zone object, so no later enter or exit events arrive.
		Destroy(this);
	}
}
