/*
 * Scales sizes from a 1024x768 design resolution to the actual screen and reports which kind of
 * platform the game runs on. Awake computes a per-axis ratio of screen size to base resolution,
 * and the Correct methods multiply by that ratio, so they return zeros if called before Awake. The
 * platform checks read Application.platform directly.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;

public class GameSettings : MonoBehaviour {

	public Vector2 m_baseScreenResolution = new Vector2(1024,768);

	//----------
	private Vector2 m_screenRatio;

	public Vector2 GetScreenRatio()
	{
		return m_screenRatio;
	}	
	//----------
	public Vector2 CorrectSizeBasedOnRatio(Vector2 a_vector)
	{
		a_vector.x *= m_screenRatio.x;
		a_vector.y *= m_screenRatio.y;		

		return a_vector;
	}	
	//----------
	public float CorrectSizeBasedOnRatioY(float a_num)
	{

		a_num *= m_screenRatio.y;		
		
		return a_num;
	}	
	//----------
	public float CorrectSizeBasedOnRatioX(float a_num)
	{

		a_num *= m_screenRatio.x;		
		
		return a_num;
	}	
	//----------
	public Vector2 GetScreenCenter(Vector2 a_vector)
	{
		// The argument's incoming values are overwritten, so the result depends only on the
		// current screen size.
		a_vector.x = Screen.width * 0.5f;
		a_vector.y = Screen.height * 0.5f;		

		return a_vector;
	}	
	//----------
	void Awake ()
	{
		Debug.Log("m_baseScreenResolution: "+m_baseScreenResolution);
		Debug.Log("Screen.currentResolution: "+Screen.currentResolution);
		// Example: a 2048x1536 screen against the 1024x768 base gives a ratio of (2, 2), so
		// CorrectSizeBasedOnRatio turns (30, 30) into (60, 60).
		m_screenRatio.x = Screen.width / m_baseScreenResolution.x;
		m_screenRatio.y = Screen.height / m_baseScreenResolution.y;
		Debug.Log("m_screenRatio: "+m_screenRatio);
	}
	//-------------
	public bool IsForMobile()
	{		
		// Any platform not in this desktop, editor or web list counts as mobile.
		if ( Application.platform == RuntimePlatform.OSXEditor
			|| Application.platform == RuntimePlatform.OSXWebPlayer
			|| Application.platform == RuntimePlatform.WindowsEditor
			|| Application.platform == RuntimePlatform.WindowsPlayer
			|| Application.platform == RuntimePlatform.OSXPlayer
			|| Application.platform == RuntimePlatform.WindowsWebPlayer
			|| Application.platform == RuntimePlatform.OSXDashboardPlayer )
			return false;
		return true;
	}
	//-------------
	public bool IsAndroid()
	{
		if ( Application.platform == RuntimePlatform.Android
		    )
			return true;
		return false;
	}
	//--------------
	public bool IsiOS()
	{
		if ( Application.platform == RuntimePlatform.IPhonePlayer )
			return true;
		return false;
	}
	//-------------
	public bool IsForWeb()
	{		
		if ( Application.platform == RuntimePlatform.OSXWebPlayer
		    || Application.platform == RuntimePlatform.WindowsWebPlayer)
			return true;
		return false;
	}
	
}
