/*
 * Shows a full-screen advert image with two buttons, laid out on a 1024x720 design grid that is
 * scaled to the real screen. Awake works out per-axis scale ratios, Start uses them to size and
 * place the buttons in the bottom-right corner and takes the image from the NagScreen component on
 * the object tagged "NagScreen", and OnGUI draws everything each GUI pass. Both buttons act
 * through that same component: one opens its app URL, the other reloads its cached last scene.
 */
using UnityEngine;

public class NagScene : MonoBehaviour {	
    GameObject m_nagScreen;
    Texture2D m_nagScreenImage;
    public GUISkin m_guiSkin;
    public AudioClip m_btnClick;
	
	public bool m_debug = true;
	
	Vector2 m_displaySize = new Vector2(1024, 720);
	Rect m_displayPos = new Rect(0, 0, 0, 0);
	
	Vector2 m_screenRatio;

	Vector2 m_viewBtnSize = new Vector2(180, 90);
	Rect m_viewBtnPos = new Rect(0, 0, 0, 0);
	
	Vector2 m_closeBtnSize = new Vector2(150, 60);
	Rect m_closeBtnPos = new Rect(0, 0, 0, 0);
	
	public Vector2 GetScreenRatio() { return m_screenRatio; }
	
	// a simple vector2 correction helper for all screen resolutions ...
	public Vector2 CorrectSizeBasedOnRatio(Vector2 a_vector) {
		a_vector.x = a_vector.x * m_screenRatio.x;
		a_vector.y = a_vector.y * m_screenRatio.y;
		
		return a_vector;
	}
	
	// a simple float correction helper for Y values for all screen resolutions ...
	public float CorrectSizeBasedOnRatioY(float a_num) {
		a_num = a_num * m_screenRatio.y;
		
		return a_num;
	}
	
	// a simple float correction helper for X values for all screen resolutions ...
	public float CorrectSizeBasedOnRatioX(float a_num) {
		a_num = a_num * m_screenRatio.x;
		
		return a_num;
	}
	
	// Use this for initialization
	void Awake () {
		// Ratios must be set before Start scales sizes; for example, a 2048x1440 screen gives (2,
		// 2), so the 180x90 view button becomes 360x180.
		m_screenRatio.x = Screen.width / m_displaySize.x;
		m_screenRatio.y = Screen.height / m_displaySize.y;
	}

    void Start()
    {
		Vector2 border = new Vector2(10, 10);
		border = CorrectSizeBasedOnRatio(border);
		
		m_displayPos.width = Screen.width;
		m_displayPos.height = Screen.height;

        m_viewBtnSize = CorrectSizeBasedOnRatio(m_viewBtnSize);
		
		m_viewBtnPos.width = m_viewBtnSize.x;
		m_viewBtnPos.height = m_viewBtnSize.y;
		
		// Anchors the view button to the bottom-right corner, inset by the scaled border.
		m_viewBtnPos.x = Screen.width - m_viewBtnPos.width - border.x;
		m_viewBtnPos.y = Screen.height - m_viewBtnPos.height - border.y;
		
        m_closeBtnSize = CorrectSizeBasedOnRatio(m_closeBtnSize);
				
		m_closeBtnPos.width = m_closeBtnSize.x;
		m_closeBtnPos.height = m_closeBtnSize.y;
		
		float offset = m_viewBtnSize.y - m_closeBtnSize.y;
		// Puts the close button to the left of the view button, with one border of gap between
		// them.
		m_closeBtnPos.x = (m_viewBtnPos.x - border.x) - (m_closeBtnSize.x);
		// Centres the shorter close button vertically on the view button: with design sizes,
		// offset is 90 - 60 = 30, so it sits 15 lower.
		m_closeBtnPos.y = m_viewBtnPos.y + (offset * 0.5f);

        m_nagScreen = GameObject.FindWithTag("NagScreen");

        // When no tagged object is found, the image stays null and both buttons still draw but do
        // nothing when clicked.
        if (m_nagScreen)
        {
            m_nagScreenImage = m_nagScreen.GetComponent<NagScreen>().GetImage();
        }
    }
	
	void OnGUI() {
        // display advert image ...
		if(m_nagScreenImage) {
			GUI.DrawTexture(m_displayPos, m_nagScreenImage);
		}
		
		// set custom GUI skin ...
        if (m_guiSkin)
        {
            GUI.skin = m_guiSkin;
        }

        // goto to app store to download full-version ...
        if (GUI.Button(m_viewBtnPos, "Get App") && m_nagScreen)
        {
            if (m_btnClick)
            {
                audio.PlayOneShot(m_btnClick);
            }

            Application.OpenURL(m_nagScreen.GetComponent<NagScreen>().GetAppURL());
        }
				
		// load back the last scene ...
		if(GUI.Button(m_closeBtnPos, "Close") && m_nagScreen) {
			if (m_btnClick)
			{
				audio.PlayOneShot(m_btnClick);			
			}
			
			Application.LoadLevel(m_nagScreen.GetComponent<NagScreen>().GetLastScene());
		}
	}
}
