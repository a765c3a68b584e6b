/*
 * Runs a main-menu scene in which the camera slides sideways between panels and widgets are shown
 * or hidden by moving them in depth and switching their rendering and input. Start attaches button
 * handlers. Each handler calls a section method, which sets an x target through the Go methods and
 * applies a ShowSection case. The handler also records a page index and passes it to a
 * controls-menu object when one is tagged in the scene. Update eases the camera toward its target,
 * applies delayed re-hides, claims currency on a timer and registers this object with the shared
 * constant object once.
 */
using UnityEngine;

public class MainMenuCamera : MonoBehaviour
{
	/// <summary>
	/// Found by tag in Start. When no such object exists it stays null, and every handler then
	/// skips the SetCurrentMenu call.
	/// </summary>
	private GameObject m_xperiaControlsMenu;
	/// <summary>
	/// Page index sent to SetCurrentMenu. Play sets 1, Instructions 6, Leaderboards 3, Options 4,
	/// Credits 5 and Left1 0. Right1 steps 1 to 2 and 6 to 7; Left2 steps 2 to 1 and 7 to 6.
	/// </summary>
	private int m_menuIndex;
	
	public GameObject m_btnLevel1;
	public GameObject m_btnLevel2;
	public GameObject m_btnLevel3;
	public GameObject m_btnLeft1;
	public GameObject m_btnLeft2;
	public GameObject m_btnRight1;
	public GameObject m_instruction1;
	public GameObject m_instruction2;
	public GameObject m_instruction3;
	public GameObject m_credits;
	public GameObject m_effects;
	public GameObject m_music;
	public GameObject m_twitter;
	public GameObject m_facebook;
	public GameObject m_youtube;
	public GameObject m_register;
	public GameObject m_mainPlay;
	public GameObject m_mainInstructions;
	public GameObject m_mainOptions;
	public GameObject m_mainCredits;
	public GameObject m_gunsContainer;
	public GameObject m_purchasesContainer;
	public GameObject m_buyZBucks;
	public GameObject m_optionsContainer;
	public GameObject m_leaderboardsBtn;
	public GameObject m_leaderboardsContainer;
	public GameObject m_highScoresList;
	public GameObject m_openFeintBtn;
	public GameObject m_zBucksTotal;
	
	/// <summary>
	/// These flags mark a pending delayed re-hide of the scroll containers and of the leaderboards
	/// container. Both count down the single m_scrollListTimer, so scheduling either one restarts
	/// the delay for the other too.
	/// </summary>
	private	bool m_hideScrollLists;
	private	bool m_hideHighScoresList;
	private float m_scrollListTimer;
	
	/// <summary>
	/// Camera x targets used by GoRight, GoRightMore and GoLeft. Left at their zero defaults, they
	/// send the camera to x = 0.
	/// </summary>
	public Vector3 m_rightPos = new Vector3(0, 0, 0);
	public Vector3 m_farRightPos = new Vector3(0, 0, 0);
	public Vector3 m_leftPos = new Vector3(0, 0, 0);
	/// <summary>
	/// Target approached in Update at m_gotoSpeed units per second. Only its x component is moved
	/// toward.
	/// </summary>
	private Vector3 m_gotoPos = new Vector3(0, 0, 0);
	private float m_gotoSpeed = 18.0f;
	
	/// <summary>
	/// Depths written by EnableGUI. Shown widgets go to -0.4 plus any MenuPosition offset; hidden
	/// widgets go to -0.3.
	/// </summary>
	private float m_posZFocused = -0.4f;
	private float m_posZHide = -0.3f;
	
	/// <summary>
	/// Starts at its maximum, so the first claim happens on the very first Update, because any
	/// positive deltaTime pushes it past 15.
	/// </summary>
	private	float m_checkTapJoyCurrencyTimer = 15.0f;
	private	float m_checkTapJoyCurrencyTimerMax = 15.0f;
	
	/// <summary>
	/// Registration with the constant object waits a few frames, then happens exactly once.
	/// </summary>
	private	bool m_registerMainMenuObj	= true;
	private int	m_registerFrameCount = 0;
	private int	m_registerMaxFrameCount = 10;
	
