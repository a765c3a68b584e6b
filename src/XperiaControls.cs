using UnityEngine;
using System.Collections;

/// <summary>
/// Receives the slide-out controller's button, stick and slide events and turns them into player
/// movement, aiming, firing and in-game menu navigation. Input only drives gameplay while the phone
/// is slid open, which is tracked in m_controlsActive.
/// </summary>
public class XperiaControls : MonoBehaviour, XperiaEventHandler {
	
	private Vector3 m_lastPosToStayStill =  new Vector3(0,0,0);
	
	private string			m_message1				= string.Empty;
	private string			m_message2				= string.Empty;
	private string			m_message3				= string.Empty;
	private string			m_message4				= string.Empty;
	private string			m_message5				= string.Empty;
	private string			m_dpadMessage			= string.Empty;
	private string			m_leftStickMessage		= string.Empty;
	private string			m_rightStickMessage		= string.Empty;
	public	bool			m_debug					= false;
		
	private Vector2			m_leftStickDir			= new Vector2(0,0);
	private Vector2			m_rightStickDir			= new Vector2(0,0);
	private Vector2			m_nullVector2			= new Vector2(0,0);
	private Vector2			m_leftStickCenter		= new Vector2(0,0);
	private Vector2			m_rightStickCenter		= new Vector2(0,0);
	private bool			m_btnCrossPressed		= false;
	private bool			m_btnSquarePressed		= false;
	private bool			m_btnTrianglePressed	= false;
	private bool			m_btnCirclePressed		= false;
	private bool			m_btnStartPressed		= false;
	private float			m_arrowLeft				= 0;
	private float			m_arrowRight			= 0;
	private float			m_arrowUp				= 0;
	private float			m_arrowDown				= 0;
	private bool			m_fire					= false;
	private float			m_fireDelay				= 0;
	private float			m_fireDelayTimer		= 0;
	private GameObject		m_player				= null;
	private GameObject 		m_inputBtn				= null;
	private Quaternion		m_rotation				= new Quaternion();
	private bool			m_xperiaLeftStickInUse	= false;
	private bool			m_xperiaRightStickInUse	= false;
	private bool			m_controlsActive		= false;
	private GameObject		m_rightThumb			= null;
	private GameObject		m_leftThumb				= null;
	private GameObject		m_dropBtn				= null;
	private GameObject 		m_scripts				= null;
	private GameObject 		m_inGameMenu			= null;
	private GameObject		m_currentFocusedGUIObject		= null;
	private int				m_GUIObjectIndex				= 0;
	private GameObject 		m_removeAdvertsBtn				= null;
	public	AudioClip		m_xperiaPlayControlsEnabled		= null;
	public	AudioClip		m_xperiaPlayControlsDisabled	= null;
	private bool			m_sliderInit					= false;
	private Vector3			m_currentFocusedGUIObjectOriginalScale = new Vector3(0,0,0);

	public void SetFireDelay(float a_fireDelay)
	{
		m_fireDelay = a_fireDelay;
	}
	
	public bool IsXperiaLeftStickInUse()
	{
		return m_xperiaLeftStickInUse;
	}
	
	public bool IsXperiaRightStickInUse()
	{
		return m_xperiaRightStickInUse;
	}
	
	public bool IsXperiaControlsActive()
	{
		return m_controlsActive;
	}

    // Use this for initialization
    void Start () 
	{
		// only init if we're using xperia
		GameSettings settings = GameObject.FindWithTag("Scripts").GetComponent<GameSettings>();
		// On non-mobile builds every reference stays null. All later handlers guard with null
		// checks or with m_controlsActive.
		if (!settings.IsForMobile())
			return;
		
		// >> init vars
		m_rightThumb		= GameObject.FindWithTag("ThumbRight");
		m_leftThumb			= GameObject.FindWithTag("ThumbLeft");
		m_dropBtn			= GameObject.FindWithTag("DropBtn");
		m_player			= GameObject.FindWithTag("Player");
		m_inGameMenu		= GameObject.FindWithTag("InGameMenu");
		m_removeAdvertsBtn	= GameObject.FindWithTag("AdvertPurchaseBtn");
		// << init vars

		UnityEngine.Screen.showCursor = false;
		
		m_lastPosToStayStill = transform.position;
		
		if (m_player)
		{
			m_rotation = new Quaternion(0, m_player.transform.rotation.y, 0, m_player.transform.rotation.w);
		}
		
		// this gameobject contains an input component
		// it will pass events to us instead
		m_inputBtn = GameObject.FindWithTag("InputBtn");
		m_scripts  = GameObject.FindWithTag("Scripts");
	}
	
