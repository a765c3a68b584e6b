/*
 * Receives pad events from XperiaInput through the XperiaEventHandler interface and keeps a focus
 * cursor made of four parts: the current menu array, an index into it, the focused object and that
 * object's saved scale. Every move, menu change and slider opening goes through FocusGUIObject. It
 * restores the previous object's scale and picks the new one, and only while the slider is open
 * does it pulse that object with iTween and scroll any item list to it. UseGUIObject switches the
 * tracked array to the menu the tapped button should lead to before it delivers the tap, so the
 * cursor follows the screen.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Drives menu focus from the slide-out pad: arrows step through the current menu's button array,
/// cross taps the focused button. Each menu array's order must match the index cases in
/// UseGUIObject and FocusGUIObject.
/// </summary>
public class XperiaControlsMenu : MonoBehaviour, XperiaEventHandler
{
	
	GameObject m_mainMenuCameraScript = null; 	
	
	/// <summary>
	/// Object that currently carries the pulse; FocusGUIObject and PhoneSlid put back its saved
	/// scale before focus moves or the slider closes.
	/// </summary>
	GameObject m_currentFocusedGUIObject = null;
	/// <summary>
	/// The menu array being navigated. It is compared by reference against the public arrays to
	/// choose per-menu behaviour, so it must be one of those exact arrays.
	/// </summary>
	GameObject[] m_currentFocusedMenuObject = null;
	
	/// <summary>
	/// Mirrors the last PhoneSlid value; while false, focus still moves but nothing pulses or
	/// scrolls.
	/// </summary>
	bool m_sliderOpen = false;
	
	/// <summary>
	/// Scale the focused object had before pulsing, put back when focus leaves it so the enlarged
	/// pulse scale does not stick.
	/// </summary>
	Vector3 m_currentFocusedGUIObjectOriginalScale = new Vector3(0,0,0);
	
	/// <summary>
	/// Position in m_currentFocusedMenuObject, kept in 0..Length-1 by the move methods but carried
	/// over unchanged when the array changes unless something resets it to 0.
	/// </summary>
	int m_GUIObjectIndex = 0;
	
	/// <summary>
	/// Each array must be non-empty, since FocusGUIObject indexes it without a length check.
	/// </summary>
	public GameObject[] m_homeMenu = null;
	public GameObject[] m_playMenu = null;
	public GameObject[] m_playMenu2 = null;
	public GameObject[] m_leaderBoardMenu = null;
	public GameObject[] m_optionsMenu = null;
	public GameObject[] m_creditsMenu = null;
	public GameObject[] m_zbucksMenu = null;
	/// <summary>
	/// Needs a UIScrollList component; FocusGUIObject scrolls it when an m_zbucksMenu entry from
	/// index 2 upward gets focus.
	/// </summary>
	public GameObject m_zbucksItemList = null;
	public GameObject[] m_purchaseMenu = null;
	public GameObject m_purchaseItemList = null;
	/// <summary>
	/// Played one-shot on this object's AudioSource when the slider opens or closes, except on the
	/// first PhoneSlid call.
	/// </summary>
	public AudioClip m_xperiaPlayControlsEnabled;
	public AudioClip m_xperiaPlayControlsDisabled;
	
	/// <summary>
	/// Next free slot for AddZBucksMenuUpgradeBtn; it starts at 2 so slots 0 and 1 keep their
	/// inspector entries.
	/// </summary>
	int m_zbucksMenuAddIndex = 2;
	/// <summary>
	/// Next free slot for AddPurchasesMenuUpgradeBtn; it starts at 1 so slot 0 keeps its inspector
	/// entry.
	/// </summary>
	int m_purchaseMenuAddIndex = 1;
	
	/// <summary>
	/// Stays false until the first PhoneSlid, which XperiaInput.Awake sends to report the initial
	/// slide state, so that report plays no sound.
	/// </summary>
	bool m_sliderInit = false;
	
	public bool IsOpen()
	{
		return m_sliderOpen;	
	}

	// Use this for initialization
	void Start () 
	{
		m_mainMenuCameraScript = GameObject.FindWithTag("MainCamera");
		
		// Begins on the home menu; the highlight only shows if PhoneSlid has already reported the
		// slider open.
		m_currentFocusedMenuObject = m_homeMenu;
		FocusGUIObject();
	}
	
	/// <summary>
	/// Lets other menu code sync the cursor with the screen it shows: 0 home, 1 and 2 the two play
	/// menus, 3 leaderboard, 4 options, 5 credits, 6 m_zbucksMenu, 7 purchase. Any other value
	/// keeps the current array but still refocuses.
	/// </summary>
	public void SetCurrentMenu(int a_menuIndex)
	{
		switch(a_menuIndex)
		{
		case 0:
			m_currentFocusedMenuObject = m_homeMenu;
			break;
		case 1:
			m_currentFocusedMenuObject = m_playMenu;
			break;
		case 2:
			m_currentFocusedMenuObject = m_playMenu2;
			break;
		case 3:
			m_currentFocusedMenuObject = m_leaderBoardMenu;
			break;
		case 4:
			m_currentFocusedMenuObject = m_optionsMenu;
			break;
		case 5:
			m_currentFocusedMenuObject = m_creditsMenu;
			break;
		case 6:
			m_currentFocusedMenuObject = m_zbucksMenu;
			break;
		case 7:
			m_currentFocusedMenuObject = m_purchaseMenu;
			break;
		}
		// The index resets to 0 only when the object focused so far is a UIButton; otherwise the
		// old index carries over and must be valid in the new array.
		if( m_currentFocusedGUIObject && m_currentFocusedGUIObject.GetComponent<UIButton>() )
		{
			m_GUIObjectIndex = 0;	
		}
		FocusGUIObject();
	}
	
	void FocusGUIObject()
	{
		// Restoring first matters when the same object is refocused: its mid-pulse scale is reset
		// before it is captured again below, so the saved scale is never a pulsed one.
		if (m_currentFocusedGUIObject)
		{
			iTween.Stop (m_currentFocusedGUIObject);
			m_currentFocusedGUIObject.transform.localScale = m_currentFocusedGUIObjectOriginalScale;
		}
		// XperiaInput.Awake may report an open slider before Start has picked the menu: start on home.
		if (m_currentFocusedMenuObject == null)
		{
			m_currentFocusedMenuObject = m_homeMenu;
		}
		// An index outside the array throws; a null slot leaves nothing focused and nothing
		// pulsing.
		m_currentFocusedGUIObject = m_currentFocusedMenuObject[m_GUIObjectIndex];
		if (m_currentFocusedGUIObject)
		{
			m_currentFocusedGUIObjectOriginalScale = m_currentFocusedGUIObject.transform.localScale;
		}
		if (m_currentFocusedGUIObject && m_sliderOpen)
		{
			// Entries from index 2 upward map to positions in the scrollable list; slots 0, 1 and
			// 20 are fixed entries that don't scroll it.
			if( m_currentFocusedMenuObject == m_zbucksMenu )
			{
				switch(m_GUIObjectIndex)
				{
				case 0: //NA
					break;
				case 1: //Back
					break;
				case 20: //Fient
					break;
				default:
					if( m_zbucksItemList )
					{
						// Maps the index to a scroll position, e.g. Length 22 and index 11 give 9
						// / 18 = 0.5.
						float varPos = ((float)m_GUIObjectIndex-2) / ((float)m_zbucksMenu.Length-4);
						m_zbucksItemList.GetComponent<UIScrollList>().ScrollListTo(varPos);
					}
					break;
				}
			}
			else if( m_currentFocusedMenuObject == m_purchaseMenu )
			{
				switch(m_GUIObjectIndex)
				{
				case 0: //NA
					break;
				default:
					if( m_purchaseItemList )
					{
						// Same mapping shifted by one slot, e.g. Length 6 and index 3 give 2 / 4 =
						// 0.5.
						float varPos = ((float)m_GUIObjectIndex-1) / ((float)m_purchaseMenu.Length-2);
						m_purchaseItemList.GetComponent<UIScrollList>().ScrollListTo(varPos);
					}
					break;
				}
			}
			
			// Ping-pongs x and y between 1 and 1.15 in 0.2 s legs, ignoring Time.timeScale so it
			// still runs while the game is paused.
			Hashtable t_hashTable = iTween.Hash("scale", new Vector3(1.15f, 1.15f, 1f), "time", 0.2f, "easetype", iTween.EaseType.easeOutCirc, "looptype", iTween.LoopType.pingPong, "ignoretimescale", true);
			
			iTween.Stop (m_currentFocusedGUIObject);
			// Forcing unit scale makes every pulse start from 1, whatever the object's saved
			// scale.
			m_currentFocusedGUIObject.transform.localScale = Vector3.one;
			iTween.ScaleTo(m_currentFocusedGUIObject, t_hashTable);
		}
	}
	
	/// <summary>
	/// Writes a button created at runtime into the next slot. The inspector array must already be
	/// long enough, because nothing resizes it and a call past its end throws.
	/// </summary>
	public void AddZBucksMenuUpgradeBtn(GameObject a_btn)
	{
		m_zbucksMenu[m_zbucksMenuAddIndex] = a_btn;
		m_zbucksMenuAddIndex++;
	}
	
	public void AddPurchasesMenuUpgradeBtn(GameObject a_btn)
	{
		m_purchaseMenu[m_purchaseMenuAddIndex] = a_btn;
		m_purchaseMenuAddIndex++;
	}
	
	void MoveGUIForward()
	{
		// Wraps past the end, e.g. with Length 6, index 5 steps to 0.
		m_GUIObjectIndex++;
		if( m_GUIObjectIndex >= m_currentFocusedMenuObject.Length )
		{
			m_GUIObjectIndex = 0;
		}
		FocusGUIObject();
	}
	
	void MoveGUIBackwards()
	{
		// Wraps before the start: index 0 steps to Length - 1.
		m_GUIObjectIndex--;
		if( m_GUIObjectIndex < 0 )
		{
			m_GUIObjectIndex = m_currentFocusedMenuObject.Length-1;
		}
		FocusGUIObject();
	}

	/// <summary>
	/// Menu indexes not listed in a switch leave the array unchanged, so those buttons act in
	/// place.
	/// </summary>
	void UseGUIObject()
	{
		if( m_currentFocusedGUIObject )
		{
			POINTER_INFO ptr = new POINTER_INFO();
			ptr.evt = POINTER_INFO.INPUT_EVENT.TAP;
			
			// The array switch happens before the tap so the refocus below already targets the new
			// menu.
			if( m_currentFocusedMenuObject == m_homeMenu )
			{
				switch(m_GUIObjectIndex)
				{
				case 0: //Play
					m_currentFocusedMenuObject = m_playMenu;
					break;
				case 1: //LeaderBoard
					m_currentFocusedMenuObject = m_leaderBoardMenu;
					break;
				case 2: //Options
					m_currentFocusedMenuObject = m_optionsMenu;
					break;
				case 3: //Credits
					m_currentFocusedMenuObject = m_creditsMenu;
					break;
				case 4: //Pro-Membership
					m_currentFocusedMenuObject = m_zbucksMenu;
					break;
				case 5: //Back
					m_currentFocusedMenuObject = m_homeMenu;
					break;
				}
			}
			else if( m_currentFocusedMenuObject == m_playMenu )
			{
				switch(m_GUIObjectIndex)
				{
				case 2: //Back
					m_currentFocusedMenuObject = m_homeMenu;
					break;
				case 1: //Play
					m_currentFocusedMenuObject = m_playMenu2;
					break;
				}
			}
			else if( m_currentFocusedMenuObject == m_playMenu2 )
			{
				switch(m_GUIObjectIndex)
				{
				case 1: //Back
					m_currentFocusedMenuObject = m_playMenu;
					break;
				}
			}
			else if( m_currentFocusedMenuObject == m_leaderBoardMenu )
			{
				switch(m_GUIObjectIndex)
				{
				case 0: //NA
					m_currentFocusedMenuObject = m_homeMenu;
					break;
				}
			}
			else if( m_currentFocusedMenuObject == m_optionsMenu )
			{
				switch(m_GUIObjectIndex)
				{
				case 7: //Back
					m_currentFocusedMenuObject = m_homeMenu;
					break;
				}
			}
			else if( m_currentFocusedMenuObject == m_creditsMenu )
			{
				switch(m_GUIObjectIndex)
				{
				case 0: //NA
					m_currentFocusedMenuObject = m_homeMenu;
					break;
				}
			}
			else if( m_currentFocusedMenuObject == m_zbucksMenu )
			{
				switch(m_GUIObjectIndex)
				{
				case 0: //NA
					break;
				case 1: //Purchases
					m_currentFocusedMenuObject = m_purchaseMenu;
					break;
				case 20: //Back
					m_currentFocusedMenuObject = m_homeMenu;
					break;
				}
			}
			else if( m_currentFocusedMenuObject == m_purchaseMenu )
			{
				switch(m_GUIObjectIndex)
				{
				case 0: //NA
					m_currentFocusedMenuObject = m_zbucksMenu;
					break;
				}
			}
			
			// Only UIButton taps refocus; UIRadioBtn taps leave focus and index as they are.
			if( m_currentFocusedGUIObject.GetComponent<UIButton>() )
			{
				ptr.targetObj = m_currentFocusedGUIObject.GetComponent<UIButton>();
				
				m_currentFocusedGUIObject.GetComponent<UIButton>().OnInput(ptr);
			
				// These buttons open another screen, so the cursor restarts at index 0 there;
				// other buttons keep their index, now applied to the possibly new array.
				if( m_currentFocusedGUIObject.name == "EZGUI-Button-Back1" ||
				    m_currentFocusedGUIObject.name == "EZGUI-Button-Back2" ||
				    m_currentFocusedGUIObject.name == "EZGUI-Button-Forward1" ||
				    m_currentFocusedGUIObject.name == "EZGUI-Button-Play" ||
				    m_currentFocusedGUIObject.name == "EZGUI-Button-Leaderboards" ||
				    m_currentFocusedGUIObject.name == "EZGUI-Button-Options" ||
				    m_currentFocusedGUIObject.name == "EZGUI-Button-Credits"||
				    m_currentFocusedGUIObject.name == "EZGUI-Button-OpenFient" ||
				    m_currentFocusedGUIObject.name == "EZGUI-Button-ZBucksSpend" ||
				    m_currentFocusedGUIObject.name == "EZGUI-Button-ZBucksBuy" )
				{
					m_GUIObjectIndex = 0;
				}
				FocusGUIObject();
			}
			else if( m_currentFocusedGUIObject.GetComponent<UIRadioBtn>() )
			{
				m_currentFocusedGUIObject.GetComponent<UIRadioBtn>().OnInput(ptr);
			}
		}
	}
	
	void Display()
	{
	}
	
	//XperiaEventHandler implementation	
	public void AndroidMenuButton(XperiaInput.EventType a_event)
	{
		
	}
	
	public void AndroidBackButton(XperiaInput.EventType a_event)
	{
		
	}
	
	/// <summary>
	/// Called once from XperiaInput.Awake with the initial state and then on every change.
	/// </summary>
	public void PhoneSlid( bool a_open )
	{
		m_sliderOpen = a_open;
		if( !a_open )
		{
			Display();
			// Closing stops the pulse and restores the saved scale.
			if( m_currentFocusedGUIObject )
			{
				iTween.Stop (m_currentFocusedGUIObject);
				m_currentFocusedGUIObject.transform.localScale = m_currentFocusedGUIObjectOriginalScale;
			}
			
			// audio is this object's AudioSource; no sound plays without one or before
			// m_sliderInit is set.
			if (m_xperiaPlayControlsDisabled && audio && m_sliderInit)
				audio.PlayOneShot(m_xperiaPlayControlsDisabled);
		}
		else
		{
			if (m_xperiaPlayControlsEnabled && audio && m_sliderInit)
				audio.PlayOneShot(m_xperiaPlayControlsEnabled);
			
			// Reopening restarts the pulse on the object the cursor still points at.
			FocusGUIObject();
		}
		m_sliderInit = true;
	}
	
	public void StartButton(XperiaInput.EventType a_event)
	{
	    if( a_event == XperiaInput.EventType.Pressed )
		{
			Display();
		}
	}
	
	public void SelectButton(XperiaInput.EventType a_event)
	{
	    if( a_event == XperiaInput.EventType.Pressed )
		{
			Display();
		}
	}
	
	public void CrossButton(XperiaInput.EventType a_event)
	{
	    // Only Pressed acts, so holding cross taps once.
	    if( a_event == XperiaInput.EventType.Pressed )
		{
			Display();
			UseGUIObject();
		}
	}
	
	public void SquareButton(XperiaInput.EventType a_event)
	{
	    if( a_event == XperiaInput.EventType.Pressed )
		{
			Display();
		}
	}
	
	public void TriangleButton(XperiaInput.EventType a_event)
	{
	    if( a_event == XperiaInput.EventType.Pressed )
		{
			Display();
		}
	}
	
	public void CircleButton(XperiaInput.EventType a_event)
	{
	    if( a_event == XperiaInput.EventType.Pressed )
		{
			Display();
		}
	}
	
	public void LeftShoulderButton(XperiaInput.EventType a_event)
	{
		if( a_event == XperiaInput.EventType.Pressed )
		{
			Display();
		}
	}
	
	public void RightShoulderButton(XperiaInput.EventType a_event)
	{
		if( a_event == XperiaInput.EventType.Pressed )
		{
			Display();
		}
	}
	
	/// <summary>
	/// Left and up both step back, and right and down both step forward, so each menu array is one
	/// list either way; HeldDown is ignored, so holding an arrow moves once.
	/// </summary>
	public void LeftArrowButton(XperiaInput.EventType a_event)
	{
		if( a_event == XperiaInput.EventType.Pressed )
		{
			Display();
			MoveGUIBackwards();
		}
	}
	
	public void RightArrowButton(XperiaInput.EventType a_event)
	{
		if( a_event == XperiaInput.EventType.Pressed )
		{
			Display();
			MoveGUIForward();
		}
	}
	
	public void UpArrowButton(XperiaInput.EventType a_event)
	{
		if( a_event == XperiaInput.EventType.Pressed )
		{
			Display();
			MoveGUIBackwards();
		}
	}
	
	public void DownArrowButton(XperiaInput.EventType a_event)
	{	    
		if( a_event == XperiaInput.EventType.Pressed )
		{
			Display();
			MoveGUIForward();
		}
	}
	
	/// <summary>
	/// The dpad and stick callbacks take no part in menu focus.
	/// </summary>
	public void DPad(Vector2 a_direction)
	{
		
	}
	
	public void LeftThumbstick(Vector2 a_direction, TouchPhase touchPhase)
	{
		
	}
	
	public void RightThumbstick(Vector2 a_direction, TouchPhase touchPhase)
	{
		 
	}
}
