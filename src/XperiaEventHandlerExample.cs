/*
 * Shows every XperiaEventHandler callback as on-screen text. Button and slide events go into a
 * five-line history through SetMessage, newest at the bottom. The dpad and each thumbstick
 * overwrite their own single line instead, since XperiaInput reports the dpad every frame while
 * slid open and the sticks on each touch update. OnGUI redraws all eight lines from these fields
 * on every GUI pass.
 */
using UnityEngine;

public class XperiaEventHandlerExample : MonoBehaviour, XperiaEventHandler {
	
	/// <summary>
	/// History slots, m_message1 newest and m_message5 oldest, all starting empty.
	/// </summary>
	string m_message1 = string.Empty;
	string m_message2 = string.Empty;
	string m_message3 = string.Empty;
	string m_message4 = string.Empty;
	string m_message5 = string.Empty;
	
	/// <summary>
	/// Latest value only, replaced on each call rather than shifted into the history.
	/// </summary>
	string m_dpadMessage = string.Empty;
	string m_leftStickMessage = string.Empty;
	string m_rightStickMessage = string.Empty;
   
	// Use this for initialization
	public void Start () {}
	
	// Update is called once per frame
	public void Update () {}

	/// <summary>
	/// Draws the oldest entry at y = 10 and the newest at y = 110, 25 pixels apart, then the three
	/// analogue lines at y = 135, 160 and 185.
	/// </summary>
	public void OnGUI()
	{
		GUI.Label(new Rect(10,10,250,25), m_message5);
		GUI.Label(new Rect(10,35,250,25), m_message4);
		GUI.Label(new Rect(10,60,250,25), m_message3);
		GUI.Label(new Rect(10,85,250,25), m_message2);
		GUI.Label(new Rect(10,110,250,25), m_message1);
		
		GUI.Label(new Rect(10,135,250,25), m_dpadMessage);
		GUI.Label(new Rect(10,160,250,25), m_leftStickMessage);
		GUI.Label(new Rect(10,185,250,25), m_rightStickMessage);
	}
	
	/// <summary>
	/// Shifts every entry one slot older and drops the oldest, e.g. after messages A to F only B to
	/// F remain, with F at the bottom.
	/// </summary>
	public void SetMessage(string msg)
	{
		m_message5 = m_message4;
		m_message4 = m_message3;
		m_message3 = m_message2;
		m_message2 = m_message1;
		m_message1 = msg;
	} 
	
	/// <summary>
	/// Each button callback maps Pressed, HeldDown and Released to its own text; NoEvent, which
	/// XperiaInput never dispatches, writes nothing.
	/// </summary>
	public void AndroidMenuButton( XperiaInput.EventType a_event )
	{
	    if( a_event == XperiaInput.EventType.Pressed )
		{
			SetMessage( "Menu pressed" );
		}
		else if( a_event == XperiaInput.EventType.HeldDown )
		{
			// HeldDown arrives every frame the key stays down after the first, so holding a button
			// soon fills the whole history with this line.
			SetMessage( "Menu held down" );
		}
		else if( a_event == XperiaInput.EventType.Released )
		{
			SetMessage( "Menu released" );
		}
	}
	
	public void AndroidBackButton( XperiaInput.EventType a_event )
	{
	    if( a_event == XperiaInput.EventType.Pressed )
		{
			SetMessage( "Back pressed" );
		}
		else if( a_event == XperiaInput.EventType.HeldDown )
		{
			SetMessage( "Back held down" );
		}
		else if( a_event == XperiaInput.EventType.Released )
		{
			SetMessage( "Back released" );
		}
	}
	
	/// <summary>
	/// Also fires once at startup from XperiaInput.Awake with the initial slide state.
	/// </summary>
	public void PhoneSlid( bool a_open )
	{
	    SetMessage( "Phone slid " + (a_open ? "open" : "closed"));
	}

	/// <summary>
	/// XperiaInput sends this, select, the face buttons and the arrows only while the slider is
	/// open.
	/// </summary>
	public void StartButton( XperiaInput.EventType a_event )
	{
	    if( a_event == XperiaInput.EventType.Pressed )
		{
			SetMessage( "StartButton pressed" );
		}
		else if( a_event == XperiaInput.EventType.HeldDown )
		{
			SetMessage( "StartButton held down" );
		}
		else if( a_event == XperiaInput.EventType.Released )
		{
			SetMessage( "StartButton released" );
		}
	}
	
	public void SelectButton( XperiaInput.EventType a_event )
	{
	    if( a_event == XperiaInput.EventType.Pressed )
		{
			SetMessage( "SelectButton pressed" );
		}
		else if( a_event == XperiaInput.EventType.HeldDown )
		{
			SetMessage( "SelectButton held down" );
		}
		else if( a_event == XperiaInput.EventType.Released )
		{
			SetMessage( "SelectButton released" );
		}
	}
	
	public void CrossButton( XperiaInput.EventType a_event )
	{
	    if( a_event == XperiaInput.EventType.Pressed )
		{
			SetMessage( "CrossButton pressed" );
		}
		else if( a_event == XperiaInput.EventType.HeldDown )
		{
			SetMessage( "CrossButton held down" );
		}
		else if( a_event == XperiaInput.EventType.Released )
		{
			SetMessage( "CrossButton released" );
		}
	}
	
