using UnityEngine;

/// <summary>
/// ThumbRight
/// </summary>
public class ThumbRight : MonoBehaviour {
	/// <summary>
	/// Public
	/// </summary>
	public Texture2D m_thumbLeftDrag;
	/// <summary>
	/// Overwritten in Start by the object tagged "Player".
	/// </summary>
	public GameObject m_player;
	/// <summary>
	/// Scaled by screen ratio in Start; not used for the touch centre afterwards.
	/// </summary>
	public Vector2 m_leftThumbStickOffset = new Vector2(11.0f, 0.65f);
	/// <summary>
	/// Replaced in Start by the screen position of this object.
	/// </summary>
	public Vector2 m_thumbStickCenter = new Vector2(153.0f, (480.0f / 2.0f) - 107.5f);
	/// <summary>
	/// Screen position of the drawn knob, limited to radius 100 around the centre.
	/// </summary>
	private Vector2 m_dragInputPos = new Vector3(0.0f, 0.0f, 0.0f);
	public Vector3 m_directionOfInput = new Vector3(0.0f, 0.0f, 0.0f);

	/// <summary>
	/// Private
	/// </summary>
	Vector3 planeNormal = new Vector3(0, 1.0f, 0);
	float currentProjectedOnPlaneNormal;
	float cameraProjectedOnPlaneNormal;
	float wantedDistanceFromCamera;
	float pOnPlaneNormal;
	Vector2 m_baseScreenResolution;
	Vector2 m_screenRatio;
	/// <summary>
	/// Rotation applied to the player each frame while the left stick is idle.
	/// </summary>
	Quaternion m_rotation;
	bool m_fire = false;
	/// <summary>
	/// Seconds a press must be held before firing starts; 0 fires on the first frame after the
	/// press.
	/// </summary>
	float m_fireDelay = 0.0f;
	float m_fireDelayTimer = 0.0f;

	// private
	private bool m_disabled = false;
	/// <summary>
	/// Optional; when absent the drop gun check is skipped and the stick shows normally.
	/// </summary>
	private GameObject m_dropBtn;
	private GameObject m_xperiaController;
	private GameObject m_inGameMenu;
	private GameObject m_scripts;

	/// <summary>
	/// ThumbRight
	/// </summary>
	public ThumbRight() {
	}

	/// <summary>
	/// SetRotation.
	/// </summary>
	/// <param name="a_rotation"></param>
	public void SetRotation(Quaternion a_rotation) {
		// store rotation
		m_rotation = a_rotation;
	}

	/// <summary>
	/// SetFireDelay.
	/// </summary>
	/// <param name="a_fireDelay"></param>
	public void SetFireDelay(float a_fireDelay) {
		// store delay
		m_fireDelay = a_fireDelay;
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
		a_vector.y = a_vector.y * m_screenRatio.y;
		return a_vector;
	}

