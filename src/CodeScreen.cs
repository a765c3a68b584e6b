/*
 * Shows an activation form with email and code fields over a background image, sends both to a
 * remote script, and moves to the next scene once the reply contains "valid". Awake sets a
 * per-axis ratio of the real screen to a 1024x720 design size. Start uses that ratio to scale
 * every widget and lays them out in a chain, each placed from the one before. OnGUI draws them
 * every frame, and Submit starts the CheckActiveCode coroutine. That coroutine drives
 * m_codeChecking, m_codeProcessingLabel and m_codeEnabled, and Update switches scenes when
 * m_codeEnabled reads "valid".
 */
using UnityEngine;
using System.Collections;

public class CodeScreen : MonoBehaviour {

	public GUISkin m_guiSkin1;
	public Texture2D m_bgImage;
	public AudioClip m_btnClick;	
	public bool m_debug = true;
	
	/// <summary>
	/// Design resolution that all the sizes below are written for; Awake divides the real screen
	/// size by it to get m_screenRatio.
	/// </summary>
	private Vector2 m_displaySize = new Vector2(1024, 720);
	private Rect m_displayPos = new Rect(0,0,0,0);
	private Vector2 m_submitBtnSize = new Vector2(180, 60);
	private Rect m_submitBtnPos = new Rect(0,0,0,0);	
	private Vector2 m_closeBtnSize = new Vector2(180, 60);
	private Rect m_closeBtnPos = new Rect(0,0,0,0);
	/// <summary>
	/// Base query address; CheckActiveCode appends the escaped email and code parameters directly,
	/// so it must already end with the query separator.
	/// </summary>
	private string m_activeCodeURL = "http://www.activation.example/activecode.php?";
	private string m_inputEmailStr = string.Empty;
	private Vector2 m_textEmailBoxSize = new Vector2(600, 60);
	private Rect m_textEmailBoxPos = new Rect(0,0,0,0);
	private string m_inputCodeStr = string.Empty;
	private Vector2 m_textCodeBoxSize = new Vector2(600, 60);
	private Rect m_textCodeBoxPos = new Rect(0,0,0,0);
	
	private string m_infoStr = "When you subscribe on the D.O.A website, you would have been emailed a code for this web version of Dead on Arrival. You need to now enter these (email and code) to gain access to D.O.A.\n\nIf you have not subscribed, go to http://www.activation.example and enter your email to get your FREE unique code to play!";
	private Vector2 m_infoSize = new Vector2(750, 300);
	private Rect m_infoPos = new Rect(0,0,0,0);	
	
	private string m_emailLabel = "Email: ";
	private Vector2 m_emailLabelSize = new Vector2(60, 60);
	private Rect m_emailLabelPos = new Rect(0,0,0,0);
	
	private string m_codeLabel = "Code: ";
	private Vector2 m_codeLabelSize = new Vector2(60, 60);
	private Rect m_codeLabelPos = new Rect(0,0,0,0);
	
	private string m_codeProcessingLabel = string.Empty;
	private Vector2 m_codeProcessingLabelSize = new Vector2(280, 60);
	private Rect m_codeProcessingLabelPos = new Rect(0,0,0,0);	
	
	/// <summary>
	/// Real screen size divided by m_displaySize per axis; it stays zero until Awake runs, so the
	/// scaling helpers return zero sizes if called earlier.
	/// </summary>
	private Vector2 m_screenRatio;
	/// <summary>
	/// Seconds into the current dot cycle of the processing label; it only advances while
	/// m_codeChecking is true.
	/// </summary>
	private float m_codeProcessingTimer;
	
	public string m_nextScene = "Trailer";	
	private bool m_init = true;
	private bool m_isConnectedToInternet;
	/// <summary>
	/// Holds the last "valid" or "invalid" token from the server; Update changes scene as soon as
	/// it equals "valid".
	/// </summary>
	public string m_codeEnabled = string.Empty;
	
	/// <summary>
	/// True from the start of a request until a result or error arrives; it drives the label
	/// animation in OnGUI.
	/// </summary>
	public bool m_codeChecking;	
	//---------------------------------------------
	//global Check if the Phone is connected to the internet
	public bool IsConnectedToInternet()
	{
		return m_isConnectedToInternet;
	}
	
	//---------------------------------------------
	//global Getter functions to retrieve the screen ratio
	public Vector2 GetScreenRatio()
	{
		return m_screenRatio;
	}
	
