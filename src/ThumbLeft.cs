using UnityEngine;

/// <summary>
/// ThumbLeft
/// </summary>
public class ThumbLeft : MonoBehaviour {
	/// <summary>
	/// Public.
	/// </summary>
	public Texture2D m_thumbRightDrag;
	public GameObject m_player;
	/// <summary>
	/// Scaled by screen ratio in Start; not used for the touch centre afterwards.
	/// </summary>
	public Vector2 m_rightThumbStickOffset = new Vector3(0.45f, 0.025f);
	/// <summary>
	/// Overwritten in Start with the screen position of this object, so the default only applies
	/// before Start.
	/// </summary>
	public Vector2 m_thumbStickCenter = new Vector2(865.0f, (480.0f / 2.0f) - 69.5f);

	/// <summary>
	/// Screen position of the drawn knob, always kept at or within radius 100 of the centre.
	/// </summary>
	private Vector2 m_dragInputPos = new Vector3(0.0f, 0.0f, 0.0f);
	/// <summary>
	/// Screen offset turned into a ground-plane vector: x stays x, screen y becomes z.
	/// </summary>
	public Vector3 m_directionOfInput = new Vector3(0.0f, 0.0f, 0.0f);

	Vector3 planeNormal = new Vector3(0, 1.0f, 0);
	float currentProjectedOnPlaneNormal;
	float cameraProjectedOnPlaneNormal;
	float wantedDistanceFromCamera;
	float pOnPlaneNormal;
	/// <summary>
	/// Read from GameSettings in Start; a zero component would make the ratio infinite.
	/// </summary>
	Vector2 m_baseScreenResolution;
	Vector2 m_screenRatio;

	// private
	private bool m_disabled = false;
	private GameObject m_xperiaController;
	private GameObject m_inGameMenu;
	private GameObject m_scripts;

	/// <summary>
	/// ThumbLeft
	/// </summary>
	public ThumbLeft() {
	}

	/// <summary>
	/// PositionThumbStick.
	/// </summary>
	/// <param name="a_pos"></param>
	public void PositionThumbStick(Vector3 a_pos) {
	}

	/// <summary>
	/// CorrectSizeBasedOnRatio.
	/// </summary>
	/// <param name="a_vector"></param>
	/// <returns></returns>
	public Vector2 CorrectSizeBasedOnRatio(Vector2 a_vector) {
		// correct vector based on resolution/screen ratio
		a_vector.x = a_vector.x * m_screenRatio.x;
		// Two-dimensional form scales x and y.
		a_vector.y = a_vector.y * m_screenRatio.y;
		return a_vector;
	}

	/// <summary>
	/// CorrectSizeBasedOnRatio.
	/// </summary>
	/// <param name="a_vector"></param>
	/// <returns></returns>
	public Vector3 CorrectSizeBasedOnRatio(Vector3 a_vector) {
		// correct vector based on resolution/screen ratio
		a_vector.x = a_vector.x * m_screenRatio.x;
		// Three-dimensional form scales x and z, leaving y, to match ground-plane vectors.
		a_vector.z = a_vector.z * m_screenRatio.y;
		return a_vector;
	}

	/// <summary>
	/// Show.
	/// </summary>
	public void Show() {
		// show thumbstick, check for advert/menu
		if(m_scripts && m_scripts.GetComponent<Adverts>().IsAdvertShowing()) {
			// hide
			Hide();
		} else if(m_inGameMenu && m_inGameMenu.GetComponent<InGameMenu>().IsPaused()) {
			// hide
			Hide();
		} else if(m_player && m_player.GetComponent<Player>().GetIsDead()) {
			// hide
			Hide();
		} else if(m_xperiaController) {
			// check xperia
			if(!m_xperiaController.GetComponent<XperiaControls>().IsXperiaControlsActive()) {
				// Enabled only when the Xperia controls are not active.
				renderer.enabled = true;
				m_disabled = false;
				// OnUp runs after clearing the disabled flag so the player is reset to idle and
				// the knob recentred.
				OnUp();
			} else {
				// hide
				Hide();
			}
		} else {
			renderer.enabled = true;
			m_disabled = false;
			// Same as above; with no Xperia controller the stick is always shown when nothing
			// blocks it.
			OnUp();
		}
	}

	/// <summary>
	/// Hide.
	/// </summary>
	public void Hide() {
		// OnUp runs before disabling, so the player is reset to idle and the knob recentred.
		renderer.enabled = false;
		OnUp();
		m_disabled = true;
	}