	/// <summary>
	/// Only sets the target; Update moves the camera there gradually.
	/// </summary>
	public void SetGotoPos(Vector3 a_gotoPos)
	{
		m_gotoPos = a_gotoPos;
	}
	
	public void GoRight()
	{
		m_gotoPos = m_rightPos;
	}
	
	public void GoRightMore()
	{
		m_gotoPos = m_farRightPos;
	}
	
	public void GoLeft()
	{
		m_gotoPos = m_leftPos;
	}
	
	/// <summary>
	/// Queues a second hide of both scroll containers 0.2 s later in Update. Callers also hide them
	/// immediately.
	/// </summary>
	private void HideScrollLists()
	{
		m_hideScrollLists = true;
		m_scrollListTimer = 0.2f;
	}
	
	/// <summary>
	/// Queues a second hide of the leaderboards container 0.2 s later, on the shared timer.
	/// </summary>
	private void HideHighScoresList()
	{
		m_hideHighScoresList = true;
		m_scrollListTimer = 0.2f;
	}
	
	/// <summary>
	/// Awake runs before Start on this object, so the constant object already holds the currency
	/// display object when Start calls UpdateZBucks. Each hand-off is skipped when the tagged
	/// object or the inspector field is missing.
	/// </summary>
	private void Awake()
	{
		GameObject openfeint	= GameObject.FindWithTag("OpenfeintObj");
		if (openfeint && m_openFeintBtn)
		{
			// The component is used without a null check, so the tagged object must carry
			// OpenFeintDOA.
			openfeint.GetComponent<OpenFeintDOA>().m_openFeintBtn	= m_openFeintBtn;
			openfeint.GetComponent<OpenFeintDOA>().ApplyDelegate();
		}
		
		GameObject constantObj = GameObject.FindWithTag("ConstantObj");
		if (constantObj && m_zBucksTotal)
		{
			constantObj.GetComponent<ConstantObj>().m_zBucksTotalObj	= m_zBucksTotal;
		}
	}
	
	// Use this for initialization
	void Start ()
	{	
		Screen.showCursor = true;
		// Using the current position as the target keeps the camera still until a handler calls a
		// Go method.
		m_gotoPos = transform.position;

		// Each handler is attached only when its field is assigned.
		if (m_btnLevel1)
			m_btnLevel1.GetComponent<UIButton>().AddInputDelegate(BtnLevel1Input);
		
		if (m_btnLevel3)
			m_btnLevel3.GetComponent<UIButton>().AddInputDelegate(BtnLevel3Input);
		
		if (m_btnLeft1)
			m_btnLeft1.GetComponent<UIButton>().AddInputDelegate(BtnLeft1Input);
		
		if (m_btnLeft2)
			m_btnLeft2.GetComponent<UIButton>().AddInputDelegate(BtnLeft2Input);
		
		if (m_btnRight1)
			m_btnRight1.GetComponent<UIButton>().AddInputDelegate(BtnRight1Input);
		
		// m_buyZBucks shares BtnRight1Input, so it follows the same page transitions and camera
		// move as the right arrow.
		if (m_buyZBucks)
			m_buyZBucks.GetComponent<UIButton>().AddInputDelegate(BtnRight1Input);
		
		if (m_mainPlay)
			m_mainPlay.GetComponent<UIButton>().AddInputDelegate(BtnMainPlayInput);
		
		if (m_mainInstructions)
			m_mainInstructions.GetComponent<UIButton>().AddInputDelegate(BtnMainInstructionsInput);
		
		if (m_mainOptions)
			m_mainOptions.GetComponent<UIButton>().AddInputDelegate(BtnMainOptionsInput);
		
		if (m_mainCredits)
			m_mainCredits.GetComponent<UIButton>().AddInputDelegate(BtnMainCreditsInput);
		
		if (m_twitter)
			m_twitter.GetComponent<UIButton>().AddInputDelegate(BtnTwitter);
		
		if (m_facebook)
			m_facebook.GetComponent<UIButton>().AddInputDelegate(BtnFacebook);
		
		if (m_youtube)
			m_youtube.GetComponent<UIButton>().AddInputDelegate(BtnYoutube);
		
		if (m_register)
			m_register.GetComponent<UIButton>().AddInputDelegate(BtnRegister);
		
		if (m_leaderboardsBtn)
			m_leaderboardsBtn.GetComponent<UIButton>().AddInputDelegate(BtnLeaderboardsInput);

		// The scroll containers start hidden, with the delayed re-hide queued as well.
		EnableGUI(m_gunsContainer, false);
		EnableGUI(m_purchasesContainer, false);
		HideScrollLists();
		
		
		GameObject constantObj = GameObject.FindWithTag("ConstantObj");
		if (constantObj)
		{
			constantObj.GetComponent<ConstantObj>().UpdateZBucks();
		}
		
		m_xperiaControlsMenu = GameObject.FindWithTag("XperiaController");
	}
	
