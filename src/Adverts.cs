/*
 * Shows and hides a banner advert and the screen elements around it, and swaps the gameplay
 * controls off while it is up. Start records the base advert text and stops at once if the
 * remove-adverts item is unlocked. Otherwise, on Android it initialises AdMob, reads the screen
 * density and subscribes to the load events, then works out the placeholder position and
 * optionally hides everything. ShowBanner and HideBanner toggle m_advertShowing together with the
 * upsell, mask, text and buttons. While the advert shows, Update re-creates it on a timer and
 * OnGUI draws the placeholder texture. SetWaveIntermissionTimer writes the next-wave countdown
 * into the advert text.
 */
using UnityEngine;
using System;

//
//	Controls the Adverts
//
public class Adverts : MonoBehaviour
{
	/// <summary>
	/// Passed to AdMobAndroid.init in Start, on Android only.
	/// </summary>
	private string m_adMobPubliserId = "YOUR_ADMOB_PUBLISHER_ID";

	/// <summary>
	/// True only between a ShowBanner that got past its purchase check and the next HideBanner; it
	/// gates Update's refresh, OnGUI drawing and the countdown, and other classes read it through
	/// IsAdvertShowing.
	/// </summary>
	private bool m_advertShowing = false;

	public bool m_hideOnStart = true;
	public bool m_isLandscape = true;
	/// <summary>
	/// Set by the AdMob load callbacks, true on success and false on failure.
	/// </summary>
	private bool m_didAdvertLoad = false;

	/// <summary>
	/// When true, Update hides and re-shows the banner once it has been up for more than
	/// m_refreshAdvertsTimerMax seconds, for example after 10 seconds at the default.
	/// </summary>
	public bool m_refreshAdverts = true;
	public float m_refreshAdvertsTimerMax = 10.0f;
	private Vector2 m_tmpAdvertPos;
	/// <summary>
	/// Stays 1.0 unless Start reads an Android density; RefreshTempAdvert multiplies every offset
	/// by it.
	/// </summary>
	private float m_density = 1.0f;
	private Texture2D m_tmpAdvert;

	/// <summary>
	/// Purchase ID checked in Start, ShowBanner, HideBanner and SetWaveIntermissionTimer; once
	/// unlocked, those methods return early or force the banner away.
	/// </summary>
	private string m_advertItemID = "com.galderen.deadonarrival.removeadverts";

	private float m_refreshAdvertsTimer;

	private GameObject m_advertUpsellObj = null;
	public Texture2D[] m_advertUpsellAds;

	private GameObject m_inAppPurchases = null;

	/// <summary>
	/// m_advertTextStr is the AdvertText label as found in Start, and m_advertTextStrTmp is the
	/// prefix put before the countdown; ShowBanner and HideBanner reset the prefix to the base
	/// text.
	/// </summary>
	private string m_advertTextStr = string.Empty;
	private string m_advertTextStrTmp = string.Empty;

	/// <summary>
	/// Seconds of intermission already elapsed, as given by the caller; the countdown shows the
	/// seconds left before m_waveIntermissionMax.
	/// </summary>
	private float m_waveIntermissionTimer;
	public float m_waveIntermissionMax = 20.0f;

	//
	//	Public Functions
	//
	public bool IsAdvertShowing()
	{
		return m_advertShowing;
	}

	public float GetWaveIntermissionMax()
	{
		return m_waveIntermissionMax;
	}

	/// <summary>
	/// Takes effect only on the next SetWaveIntermissionTimer call, and is lost at the next show or
	/// hide, which restore the base text.
	/// </summary>
	public void SetAdvertText(string a_text)
	{
		m_advertTextStrTmp = a_text;
	}

	/// <summary>
	/// Does nothing while no advert is showing. Example: max 20 and timer 13.2 give Ceil(6.8) = 7,
	/// so the label reads the prefix followed by "Next wave starting in: 7".
	/// </summary>
	public void SetWaveIntermissionTimer(float a_timer)
	{
		if(!m_advertShowing)
			return;

		GameObject constantObj = GameObject.FindWithTag("ConstantObj");
		if( constantObj && constantObj.GetComponent<ConstantObj>().CheckItemPurchasesIsUnlocked(m_advertItemID) )
		{
			// Passes true because HideBanner would otherwise stop at its own purchase check and
			// leave the banner up.
			HideBanner(true);
			print("Remove Adverts Purchased = True (func SetWaveIntermissionTimer)");
		}

		m_waveIntermissionTimer = a_timer;

		GameObject obj = GameObject.FindWithTag("AdvertText");
		if( obj )
		{
			obj.GetComponent<SpriteText>().Text = m_advertTextStrTmp + " Next wave starting in: " + Mathf.Ceil(m_waveIntermissionMax - m_waveIntermissionTimer);
		}
	}

