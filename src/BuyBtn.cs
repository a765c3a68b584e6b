/*
 * Drives the shared on-screen buy button and announcement text for the purchasable object the
 * player is currently at, which is passed in through SetObject. SetObject shows the button and the
 * description of a Door, BuyGun or GunBox, or hides both when given null. Show works out
 * visibility from the advert state, pause, player death, platform and controller mode. UseBtn runs
 * from a button release or tap, or from the E key in Update, and buys through the object's own
 * component. Success plays a sound, and failure tints the cash icon red for one second, which
 * Update then restores.
 */
using UnityEngine;

//
//	Buy Btn logic
//
public class BuyBtn : MonoBehaviour
{
	/// <summary>
	/// The ratio is the current screen size over the base resolution from GameSettings; a 960x640
	/// screen with a 480x320 base gives (2, 2).
	/// </summary>
	private Vector2 m_baseScreenResolution;
	private Vector2 m_screenRatio;



	private GameObject m_object = null;
	private GameObject m_announcementObj = null;
	private GameObject m_buyBtn = null;
	private GameObject m_xperiaController = null;
	private GameObject m_inGameMenu = null;
	private GameObject m_scripts = null;
	private GameObject m_player = null;
	private GameObject m_constantObj = null;
	/// <summary>
	/// Counts down from 1 second after a failed purchase; while m_invalidPurchase is true, Update
	/// ticks it and then restores the cash icon.
	/// </summary>
	private float m_invalidPurchaseTimer = 0.0f;
	private bool m_invalidPurchase = false;
	private GameObject m_cashIcon = null;

	public GameObject m_audioPurchased;
	public GameObject m_audioNotEnoughCash;

	/// <summary>
	/// Red marks a failed purchase, and the icon returns to white colour with grey emission.
	/// </summary>
	private Color m_redColor = new Color(1.0f, 0.0f, 0.0f, 1.0f);
	private Color m_whiteColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	private Color m_normalColor = new Color(0.5215f, 0.5215f, 0.5215f, 1.0f);

	private Vector2 m_offset;

