using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Handles input from the Xperia Play.
/// Call any methods required for processing input in the XperiaEventHandler interface implementation.
/// Drag and Drop all game components that implements that interface to the eventHanlders field. 
/// Any component in the field will be notified when a specific event happens.
/// </summary>
public class XperiaInput : MonoBehaviour
{
    // Values returned by WindowManager.LayoutParams.exitingDesiredNavigationState() or
    // enteringDesiredNavigationState().
    private const int NavigationUndefined = 0;
    /// <summary>
    /// Compared with the navigationHidden field of the Android Configuration to tell whether the
    /// pad is slid open.
    /// </summary>
    private const int NavigationOpen = 1;
    private const int NavigationHidden = 2;
    
	public enum EventType
	{
		Pressed,
		HeldDown,
		Released,
		NoEvent,
	}
	
	/// <summary>
	/// Pad touch coordinates of the two stick centres; each stick accepts touches within 180 units
	/// of its centre.
	/// </summary>
	public static readonly Vector2 LeftThumbstickCenter = new Vector2(180, 180);
	public static readonly Vector2 RightThumbstickCenter = new Vector2(786, 180);
	
	AndroidJavaObject m_currentConfig;
	bool m_slidOpen = false;
	bool m_xperiaPlay = false;
	
	/// <summary>
	/// Finger id that owns each stick, or -1 when it is free.
	/// </summary>
	int m_leftStickIndex = -1;
	int m_rightStickIndex = -1;
	/// <summary>
	/// Objects whose XperiaEventHandler component receives events; objects without one are skipped.
	/// </summary>
	public GameObject [] m_eventHandlersObjects;
	XperiaEventHandler [] m_eventHandlers = new XperiaEventHandler[0];
	
	List<XperiaEventHandler> m_handlersList = new List<XperiaEventHandler>();
		