	//
	//	Private Functions
	//
	void Start()
	{
		print("GAME: Start");

		m_inAppPurchases = GameObject.FindWithTag("InAppPurchases");

		// The purchase button stays hidden and unclickable until ShowBanner enables it.
		GameObject simpleObject = GameObject.FindWithTag("AdvertPurchaseBtn");
		if(simpleObject)
		{	
			simpleObject.renderer.enabled = false;

			UIButton tmpButton = simpleObject.GetComponent<UIButton>();
			tmpButton.controlIsEnabled = false;
		}

		simpleObject = GameObject.FindWithTag("AdvertText");
		if(simpleObject)
		{
			// Captured before anything changes the label, so it can serve as the base prefix for
			// every countdown.
			m_advertTextStr = simpleObject.GetComponent<SpriteText>().Text;
		}

		GameObject gameSettings = GameObject.FindWithTag("ConstantObj");
		if( gameSettings )
		{
			if( gameSettings.GetComponent<ConstantObj>().CheckItemPurchasesIsUnlocked(m_advertItemID)  )
			{
				print("Remove Adverts Purchased = True (func Start)");
				// An early return here skips AdMob setup and the placeholder, and it leaves
				// m_advertUpsellObj null.
				return;
			}
			else
			{
				print("Remove Adverts Purchased = False (func Start)");
			}
		}

		GameObject scriptsObj = GameObject.FindWithTag("Scripts");
		if( scriptsObj.GetComponent<GameSettings>().IsAndroid() )
		{
			print("GAME: AdMobAndroid.init( m_adMobPubliserId )");
			AdMobAndroid.init(m_adMobPubliserId);

			print("GAME: Is Android");
			m_density = AdMobAndroid.getScreenDensity();

			AdMobAndroidManager.receivedAdEvent += ReceivedAdEvent;
			AdMobAndroidManager.failedToReceiveAdEvent += FailedToReceiveAdEvent;
		}

		// Runs after the density is read so the placeholder offsets are scaled by it.
		RefreshTempAdvert();

		if( m_hideOnStart )
		{
			// Runs before m_advertUpsellObj is looked up below, so this first hide skips the
			// upsell texture and visibility steps.
			HideBanner();
		}

		m_advertUpsellObj = GameObject.FindWithTag("AdvertUpsell");

		print("GAME: Init Banner");
	}

	private void RefreshAdvertUpsell()
	{
		// With an empty array the upsell keeps whatever texture it already has.
		if( m_advertUpsellAds.Length <= 0 )
		{
			return;
		}

		// The integer Random.Range excludes its maximum, so the index falls in 0 to Length-1.
		int rnd = UnityEngine.Random.Range(0, m_advertUpsellAds.Length);
		if( m_advertUpsellObj )
		{
			m_advertUpsellObj.renderer.material.mainTexture = m_advertUpsellAds[rnd];
		}
	}

	/// <summary>
	/// Positions scale with the screen density AdMob reported in Start (1.0 elsewhere). Example at
	/// density 1.0 on a 1280-wide tablet: x = 640 - 234 = 406, y = 25; on a 480-wide phone: x = 240 - 160 = 80, y = 12.5.
	/// </summary>
	private void RefreshTempAdvert()
	{
		float density = m_density;
		
		GameObject constantObj = GameObject.FindWithTag("ConstantObj");

		// Without an InAppPurchases object, the position and texture keep their previous values,
		// which are zero and null at first.
		if( m_inAppPurchases )
		{
			// The "Other" platform always uses the tablet offsets with the PC texture, whatever
			// the screen width.
			if( constantObj.GetComponent<ConstantObj>().PlatformIs() == "Other" )
			{
				m_tmpAdvertPos.x = (Screen.width/2) - (234*density);
				m_tmpAdvertPos.y = 25*density;

				m_tmpAdvert = m_inAppPurchases.GetComponent<InAppPurchases>().m_tmpTabletAdvertPC;
			}
			else
			{
				if(isTablet())
				{
					m_tmpAdvertPos.x = (Screen.width/2) - (234*density);
					m_tmpAdvertPos.y = 25*density;

					m_tmpAdvert = m_inAppPurchases.GetComponent<InAppPurchases>().GetTempAdvertTablet();
				}
				else
				{
					m_tmpAdvertPos.x = (Screen.width/2) - (160*density);
					m_tmpAdvertPos.y = 12.5f*density;
			
					m_tmpAdvert = m_inAppPurchases.GetComponent<InAppPurchases>().GetTempAdvertPhone();
				}
			}
		}
	}