	/// <summary>
	/// Show.
	/// </summary>
	public void Show(bool a_skipOnUP = false) {
		// check for advert or xperia etc.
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
				// disable the drop button
				if(m_dropBtn && m_player) {
					// check for drop gun
					if(m_player.GetComponent<Player>().GetCurrentGunIndex() == 12 || m_player.GetComponent<Player>().GetCurrentGunIndex() == 13) {
						// show
						m_dropBtn.GetComponent<DropBtn>().Show();

						// disable thumbstick
						renderer.enabled = false;
						// Gun indexes 12 and 13 swap the stick for the drop button.
						m_disabled = true;
						// a_skipOnUP lets callers change visibility without ending a press in
						// progress.
						if(!a_skipOnUP) {
							OnUp();
						}
					} else {
						// hide
						m_dropBtn.GetComponent<DropBtn>().Hide();
						
						// enable thumbstick
						renderer.enabled = true;
						// Any other gun hides the drop button and brings the stick back.
						m_disabled = false;
						if(!a_skipOnUP) {
							OnUp();
						}
					}
				} else {
					renderer.enabled = true;
					m_disabled = false;
					// No drop button or no player: the stick is shown.
					if(!a_skipOnUP) {
						OnUp();
					}
				}
			} else {
				// hide
				Hide();
			}
		} else if(m_dropBtn && m_player) {
			// check for drop gun
			if(m_player.GetComponent<Player>().GetCurrentGunIndex() == 12 || m_player.GetComponent<Player>().GetCurrentGunIndex() == 13) {
				// show
				m_dropBtn.GetComponent<DropBtn>().Show();
				
				// disable thumbstick
				renderer.enabled = false;
				// Same rule as the Xperia branch, for when no Xperia controller exists.
				m_disabled = true;
				if(!a_skipOnUP) {
					OnUp();
				}
			} else {
				// hide
				m_dropBtn.GetComponent<DropBtn>().Hide();
				
				// enable thumbstick
				renderer.enabled = true;
				// Any other gun restores the stick.
				m_disabled = false;
				if(!a_skipOnUP) {
					OnUp();
				}
			}
		} else {
			renderer.enabled = true;
			m_disabled = false;
			if(!a_skipOnUP) {
				// Shown whenever nothing blocks it.
				OnUp();
			}
		}
	}

	/// <summary>
	/// Hide.
	/// </summary>
	public void Hide() {
		// hide drop button
		if(m_dropBtn) {
			// Hiding the stick always hides the drop button too.
			m_dropBtn.GetComponent<DropBtn>().Hide();
		}

		renderer.enabled = false;
		m_disabled = true;
		// Unlike ThumbLeft, OnUp here has no disabled check, so hiding also stops firing and
		// resets the player.
		OnUp();
	}

	/// <summary>
	/// Start is called on script creation
	/// </summary>
	void Start () {
		// for normalising for tablets etc.
		m_baseScreenResolution = GameObject.Find("Scripts").GetComponent<GameSettings>().m_baseScreenResolution;
		// Float division of the screen by the base resolution.
		m_screenRatio.x = Screen.width / m_baseScreenResolution.x;
		m_screenRatio.y = Screen.height / m_baseScreenResolution.y;

		// get screen space for thumb stick parent
		Vector2 vec = GameObject.FindWithTag("GUICamera").GetComponent<Camera>().WorldToScreenPoint(transform.position);
		// normalise
		m_thumbStickCenter = vec;
		
		// get center of thumb stick for touch
		m_leftThumbStickOffset = CorrectSizeBasedOnRatio(m_leftThumbStickOffset);
		
		// set thumb left drag
		m_thumbLeftDrag = (Texture2D)Instantiate(m_thumbLeftDrag, new Vector3(transform.position.x, transform.position.y - 1.0f, transform.position.z), transform.rotation);
		
		// center drag
		m_dragInputPos = m_thumbStickCenter;
		
		// set rotation, from the player found by tag, so Update never applies an all-zero rotation
		m_player = GameObject.FindWithTag("Player");
		if(m_player) {
			m_rotation = new Quaternion(0.0f, m_player.transform.rotation.y, 0.0f, m_player.transform.rotation.w);
		}
		
		// find xperia and other objects
		m_xperiaController = GameObject.FindWithTag("XperiaController");
		m_inGameMenu = GameObject.FindWithTag("InGameMenu");
		m_scripts = GameObject.FindWithTag("Scripts");
		// References must exist before Show, which reads the player's gun and the drop button.
		m_dropBtn = GameObject.FindWithTag("DropBtn");

		// show on start
		Show(false);
	}
	
	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update () {
		// check for disabled
		if(m_disabled)
			return;

		// in game controls, check player is not dead or paused etc.
		if(m_inGameMenu && m_inGameMenu.GetComponent<InGameMenu>().IsPaused()) {
			// Adverts are not checked here, unlike in OnDown and OnDrag.
			return;
		} else if(m_player && m_player.GetComponent<Player>().GetIsDead()) {
			return;
		} else if(m_xperiaController && m_xperiaController.GetComponent<XperiaControls>().IsXperiaRightStickInUse()) {
			return;
		}
		
		// check for fire delay
		if(m_fire) {
			// increment
			m_fireDelayTimer += 1.0f * Time.deltaTime;
			// Once past the delay Fire is called every frame until release; OnUp resets the timer.
			if(m_fireDelayTimer > m_fireDelay) {
				// check for player
				if(m_player) {
					// Firing continues until OnUp, not only while dragging.
					m_player.GetComponent<Player>().Fire(true);
				}
			}
		}

		// check player exists and is not using in game controls
		if(m_player && m_player.GetComponent<Player>().IsLeftThumbStickInUse() == false) {
			// pass rotation to player
			m_player.transform.rotation = m_rotation;
		}
	}

	/// <summary>
	/// OnDown.
	/// </summary>
	/// <param name="a_input"></param>
	void OnDown(Vector2 a_input) {
		// check for advert or xperia etc.
		if(m_scripts && m_scripts.GetComponent<Adverts>().IsAdvertShowing()) {
			// Adverts are checked before the disabled flag so a press never starts while one
			// shows.
			return;
		}

		// check for disabled
		if(m_disabled)
			return;

		// in game controls, check player is not dead or paused etc.
		if(m_inGameMenu && m_inGameMenu.GetComponent<InGameMenu>().IsPaused()) {
			return;
		}
		// check death
		if(m_player && m_player.GetComponent<Player>().GetIsDead()) {
			return;
		}

		// set fire flag
		if(m_scripts && !m_scripts.GetComponent<Gameplay>().GetGameOver()) {
			// At game over the stick is marked in use but does not fire.
			m_fire = true;
		}

		// set thumb stick as in use
		if(m_player) {
			// Tells the left stick not to rotate the player while aiming.
			m_player.GetComponent<Player>().SetRightThumbStickInUse(true);

		}
		// Cleared here and set again in OnUp, so Gameplay sees firing for the whole press.
		if(m_scripts) {
			// set fire flag
			m_scripts.GetComponent<Gameplay>().SetStoppedFiring(false);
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
		// reset fire
		m_fire = false;

		// aim ended, reset drag
		if(m_player) {
			// Giving back control lets ThumbLeft drive facing again.
			m_player.GetComponent<Player>().SetRightThumbStickInUse(false);
		}

		if(m_scripts) {
			// set fire flag
			m_scripts.GetComponent<Gameplay>().SetStoppedFiring(true);
		}

		// following drag to center
		m_dragInputPos = m_thumbStickCenter;
		// The next press waits the full delay again.
		m_fireDelayTimer = 0.0f;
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
		// Release stops firing; the touch data is not used.
		OnUp();
	}    
	
	/// <summary>
	/// FingerCancel.
	/// </summary>
	/// <param name="touch"></param>
	void FingerCancel(EndTouchInfo touch) {
		// directs to FingerEnd
		// A cancelled touch is treated as a release.
		FingerEnd(touch);
	}

	/// <summary>
	/// OnDrag.
	/// </summary>
	/// <param name="a_input"></param>
	void OnDrag(Vector2 a_input) {
		// check for advert
		if(m_scripts && m_scripts.GetComponent<Adverts>().IsAdvertShowing()) {
			// Adverts block aiming before any other check.
			return;
		}

		// check for disabled
		if(m_disabled)
			return;

		// in game controls, check player is not dead or paused etc.
		if(m_inGameMenu && m_inGameMenu.GetComponent<InGameMenu>().IsPaused()) {
			return;
		}
		// check death
		if(m_player && m_player.GetComponent<Player>().GetIsDead()) {
			return;
		}

		// check if the game is over
		if(m_scripts && m_scripts.GetComponent<Gameplay>().GetGameOver()) {
			// plug an on up into this (for the win/lose files)
			OnUp();
			// At game over a drag acts as a release and stops firing.
			return;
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
		// Negated next so it points toward the finger.
		m_directionOfInput = m_thumbStickCenter - m_dragInputPos;
		m_directionOfInput.x = -m_directionOfInput.x;
		// Screen up becomes world forward.
		m_directionOfInput.z = -m_directionOfInput.y;
		
		// this is a bit of a hack to force a certain direction of input (on normalize these can become quite odd values)
		m_directionOfInput = new Vector3(m_directionOfInput.x, 1.0f, m_directionOfInput.z);
		
		// forward
		if(m_player) {
			// Forcing y to 1 before normalising keeps the vector non-zero even when the knob is at
			// the centre.
			m_player.transform.forward = m_directionOfInput.normalized;
			
			// convert the transform rotation to absolute (up and down rotations of physical device mapped on to looking up and down.
			// in games this isn't an issue as it's a physical marrying of hardware inputs to the input the player expects (mouse moving up equals looking up)
			// but in mobile gaming this is a little odd (you need to turn with the left thumb stick [as moving forward next to a wall causes the player to look up and stick in the wall])
			// lock the y axis rotation, to force the player to rotate on a single axis for their input.
			// remove the roll
			m_rotation = new Quaternion(0.0f, m_player.transform.rotation.y, 0.0f, m_player.transform.rotation.w);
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
		Rect dragrect = new Rect(m_dragInputPos.x - (m_thumbLeftDrag.width  / 2), Screen.height - m_dragInputPos.y - (m_thumbLeftDrag.height / 2), m_thumbLeftDrag.width, m_thumbLeftDrag.height);

		// draw thum stick
		GUI.DrawTexture(dragrect, m_thumbLeftDrag);
	}
}