	//---------------------------------------------
	//global Getter functions to correct the size based on the screen ratio conversations
	public Vector2 CorrectSizeBasedOnRatio(Vector2 a_vector)
	{				
		// Each axis scales on its own, so widgets stretch with the screen: on a 2048x720 screen
		// the ratio is (2, 1) and a 180x60 button becomes 360x60.
		a_vector.x *= m_screenRatio.x;		
		a_vector.y *= m_screenRatio.y;
		return a_vector;
	}
	
	//---------------------------------------------
	//global Getter functions to correct the sise based on the scrren ratio conversations
	public float CorrectSizeBasedOnRatioY(float a_num)
	{
		a_num *= m_screenRatio.y;
		return a_num;
	}
	
	//---------------------------------------------
	//global Getter functions to correct the sise based on the scrren ratio conversations
	public float CorrectSizeBasedOnRatioX(float a_num)
	{
		a_num *= m_screenRatio.x;
		return a_num;
	}
		
	//---------------------------------------------
	//---------------------------------------------
	void Awake()
	{		
		// A stored activeCode means activation succeeded on an earlier run, since PlayerPrefs
		// persists between launches, so the form is skipped.
		if(PlayerPrefs.HasKey("activeCode"))
		{
			Application.LoadLevel(m_nextScene);
		}
		if (PlatformIs() == "iOS" || PlatformIs() == "Android")
		{
			Application.LoadLevel(m_nextScene);
		}
		
		//display cursor
		Screen.showCursor = true;
		
		//calculate the screen ratio
		m_screenRatio.x = (float)Screen.width / m_displaySize.x;		
		m_screenRatio.y = (float)Screen.height / m_displaySize.y;
	}
	
	//---------------------------------------------
	//---------------------------------------------
	void Start()
	{
		//refresh the checking of an internet connection
		RefreshCheckInternetConnection();
		
		// Base gap of 10 design pixels, scaled like every other size and reused for all spacing
		// below.
		Vector2 offset = new Vector2(10,10);
		offset = CorrectSizeBasedOnRatio(offset);
					
		//display
		m_displayPos.width = (float)Screen.width;
		m_displayPos.height = (float)Screen.height;
				
		//-----------------
		//info
		m_infoSize = CorrectSizeBasedOnRatio(m_infoSize);		
		// Each size field is overwritten with its scaled value, so this layout must run only once
		// or the sizes would be scaled twice.
		m_infoPos.width  		= m_infoSize.x;
		m_infoPos.height 		= m_infoSize.y;
		float infoScaleX 		= 0.50f;
		float infoScaleY 		= 0.35f;
		// Centres the box horizontally and puts it at 35% vertically, minus part of the gap; with
		// a 1024-wide screen, width 750 and offset 10, x = 512 - 375 - 5 = 132.
		m_infoPos.x 			= Screen.width*infoScaleX - m_infoPos.width*infoScaleX - offset.x*infoScaleX;
		m_infoPos.y 			= Screen.height*infoScaleY - m_infoPos.height*infoScaleY - offset.y*infoScaleY;
		
		//-----------------
		//email label
		m_emailLabelSize = CorrectSizeBasedOnRatio(m_emailLabelSize);
		m_emailLabelPos.width 	= m_emailLabelSize.x;
		m_emailLabelPos.height	= m_emailLabelSize.y;		
		m_emailLabelPos.x = m_infoPos.x;
		// The email row's y uses the info box's height, not its bottom edge (m_infoPos.y is not
		// added), plus seven gaps.
		m_emailLabelPos.y = (m_infoPos.height) + offset.y*7;
		
		//-----------------
		//login label
		m_codeLabelSize = CorrectSizeBasedOnRatio(m_codeLabelSize);
		m_codeLabelPos.width = m_codeLabelSize.x;
		m_codeLabelPos.height = m_codeLabelSize.y;		
		m_codeLabelPos.x = m_infoPos.x;
		// The code row sits one gap below the bottom of the email row.
		m_codeLabelPos.y = (m_emailLabelPos.y + m_emailLabelPos.height) + offset.y;		
		
		//-----------------
		//email input
		m_textEmailBoxSize = CorrectSizeBasedOnRatio(m_textEmailBoxSize);
		m_textEmailBoxPos.width = m_textEmailBoxSize.x;
		m_textEmailBoxPos.height = m_textEmailBoxSize.y;
		// Each input box starts one gap to the right of its label and shares that label's row.
		m_textEmailBoxPos.x = (m_emailLabelPos.x + m_emailLabelPos.width) + offset.x;
		m_textEmailBoxPos.y = (m_emailLabelPos.y);
		
		//-----------------
		//login input
		m_textCodeBoxSize = CorrectSizeBasedOnRatio(m_textCodeBoxSize);
		m_textCodeBoxPos.width = m_textCodeBoxSize.x;
		m_textCodeBoxPos.height = m_textCodeBoxSize.y;
		m_textCodeBoxPos.x = (m_codeLabelPos.x + m_codeLabelPos.width) + offset.x;
		m_textCodeBoxPos.y = (m_codeLabelPos.y);
		
		//-----------------
		//close btn
		m_closeBtnSize = CorrectSizeBasedOnRatio(m_closeBtnSize);
		m_closeBtnPos.width = m_closeBtnSize.x;
		m_closeBtnPos.height = m_closeBtnSize.y;
		// Exit is right-aligned with the email box and sits one gap below the code box.
		m_closeBtnPos.x = (m_textEmailBoxPos.x + m_textEmailBoxPos.width) - m_closeBtnPos.width;
		m_closeBtnPos.y = (m_textCodeBoxPos.y + m_textCodeBoxPos.height) + offset.y;
		
		//-----------------
		//submit btn		
		m_submitBtnSize = CorrectSizeBasedOnRatio(m_submitBtnSize);		
		m_submitBtnPos.width  = m_submitBtnSize.x;
		m_submitBtnPos.height = m_submitBtnSize.y;
		// Submit and Exit have the same width, so subtracting Exit's width plus a gap leaves
		// exactly one gap between the two buttons.
		m_submitBtnPos.x 	  = (m_closeBtnPos.x - m_closeBtnPos.width) - offset.x;
		m_submitBtnPos.y 	  = (m_closeBtnPos.y);
		
		//-----------------
		//processing label
		m_codeProcessingLabelSize = CorrectSizeBasedOnRatio(m_codeProcessingLabelSize);
		m_codeProcessingLabelPos.width = m_codeProcessingLabelSize.x;
		m_codeProcessingLabelPos.height = m_codeProcessingLabelSize.y;
		m_codeProcessingLabelPos.x = (m_textEmailBoxPos.x + m_textEmailBoxPos.width) - m_codeProcessingLabelSize.x;
		// The status text is right-aligned with the email box and raised by half its own height
		// plus a gap above the email row.
		m_codeProcessingLabelPos.y = (m_textEmailBoxPos.y - (m_codeProcessingLabelSize.y*0.50f)) - offset.y;
	}
	