	/// <summary>
	/// If the remove-adverts item is unlocked, this returns before m_advertShowing is set, so
	/// nothing appears.
	/// </summary>
	public void ShowBanner()
	{
		GameObject constantObj = GameObject.FindWithTag("ConstantObj");
		if( constantObj && constantObj.GetComponent<ConstantObj>().CheckItemPurchasesIsUnlocked(m_advertItemID) )
		{
			print("Remove Adverts Purchased = True (func ShowBanner)");
			return;
		}

		GameObject scriptsObj = GameObject.FindWithTag("Scripts");
		m_advertShowing = true;

		//
		//	Deal With The Advert Upsell
		//
		if( m_advertUpsellObj )
		{
			m_advertUpsellObj.renderer.enabled = true;
		}

		//
		//	Mask
		//
		GameObject simpleObject = GameObject.FindWithTag("AdvertBackground");
		if(simpleObject)
		{
			simpleObject.renderer.enabled = true;
		}

		//
		//	Text Advert Text
		//
		simpleObject = GameObject.FindWithTag("AdvertText");
		if(simpleObject)
		{
			simpleObject.renderer.enabled = true;
			
			m_advertTextStrTmp = m_advertTextStr;
		}

		//
		//	Advert Purchase Btn
		//
		simpleObject = GameObject.FindWithTag("AdvertPurchaseBtn");
		if(simpleObject)
		{	
			simpleObject.renderer.enabled = true;
			
			UIButton tmpButton = simpleObject.GetComponent<UIButton>();
			tmpButton.controlIsEnabled = true;
		}

		//
		//	Buy Btn
		//
		simpleObject = GameObject.FindWithTag("InputBtn");
		if(simpleObject)
		{
			UIButton tmpButton = simpleObject.GetComponent<UIButton>();
			// Disables the gameplay buy button so it can't be tapped under the advert; BuyBtn.Show
			// also hides it while IsAdvertShowing is true.
			tmpButton.controlIsEnabled = false;
		}

		//
		//	Xperia Controller
		//
		simpleObject = GameObject.FindWithTag("XperiaController");
		if(simpleObject)
		{
			XperiaControls tmpObj = simpleObject.GetComponent<XperiaControls>();
			// Stops any firing or movement in progress so the player doesn't keep acting while the
			// controls are hidden.
			tmpObj.FinishFiring();
			tmpObj.FinishMoving();
		}

		simpleObject = GameObject.FindWithTag("ThumbRight");
		if(simpleObject)
		{
			ThumbRight tmpObj = simpleObject.GetComponent<ThumbRight>();
			tmpObj.Hide();
		}

		simpleObject = GameObject.FindWithTag("ThumbLeft");
		if(simpleObject)
		{
			ThumbLeft tmpObj = simpleObject.GetComponent<ThumbLeft>();
			tmpObj.Hide();
		}

		if(scriptsObj.GetComponent<GameSettings>().IsAndroid())
		{
			AdMobAndroid.refreshAd();

			// The tablet banner goes at the computed position as it is, and the phone banner
			// shifts left by a quarter of the placeholder width.
			if(isTablet())
			{			
				float ySize = 0;
				if( m_tmpAdvert )
				{
					ySize = m_tmpAdvert.width * 0.5f;
				}

				AdMobAndroid.createBanner(AdMobAndroidAd.tablet_468x60, 
				                          m_tmpAdvertPos.x, 
				                          m_tmpAdvertPos.y);

				print("GAME: Show Banner For Tablet");
			}
			else
			{
				float xSize = 0;
				if( m_tmpAdvert )
				{
					xSize = m_tmpAdvert.width * 0.5f;
				}

				// Example: with a 320-wide placeholder, xSize = 160 and x = 80 - 160/2 = 0 on a
				// 480-wide screen at density 1.
				AdMobAndroid.createBanner(AdMobAndroidAd.phone_320x50, 
				                          m_tmpAdvertPos.x - ( xSize / 2.0f ), 
				                          m_tmpAdvertPos.y);

				print("GAME: Show Banner For Phone");
			}
		}
	}

