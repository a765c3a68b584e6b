/*
 * Moves this object's local position once, at Start, when the screen's aspect ratio differs from a
 * base resolution. That resolution is read from the GameSettings component on the object named
 * "Scripts". RepositionGUI computes a per-axis factor, and CorrectSizeBasedOnRatio applies it,
 * honouring the m_scaleX and m_scaleY switches.
 */
using UnityEngine;

public class InGameGUIRatio : MonoBehaviour 
{
	public bool m_swapOnResChange;
	
	public bool m_scaleX = true;
	public bool m_scaleY = true;	
	public bool m_debugConsole;
	
	private Vector2 m_baseScreenResolution;
	
	/// <summary>
	/// Stays (1, 1) when the aspect ratios match, because RepositionGUI returns before changing it.
	/// </summary>
	private Vector2 m_screenRatio = new Vector2(1, 1);
	
	private bool m_fullscreen;
	private Vector3 m_offset = new Vector3(0,0,0);
	
	//---------------------------------------------
	//global Getter functions to correct the size based on the screen ratio conversations
	public Vector2 CorrectSizeBasedOnRatio(Vector2 a_vector)
	{		
		if(m_scaleX)
		{
			a_vector.x *= m_screenRatio.x;
		}
		
		if(m_scaleY)
		{
			a_vector.y *= m_screenRatio.y;
		}
		
		if(m_debugConsole)
		{
			print("CorrectSizeBasedOnRatio(Vector2)");
			print("-----------------------");
			print("a_vector.x = "+a_vector.x);
			print("a_vector.y = "+a_vector.y);		
		}				
		return a_vector;
	}
	
	//---------------------------------------------
	//global Getter functions to correct the sise based on the scrren ratio conversations
	public Vector3 CorrectSizeBasedOnRatio(Vector3 a_vector)
	{
		if(m_scaleX)
		{
			a_vector.x *= m_screenRatio.x;
		}
		
		if(m_scaleY)
		{
			a_vector.y *= m_screenRatio.y;
			// z follows the y switch and uses the y factor.
			a_vector.z *= m_screenRatio.y;
		}
		
		if(m_debugConsole)
		{
			print("CorrectSizeBasedOnRatio(Vector3)");
			print("-----------------------");
			print("a_vector.x = "+a_vector.x);
			print("a_vector.y = "+a_vector.y);
			print("a_vector.z = "+a_vector.z);		
		}		
		return a_vector;		
	}

	//---------------------------------------------
	void Start () 
	{
		RepositionGUI();
	}
	
	//---------------------------------------------
	void RepositionGUI()
	{
		//get current state of the full screen
		m_fullscreen = Screen.fullScreen;
		
		// The aspect ratio for the default resolution.
		m_baseScreenResolution = GameObject.Find("Scripts").GetComponent<GameSettings>().m_baseScreenResolution;
		
		if(m_debugConsole)
		{
			print("Base Resolution");
			print("-----------------------");
			print("m_baseScreenResolution = " + m_baseScreenResolution);
			
			print("Current Resolution");
			print("-----------------------");
			print("Screen.width = "+Screen.width);
			print("Screen.height = "+Screen.height);
		}
		
		// The current aspect ratio.
		float screenRatioDefault = m_baseScreenResolution.x/m_baseScreenResolution.y;
		float screenRatio = (float)Screen.width/(float)Screen.height;
		
		float ratioDif = Mathf.Abs(screenRatioDefault-screenRatio);
		
		if(m_debugConsole)
		{
			print("Screen Ratio");
			print("-----------------------");
			print("screenRatioDefault = " + screenRatioDefault);
			print("screenRatio = " + screenRatio);
		}
		
		// When the aspect ratios are equal nothing moves; for example, 1024x768 and 2048x1536 both
		// give 1.333.
		if(screenRatioDefault == screenRatio)
		{
			return;
		}
		
		if(m_swapOnResChange)
		{
			// Uniform factor of one plus the aspect difference; a 4:3 base (1.333) on a 16:9
			// screen (1.778) gives 1.444 on both axes.
			m_screenRatio.x = 1+ratioDif;
			m_screenRatio.y = 1+ratioDif;
		}
		else
		{
			// Calculate the screen ratio.
			m_screenRatio.x = m_baseScreenResolution.x/Screen.width;
			m_screenRatio.y = m_baseScreenResolution.y/Screen.height;
		}
		
		if(m_debugConsole)
		{
			print("Screen Ratio Calculations");
			print("-----------------------");
			print("m_screenRatio.x = " + m_screenRatio.x);
			print("m_screenRatio.y = " + m_screenRatio.y);
		}
		
		Vector3 uPos = transform.localPosition;
		if(m_debugConsole)
		{
			print("Position");
			print("-----------------------");
			print("Before Apply = " + uPos);
		}
		
		uPos = CorrectSizeBasedOnRatio(uPos);
		if(m_debugConsole)
		{
			print("Position");
			print("-----------------------");
			print("After Apply = " + uPos);
		}
		// Only Start calls RepositionGUI, so the factor is applied to the position once per object
		// rather than compounding.
		transform.localPosition = uPos;
	}
}