	/// <summary>
	/// Start is called on script creation.
	/// </summary>
	void Start () {
		// for normalising for tablets etc.
		m_baseScreenResolution = GameObject.Find("Scripts").GetComponent<GameSettings>().m_baseScreenResolution;
		// Float division, for example 1280 / 960 gives 1.333.
		m_screenRatio.x = Screen.width / m_baseScreenResolution.x;
		m_screenRatio.y = Screen.height / m_baseScreenResolution.y;

		// get screen space for thumb stick parent
		Vector2 vec = GameObject.FindWithTag("GUICamera").GetComponent<Camera>().WorldToScreenPoint(transform.position);
		// normalise
		m_thumbStickCenter = vec;
		
		// get center of thumb stick for touch
		m_rightThumbStickOffset = CorrectSizeBasedOnRatio(m_rightThumbStickOffset);
		
		// set thumb left drag
		m_thumbRightDrag = (Texture2D)Instantiate(m_thumbRightDrag, new Vector3(transform.position.x, transform.position.y - 1.0f, transform.position.z), transform.rotation);
		
		// center drag
		m_dragInputPos = m_thumbStickCenter;

		// find xperia and other objects
		m_xperiaController = GameObject.FindWithTag("XperiaController");
		// Looked up after the ratio and centre are set but before Show, which depends on these
		// references.
		m_inGameMenu = GameObject.FindWithTag("InGameMenu");
		m_player = GameObject.FindWithTag("Player");
		m_scripts = GameObject.FindWithTag("Scripts");

		// show on start
		Show();
	}
	
	/// <summary>
	/// OnDown.
	/// </summary>
	/// <param name="a_input"></param>
	void OnDown(Vector2 a_input) {
		// check for disabled
		if(m_disabled)
			return;

		// in game controls, check player is not dead or paused etc.
		if(m_scripts && m_scripts.GetComponent<Adverts>().IsAdvertShowing()) {
			// Blocked touches do not mark the stick in use.
			return;
		} else if(m_inGameMenu && m_inGameMenu.GetComponent<InGameMenu>().IsPaused()) {
			return;
		} else if(m_player && m_player.GetComponent<Player>().GetIsDead()) {
			return;
		} else if(m_xperiaController && m_xperiaController.GetComponent<XperiaControls>().IsXperiaRightStickInUse()) {
			// The right Xperia stick in use also blocks this stick.
			return;
		}

		// set thumb stick as in use
		if(m_player) {
			// Read by ThumbRight and by OnDrag below to decide who owns the player rotation.
			m_player.GetComponent<Player>().SetLeftThumbStickInUse(true);
		}
	}
	
	/// <summary>
	/// OnMouseDown.
	/// </summary>
	void OnMouseDown() {
		// directs to OnDown
		OnDown(Input.mousePosition);
	}
	
	/// <summary>
	/// FingerBegin.
	/// </summary>
	/// <param name="evt"></param>
	void FingerBegin(Touch evt) {
		// directs to OnDown
		OnDown(evt.position);
	}

	/// <summary>
	/// OnUp.
	/// </summary>
	public void OnUp() {
		// check for disabled
		if(m_disabled)
			return;

		// is no longer clicking or touching thumbstick
		if(m_player) {
			// pass to player for movement
			m_player.GetComponent<Player>().SetDirection(new Vector3(0.0f, 0.0f, 0.0f));
			
			// set thumb stick as no longer in use
			m_player.GetComponent<Player>().SetLeftThumbStickInUse(false);
			
			// force to be idle movement
			m_player.GetComponent<Player>().SetMovement("idle");
		}

		// follow the dragging (center)
		m_dragInputPos = m_thumbStickCenter;
	}
	
	/// <summary>
	/// OnMouseUp.
	/// </summary>
	void OnMouseUp() {
		// directs to OnUp
		OnUp();
	}
	
	/// <summary>
	/// FingerEnd.
	/// </summary>
	/// <param name="touch"></param>
	void FingerEnd(EndTouchInfo touch) {
		// directs to OnUp
		// Releasing ends movement; the touch data is not used.
		OnUp(); 
	}   
	
	/// <summary>
	/// FingerCancel.
	/// </summary>
	/// <param name="touch"></param>
	void FingerCancel(EndTouchInfo touch) {
		// directs to FingerEnd
		// A cancelled touch is handled as a release.
		FingerEnd(touch); 
	}

