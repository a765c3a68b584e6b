using UnityEngine;

/// <summary>
/// TriggerDestEnemySpawnTrigger
/// </summary>
public class TriggerDestEnemySpawnTrigger : MonoBehaviour {
	/// <summary>
	/// TriggerDestEnemySpawnTrigger
	/// </summary>
	public TriggerDestEnemySpawnTrigger() {
	}
	
	/// <summary>
	/// Wake.
	/// </summary>
	/// <param name="a_value"></param>
	public void Wake(bool a_value) {
	}
}
