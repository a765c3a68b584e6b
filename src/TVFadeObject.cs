using UnityEngine;

/// <summary>
/// TVFadeObject
/// </summary>
public class TVFadeObject : MonoBehaviour {
	/// <summary>
	/// Public
	/// </summary>
	public GameObject m_pfxSparks;

	/// <summary>
	/// Private
	/// </summary>
	private GameObject m_pfxSparksStore;

	/// <summary>
	/// TVFadeObject
	/// </summary>
	public TVFadeObject() {
	}

	/// <summary>
	/// Start
	/// </summary>
	void Start() {
		// check for pfx object
		if(m_pfxSparks) {
			// instatiate the pfx
			m_pfxSparksStore = Instantiate(m_pfxSparks, transform.position, transform.rotation) as GameObject;
			// set parent so if the tv is trasnlated this goes to the correct place
			m_pfxSparksStore.transform.parent = transform;
		}

		// regsiter the object
		GameObject.FindWithTag("Scripts").GetComponent<Lighting>().RegisterTVFade(gameObject);
	}

	/// <summary>
	/// Flicker
	/// </summary>
	public void Flicker() {
		// check pfx can flicker
		if(m_pfxSparksStore && m_pfxSparksStore.GetComponent<PFXPool>()) {
			// set pfx to live
			m_pfxSparksStore.GetComponent<PFXPool>().SetActive(true);
		}
	}
	
}