	// Update is called once per frame
	void Update () 
	{
		// only do the following if controls are active
		if (!m_controlsActive)
			return;
		
		// m_scripts is only looked up in Start on mobile builds. m_controlsActive only becomes
		// true through PhoneSlid, which comes after Start.
		GameSettings settings = m_scripts.GetComponent<GameSettings>();
		if (!settings.IsAndroid())
			return;
		
		if (m_inGameMenu)
		{
			InGameMenu inGameMenu = m_inGameMenu.GetComponent<InGameMenu>();
			if (inGameMenu.IsPaused() || m_player.GetComponent<Player>().GetIsDead())
				return;
		}
		
		// The game-over check sits before the m_player check, and that order holds no matter what
		// state the player is in.
		if (m_scripts.GetComponent<Gameplay>().GetGameOver())
			return;
		
		if (!m_player)
			return;
		
		float modifier = 1;
		
		// Ddebug left thumbstick
		if (m_debug)
		{
			print("GAME: Is Left Thumb in use: " + m_player.GetComponent<Player>().IsLeftThumbStickInUse());
		}
		
		// Arrow movement and the right-stick aim below run only while the left stick is centred
		// and the on-screen left thumb is unused. A held left stick fully overrides the arrows.
		if (m_leftStickDir == m_nullVector2 && !m_player.GetComponent<Player>().IsLeftThumbStickInUse())
		{
			float speed = 10;
			float horizontalMovement = 0.0f;
			// Left wins over Right, and Up wins over Down, when both are held. Each axis therefore
			// moves by -1, 0 or +1 times speed.
			if (m_arrowLeft > 0)
			{
				horizontalMovement = -1 * speed * modifier * Time.deltaTime;
			}
			else if (m_arrowRight > 0)
			{
				horizontalMovement = 1 * speed * modifier * Time.deltaTime;
			}
			
			float verticalMovement = 0.0f;
			if (m_arrowUp > 0)
			{
				verticalMovement = 1 * speed * modifier * Time.deltaTime;
			}
			else if (m_arrowDown > 0)
			{
				verticalMovement = -1 * speed * modifier * Time.deltaTime;
			}
			
			if ((verticalMovement != 0 || horizontalMovement != 0))
			{
				Vector3 arrowDir = new Vector3(-horizontalMovement * 1000, 0.0f, -verticalMovement * 1000);
				// This is pos - (pos + v), which equals -v, so the two negations cancel and dir
				// points the way the arrows point. With speed 10 and deltaTime 0.02, Right gives
				// horizontal 0.2 and dir (200,0,0). SetSpeed then receives (7200,0,0), so the
				// speed passed scales with frame time.
				Vector3 dir = (m_player.transform.position - (m_player.transform.position + arrowDir)); // update heading
				m_player.GetComponent<Player>().SetDirection(dir.normalized);
				m_player.GetComponent<Player>().SetSpeed(dir * 36 * modifier);
			}
			else
			{			
				m_player.GetComponent<Player>().SetSpeed(new Vector3(0,0,0));
			}
			
			// Both dot products use unit vectors, so 0.6 is about a 53 degree cone to each side.
			// Anything inside that cone counts as forward or backwards.
			Vector3 directioInput = new Vector3(horizontalMovement, 0.0f, verticalMovement).normalized;
			float dotProductHorizontal = Vector3.Dot (m_player.transform.right, 	directioInput);
			float dotProductVertical   = Vector3.Dot (m_player.transform.forward, 	directioInput);
			
			if (dotProductHorizontal < -0.6f)
			{
				if (m_debug)
				{
					print ("left");
				}
				m_player.GetComponent<Player>().SetMovement("left");
			}
			else if (dotProductHorizontal > 0.6f)
			{
				if (m_debug)
				{
					print ("right");
				}				
				m_player.GetComponent<Player>().SetMovement("right");
			}
			else
			{
				// With no input the direction is zero and both dots are 0, so "forward" is chosen
				// first. The idle check below then overrides it, so that check must stay after
				// this block.
				if (dotProductVertical >= 0)
				{
					if (m_debug)
					{
						print ("forward");
					}	
					m_player.GetComponent<Player>().SetMovement("forward");
				}
				else
				{
					if (m_debug)
					{
						print ("backward");
					}					
					m_player.GetComponent<Player>().SetMovement("backwards");
				}
			}
			
			if (m_debug)
			{
				print("dotProduct: " + dotProductHorizontal);
			}
						
			// If user has not pressed arrow keys or an analogue stick, then do not move
			if(horizontalMovement == 0 && verticalMovement == 0)
			{		
				m_player.GetComponent<Player>().SetMovement("idle");
			}
			
			// Debug code for right thumbstick
			if (m_debug)
			{
				print("GAME: Is Right Thumb in use: " + m_player.GetComponent<Player>().IsRightThumbStickInUse());
			}
			
			// This turns to the stored right-stick value each frame. After FinishFiring the value
			// is zero and the turning stops.
			if (m_rightStickDir != m_nullVector2 && !m_player.GetComponent<Player>().IsRightThumbStickInUse())
			{
				Vector3 rightStickDir = new Vector3(m_rightStickDir.x, 0.0f,m_rightStickDir.y);
				m_player.transform.forward = rightStickDir.normalized;
			}
		}
	}
	
	public void FinishFiring()
	{
		m_fire = false;
		// Resetting the timer makes the next drag wait the full fire delay again before the first
		// shot.
		m_fireDelayTimer = 0;
		m_rightStickDir = m_nullVector2;

		if(m_scripts)
		{
			m_scripts.GetComponent<Gameplay>().SetStoppedFiring(true);
		}
			
		m_xperiaRightStickInUse = false;
		
		// debug
		if (m_debug)
		{
			print("Got here 4: RightThumbstick");
		}
	}
	
