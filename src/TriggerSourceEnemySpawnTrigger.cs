using UnityEngine;

/// <summary>
/// TriggerSourceEnemySpawnTrigger
/// </summary>
public class TriggerSourceEnemySpawnTrigger : MonoBehaviour {
	/// <summary>
	/// Public
	/// </summary>
	public GameObject[] m_gameObjectTriggers;

	/// <summary>
	/// Private
	/// </summary>
	private bool m_triggerFired = false;
	
	/// <summary>
	/// TriggerSourceEnemySpawnTrigger
	/// </summary>
	public TriggerSourceEnemySpawnTrigger() {
	}
	
	/// <summary>
	/// FireTrigger.
	/// </summary>
	/// <param name="a_value"></param>
	public void FireTrigger(bool a_value) {
		// check we have a trigger
		if(m_gameObjectTriggers.Length > 0 && m_triggerFired == false) {
			// fire trigger on all targets
			foreach(GameObject obj in m_gameObjectTriggers) {
				// Every entry must have a TriggerDestEnemySpawnTrigger; a null entry or missing
				// component throws.
				obj.GetComponent<TriggerDestEnemySpawnTrigger>().Wake(a_value);
			}

			// set flag such that it cannot fire again
			m_triggerFired = true;
		}
	}
}
