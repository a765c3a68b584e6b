/*
 * Registers this effect with Lighting, which fires it when the lights go off.
 */
using UnityEngine;

public class LightPFXObject : MonoBehaviour {
	
	void Start () {
		GameObject.FindWithTag("Scripts").GetComponent<Lighting>().RegisterPFX(this.gameObject);
	}
}