	public void FinishMoving()
	{
		if (m_debug)
		{
			print("Got here 4: LeftThumbstick");
		}
		
		m_leftStickDir = m_nullVector2;
		
		if(m_player)
		{
			m_player.GetComponent<Player>().SetSpeed(m_nullVector2);
			m_player.GetComponent<Player>().SetDirection(new Vector3(0,0,0));
			m_player.GetComponent<Player>().SetMovement("idle");
		}
	
		m_xperiaLeftStickInUse = false;
		// The arrow flags are cleared too, so a release of the stick also cancels any held arrow.
		// That keeps Update from moving the player on a stale arrow after the stick ends.
		m_arrowUp = 0;
		m_arrowDown = 0;
		m_arrowRight = 0;
		m_arrowLeft = 0;
	}
	
	void UseGUIObject()
	{
		// define interface for input
		if(m_currentFocusedGUIObject)
		{
			POINTER_INFO pInfo;
			pInfo = new POINTER_INFO();
			pInfo.evt = POINTER_INFO.INPUT_EVENT.TAP;
			
			if (m_currentFocusedGUIObject.GetComponent<UIButton>())
			{
				UIButton uiBtn =  m_currentFocusedGUIObject.GetComponent<UIButton>();
				uiBtn.OnInput(pInfo);
			}
			else if (m_currentFocusedGUIObject.GetComponent<UIRadioBtn>())
			{
				UIRadioBtn uiBtn =  m_currentFocusedGUIObject.GetComponent<UIRadioBtn>();
				uiBtn.OnInput(pInfo);
			}
			
			// The pulse stops and the scale is restored, but the focus reference and
			// m_GUIObjectIndex keep their values. The next arrow press moves on from the last
			// index.
			SetGUIObject(-1);
		}
	}
	
	/// <summary>
	/// a_status -1 only clears the pulse. 0 selects resume or try again, and 1 selects the menu's
	/// exit button. Which button is used depends on whether the game is paused or the player is
	/// dead, and paused is checked first.
	/// </summary>
	void SetGUIObject(int a_status)
	{
		RemoveGUIObject();
		
		if (a_status == -1)
		{
			return;
		}
		else if (a_status == 0)
		{
			// >> Set resume button
			if(m_inGameMenu && m_player)
			{
				InGameMenu inGameMenu = m_inGameMenu.GetComponent<InGameMenu>();
				if(inGameMenu.IsPaused())
				{
					m_currentFocusedGUIObject = inGameMenu.GetResumeBtn();
				}
				else if(m_player.GetComponent<Player>().GetIsDead())
				{
					// >> Set try again button
					m_currentFocusedGUIObject = inGameMenu.GetTryAgainBtn();
				}
			}
		}
		else if (a_status == 1)
		{
			if(m_inGameMenu && m_player)
			{
				InGameMenu inGameMenu = m_inGameMenu.GetComponent<InGameMenu>();
				if(inGameMenu.IsPaused())
				{
					// >> Set back to main menu button
					m_currentFocusedGUIObject = inGameMenu.GetMainMenuBtn();
				}
				else if(m_player.GetComponent<Player>().GetIsDead())
				{
					// >> Set back to main menu button
					m_currentFocusedGUIObject = inGameMenu.GetExitToMainMenuBtn();
				}
			}
			// << Set back to main menu button
		}


		// >> pulse the focused button
		if (m_currentFocusedGUIObject && m_controlsActive)
		{
			// The original scale is read before line 369 forces it to one, so RemoveGUIObject can
			// restore the button's own scale later.
			m_currentFocusedGUIObjectOriginalScale = m_currentFocusedGUIObject.transform.localScale;
			
			// The tween ignores time scale so the pulse still animates while the game is paused.
			Hashtable args = iTween.Hash(
				"scale", 			new Vector3 (1.15f, 1.15f, 1),
				"time", 			0.2f,
				"easetype", 		iTween.EaseType.easeOutCirc,
				"looptype", 		iTween.LoopType.pingPong,
				"ignoretimescale",	true
			);
			
			// Any running tween is stopped first so a second pulse never stacks on the same
			// button.
			iTween.Stop(m_currentFocusedGUIObject);
		
			m_currentFocusedGUIObject.transform.localScale = Vector3.one;
			iTween.ScaleTo(m_currentFocusedGUIObject, args);
		}
	}
	
	void RemoveGUIObject()
	{
		// This restores the last saved scale but leaves the reference set. Calling it twice is
		// harmless.
		if (m_currentFocusedGUIObject)
		{
			iTween.Stop(m_currentFocusedGUIObject);
			m_currentFocusedGUIObject.transform.localScale = m_currentFocusedGUIObjectOriginalScale;
		}
	}
	
	public void OnGUI()
	{
		if (m_debug)
		{
			GUI.Label(new Rect(10, 10, 500, 25), m_message5);
			GUI.Label(new Rect(10, 35, 500, 25), m_message4);
			GUI.Label(new Rect(10, 60, 500, 25), m_message3);
			GUI.Label(new Rect(10, 85, 500, 25), m_message2);
			GUI.Label(new Rect(10, 110, 500, 25), m_message1);
			GUI.Label(new Rect(10, 135, 500, 25), m_dpadMessage);
			GUI.Label(new Rect(10, 160, 500, 25), m_leftStickMessage);
			GUI.Label(new Rect(10, 185, 500, 25), m_rightStickMessage);
		}
	}
	
