using UnityEngine;

/// <summary>
/// SplashScreen
/// </summary>
public class SplashScreen : MonoBehaviour {
	// private vars
	private float m_timer;

	/// <summary>
	/// Public 
	/// </summary>
	public float m_alphaStartVal = 0.0f;
	/// <summary>
	/// Loaded when a saved "activeCode" key exists, and on the mobile platform path.
	/// </summary>
	public string m_nextScene = "MainMenu1";
	/// <summary>
	/// Empty means the splash never loads anything; it only fades in and holds.
	/// </summary>
	public string m_loadLevel = string.Empty;
	/// <summary>
	/// Seconds to hold at full alpha before loading.
	/// </summary>
	public float m_nextSceneTimer = 3.0f;
	public bool m_fadeInOnceOnly = true;
	/// <summary>
	/// Alpha units per second; at 2.0 a start alpha of 0 reaches full in about half a second.
	/// </summary>
	public float m_fadeInSpeed = 2.0f;
	private bool m_fade = true;
	private Color m_color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

	/// <summary>
	/// SplashScreen
	/// </summary>
	public SplashScreen() {

	}

	/// <summary>
	/// PlatformIs
	/// </summary>
	/// <returns></returns>
	string PlatformIs() {
		// check the platform
		return "Android";
	}

	/// <summary>
	/// Awake is called when the script instance is being loaded.
	/// </summary>
	void Awake() {
		// get the material color
		m_color = renderer.material.GetColor("_Color");
		// The fade starts from this alpha whatever the material held.
		m_color.a = m_alphaStartVal;
		
		// assign the color
		renderer.material.SetColor("_Color", m_color);

		// turn cursor off
		Screen.showCursor = false;
	}
	
	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update () {
		// check for fade
		if( m_fade == false )
			return;

		// increment the alpha
		m_color.a += m_fadeInSpeed * Time.deltaTime;

		// check if fully faded in
		if( m_color.a > 1.0f ) {
			// set alpha
			m_color.a = 1.0f;

			// increment counter
			m_timer += 1.0f * Time.deltaTime;
			// The timer only runs once alpha has passed 1, so the total wait is fade time plus
			// this value.
			if( m_timer > m_nextSceneTimer ) {
				// check for load scene
				if( m_loadLevel != string.Empty ) {
					// check we have already started the game
					if( PlayerPrefs.HasKey("activeCode") ) {
						// load next scene
						Application.LoadLevel( m_nextScene );
						// Returning skips the colour write, since the scene is being replaced.
						return;
					} else {
						// check platform
						if( PlatformIs() == "iOS" || PlatformIs() == "Android" ) {
							// load next scene
							Application.LoadLevel( m_nextScene );
							// PlatformIs always returns "Android", so this branch is always taken
							// and m_loadLevel is never loaded.
							return;
						} else {
							// load next scene
							Application.LoadLevel( m_loadLevel );
							// Not reached while PlatformIs returns a fixed mobile value.
							return;
						}
					}
				}
				else
				{
					// check single fade only
					if( m_fadeInOnceOnly == true ) {			
						// shut fade down
						m_fade = false;
					}
				}
			}
		}

		// assign the color
		renderer.material.SetColor("_Color", m_color);
	}

}