	public void SquareButton( XperiaInput.EventType a_event )
	{
	    if( a_event == XperiaInput.EventType.Pressed )
		{
			SetMessage( "SquareButton pressed" );
		}
		else if( a_event == XperiaInput.EventType.HeldDown )
		{
			SetMessage( "SquareButton held down" );
		}
		else if( a_event == XperiaInput.EventType.Released )
		{
			SetMessage( "SquareButton released" );
		}
	}
	
	public void TriangleButton( XperiaInput.EventType a_event )
	{
	    if( a_event == XperiaInput.EventType.Pressed )
		{
			SetMessage( "TriangleButton pressed" );
		}
		else if( a_event == XperiaInput.EventType.HeldDown )
		{
			SetMessage( "TriangleButton held down" );
		}
		else if( a_event == XperiaInput.EventType.Released )
		{
			SetMessage( "TriangleButton released" );
		}
	}
	
	public void CircleButton( XperiaInput.EventType a_event )
	{
	    if( a_event == XperiaInput.EventType.Pressed )
		{
			SetMessage( "CircleButton pressed" );
		}
		else if( a_event == XperiaInput.EventType.HeldDown )
		{
			SetMessage( "CircleButton held down" );
		}
		else if( a_event == XperiaInput.EventType.Released )
		{
			SetMessage( "CircleButton released" );
		}
	}

	/// <summary>
	/// Shoulder buttons are dispatched whether or not the slider is open.
	/// </summary>
	public void LeftShoulderButton( XperiaInput.EventType a_event )
	{
		if( a_event == XperiaInput.EventType.Pressed )
		{
			SetMessage( "LeftShoulderButton pressed" );
		}
		else if( a_event == XperiaInput.EventType.HeldDown )
		{
			SetMessage( "LeftShoulderButton held down" );
		}
		else if( a_event == XperiaInput.EventType.Released )
		{
			SetMessage( "LeftShoulderButton released" );
		}
	}
	
	public void RightShoulderButton( XperiaInput.EventType a_event )
	{
		if( a_event == XperiaInput.EventType.Pressed )
		{
			SetMessage( "RightShoulderButton pressed" );
		}
		else if( a_event == XperiaInput.EventType.HeldDown )
		{
			SetMessage( "RightShoulderButton held down" );
		}
		else if( a_event == XperiaInput.EventType.Released )
		{
			SetMessage( "RightShoulderButton released" );
		}
	}
	
	public void LeftArrowButton( XperiaInput.EventType a_event )
	{
		if( a_event == XperiaInput.EventType.Pressed )
		{
			SetMessage( "LeftArrowButton pressed" );
		}
		else if( a_event == XperiaInput.EventType.HeldDown )
		{
			SetMessage( "LeftArrowButton held down" );
		}
		else if( a_event == XperiaInput.EventType.Released )
		{
			SetMessage( "LeftArrowButton released" );
		}
	}
	
	public void RightArrowButton( XperiaInput.EventType a_event )
	{
		if( a_event == XperiaInput.EventType.Pressed )
		{
			SetMessage( "RightArrowButton pressed" );
		}
		else if( a_event == XperiaInput.EventType.HeldDown )
		{
			SetMessage( "RightArrowButton held down" );
		}
		else if( a_event == XperiaInput.EventType.Released )
		{
			SetMessage( "RightArrowButton released" );
		}
	}
	
	public void UpArrowButton( XperiaInput.EventType a_event )
	{
		if( a_event == XperiaInput.EventType.Pressed )
		{
			SetMessage( "UpArrowButton pressed" );
		}
		else if( a_event == XperiaInput.EventType.HeldDown )
		{
			SetMessage( "UpArrowButton held down" );
		}
		else if( a_event == XperiaInput.EventType.Released )
		{
			SetMessage( "UpArrowButton released" );
		}
	}
	
	public void DownArrowButton( XperiaInput.EventType a_event )
	{
		if( a_event == XperiaInput.EventType.Pressed )
		{
			SetMessage( "DownArrowButton pressed" );
		}
		else if( a_event == XperiaInput.EventType.HeldDown )
		{
			SetMessage( "DownArrowButton held down" );
		}
		else if( a_event == XperiaInput.EventType.Released )
		{
			SetMessage( "DownArrowButton released" );
		}
	}
	
	/// <summary>
	/// a_direction holds the Horizontal and Vertical input axes, sent every frame while the slider
	/// is open, so this line tracks the pad continuously.
	/// </summary>
	public void DPad(Vector2 a_direction)
	{
	    m_dpadMessage = "Dpad : " + a_direction.ToString();
	}
	
	/// <summary>
	/// a_direction is the touch position minus the stick center with y flipped so up is positive;
	/// it is at most 180 long on Began but can exceed that once the finger moves.
	/// </summary>
	public void LeftThumbstick(Vector2 a_direction, TouchPhase touchPhase)
	{
	    m_leftStickMessage = "Left stick : " + a_direction.ToString() + " " + touchPhase;
	}
	
	/// <summary>
	/// Same offset, measured from the right stick center at (786, 180).
	/// </summary>
	public void RightThumbstick(Vector2 a_direction, TouchPhase touchPhase)
	{
		m_rightStickMessage = "Right stick : " + a_direction.ToString() + " " + touchPhase;
	}
}