	public void SetMessage( string msg )
	{
		// Debug
		if (m_debug)
		{
			// Keeps the last five messages, newest in m_message1, and drops the oldest. OnGUI
			// draws them oldest first.
			m_message5 = m_message4;
			m_message4 = m_message3;
			m_message3 = m_message2;
			m_message2 = m_message1;
			m_message1 = msg;
		}
	}
	
	/* XperiaEventHandler */
	
	/* Android Menu Button */
	public void AndroidMenuButton(XperiaInput.EventType a_event)
	{
		if( a_event == XperiaInput.EventType.Pressed )
		{
			SetMessage("Menu pressed");
		}
		else if ( a_event == XperiaInput.EventType.HeldDown )
		{
		}
		else if ( a_event == XperiaInput.EventType.Released )
		{
			SetMessage("Menu released");
		}
	}
	
	/* Android Back Button */
	
	public void AndroidBackButton(XperiaInput.EventType a_event)
	{
		if ( a_event == XperiaInput.EventType.Pressed )
		{
			SetMessage("Back pressed");
		}
		else if (a_event == XperiaInput.EventType.HeldDown  )
		{
		}
		else if ( a_event == XperiaInput.EventType.Released )
		{
			SetMessage("Back released");
		}
	}
	
	/* Phone Slid Event */
	
	public void PhoneSlid(bool a_open)
	{
		// Sliding closed disables all controller-driven movement in Update and the menu pulse in
		// SetGUIObject.
		m_controlsActive = a_open;
		
		SetMessage("Phone slid " + (a_open ? "open" : "closed"));
		
		if (m_controlsActive)
		{
			// >> close right analogue
			if (m_rightThumb && m_leftThumb && m_scripts)
			{
				m_rightThumb.GetComponent<ThumbRight>().Hide();
				m_leftThumb.GetComponent<ThumbLeft>().Hide();
				
				m_scripts.GetComponent<BuyBtn>().Hide();
			}
			// << close right analogue
			
			// Set in game menu GUI Object to focus
			if(m_inGameMenu && m_player)
			{
				InGameMenu inGameMenu = m_inGameMenu.GetComponent<InGameMenu>();
				if(inGameMenu.IsPaused())
				{
					SetGUIObject(0);
				}
				else if(m_player.GetComponent<Player>().GetIsDead())
				{
					SetGUIObject(0);
				}
			}
			// << Set in game menu GUI Object to focus
			
			if(m_xperiaPlayControlsEnabled && audio && m_sliderInit)
			{
				audio.PlayOneShot(m_xperiaPlayControlsEnabled);
			}
		}
		else
		{
			// >> show analogue
			if (m_rightThumb && m_leftThumb)
			{
				m_rightThumb.GetComponent<ThumbRight>().Show(false);
				m_leftThumb.GetComponent<ThumbLeft>().Show();
				
				GameObject xperiaPlayPad = GameObject.FindWithTag("XperiaPlayPad");
				if(xperiaPlayPad)
				{
					xperiaPlayPad.GetComponent<XperiaPlayPad>().HideInstructions();
				}
			}
			// << show analogue
			
			// Destroy in game menu GUI Object
			if(m_inGameMenu && m_inGameMenu.GetComponent<InGameMenu>().IsPaused())
			{
				SetGUIObject(-1);
			}
			
			if(m_xperiaPlayControlsDisabled && audio && m_sliderInit)
			{
				audio.PlayOneShot(m_xperiaPlayControlsDisabled);
			}
		}
		
		m_sliderInit = true;
	}
	
	/* Start Button */
	
	public void StartButton(XperiaInput.EventType a_event)
	{
		// >> Advert is showing, don't process this cross button
		if(m_scripts && m_scripts.GetComponent<Adverts>().IsAdvertShowing())
		{
			return;
		}
		
		// >> block input if player is dead
		if(m_player && m_player.GetComponent<Player>().GetIsDead())
			return;

		// >> If tutorial is active, do nothing
		if(m_scripts && m_scripts.GetComponent<TutorialController>() && m_scripts.GetComponent<TutorialController>().IsActive())
		{
			return;
		}
		
		// >> Process input
		if ( a_event == XperiaInput.EventType.Pressed )
		{	
			m_btnStartPressed = true;
			
			// Pause game
			if(m_inGameMenu && m_player)
			{
				// PauseGame is called first and IsPaused is read afterwards. The focus then
				// follows the state the call produced, and is cleared when the game is not paused.
				m_inGameMenu.GetComponent<InGameMenu>().PauseGame();
				if(m_inGameMenu.GetComponent<InGameMenu>().IsPaused() && m_controlsActive)
				{
					SetGUIObject(0);
				}
				else if(m_player.GetComponent<Player>().GetIsDead() && m_controlsActive)
				{
					SetGUIObject(0);
				}
				else
				{
					SetGUIObject(-1);
				}
			}
			// << Pause game

			SetMessage("Start pressed: " + m_btnStartPressed );

		}
		else if ( a_event == XperiaInput.EventType.HeldDown )
		{	
			
		}
		else if ( a_event == XperiaInput.EventType.Released )
		{
			m_btnStartPressed = false;
			SetMessage("Start released: " + m_btnStartPressed );
		}
	}
	
	/* Select Button */
	