	/// <summary>
	/// Passing true skips the purchase check, which is how SetWaveIntermissionTimer removes the
	/// banner after a purchase.
	/// </summary>
	public void HideBanner(bool a_skipInAppPurchaseCheck = false)
	{
		if( !a_skipInAppPurchaseCheck )
		{
			GameObject constantObj = GameObject.FindWithTag("ConstantObj");
			if( constantObj && constantObj.GetComponent<ConstantObj>().CheckItemPurchasesIsUnlocked(m_advertItemID) )
			{
				print("Remove Adverts Purchased = True (func HideBanner)");
				return;
			}
		}

		// The placeholder is chosen again on every hide, so the next show uses fresh offsets and
		// texture.
		RefreshTempAdvert();

		m_advertShowing = false;

		// Picks a new random upsell texture while it is hidden; the pick can repeat the previous
		// one.
		RefreshAdvertUpsell();

		//
		//	Deal With The Advert Upsell
		//
		if( m_advertUpsellObj )
		{
			m_advertUpsellObj.renderer.enabled = false;
		}

		//
		//	Mask
		//
		GameObject simpleObject = GameObject.FindWithTag("AdvertBackground");
		if(simpleObject)
		{
			simpleObject.renderer.enabled = false;
		}

		//
		//	Text Advert Text
		//
		simpleObject = GameObject.FindWithTag("AdvertText");
		if(simpleObject)
		{
			simpleObject.renderer.enabled = false;
			
			m_advertTextStrTmp = m_advertTextStr;
		}

		//
		//	Buy Btn
		//
		simpleObject = GameObject.FindWithTag("InputBtn");
		if(simpleObject)
		{
			UIButton tmpButton = simpleObject.GetComponent<UIButton>();
			tmpButton.controlIsEnabled = true;
		}

		//
		//	Advert Purchase Btn
		//
		simpleObject = GameObject.FindWithTag("AdvertPurchaseBtn");
		if(simpleObject)
		{	
			simpleObject.renderer.enabled = false;
			
			UIButton tmpButton = simpleObject.GetComponent<UIButton>();
			tmpButton.controlIsEnabled = false;
		}

		//
		//	Xperia Controller
		//
		simpleObject = GameObject.FindWithTag("ThumbRight");
		if(simpleObject)
		{
			ThumbRight tmpObj = simpleObject.GetComponent<ThumbRight>();
			tmpObj.Show(false);
		}

		simpleObject = GameObject.FindWithTag("ThumbLeft");
		if(simpleObject)
		{
			ThumbLeft tmpObj = simpleObject.GetComponent<ThumbLeft>();
			tmpObj.Show();
		}

		// Called without a platform check.
		AdMobAndroid.destroyBanner();

		// Resetting here means each showing counts its refresh time from zero.
		m_refreshAdvertsTimer = 0.0f;

		print("GAME: Hide Banner");
	}
	
	// Update is called once per frame
	void Update()
	{
		if( m_advertShowing )
		{
			if(m_refreshAdverts)
			{
				m_refreshAdvertsTimer += 1.0f * Time.deltaTime;
				if(m_refreshAdvertsTimer > m_refreshAdvertsTimerMax)
				{
					// The order matters: HideBanner resets the timer and picks a new upsell, and
					// ShowBanner then requests a new banner.
					HideBanner();
					ShowBanner();
				}
			}
		}
	}

	 /// <summary>
	 /// The cut-off is the width in pixels: 1024 counts as a tablet, 800 does not.
	 /// </summary>
	 bool isTablet()
	{
		if( Screen.width >= 1000 )
		{
			return true;
		}
		
		return false;
    }

	void ReceivedAdEvent()
	{
		print("GAME: Banner Active Set to True");
		m_didAdvertLoad = true;
		print("m_tmpAdvertPos: " + m_tmpAdvertPos);
    }
	
    void FailedToReceiveAdEvent(string error)
	{
		print("GAME: Banner Active Set to False");
		print("GAME: Error Is -> " + error );
		m_didAdvertLoad = false;
    }

	// The AdMob events are static, so the handlers added in Start are removed with the component.
	void OnDestroy()
	{
		AdMobAndroidManager.receivedAdEvent -= ReceivedAdEvent;
		AdMobAndroidManager.failedToReceiveAdEvent -= FailedToReceiveAdEvent;
	}

	/// <summary>
	/// The texture is drawn half its width wider and 5 pixels taller, centred on its own span.
	/// Example: a 468x60 placeholder at (406, 25) draws at x = 406 - 117 = 289, y = 27, size
	/// 702x65.
	/// </summary>
	void OnGUI()
	{
		if( m_advertShowing )
		{
			if( m_tmpAdvert )
			{
				float advertXSize = m_tmpAdvert.width * 0.5f;
				float advertYSize = 5.0f;

				if( m_inAppPurchases )
				{
					if( m_inAppPurchases.GetComponent<InAppPurchases>().IsAdvertPhone(m_tmpAdvert) )
					{
						GUI.DrawTexture(new Rect(m_tmpAdvertPos.x - (advertXSize*0.5f), m_tmpAdvertPos.y+2.0f, m_tmpAdvert.width+advertXSize, m_tmpAdvert.height+advertYSize), m_tmpAdvert);
					}
					else
					{
						GUI.DrawTexture(new Rect(m_tmpAdvertPos.x - (advertXSize*0.5f), m_tmpAdvertPos.y+2.0f, m_tmpAdvert.width+advertXSize, m_tmpAdvert.height+advertYSize), m_tmpAdvert);
					}
				}
			}
		}
	}
}