	/// <summary>
	/// Handlers are collected only on Android models whose name contains R800 or Z1i. Elsewhere the
	/// dispatch array stays empty, so no event reaches a handler.
	/// </summary>
	void Awake()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if (SystemInfo.deviceModel.Contains("Sony Ericsson")) // Is it a sony ericsson device
			{
				if (SystemInfo.deviceModel.Contains("R800") || SystemInfo.deviceModel.Contains("Z1i"))
				{
					m_xperiaPlay = true;
					using (AndroidJavaClass teleUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
					{
						AndroidJavaObject currentActivity = teleUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
						// The Configuration object is read again each frame in Update to detect
						// the slide changing.
						m_currentConfig = currentActivity.Call<AndroidJavaObject>("getResources").Call<AndroidJavaObject>("getConfiguration");
					}
					
					m_slidOpen = m_currentConfig.Get<int>("navigationHidden") == NavigationOpen;
				}
			}
			
			if (m_xperiaPlay)
			{
				foreach(GameObject gameObj in m_eventHandlersObjects)
				{
					XperiaEventHandler eventhandlerComponent = gameObj.GetComponent(typeof(XperiaEventHandler)) as XperiaEventHandler;
					if (eventhandlerComponent != null)
						m_handlersList.Add(eventhandlerComponent);
				}
				
				// Copy the collected handlers into the array used for dispatching
				m_eventHandlers = new XperiaEventHandler[ m_handlersList.Count ];
				int count = -1;
				
				foreach(XperiaEventHandler eventHandler in m_handlersList)
				{
					m_eventHandlers[ ++count ] = eventHandler;
				}
				
				// We need to tell the eventhandlers about the initial state of the phone
				foreach (XperiaEventHandler eventHandler in m_eventHandlers)
				{
					// Handlers get the starting slide state before any input, so their focus and
					// highlight match the pad.
					eventHandler.PhoneSlid( m_slidOpen );
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		XperiaInput.EventType status = XperiaInput.EventType.NoEvent;
		if (Application.platform == RuntimePlatform.Android)
		{
			// Menu and Back are polled on every Android device, but dispatch reaches handlers only
			// on the models checked in Awake.
			if ( (status = ButtonStatus(KeyCode.Menu)) != XperiaInput.EventType.NoEvent )
			{
				foreach (XperiaEventHandler eventHandler in m_eventHandlers)
				{
					eventHandler.AndroidMenuButton( status );
				}
			}
			
			if ( (status = ButtonStatus(KeyCode.Escape)) != XperiaInput.EventType.NoEvent )
			{
				foreach (XperiaEventHandler eventHandler in m_eventHandlers)
				{
					eventHandler.AndroidBackButton( status );
				}
			}
		}
		
		if (m_xperiaPlay)
		{
		    // Slide state change
			if (m_slidOpen != (m_currentConfig.Get<int>("navigationHidden") == NavigationOpen))
			{
				m_slidOpen = !m_slidOpen;
				
				foreach(XperiaEventHandler eventHandler in m_eventHandlers)
				{
					eventHandler.PhoneSlid( m_slidOpen );
				}
			}
			
			// Check if any of the buttons were pressed, held or released
			if ( (status = ButtonStatus(KeyCode.LeftShift /*Xperia LeftShould*/)) != XperiaInput.EventType.NoEvent )
			{
				foreach (XperiaEventHandler eventHandler in m_eventHandlers)
				{
					eventHandler.LeftShoulderButton( status );
				}
			}
		
			if ( (status = ButtonStatus(KeyCode.RightShift /*Xperia RightShould*/)) != XperiaInput.EventType.NoEvent )
			{
				foreach (XperiaEventHandler eventHandler in m_eventHandlers)
				{
					eventHandler.RightShoulderButton( status );
				}
			}
			
		    // Face buttons, arrows, sticks and the d-pad are dispatched only while the pad is
		    // open; shoulder buttons work either way.
		    if (m_slidOpen)
		    {
    			if ( (status = ButtonStatus(KeyCode.Return /*Xperia Start*/)) != XperiaInput.EventType.NoEvent )
		    	{
			    	foreach (XperiaEventHandler eventHandler in m_eventHandlers)
				    {
					    eventHandler.StartButton( status );
				    }
			    }
			    
			    if ( (status = ButtonStatus(KeyCode.Pause /*Xperia Select*/)) != XperiaInput.EventType.NoEvent )
			    {
				    foreach (XperiaEventHandler eventHandler in m_eventHandlers)
				    {
					    eventHandler.SelectButton( status );
				    }
			    }
			    
			    if ( (status = ButtonStatus(KeyCode.JoystickButton0 /*Xperia Cross*/)) != XperiaInput.EventType.NoEvent )
			    {
				    foreach (XperiaEventHandler eventHandler in m_eventHandlers)
				    {
					    eventHandler.CrossButton( status );
				    }
			    }
			    
			    if ( (status = ButtonStatus(KeyCode.JoystickButton1 /*Xperia Square*/)) != XperiaInput.EventType.NoEvent )
			    {
				    foreach (XperiaEventHandler eventHandler in m_eventHandlers)
				    {
					    eventHandler.SquareButton( status );
				    }
			    }
			    
			    if ( (status = ButtonStatus(KeyCode.JoystickButton2 /*Xperia Triangle*/)) != XperiaInput.EventType.NoEvent )
			    {
				    foreach (XperiaEventHandler eventHandler in m_eventHandlers)
				    {
					    eventHandler.TriangleButton( status );
				    }
			    }
			    
		    	if ( (status = ButtonStatus(KeyCode.JoystickButton3 /*Xperia Circle*/)) != XperiaInput.EventType.NoEvent )
			    {
				    foreach (XperiaEventHandler eventHandler in m_eventHandlers)
				    {
					    eventHandler.CircleButton( status );
				    }
			    }
			    
			    if ( (status = ButtonStatus(KeyCode.LeftArrow)) != XperiaInput.EventType.NoEvent )
			    {
				    foreach (XperiaEventHandler eventHandler in m_eventHandlers)
				    {
					    eventHandler.LeftArrowButton( status );
				    }
			    }
			    
			    if ( (status = ButtonStatus(KeyCode.RightArrow)) != XperiaInput.EventType.NoEvent )
			    {
				    foreach (XperiaEventHandler eventHandler in m_eventHandlers)
				    {
					    eventHandler.RightArrowButton( status );
				    }
			    }
			    
			    if ( (status = ButtonStatus(KeyCode.UpArrow)) != XperiaInput.EventType.NoEvent )
			    {
				    foreach (XperiaEventHandler eventHandler in m_eventHandlers)
				    {
					    eventHandler.UpArrowButton( status );
				    }
			    }
			    
			    if ( (status = ButtonStatus(KeyCode.DownArrow)) != XperiaInput.EventType.NoEvent )
			    {
				    foreach (XperiaEventHandler eventHandler in m_eventHandlers)
				    {
					    eventHandler.DownArrowButton( status );
				    }
			    }
			    
			    
			    // Sony Ericsson Xperia Play thumbsticks doesn't work like other android devices
			    // so we can't use the standard Unity Input class.
			    // They use the first two touch events on the back to to simulate
			    // the analogue stick.
			    // First one we get we assume the user want to move and we use that for the left one,
			    // second one we give to the right one.
			    
			    for (int i = 0; i < AndroidInput.touchCountSecondary; i++) {
					Touch touch = AndroidInput.GetSecondaryTouch(i);
					Vector2 vPosition = touch.position;
					
					// Y is flipped so up on the pad gives a positive direction.
					Vector2 vLeftDirection = new Vector2(vPosition.x - LeftThumbstickCenter.x, LeftThumbstickCenter.y - vPosition.y);
					Vector2 vRightDirection = new Vector2(vPosition.x - RightThumbstickCenter.x, RightThumbstickCenter.y - vPosition.y);
					
					// 180 squared, a radius of 180 around each centre.
					bool isLeft = vLeftDirection.sqrMagnitude <= (180*180);
					bool isRight = vRightDirection.sqrMagnitude <= (180*180);
					bool isLeftValid = false;
					bool isRightValid = false;
					
					// A finger claims a stick only when it starts inside that stick's circle while
					// the stick is free; after that it drives the stick wherever it moves.
					if (touch.phase == TouchPhase.Began)
					{
						if (isLeft && m_leftStickIndex == -1)
						{
							m_leftStickIndex = touch.fingerId;
							isLeftValid = true;
						}
						else if (isRight && m_rightStickIndex == -1)
						{
							m_rightStickIndex = touch.fingerId;
							isRightValid = true;
						}
					}
					else if (touch.phase == TouchPhase.Moved)
					{
						if (m_leftStickIndex == touch.fingerId)
						{
							isLeftValid = true;
						}
						else if (m_rightStickIndex == touch.fingerId)
						{
							isRightValid = true;
						}
					}
					else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
					{
						// The release is still sent to handlers so they can recentre before the
						// stick is freed.
						if (m_leftStickIndex == touch.fingerId)
						{
							isLeftValid = true;
							m_leftStickIndex = -1;
						}
						else if (m_rightStickIndex == touch.fingerId)
						{
							isRightValid = true;
							m_rightStickIndex = -1;
						}
					}
					
					if (isLeftValid)
					{
					    foreach (XperiaEventHandler eventHandler in m_eventHandlers)
					    {
					   	    eventHandler.LeftThumbstick(vLeftDirection, touch.phase);
					    }
					}
					
					if (isRightValid)
					{
 					    foreach (XperiaEventHandler eventHandler in m_eventHandlers)
					    {
						    eventHandler.RightThumbstick(vRightDirection, touch.phase);
					    }
					}
			    }
			    
				Vector2 dpad = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
				
				foreach (XperiaEventHandler eventHandler in m_eventHandlers)
				{
				    eventHandler.DPad(dpad);
				}
		    }
		}
  	}
	
	/// <summary>
	/// GetKeyDown is tested first, so the press frame reports Pressed rather than HeldDown.
	/// </summary>
	XperiaInput.EventType ButtonStatus(KeyCode button)
	{
		if (Input.GetKeyDown(button))
		{
			return XperiaInput.EventType.Pressed;
		}
		else if (Input.GetKey(button))
		{
			return XperiaInput.EventType.HeldDown;
		}
		else if (Input.GetKeyUp(button))
		{
			return XperiaInput.EventType.Released;
		}
		return XperiaInput.EventType.NoEvent;
	}
}