	public void SelectButton(XperiaInput.EventType a_event)
	{
		// >> Advert is showing, don't process this cross button
		if(m_scripts && m_scripts.GetComponent<Adverts>().IsAdvertShowing())
		{
			return;
		}
		
		// >> In game menu is displayed, do nothing
		if(m_inGameMenu && m_inGameMenu.GetComponent<InGameMenu>().IsPaused())
		{
			return;
		}
		
		// >> block input if player is dead
		if(m_player && m_player.GetComponent<Player>().GetIsDead())
			return;
		
		// >> Process input
		if ( a_event == XperiaInput.EventType.Pressed )
		{	
			SetMessage("SelectButton pressed");
		}
		else if ( a_event == XperiaInput.EventType.HeldDown )
		{	
		}
		else if ( a_event == XperiaInput.EventType.Released )
		{
			SetMessage("SelectButton released");
		}
	}
	
	/* Cross Button */
	
	public void CrossButton(XperiaInput.EventType a_event)
	{	
		// >> Advert is showing, don't process this cross button
		if(m_scripts && m_scripts.GetComponent<Adverts>().IsAdvertShowing())
		{
			if ( a_event == XperiaInput.EventType.Pressed )
			{	
				// >> if remove advert is displayed and slider is on, app only needs to use 1 cross button
				// >> this will allow both host and android to use 1 slider at a time
				if (m_removeAdvertsBtn)
				{
					POINTER_INFO pInfo;
					pInfo = new POINTER_INFO();
					pInfo.evt = POINTER_INFO.INPUT_EVENT.TAP;
					
					if (m_removeAdvertsBtn.GetComponent<UIButton>())
					{
						pInfo.targetObj = m_removeAdvertsBtn.GetComponent<UIButton>();
						UIButton uiBtn =  m_removeAdvertsBtn.GetComponent<UIButton>();
						uiBtn.OnInput(pInfo);
					}
				}
				// <<
				
				m_btnCrossPressed = true;
				SetMessage("Cross pressed: " + m_btnCrossPressed );
			}
			
			return;
		}
		
		// >> If tutorial is active then hide the tutorial
		if ( a_event == XperiaInput.EventType.Pressed )
		{	
			// Hiding the tutorial does not consume the press. The same press still reaches the
			// menu or reload logic below.
			if(m_scripts && m_scripts.GetComponent<TutorialController>() && m_scripts.GetComponent<TutorialController>().IsActive())
			{
				TutorialController tutController = m_scripts.GetComponent<TutorialController>();
				tutController.HideTutorial();
			}
		}
		// <<
		
		// >> Process input
		if ( a_event == XperiaInput.EventType.Pressed )
		{	
			if(m_inGameMenu && m_player)
			{
				// In the pause or death menu with the slider open, Cross presses the focused
				// button instead of reloading.
				if((m_inGameMenu.GetComponent<InGameMenu>().IsPaused() || m_player.GetComponent<Player>().GetIsDead()) && m_controlsActive)
				{
					// >> don't reload if in game menu active or player is dead
					UseGUIObject();
				}
				else
				{
					m_btnCrossPressed = true;
					
					if(m_player)
					{
						m_player.GetComponent<Player>().ReloadManual();
					}
				}
			}
			
			SetMessage("Cross pressed: " + m_btnCrossPressed );
		}
		else if ( a_event == XperiaInput.EventType.HeldDown )
		{	
			
		}
		else if ( a_event == XperiaInput.EventType.Released )
		{
			m_btnCrossPressed = false;
			SetMessage("Cross released: " + m_btnCrossPressed );
		}
	}
	
	/* Square Button */
	public void SquareButton(XperiaInput.EventType a_event)
	{
		// >> Advert is showing, don't process this cross button
		if(m_scripts && m_scripts.GetComponent<Adverts>().IsAdvertShowing())
		{
			return;
		}
		
		if( a_event == XperiaInput.EventType.Pressed )
		{	
			if (m_inGameMenu && m_player)
			{
				// Square is ignored in the menus, yet the log below still reports the unchanged
				// flag.
				if ((m_inGameMenu.GetComponent<InGameMenu>().IsPaused() || m_player.GetComponent<Player>().GetIsDead()) && m_controlsActive)
				{
					// do nothing
				}
				else
				{
					m_btnSquarePressed = true;
					
					if (m_scripts)
					{
						m_scripts.GetComponent<BuyBtn>().UseBtn();
					}
				}
			}
			SetMessage("Square pressed: " + m_btnSquarePressed );
		}
		else if ( a_event == XperiaInput.EventType.HeldDown )
		{	
		}
		else if ( a_event == XperiaInput.EventType.Released )
		{
			m_btnSquarePressed = false;
			SetMessage("Square released: " + m_btnSquarePressed );
		}
	}
	
	/* Triangle Button */
	public void TriangleButton(XperiaInput.EventType a_event)
	{
		// >> Advert is showing, don't process this cross button
		if(m_scripts && m_scripts.GetComponent<Adverts>().IsAdvertShowing())
		{
			return;
		}
		
		// >> In game menu is displayed, do nothing
		if(m_inGameMenu && m_inGameMenu.GetComponent<InGameMenu>().IsPaused())
		{
			return;
		}
		
		// >> block input if player is dead
		if(m_player && m_player.GetComponent<Player>().GetIsDead())
			return;
		
		if( a_event == XperiaInput.EventType.Pressed )
		{	
			m_btnTrianglePressed = true;
			
			if (m_player)
			{
				m_player.GetComponent<Player>().SwitchWeaponFocus( true, false );
			}
			
			SetMessage("Triangle pressed: " + m_btnTrianglePressed );
		}
		else if( a_event == XperiaInput.EventType.HeldDown)
		{	
			
		}
		else if ( a_event == XperiaInput.EventType.Released )
		{
			m_btnTrianglePressed = false;
			SetMessage("Triangle released: " + m_btnTrianglePressed );
		}
	}
	