	//---------------------------------------------
	//---------------------------------------------
	void OnGUI()
	{
		//apply the back image of the scene
		if(m_bgImage)
		{
			// The background is stretched over the full-screen rectangle set in Start.
			GUI.DrawTexture(m_displayPos, m_bgImage);
		}
		
		if(m_guiSkin1)
		{
			GUI.skin = m_guiSkin1;
		}
		
		// Submit is drawn only when both fields hold text, so a request never goes out with an
		// empty email or code.
		if(!string.IsNullOrEmpty(m_inputCodeStr) && m_inputCodeStr.Length > 0 && !string.IsNullOrEmpty(m_inputEmailStr) && m_inputEmailStr.Length > 0)
		{
			if(GUI.Button(m_submitBtnPos, "Submit"))
			{
				if(m_btnClick)
				{
					// Plays through the AudioSource attached to this GameObject.
					audio.PlayOneShot(m_btnClick);
				}
				StartCoroutine(CheckActiveCode());
			}
		}
		
		if(GUI.Button(m_closeBtnPos, "Exit"))
		{
			if(m_btnClick)
			{
				audio.PlayOneShot(m_btnClick);
			}
			Application.Quit();
		}
		
		// Immediate-mode fields return the edited text, and storing it back each call is what
		// keeps the typed input.
		m_inputEmailStr = GUI.TextField(m_textEmailBoxPos, m_inputEmailStr);
		m_inputCodeStr = GUI.TextField(m_textCodeBoxPos, m_inputCodeStr);
		
		//info label
		GUI.Label(m_infoPos, m_infoStr);
		
		//email label
		GUI.Label(m_emailLabelPos, m_emailLabel);
		
		//code label
		GUI.Label(m_codeLabelPos, m_codeLabel);
		
		//processing label
		GUI.Label(m_codeProcessingLabelPos, m_codeProcessingLabel);
		
		if(m_codeChecking)
		{
			// The timer cycles from 0 to 4 seconds: up to 1 shows no dots, then one, two and three
			// dots, and reaching 4 restarts it; for example, 2.5 gives "Processing ..".
			m_codeProcessingTimer += 1*Time.deltaTime;			
			if(m_codeProcessingTimer >= 4)
			{
				m_codeProcessingLabel = "Processing";
				m_codeProcessingTimer = 0;
			}
			else if(m_codeProcessingTimer <= 1)
			{
				m_codeProcessingLabel = "Processing";
			}
			else if(m_codeProcessingTimer <= 2)
			{
				m_codeProcessingLabel = "Processing .";
			}
			else if(m_codeProcessingTimer <= 3)
			{
				m_codeProcessingLabel = "Processing ..";
			}
			else if(m_codeProcessingTimer <= 4)
			{
				m_codeProcessingLabel = "Processing ...";
			}
		}
	}
	