	/// <summary>
	/// OnDrag.
	/// </summary>
	/// <param name="a_input"></param>
	void OnDrag(Vector2 a_input) {
		// check for disabled
		if(m_disabled)
			return;

		// in game controls, check player is not dead or paused etc.
		if(m_scripts && m_scripts.GetComponent<Adverts>().IsAdvertShowing()) {
			// Drags are ignored while blocked and do not reset the player.
			return;
		} else if(m_inGameMenu && m_inGameMenu.GetComponent<InGameMenu>().IsPaused()) {
			return;
		} else if(m_player && m_player.GetComponent<Player>().GetIsDead()) {
			return;
		}

		// check if the game is over
		if(m_scripts && m_scripts.GetComponent<Gameplay>().GetGameOver()) {
			// plug an on up into this (for the win/lose files)
			OnUp();
			// At game over a drag acts as a release so the player stops.
			return;
		}

		// default speed modifier (for forcing in to 1st person or any other dead logic)
		float speedModifier = 1.0f;
		// No null check on m_scripts here, unlike the checks above.
		if(m_scripts.GetComponent<Gameplay>().GetPlayer().GetComponent<Player>().GetIsDead()) {
			speedModifier = m_scripts.GetComponent<Gameplay>().m_deadSpeedMultiplier;
		}

		// keep the center of the thumbstick
		Vector3 center = (Vector3)m_thumbStickCenter;
		// Knob travel in screen pixels, not scaled by screen ratio.
		float radius = 100.0f;

		// calculate the distance of the input from the center of the thumbstick
		Vector3 inputFromCentre = (Vector3)a_input - center;

		// limit the touch position to the edge of the thumb radius
		if(inputFromCentre.sqrMagnitude > Mathf.Pow(radius, 2.0f)) {
			// if the sqr magnitude is greater than the radius squared, it's fallen outside the radius
			// so we need to limit it to the edge of the circle
			a_input = center + inputFromCentre.normalized * radius;
		}
		
		// store touch position within the circle. 
		m_dragInputPos = a_input;
		// Offset from the knob back to the centre, negated next so it points the way the finger
		// moved.
		m_directionOfInput = m_thumbStickCenter - m_dragInputPos;
		m_directionOfInput.x = -m_directionOfInput.x;
		// Screen up becomes world forward; for a drag 30 right and 40 up this gives (30, 0, 40).
		m_directionOfInput.z = -m_directionOfInput.y;
		m_directionOfInput.y = 0.0f;

		// check for player script
		if(m_player) {
			// pass to player for movement
			m_player.GetComponent<Player>().SetDirection(m_directionOfInput.normalized);
			// Speed uses the raw offset, so its length grows with drag distance up to 100, times
			// 45 and the dead modifier.
			m_player.GetComponent<Player>().SetSpeed(m_directionOfInput * 45.0f * speedModifier);
		}

		// check the player is not rotating the camera
		if(m_player.GetComponent<Player>().IsRightThumbStickInUse() == false)
		{
			// this is a bit of a hack to force a certain direction of input (on normalize these can become quite odd values)
			m_directionOfInput = new Vector3(m_directionOfInput.x, 1.0f, m_directionOfInput.z);
			
			// forward
			if(m_player) {
				// Facing follows the stick only while the right stick is not aiming; y is forced
				// to 1 before normalising.
				m_player.transform.forward = m_directionOfInput.normalized;
				
				// convert the transform rotation to absolute (up and down rotations of physical device mapped on to looking up and down.
				// in games this isn't an issue as it's a physical marrying of hardware inputs to the input the player expects (mouse moving up equals looking up)
				// but in mobile gaming this is a little odd (you need to turn with the left thumb stick [as moving forward next to a wall causes the player to look up and stick in the wall])
				// lock the y axis rotation, to force the player to rotate on a single axis for their input.
				// remove the roll
				m_player.transform.rotation = new Quaternion(0.0f, m_player.transform.rotation.y, 0.0f, m_player.transform.rotation.w);
				// Hands the flattened rotation to ThumbRight, whose Update reapplies it when the
				// left stick is idle.
				GameObject thumbRight = GameObject.FindWithTag("ThumbRight");
				if(thumbRight) {
					thumbRight.GetComponent<ThumbRight>().SetRotation(m_player.transform.rotation);
				}
			}
		}

		// get the direction
		Vector3 inputDirection = m_directionOfInput.normalized;
		
		// check the dot for the values (to decide where the player is is moving to in terms of forwards/backwards)
		float dot1 = Vector3.Dot(m_player.transform.right, inputDirection);
		// Thresholds of ±0.6 pick sideways movement; otherwise the sign of the forward dot picks
		// forward or backwards, with zero counting as forward.
		float dot2 = Vector3.Dot(m_player.transform.forward, inputDirection);
		
		// check left
		if(dot1 < -0.60f) {
			// left
			m_player.GetComponent<Player>().SetMovement("left");
		} else if(dot1 > 0.60f) {
			// right
			m_player.GetComponent<Player>().SetMovement("right");
		} else {
			// check forwards
			if(dot2 >= 0.0f) {
				// After the player has turned to face the input, dot2 is usually positive here.
				m_player.GetComponent<Player>().SetMovement("forward");
			} else {	
				m_player.GetComponent<Player>().SetMovement("backwards");
			}
		}
	}

	/// <summary>
	/// OnMouseDrag.
	/// </summary>
	void OnMouseDrag() {
		// directs to OnDrag
		OnDrag(Input.mousePosition);
	}
	
	/// <summary>
	/// FingerMove.
	/// </summary>
	/// <param name="evt"></param>
	void FingerMove (Touch evt) {
		// directs to OnDrag
		OnDrag(evt.position);
	}

	/// <summary>
	/// OnGUI.
	/// </summary>
	void OnGUI() {
		// check for disabled
		if(m_disabled)
			return;

		// set thumb stick rect (and convert to uniform screen resolution)
		Rect dragrect = new Rect(m_dragInputPos.x - m_thumbRightDrag.width  / 2, Screen.height - m_dragInputPos.y - (m_thumbRightDrag.height / 2), m_thumbRightDrag.width, m_thumbRightDrag.height);
		
		// draw thum stick
		GUI.DrawTexture(dragrect, m_thumbRightDrag);
	}
}