	/* Circle Button */
	public void CircleButton(XperiaInput.EventType a_event)
	{
		// >> Advert is showing, don't process this cross button
		if(m_scripts && m_scripts.GetComponent<Adverts>().IsAdvertShowing())
		{
			return;
		}
		
		// >> In game menu is displayed, do nothing
		if(m_inGameMenu && m_inGameMenu.GetComponent<InGameMenu>().IsPaused())
		{
			return;
		}
		
		// >> block input if player is dead
		if(m_player && m_player.GetComponent<Player>().GetIsDead())
			return;

		if( a_event == XperiaInput.EventType.Pressed )
		{	
			m_btnCirclePressed = true;
			SetMessage("Circle pressed: " + m_btnCirclePressed );
		}
		else if( a_event == XperiaInput.EventType.HeldDown)
		{	
			
		}
		else if ( a_event == XperiaInput.EventType.Released )
		{
			m_btnCirclePressed = false;
			SetMessage("Circle released: " + m_btnCirclePressed );
		}
	}
	
	/* Left shoulder button */
	public void LeftShoulderButton(XperiaInput.EventType a_event)
	{
		// >> Advert is showing, don't process this cross button
		if(m_scripts && m_scripts.GetComponent<Adverts>().IsAdvertShowing())
		{
			return;
		}
		
		// >> In game menu is displayed, do nothing
		if(m_inGameMenu && m_inGameMenu.GetComponent<InGameMenu>().IsPaused())
		{
			return;
		}
		
		// >> block input if player is dead
		if(m_player && m_player.GetComponent<Player>().GetIsDead())
			return;

		if( a_event == XperiaInput.EventType.Pressed )
		{	
			SetMessage("LeftShoulderButton pressed");
		}
		else if ( a_event == XperiaInput.EventType.HeldDown )
		{	
			
		}
		else if ( a_event == XperiaInput.EventType.Released )
		{
			SetMessage("LeftShoulderButton released");
		}
	}
	
	/* Right shoulder button */
	public void RightShoulderButton(XperiaInput.EventType a_event)
	{
		// >> Advert is showing, don't process this cross button
		if(m_scripts && m_scripts.GetComponent<Adverts>().IsAdvertShowing())
		{
			return;
		}
		
		// >> In game menu is displayed, do nothing
		if(m_inGameMenu && m_inGameMenu.GetComponent<InGameMenu>().IsPaused())
		{
			return;
		}
		
		// >> block input if player is dead
		if(m_player && m_player.GetComponent<Player>().GetIsDead())
			return;

		if( a_event == XperiaInput.EventType.Pressed )
		{	
			SetMessage("RightShoulderButton pressed");
		}
		else if ( a_event == XperiaInput.EventType.HeldDown )
		{	
			
		}
		else if ( a_event == XperiaInput.EventType.Released )
		{
			SetMessage("RightShoulderButton released");
		}
	}
	
	// Moves GUI Object Forward
	void MoveGUIForward()
	{
		// >> move to the next btn
		m_GUIObjectIndex++;
		// Only two menu slots exist, 0 and 1, so stepping forward wraps 1 to 0 and stepping back
		// wraps 0 to 1.
		if(m_GUIObjectIndex >= 2)
		{
			m_GUIObjectIndex = 0;
		}
		SetGUIObject(m_GUIObjectIndex);
		// <<
	}
	
	void MoveGUIBackwards()
	{
		// >> move to the next btn
		m_GUIObjectIndex--;
		if(m_GUIObjectIndex < 0)
		{
			m_GUIObjectIndex = 1;
		}
		SetGUIObject(m_GUIObjectIndex);
	}
	
	/* Left arrow button */
	public void LeftArrowButton(XperiaInput.EventType a_event)
	{
		// >> Advert is showing, don't process this cross button
		if(m_scripts && m_scripts.GetComponent<Adverts>().IsAdvertShowing())
		{
			return;
		}
		
		if( a_event == XperiaInput.EventType.Pressed )
		{	
			if(m_inGameMenu && m_player)
			{
				// In the menus, Left and Up step back while Right and Down step forward. This
				// happens even when the slider is closed, although no pulse shows then.
				if(m_inGameMenu.GetComponent<InGameMenu>().IsPaused() || m_player.GetComponent<Player>().GetIsDead())
				{
					// >> move to the next btn
					MoveGUIBackwards();
					// <<
				}
				else
				{
					m_arrowLeft = 1;
				}
			}
			SetMessage("Left Arrow pressed: " + m_arrowLeft );
		}
		else if( a_event == XperiaInput.EventType.HeldDown)
		{	
			
		}
		else if ( a_event == XperiaInput.EventType.Released )
		{
			// Release always clears the flag, even in the menus. This keeps a press made before
			// pausing from sticking on.
			m_arrowLeft = 0;
			
			SetMessage("Left Arrow released: " + m_arrowLeft );			
		}
	}
	