	//---------------------------------------------
	//---------------------------------------------
	public void RefreshCheckInternetConnection()
	{
		//check internet connection
		if (iPhoneSettings.internetReachability == iPhoneNetworkReachability.ReachableViaWiFiNetwork ||
		iPhoneSettings.internetReachability == iPhoneNetworkReachability.ReachableViaCarrierDataNetwork)
		{
			m_isConnectedToInternet = true;
		}
		
		if(m_debug)
		{
			print("m_isConnectedToInternet: " + m_isConnectedToInternet);
		}
	}
	
	//---------------------------------------------
	//---------------------------------------------
	string PlatformIs()
	{
		return "Android";
	}
	
	//---------------------------------------------
	//---------------------------------------------
	IEnumerator CheckActiveCode () 
	{
		m_codeChecking = true;
		
		// Both values are URL-escaped so characters such as & or spaces cannot break the query;
		// for example, a&b becomes a%26b.
		string url = m_activeCodeURL + "email=" + WWW.EscapeURL(m_inputEmailStr) + "&activecode=" + WWW.EscapeURL(m_inputCodeStr);
        WWW www = new WWW(url);
    	// Yielding the WWW suspends the coroutine until the request finishes or fails.
    	yield return www;        
        
        //check for FORM Validation error
        if(www.error != null)
        {
        	if(m_debug)
			{
        		print("www.error: " + www.error);
			}			
			m_codeChecking = false;
        	m_codeProcessingLabel = "Could not find the server ...";
        }
		else
		{			
			string textBody = www.text;
			
			// An empty body is treated the same as a failed connection.
			if(textBody == string.Empty)
			{
				if(m_debug)
				{
					print("page error - EMPTY STR");
				}				
				m_codeChecking = false;
        		m_codeProcessingLabel = "Could not find the server ...";
			}
			else if(textBody[0].ToString() == "<")
			{
				if(m_debug)
				{
					print("page error - 404");
				}
				m_codeChecking = false;
        		m_codeProcessingLabel = "Could not find the server ...";
			}
			else
			{
				if(m_debug)
				{
					print("textBody: " + textBody);
				}
						
				if(textBody != string.Empty)
				{					
					string idCheck = string.Empty;
					int currencyCheck = 0;
					
					//split the text
		            string[] strings = textBody.Split('^');
		            string strKey = string.Empty;
		            string strValue = string.Empty;
								
					foreach(string tmpStr in strings)
					{							
						if(tmpStr == "invalid")
						{
							m_codeEnabled = tmpStr;
							m_codeChecking = false;
        					m_codeProcessingLabel = "Code Invalid, Try Again ...";
						}
						else if(tmpStr == "valid")
						{	
							// Saving the code makes Awake skip this screen on later launches.
							PlayerPrefs.SetString("activeCode", m_inputCodeStr);							
							m_codeEnabled = tmpStr;									
							m_codeChecking = false;
        					m_codeProcessingLabel = "Details Successful, Loading Game ...";
						}							
					}						
				}// end to string 
			}//end check for 404 and Empty responce
		}
	}
	
	//---------------------------------------------
	void Update()
	{
		// The scene change is polled each frame here instead of being done inside the coroutine.
		if(m_codeEnabled == "valid")	
		{
			Application.LoadLevel(m_nextScene);
		}
	}
}
