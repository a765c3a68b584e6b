using UnityEngine;

/// <summary>
/// TutorialCollider
/// </summary>
public class TutorialCollider : MonoBehaviour {
	/// <summary>
	/// Public
	/// </summary>
	public GameObject[] m_killObjectsOnDestroy;
	/// <summary>
	/// Tag compared exactly against the entering collider.
	/// </summary>
	public string m_target = "Enemy";
	/// <summary>
	/// Status key passed to TutorialController with false when the target enters.
	/// </summary>
	public string m_status = "door";
	
	/// <summary>
	/// TutorialCollider
	/// </summary>
	public TutorialCollider() {
	}
	
	/// <summary>
	/// OnTriggerEnter.
	/// </summary>
	/// <param name="a_object"></param>
	void OnTriggerEnter(Collider a_object) {
		// test against target
		if(a_object.tag == m_target) {
			// Reports first, then removes itself, so each collider reports at most once.
			GameObject.FindWithTag("Scripts").GetComponent<TutorialController>().TutorialStatus(m_status, false);
			
			// get rid of tutorial colliders
			Kill();
		}
	}
	
	/// <summary>
	/// Kill
	/// </summary>
	void Kill() {
		// delete any objects attached to this collider that need removing
		foreach(GameObject obj in m_killObjectsOnDestroy) {
			// Entries that are already destroyed or null are passed to Destroy as they are.
			Destroy(obj);
		}

		// destory the collider
		Destroy(gameObject);
	}
}