	/* Right arrow button */
	public void RightArrowButton(XperiaInput.EventType a_event)
	{
		// >> Advert is showing, don't process this cross button
		if(m_scripts && m_scripts.GetComponent<Adverts>().IsAdvertShowing())
		{
			return;
		}
		
		if( a_event == XperiaInput.EventType.Pressed )
		{	
			if(m_inGameMenu && m_player)
			{
				if(m_inGameMenu.GetComponent<InGameMenu>().IsPaused() || m_player.GetComponent<Player>().GetIsDead())
				{
					// >> move to the next btn
					MoveGUIForward();
					// <<
				}
				else
				{
					m_arrowRight = 1;
				}
			}
			
			SetMessage("Right Arrow pressed: " + m_arrowRight );
		}
		else if( a_event == XperiaInput.EventType.HeldDown)
		{	
		}
		else if ( a_event == XperiaInput.EventType.Released )
		{
			m_arrowRight = 0;
			
			SetMessage("Right Arrow released: " + m_arrowRight );			
		}
	}
	
	/* Up arrow button */
	public void UpArrowButton(XperiaInput.EventType a_event)
	{
		// >> Advert is showing, don't process this cross button
		if(m_scripts && m_scripts.GetComponent<Adverts>().IsAdvertShowing())
		{
			return;
		}
		
		if( a_event == XperiaInput.EventType.Pressed )
		{	
			if(m_inGameMenu && m_player)
			{
				if(m_inGameMenu.GetComponent<InGameMenu>().IsPaused() || m_player.GetComponent<Player>().GetIsDead())
				{
					// >> move to the next btn
					MoveGUIBackwards();
					// <<
				}
				else
				{
					m_arrowUp = 1;
				}
			}
			SetMessage("Up Arrow pressed: " + m_arrowUp );
		}
		else if( a_event == XperiaInput.EventType.HeldDown)
		{	
		}
		else if ( a_event == XperiaInput.EventType.Released )
		{
			m_arrowUp = 0;
			
			SetMessage("Up Arrow released: " + m_arrowUp );			
		}
	}
	
	/* Down arrow button */
	public void DownArrowButton(XperiaInput.EventType a_event)
	{
		// >> Advert is showing, don't process this cross button
		if(m_scripts && m_scripts.GetComponent<Adverts>().IsAdvertShowing())
		{
			return;
		}
		
		if( a_event == XperiaInput.EventType.Pressed )
		{	
			if(m_inGameMenu && m_player)
			{
				if(m_inGameMenu.GetComponent<InGameMenu>().IsPaused() || m_player.GetComponent<Player>().GetIsDead())
				{
					// >> move to the next btn
					MoveGUIForward();
					// <<
				}
				else
				{
					m_arrowDown = 1;
				}				
			}
			SetMessage("Down Arrow pressed: " + m_arrowDown );
		}
		else if( a_event == XperiaInput.EventType.HeldDown)
		{	
		}
		else if ( a_event == XperiaInput.EventType.Released )
		{
			m_arrowDown = 0;
			
			SetMessage("Down Arrow released: " + m_arrowDown );			
		}
	}
	