	//
	//	Input Based Callback
	//
	private void BtnBuy(ref POINTER_INFO ptr)
	{
		// Acts on release, release-off and tap, so a press alone does not buy.
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE ||
		    ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF ||
		    ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			UseBtn();
		}
	}

	//
	//	Public Functions
	//
	public void RefreshDescription()
	{
		// Only BuyGun text is refreshed here, since its text depends on the gun the player holds.
		if( m_object != null )
		{
			if( m_object.tag == "BuyGun" )
			{
				string tempStr = m_object.GetComponent<BuyGun>().GetDescription();

				SetAnnouncementText(tempStr, true);
			}
		}
	}

	public void SetObject(GameObject a_object)
	{
		m_object = a_object;

		// Without the button object, even a non-null object falls through to the hide branch.
		if( m_object != null && m_buyBtn )
		{
			Show();

			if( m_announcementObj )
			{
				if( m_object.tag == "Door" )
				{
					// The door description comes from the Door component on the tagged object's
					// parent.
					string tempStr = m_object.transform.parent.GetComponent<Door>().GetDescription();
					SetAnnouncementText(tempStr, true);
				}

				if( m_object.tag == "BuyGun" )
				{
					string tempStr = m_object.GetComponent<BuyGun>().GetDescription();

					SetAnnouncementText(tempStr, true);
				}

				if( m_object.tag == "GunBox" )
				{
					string tempStr = m_object.GetComponent<GunBox>().GetDescription();

					SetAnnouncementText(tempStr, true);
				}
			}
		}
		else
		{
			Hide();
			// An empty string together with false clears the announcement and hides it.
			SetAnnouncementText(string.Empty, false);
		}
	}

	/// <summary>
	/// The checks run in order: an advert, a pause or a dead player hides the button and the
	/// announcement. Otherwise the announcement shows, and the button shows only on a non-"Other"
	/// platform when the controller mode is off. In controller mode the button stays hidden and the
	/// purchase instructions are shown instead.
	/// </summary>
	public void Show()
	{
		if( !m_buyBtn )
			return;

		if( m_scripts && m_scripts.GetComponent<Adverts>().IsAdvertShowing() )
		{
			m_buyBtn.renderer.enabled = false;

			UIButton tmpButton = m_buyBtn.GetComponent<UIButton>();
			tmpButton.controlIsEnabled = false;

			AnnouncementEnabled(false);
		}
		else if( m_inGameMenu && m_inGameMenu.GetComponent<InGameMenu>().IsPaused() )
		{
			m_buyBtn.renderer.enabled = false;
			
			UIButton tmpButton = m_buyBtn.GetComponent<UIButton>();
			tmpButton.controlIsEnabled = false;

			AnnouncementEnabled(false);
		}
		else if( m_player && m_player.GetComponent<Player>().GetIsDead() )
		{
			m_buyBtn.renderer.enabled = false;
			
			UIButton tmpButton = m_buyBtn.GetComponent<UIButton>();
			tmpButton.controlIsEnabled = false;

			AnnouncementEnabled(false);
		}
		else
		{
			if(m_xperiaController)
			{
				if( m_constantObj.GetComponent<ConstantObj>().PlatformIs() == "Other" )
				{
					m_buyBtn.renderer.enabled = false;

					UIButton tmpButton = m_buyBtn.GetComponent<UIButton>();
					tmpButton.controlIsEnabled = false;

					AnnouncementEnabled(true);
				}
				else
				{
					if( !m_xperiaController.GetComponent<XperiaControls>().IsXperiaControlsActive() )
					{
						m_buyBtn.renderer.enabled = true;

						UIButton tmpButton = m_buyBtn.GetComponent<UIButton>();
						tmpButton.controlIsEnabled = true;
						
						AnnouncementEnabled(true);
					}
					else
					{
						m_buyBtn.renderer.enabled = false;

						UIButton tmpButton = m_buyBtn.GetComponent<UIButton>();
						tmpButton.controlIsEnabled = false;

						AnnouncementEnabled(true);

						GameObject xperiaPlayPad = GameObject.FindWithTag("XperiaPlayPad");
						if( xperiaPlayPad )
						{
							xperiaPlayPad.GetComponent<XperiaPlayPad>().ShowInstructions("Press SQUARE to Purchase", "PS_But_Square_Off");
						}
					}
				}
			}
			else
			{
				if( m_constantObj.GetComponent<ConstantObj>().PlatformIs() == "Other" )
				{
					m_buyBtn.renderer.enabled = false;

					UIButton tmpButton = m_buyBtn.GetComponent<UIButton>();
					tmpButton.controlIsEnabled = false;

					AnnouncementEnabled(true);
				}
				else
				{
					m_buyBtn.renderer.enabled = true;

					UIButton tmpButton = m_buyBtn.GetComponent<UIButton>();
					tmpButton.controlIsEnabled = true;
					
					AnnouncementEnabled(true);
				}
			}
		}
	}

	public void Hide()
	{
		if( !m_buyBtn )
			return;

		m_buyBtn.renderer.enabled = false;

		UIButton tmpButton = m_buyBtn.GetComponent<UIButton>();
		tmpButton.controlIsEnabled = false;

		GameObject xperiaPlayPad = GameObject.FindWithTag("XperiaPlayPad");
		if( xperiaPlayPad )
		{
			xperiaPlayPad.GetComponent<XperiaPlayPad>().HideInstructions();
		}
	}

	/// <summary>
	/// Scales each axis by the screen ratio set in Start, so (100, 50) with a ratio of (2, 1.5)
	/// becomes (200, 75).
	/// </summary>
	public Vector2 CorrectSizeBasedOnRatio(Vector2 a_vector)
	{
		a_vector.x *= m_screenRatio.x;
		a_vector.y *= m_screenRatio.y;
		
		return a_vector;
	}

	/// <summary>
	/// Finds the menu and player by tag on each call and does nothing while paused or dead. The
	/// three tag checks are independent, and the result comes from whichever one matches.
	/// </summary>
	public void UseBtn()
	{
		GameObject inGameMenu = GameObject.FindWithTag("InGameMenu");
		GameObject player = GameObject.FindWithTag("Player");
		if( inGameMenu.GetComponent<InGameMenu>().IsPaused() ||
		    player.GetComponent<Player>().GetIsDead() )
		{
			return;
		}

		if( m_object != null )
		{
			bool purchaseSuccess = false;
			if( m_object.tag == "Door" )
			{
				purchaseSuccess = ((Transform)m_object.transform.parent).GetComponent<Door>().OpenDoor();
			}
			
			if( m_object.tag == "BuyGun" )
			{
				purchaseSuccess = m_object.GetComponent<BuyGun>().Purchase();
			}

			if( m_object.tag == "GunBox" )
			{
				purchaseSuccess = m_object.GetComponent<GunBox>().Purchase();
			}

			if( purchaseSuccess == true )
			{
				PlaySound("Purchase");
			}
			else
			{
				// Every false result counts as a failure, including a locked gun, full ammo, too
				// little cash or a door that won't open.
				m_invalidPurchase = true;
				m_invalidPurchaseTimer = 1.0f;

				if( m_cashIcon )
				{
					m_cashIcon.renderer.material.SetColor("_Color", m_redColor);
					m_cashIcon.renderer.material.SetColor("_Emission", m_redColor);
				}

				m_audioNotEnoughCash.audio.Play();
			}
		}
	}

	/// <summary>
	/// Marked [RPC] so it can also be invoked through Unity's legacy networking; only "Purchase"
	/// plays anything.
	/// </summary>
	[RPC]
	public void PlaySound(string a_soundName)
	{
		if( a_soundName == "Purchase" )
			m_audioPurchased.audio.Play();
	}

	//
	//	Private Functions
	//

	// Use this for initialization
	void Start()
	{
		// Found by object name rather than by tag, unlike the lookups below.
		m_baseScreenResolution = GameObject.Find("Scripts").GetComponent<GameSettings>().m_baseScreenResolution;

		m_screenRatio.x = Screen.width/m_baseScreenResolution.x;
		m_screenRatio.y = Screen.height/m_baseScreenResolution.y;

		m_xperiaController = GameObject.FindWithTag("XperiaController");
		m_announcementObj = GameObject.FindWithTag("Announcement");
		m_inGameMenu = GameObject.FindWithTag("InGameMenu");
		m_player = GameObject.FindWithTag("Player");
		m_scripts = GameObject.FindWithTag("Scripts");
		m_cashIcon = GameObject.FindWithTag("CashIcon");
		m_constantObj = GameObject.FindWithTag("ConstantObj");

		//
		//	Initialise The UI Components
		//
		m_buyBtn = GameObject.FindWithTag("InputBtn");
		if(m_buyBtn)
		{
			UIButton tmpButton = m_buyBtn.GetComponent<UIButton>();
			tmpButton.AddInputDelegate(BtnBuy);
		}

		//
		//	Set Up Defaults
		//
		SetObject(null);
	}
	
	// Update is called once per frame
	void Update()
	{
		if(m_invalidPurchase)
		{
			// The 1-second flash ends after about 60 frames at 60 fps.
			m_invalidPurchaseTimer -= 1.0f * Time.deltaTime;
			if(m_invalidPurchaseTimer <= 0.0f)
			{
				m_invalidPurchaseTimer = 0;
				m_invalidPurchase = false;

				if( m_cashIcon )
				{
					m_cashIcon.renderer.material.SetColor("_Color", m_whiteColor);
					m_cashIcon.renderer.material.SetColor("_Emission", m_normalColor);
				}
			}
		}

		if( m_object != null )
		{
			// The E key works only for these three tags, the same ones UseBtn handles.
			if( m_object.tag == "BuyGun" && Input.GetKeyDown("e") )
			{
				UseBtn();
			}
			
			if( m_object.tag == "Door" && Input.GetKeyDown("e") )
			{
				UseBtn();
			}

			if( m_object.tag == "GunBox" && Input.GetKeyDown("e") )
			{
				UseBtn();
			}
		}
	}

	private void AnnouncementEnabled(bool a_enabled)
	{
		if( m_announcementObj )
		{
			m_announcementObj.renderer.enabled = a_enabled;

			// The first child's renderer is toggled along with the announcement.
			if( m_announcementObj.transform.GetChild(0) )
			{
				m_announcementObj.transform.GetChild(0).renderer.enabled = a_enabled;
			}
		}
	}

	private void SetAnnouncementText(string a_text, bool a_enabled)
	{
		if( m_announcementObj )
		{
			m_announcementObj.GetComponent<SpriteText>().Text = a_text;
			
			m_announcementObj.renderer.enabled = a_enabled;
			
			
			if( m_announcementObj.transform.GetChild(0) )
			{
				m_announcementObj.transform.GetChild(0).renderer.enabled = a_enabled;
			}
		}
	}
}