	private void BtnRegister (ref POINTER_INFO ptr)
	{
		// Every handler uses this same filter: tap, swipe or release triggers the action, and
		// other pointer events do nothing.
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.SWIPE ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			// Opens an external page through Application.OpenURL. The menu state is left
			// unchanged.
			Application.OpenURL("http://www.game.example");
		}
	}
	
	private void BtnTwitter (ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.SWIPE ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			Application.OpenURL("http://twitter.com/examplestudio");
		}
	}
	
	private void BtnFacebook (ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.SWIPE ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			Application.OpenURL("http://www.facebook.com/ExampleGame");
		}
	}
	
	private void BtnYoutube (ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.SWIPE ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			Application.OpenURL("http://www.youtube.com/examplestudio");
		}
	}
	
	private void BtnMainPlayInput (ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.SWIPE ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			// Play slides to the right panel and shows section 0. Page 1 is what allows the Right1
			// step to page 2.
			Play();
			
			m_menuIndex	= 1;
			if (m_xperiaControlsMenu && m_xperiaControlsMenu.GetComponent<XperiaControlsMenu>())
			{
				m_xperiaControlsMenu.GetComponent<XperiaControlsMenu>().SetCurrentMenu(m_menuIndex);
			}
		}
	}
	
	private void BtnMainInstructionsInput (ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.SWIPE ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{	
			Instructions();
			
			m_menuIndex	= 6;
			if (m_xperiaControlsMenu && m_xperiaControlsMenu.GetComponent<XperiaControlsMenu>())
			{
				m_xperiaControlsMenu.GetComponent<XperiaControlsMenu>().SetCurrentMenu(m_menuIndex);
			}
		}
	}
	
	private void BtnMainOptionsInput (ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.SWIPE ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{	
			Options();
			
			m_menuIndex	= 4;
			if (m_xperiaControlsMenu && m_xperiaControlsMenu.GetComponent<XperiaControlsMenu>())
			{
				m_xperiaControlsMenu.GetComponent<XperiaControlsMenu>().SetCurrentMenu(m_menuIndex);
			}
		}
	}
	
	private void BtnMainCreditsInput (ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.SWIPE ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			Credits();
			
			m_menuIndex	= 5;
			if (m_xperiaControlsMenu && m_xperiaControlsMenu.GetComponent<XperiaControlsMenu>())
			{
				m_xperiaControlsMenu.GetComponent<XperiaControlsMenu>().SetCurrentMenu(m_menuIndex);
			}
		}
	}
	
	private void BtnLeaderboardsInput (ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.SWIPE ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			GameObject constantObj = GameObject.FindWithTag("ConstantObj");
			if (constantObj)
			{
				// Connectivity is re-checked before deciding. When offline, a five-second notice
				// is shown and the return leaves the camera, section and page unchanged. With no
				// constant object, the leaderboards open without any check.
				constantObj.GetComponent<ConstantObj>().RefreshCheckInternetConnection();
				if (!constantObj.GetComponent<ConstantObj>().IsConnectedToInternet())
				{
					GameObject notificationObj = GameObject.FindWithTag("NotificationObj");
					if (notificationObj)
					{
						notificationObj.GetComponent<NotificationObj>().SetText("Online Leader Boards requires an internet connection");
						notificationObj.GetComponent<NotificationObj>().Display(true, 5.0f);
					}
					return;
				}
			}

			Leaderboards();
			
			m_menuIndex	= 3;
			if (m_xperiaControlsMenu && m_xperiaControlsMenu.GetComponent<XperiaControlsMenu>())
			{
				m_xperiaControlsMenu.GetComponent<XperiaControlsMenu>().SetCurrentMenu(m_menuIndex);
			}
		}
	}
	
	private void BtnLevel1Input (ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.SWIPE ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{	
			// Replaces this scene with the scene named Loading. LoadLevel only finds scenes that
			// are included in the build.
			Level1();
		}
	}

	private void BtnLevel3Input (ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.SWIPE ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{	
			LevelTutorial();
		}
	}
	
	private void BtnLeft1Input (ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.SWIPE ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			// Sends the camera to m_leftPos and resets the page to 0.
			GoLeft();
			m_menuIndex	= 0;
			if (m_xperiaControlsMenu && m_xperiaControlsMenu.GetComponent<XperiaControlsMenu>())
			{
				m_xperiaControlsMenu.GetComponent<XperiaControlsMenu>().SetCurrentMenu(m_menuIndex);
			}
		}
	}
	
	private void BtnLeft2Input (ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.SWIPE ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			// Always slides back to m_rightPos. The page steps back only from 2 or 7; any other
			// page keeps its index.
			GoRight();
			
			if (m_menuIndex == 2)
			{
				//----------------------------------- FIRST PAGE (1)
				m_menuIndex	= 1;
				if (m_xperiaControlsMenu && m_xperiaControlsMenu.GetComponent<XperiaControlsMenu>())
				{
					m_xperiaControlsMenu.GetComponent<XperiaControlsMenu>().SetCurrentMenu(m_menuIndex);
				}
				
			}
			else if (m_menuIndex == 7)
			{
				m_menuIndex	= 6;
				if (m_xperiaControlsMenu && m_xperiaControlsMenu.GetComponent<XperiaControlsMenu>())
				{
					m_xperiaControlsMenu.GetComponent<XperiaControlsMenu>().SetCurrentMenu(m_menuIndex);
				}
			}
		}
	}
	
	private void BtnRight1Input (ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.SWIPE ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			// From page 1 this advances to 2, and from page 6 to 7; any other page keeps its
			// index. In every case except the refused purchase below, the camera then moves to
			// m_farRightPos.
			if (m_menuIndex == 1)
			{
				//----------------------------------- FIRST PAGE (1)
				m_menuIndex	= 2;
				if (m_xperiaControlsMenu && m_xperiaControlsMenu.GetComponent<XperiaControlsMenu>())
				{
					m_xperiaControlsMenu.GetComponent<XperiaControlsMenu>().SetCurrentMenu(m_menuIndex);
				}
				
			}
			else if (m_menuIndex == 6)
			{
				GameObject constantObj = GameObject.FindWithTag("ConstantObj");
				// When the platform reports "Other", the step to page 7 is refused with a
				// five-second notice. The return also skips GoRightMore, so the camera stays where
				// it is. With no constant object, the step proceeds.
				if (constantObj && constantObj.GetComponent<ConstantObj>().PlatformIs() == "Other")
				{
					GameObject notificationObj = GameObject.FindWithTag("NotificationObj");
					if (notificationObj)
					{
						notificationObj.GetComponent<NotificationObj>().SetText("Purchases are not supported in this version");
						notificationObj.GetComponent<NotificationObj>().Display(true, 5.0f);
					}
					return;
				}
				
				m_menuIndex	= 7;
				if (m_xperiaControlsMenu && m_xperiaControlsMenu.GetComponent<XperiaControlsMenu>())
				{
					m_xperiaControlsMenu.GetComponent<XperiaControlsMenu>().SetCurrentMenu(m_menuIndex);
				}
			}
			
			GoRightMore();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// TAPJOY
		m_checkTapJoyCurrencyTimer	+= 1.0f * Time.deltaTime;
		// The test is strictly greater. With a max of 15 and a deltaTime of 0.02, it fires at
		// 15.02. Resetting to 0 rather than subtracting drops the overshoot.
		if (m_checkTapJoyCurrencyTimer > m_checkTapJoyCurrencyTimerMax)
		{
			GameObject tapJoyController	= GameObject.FindWithTag("TapJoyController");
			if (tapJoyController)
			{
				tapJoyController.GetComponent<TapJoyController>().ClaimTapJoyCurrency();
			}
			
			m_checkTapJoyCurrencyTimer	= 0;
		}
		
		Vector3 currentPosition	= transform.position;
		
		// Scrolling effect
		if (m_gotoPos != currentPosition)
		{
			bool	movingLeft	= false;
			
			// The step is at most m_gotoSpeed * deltaTime and is clamped so it never overshoots.
			// Example: moving from x 5 toward 5.2 at speed 18 with a deltaTime of 0.02 gives a
			// step of 0.36, so x reaches 5.36 and is clamped to 5.2.
			float	offset		= m_gotoSpeed * Time.deltaTime;
			
			// Direction is decided from x alone. When x already equals the target, the positive
			// step is clamped straight back, so x does not change.
			if (m_gotoPos.x < currentPosition.x)
			{
				offset		= -offset;
				movingLeft	= true;
			}
			
			Vector3 pos = currentPosition;
			pos.x		+= offset;
			
			if (movingLeft)
			{
				if (pos.x < m_gotoPos.x)
				{
					pos.x	= m_gotoPos.x;
				}
			}
			else
			{
				if (pos.x > m_gotoPos.x)
				{
					pos.x	= m_gotoPos.x;
				}
			}
			
			transform.position	= pos;
		}
		
		if (m_hideScrollLists)
		{
			// This timer is shared with the branch below. When both flags are set, it is
			// decremented twice per frame, so the 0.2 s delay passes in about 0.1 s.
			m_scrollListTimer -= 1.0f * Time.deltaTime;
			
			if (m_scrollListTimer < 0.0f)
			{
				EnableGUI(m_gunsContainer, false);
				EnableGUI(m_purchasesContainer, false);
				m_hideScrollLists	= false;
			}
		}
		
		if (m_hideHighScoresList)
		{
			m_scrollListTimer -= 1.0f * Time.deltaTime;
			
			if (m_scrollListTimer < 0.0f)
			{
				EnableGUI(m_leaderboardsContainer, false);
				m_hideHighScoresList	= false;
			}
		}
		
		if (m_registerMainMenuObj)
		{
			m_registerFrameCount++;
			// Counts frames, not time: with a max of 10, registration happens on the eleventh
			// Update whatever the frame rate.
			if (m_registerFrameCount > m_registerMaxFrameCount)
			{
				GameObject constantObj = GameObject.FindWithTag("ConstantObj");
				if (constantObj)
				{
					constantObj.GetComponent<ConstantObj>().SetMainMenuObj(gameObject);
				}
				m_registerMainMenuObj = false;
			}
		}
	}
	
	private void Play()
	{
		// Each section method pairs a camera target with a ShowSection case. InstructionsContinued
		// only moves the camera.
		GoRight();
		ShowSection(0);
	}
	
	private void Instructions()
	{
		GoRight();
		ShowSection(1);
	}
	
	private void InstructionsContinued()
	{
		GoRightMore();
	}
	
	private void Options()
	{
		GoRight();
		ShowSection(2);
	}
	
	private void Credits()
	{
		GoRight();
		ShowSection(3);
	}
	
	private void Leaderboards()
	{
		
		GoRight();
		ShowSection(4);
		

	}
	
	private void Level1()
	{
		Application.LoadLevel("Loading");
	}
	
	private void LevelTutorial()
	{
		Application.LoadLevel("LoadingTutorial");
	}
	
	/// <summary>
	/// Every case sets the visibility of the whole widget set, so the result does not depend on the
	/// section shown before. Cases 0 to 4 serve Play, Instructions, Options, Credits and
	/// Leaderboards; any other value changes nothing. m_optionsContainer is used without a check
	/// and must carry an OptionsController.
	/// </summary>
	private void ShowSection(int a_showSection)
	{
		switch (a_showSection)
		{
			case 0:
				// Show -- HOME - Play panel --------------------------------------
				EnableGUI(m_btnRight1, true);
				
				EnableGUI(m_btnLeft2, true);
				
				EnableGUI(m_btnLevel1, true);
				EnableGUI(m_btnLevel2, true);
				EnableGUI(m_btnLevel3, true);
				
				// Hidden now, and again 0.2 s later through the delayed re-hide.
				EnableGUI(m_gunsContainer, false);
				EnableGUI(m_purchasesContainer, false);
				HideScrollLists();
				
				EnableGUI(m_credits, false);
				
				EnableGUI(m_effects, false);
				EnableGUI(m_music, false);
				EnableGUI(m_twitter, false);
				EnableGUI(m_facebook, false);
				EnableGUI(m_youtube, false);
				EnableGUI(m_register, false);
				m_optionsContainer.GetComponent<OptionsController>().EnableGUI(false);
				
				EnableGUI(m_leaderboardsContainer, false);
				HideHighScoresList();
				break;
				
			case 1:
				// Show -- Instructions panel ------------------------------------------
				EnableGUI(m_btnRight1, false);

				EnableGUI(m_btnLeft2, true);

				EnableGUI(m_btnLevel1, false);
				EnableGUI(m_btnLevel2, false);
				EnableGUI(m_btnLevel3, false);
				
				// Only the instructions section shows the scroll containers, and it queues no
				// scroll re-hide.
				EnableGUI(m_gunsContainer, true);
				EnableGUI(m_purchasesContainer, true);
				
				EnableGUI(m_credits, false);
				
				EnableGUI(m_effects, false);
				EnableGUI(m_music, false);
				EnableGUI(m_twitter, false);
				EnableGUI(m_facebook, false);
				EnableGUI(m_youtube, false);
				EnableGUI(m_register, false);
				m_optionsContainer.GetComponent<OptionsController>().EnableGUI(false);
				
				EnableGUI(m_leaderboardsContainer, false);
				HideHighScoresList();
				break;
			case 2:
				// Show -- OPTIONS panel ------------------------------------------
				EnableGUI(m_btnRight1, false);
				
				EnableGUI(m_btnLeft2, false);

				EnableGUI(m_btnLevel1, false);
				EnableGUI(m_btnLevel2, false);
				EnableGUI(m_btnLevel3, false);
				
				EnableGUI(m_gunsContainer, false);
				EnableGUI(m_purchasesContainer, false);
				HideScrollLists();
				
				EnableGUI(m_credits, false);
				
				EnableGUI(m_effects, true);
				EnableGUI(m_music, true);
				EnableGUI(m_twitter, true);
				EnableGUI(m_facebook, true);
				EnableGUI(m_youtube, true);
				EnableGUI(m_register, true);
				// Visibility inside the options container is handled by its own OptionsController
				// rather than by this class's EnableGUI.
				m_optionsContainer.GetComponent<OptionsController>().EnableGUI(true);
				
				EnableGUI(m_leaderboardsContainer, false);
				HideHighScoresList();
				break;
			case 3:
				// CREDITS Show -- Show Credits panel ------------------------------------------
				EnableGUI(m_btnRight1, false);
	
				EnableGUI(m_btnLeft2, false);

				EnableGUI(m_btnLevel1, false);
				EnableGUI(m_btnLevel2, false);
				EnableGUI(m_btnLevel3, false);
				
				EnableGUI(m_gunsContainer, false);
				EnableGUI(m_purchasesContainer, false);
				HideScrollLists();
				
				EnableGUI(m_credits, true);
				
				EnableGUI(m_effects, false);
				EnableGUI(m_music, false);
				EnableGUI(m_twitter, false);
				EnableGUI(m_facebook, false);
				EnableGUI(m_youtube, false);
				EnableGUI(m_register, false);
				m_optionsContainer.GetComponent<OptionsController>().EnableGUI(false);
				
				EnableGUI(m_leaderboardsContainer, false);
				HideHighScoresList();
				break;
			case 4:
				// LEADER BOARDS - Show
				EnableGUI(m_btnRight1, false);
				
				EnableGUI(m_btnLeft2, false);
	
				EnableGUI(m_btnLevel1, false);
				EnableGUI(m_btnLevel2, false);
				EnableGUI(m_btnLevel3, false);
				
				EnableGUI(m_gunsContainer, false);
				EnableGUI(m_purchasesContainer, false);
				HideScrollLists();
				
				EnableGUI(m_credits, false);
				
				EnableGUI(m_effects, false);
				EnableGUI(m_music, false);
				EnableGUI(m_twitter, false);
				EnableGUI(m_facebook, false);
				EnableGUI(m_youtube, false);
				EnableGUI(m_register, false);
				m_optionsContainer.GetComponent<OptionsController>().EnableGUI(false);
				
				// Starts loading the scores as a coroutine on this object before showing the
				// container. m_highScoresList must be assigned and carry ListHighScores.
				StartCoroutine(m_highScoresList.GetComponent<ListHighScores>().Load(1));
				
				EnableGUI(m_leaderboardsContainer, true);
				break;
			
		}	
	}
	
	
	// Called by the MenuPos object attached to each GUI object
	// which comes into focus
	public void Reposition(GameObject a_obj)
	{
		// Shows the object at focused depth; nothing else is hidden in exchange.
		EnableGUI(a_obj, true);
	}
	
	/// <summary>
	/// Shows or hides a widget and all its descendants. It first sets depth to the focused value
	/// (plus any MenuPosition offset) or to the hidden value, keeping x and y. It then switches the
	/// renderer and each listed control type to match. A null object is ignored.
	/// </summary>
	private void EnableGUI(GameObject a_object, bool a_enable)
	{
		if (!a_object)
			return;
		
		if (a_enable)
		{
			
			// Need to lift item in to focus
			Vector3	pos	= a_object.transform.position;
			
			// Example: with a MenuPosition offset of -0.1, a shown widget ends at z -0.5; without
			// an offset, at -0.4.
			pos.z	= m_posZFocused;
			
			if (a_object.GetComponent<MenuPosition>())
			{
				pos.z	+= a_object.GetComponent<MenuPosition>().m_posZOffset;
			}
			a_object.transform.position	= pos;
		}
		else
		{
			Vector3	pos	= a_object.transform.position;
			
			pos.z	= m_posZHide;
			
			//-- Leave x, y
			
			a_object.transform.position	= pos;
		}
		
		
		// Render button go left/right
		if (a_object.renderer)
			a_object.renderer.enabled = a_enable;
		
		// UIText field
		if (a_object.GetComponent<UITextField>())
			a_object.GetComponent<UITextField>().controlIsEnabled = a_enable;
		
		// UI Button
		if (a_object.GetComponent<UIButton>())
			a_object.GetComponent<UIButton>().controlIsEnabled = a_enable;
		
		// UIRadioBtn
		if (a_object.GetComponent<UIRadioBtn>())
			a_object.GetComponent<UIRadioBtn>().controlIsEnabled = a_enable;
			
		// Scroll list
		if (a_object.GetComponent<UIScrollList>())
			a_object.GetComponent<UIScrollList>().controlIsEnabled = a_enable;
		
		// Upgrade button (Do not remove, this is used for unchacked upgrades, fixing draw bugs
		if (a_object.GetComponent<ListItemUpgradeBtn>())
			a_object.GetComponent<ListItemUpgradeBtn>().SetActive(a_enable);
		
		// PurchasedIcon previously selected by the user need to show on top
		if (a_object.tag == "PurchasedIcon")
		{
			// Applied after the depth assignment, whether showing or hiding. A shown icon with a
			// -0.1 offset moves from -0.5 to -0.3; a hidden one moves from -0.3 to -0.1.
			Vector3	pos	= a_object.transform.position;
			pos.z += 0.2f;
			a_object.transform.position = pos;
		}
		
		// Parent/child objects
		bool	isChild	= true;
		// Visits children in index order and recurses with the same flag, so each descendant gets
		// the same depth rule, renderer state and control state. The loop ends when the index
		// reaches childCount.
		int		i		= 0;
		while(isChild)
		{
			if (i >= a_object.transform.childCount)
				break;
			
			
			GameObject childObj = a_object.transform.GetChild(i).gameObject;
			
			if (!childObj)
			{
				isChild	= false;
				break;
			}
			else
			{
				// Prep children
				EnableGUI(childObj, a_enable);
			}
			
			i++;
		}
	}
}