	/* D-pad, gives out a Vector2 which has an x & y value based on the direction */
	public void DPad(Vector2 a_direction)
	{
		m_dpadMessage = "Dpad : " + a_direction.ToString();
	}
	/* Left thumb stick, gives out a Vector2 which has an x & y value based on the direction */
	public void LeftThumbstick(Vector2 a_direction, TouchPhase touchPhase)
	{	
		if (m_debug)
		{
			print("Got here 1: LeftThumbstick");
		}
		
		// >> Advert is showing, don't process this cross button
		if(m_scripts && m_scripts.GetComponent<Adverts>().IsAdvertShowing())
		{
			return;
		}
		
		// >> In game menu is displayed, do nothing
		if(m_inGameMenu && m_inGameMenu.GetComponent<InGameMenu>().IsPaused())
		{
			return;
		}
		
		// >> block input if player is dead
		if(m_player && m_player.GetComponent<Player>().GetIsDead())
			return;

		m_leftStickMessage	= "Left stick : " + a_direction.ToString() + " " + touchPhase;
		m_leftStickDir 		= a_direction;
		
		// Only Began and Moved drive movement, and only with a player; Ended or Canceled, both a
		// release that frees the pad, resets it. Other phases change only the stored direction.
		if( m_player && (touchPhase == TouchPhase.Began || touchPhase == TouchPhase.Moved))
		{
			m_xperiaLeftStickInUse = true;
			
			Vector2 leftStickDir = (m_leftStickDir - m_leftStickCenter);
				
			m_leftStickMessage	= "center: (" + XperiaInput.LeftThumbstickCenter + ") m_leftStickDir: (" + m_leftStickDir +")";
			
			// The y of 1 gives the direction a constant vertical part. Line 1099 keeps only the y
			// and w rotation components, so the tilt is dropped from the facing. The vector passed
			// to SetSpeed still carries y = 40. Example: stick (0.5, 0) gives dir (0.5,1,0) and
			// speed (20,40,0).
			Vector3 dir = new Vector3(leftStickDir.x, 1, leftStickDir.y);
			if (m_player)
			{
				m_player.GetComponent<Player>().SetDirection( dir.normalized );
				m_player.GetComponent<Player>().SetSpeed( dir * 40 );
			}
			
			if (m_debug)
			{
				print("Got here 2: LeftThumbstick");
			}
			
			// The left stick turns the player only when the right stick is idle both here and on
			// the Player. Otherwise aiming keeps priority over the movement heading.
			if (!m_player.GetComponent<Player>().IsRightThumbStickInUse() && m_rightStickDir == m_nullVector2)
			{
				if(m_player)
				{
					m_player.transform.forward = dir.normalized;
					// Only the y and w components of the rotation are kept, leaving yaw. Line 101
					// and line 1210 use the same construction for the same purpose.
					m_player.transform.rotation = new Quaternion(0, m_player.transform.rotation.y, 0, m_player.transform.rotation.w);
				
					// make sure aim is correct direction
					if(m_rightThumb)
					{
						// This keeps the on-screen right thumb's aim graphic matching the player's
						// new facing.
						m_rightThumb.GetComponent<ThumbRight>().SetRotation( m_player.transform.rotation);
					}
				
					if (m_debug)
					{
						print("Got here 3: LeftThumbstick");
					}
				}
			}
			
			Vector3 directioInput = new Vector3(leftStickDir.x, 0.0f, leftStickDir.y).normalized;
			float dotProductHorizontal = Vector3.Dot (m_player.transform.right, 	directioInput);
			float dotProductVertical   = Vector3.Dot (m_player.transform.forward, 	directioInput);
			if (dotProductHorizontal < -0.6f)
			{
				if (m_debug)
				{
					print ("left");
				}
				m_player.GetComponent<Player>().SetMovement("left");
			}
			else if (dotProductHorizontal > 0.6f)
			{
				if (m_debug)
				{
					print ("right");
				}				
				m_player.GetComponent<Player>().SetMovement("right");
			}
			else
			{
				if (dotProductVertical >= 0)
				{
					if (m_debug)
					{
						print ("forward");
					}	
					m_player.GetComponent<Player>().SetMovement("forward");
				}
				else
				{
					if (m_debug)
					{
						print ("backward");
					}					
					m_player.GetComponent<Player>().SetMovement("backwards");
				}
			}
		}
		else if( touchPhase == TouchPhase.Ended || touchPhase == TouchPhase.Canceled )
		{
			FinishMoving();
		}
	}
	
	/* Right thumb stick, gives out a Vector2 which has an x & y value based on the direction */
	public void RightThumbstick(Vector2 a_direction, TouchPhase touchPhase)
	{	
		if (m_debug)
		{
			print("Got here 1: RightThumbstick");
		}
		
		// >> Advert is showing, don't process this cross button
		if(m_scripts && m_scripts.GetComponent<Adverts>().IsAdvertShowing())
		{
			return;
		}
		
		// >> In game menu is displayed, do nothing
		if(m_inGameMenu && m_inGameMenu.GetComponent<InGameMenu>().IsPaused())
		{
			return;
		}
		
		// >> block input if player is dead
		if(m_player && m_player.GetComponent<Player>().GetIsDead())
			return;

		m_rightStickMessage 	= "Right stick : " + a_direction.ToString() + " " + touchPhase;
		// The raw direction is stored before the phase check, so Update still sees it when no
		// Moved event follows.
		m_rightStickDir			= a_direction;
		
		// Began only arms firing. Aiming and shooting wait for the first Moved event.
		if( touchPhase == TouchPhase.Began )
		{
			m_xperiaRightStickInUse = true;
			m_fire = true;
			
			if(m_scripts)
			{
				m_scripts.GetComponent<Gameplay>().SetStoppedFiring(false);
			}
			
			// >> Debug
			if (m_debug)
			{
				print("Got here 2: RightThumbstick");
			}
		}
		else if(touchPhase == TouchPhase.Moved)
		{	
			Vector2 rightStickDir = (m_rightStickDir - m_rightStickCenter);	
			// rotate player
			Vector3 dir = new Vector3(rightStickDir.x, 1, rightStickDir.y);
			if(m_player)
			{
				m_player.transform.forward = dir.normalized;
				m_rotation = new Quaternion(0, m_player.transform.rotation.y, 0, m_player.transform.rotation.w);
				m_player.transform.rotation = m_rotation;
				m_rightStickMessage	= "m_rotation : " + m_rotation + " playerDir:" + dir;
				
				// make sure aim is correct direction
				if(m_rightThumb)
				{
					m_rightThumb.GetComponent<ThumbRight>().SetRotation( m_player.transform.rotation );
				}
				
				if (m_debug)
				{
					print("Got here 3: RightThumbstick");
				}
				
				// The timer only advances when a Moved phase arrives. A stick held still without
				// Moved events never reaches the fire delay. Even with a delay of 0, a shot needs
				// at least one Moved event after Began.
				m_fireDelayTimer += 1 * Time.deltaTime;
				
				// Once the delay is passed, every later Moved event fires until FinishFiring
				// resets the timer to 0. The delay therefore gates only the start of each drag,
				// not each shot.
				if(m_fireDelayTimer > m_fireDelay)
				{
					if(m_player)
					{
						m_player.GetComponent<Player>().Fire(true);
					}
				}
			}
		}
		else if( touchPhase == TouchPhase.Ended || touchPhase == TouchPhase.Canceled )
		{
			FinishFiring();
		}
	}
}
