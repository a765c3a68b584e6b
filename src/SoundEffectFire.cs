using UnityEngine;

/// <summary>
/// SoundEffectFire
/// </summary>
public class SoundEffectFire : MonoBehaviour {
	/// <summary>
	/// Public
	/// </summary>
	public bool m_playOnAwake = true;

	/// <summary>
	/// SoundEffectFire
	/// </summary>
	public SoundEffectFire() {
	}

	/// <summary>
	/// Awake is called when the script instance is being loaded.
	/// </summary>
	void Awake() {
		// check for option playOnAwake, if true play
		if(m_playOnAwake == true) {
			// Plays once here; Update then destroys the object as soon as the clip stops, so a
			// looping clip keeps it alive.
			audio.Play();
		}
	}
	
	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update () {
		// check we are still playing an audio file
		if(m_playOnAwake == true && audio.isPlaying == false) {
			// destory the objects
			Destroy(gameObject);
			// Only when the flag is set; with it cleared the object stays after the clip ends,
			// until Play sets it.
			Destroy(this);
		}
	}

	/// <summary>
	/// Play
	/// </summary>
	public void Play() {
		// check for the play flag, if not playing play
		if(audio.isPlaying == false) {
			audio.Play();
		}
		// Setting the flag arms the self-destruct in Update, so an object that did not play on
		// awake is removed once this clip finishes.
		m_playOnAwake = true;
	}
	
}
