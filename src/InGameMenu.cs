/*
 * Runs the in-game pause menu and the buttons around it. Start finds each button by tag, hooks its
 * input delegate and hides the menu. Most handlers act on RELEASE, RELEASE_OFF or TAP; weapon
 * switching acts on PRESS. PauseGame is a toggle over m_pause: the first call saves Time.timeScale
 * in m_timeScaleStore, sets it to 0 and shows the menu, and the next call restores the saved scale
 * and hides the menu. PauseGameNoMenu and PauseGameTutorial flip the same flag and saved scale, so
 * a pause begun by any of the three is undone by the next call to any of them.
 */
using UnityEngine;

public class InGameMenu : MonoBehaviour
{	
	/// <summary>
	/// True while one of the pause methods has frozen time; each successful call flips it, so it
	/// decides whether the next call pauses or resumes.
	/// </summary>
	bool m_pause = false;
	bool m_init = true;
	int m_initCounter = 0;
	int m_initCounterMax = 40;

	Vector3 m_offScreen = new Vector3(-9999,-9999,500);
	Vector3 m_onScreenMainMenu = new Vector3(0,0,0);
	Vector3 m_onScreenResume = new Vector3(0,0,0);
	
	float m_btnOffsetZ = 5f;
	float m_btnSpacerZ = 1f;
	GameObject m_btnMainMenu = null;
	GameObject m_btnResume = null;
	GameObject m_btnTryAgain = null;
	GameObject m_btnExitToMenu = null;
	public GameObject m_mainCamera = null;
	GameObject m_menuBackground = null;
	GameObject m_btnSwitchWeapons = null;
	GameObject m_btnPauseGame = null;
	GameObject m_tutorialBtn = null;
	
	/// <summary>
	/// Product code handed to InAppPurchases.PurchaseItem when the remove-adverts button is
	/// released and the platform and connection checks pass.
	/// </summary>
	public string m_purchaseCodeRemoveAdverts = "com.galderen.deadonarrival.removeadverts";
	
	/// <summary>
	/// Scale saved at pause and written back at resume. A slowed game at 0.5 therefore comes back
	/// at 0.5, not at 1.
	/// </summary>
	float m_timeScaleStore = 1f;
	
	public GameObject GetResumeBtn(){return m_btnResume;}
	public GameObject GetMainMenuBtn(){return m_btnMainMenu;}
	public GameObject GetTryAgainBtn(){return m_btnTryAgain;}
	public GameObject GetExitToMainMenuBtn(){return m_btnExitToMenu;}
	
	/// <summary>
	/// Each lookup is guarded, so a scene without a given button just skips its delegate. The
	/// closing ShowMenu(false) needs the MainMenuBtn, ResumeBtn and MenuBackground objects to be
	/// present.
	/// </summary>
	void Start ()
	{		
		GameObject removeAds = GameObject.FindWithTag("AdvertPurchaseBtn");
		if(removeAds)
		{
			removeAds.GetComponent<UIButton>().AddInputDelegate(RemoveAdverts);			
		}
		
		m_tutorialBtn = GameObject.FindWithTag("TutorialBtn");
		
		m_menuBackground = GameObject.FindWithTag("MenuBackground");
		
		m_btnSwitchWeapons = GameObject.FindWithTag("ChangeWeapon");
		if(m_btnSwitchWeapons)
		{
			m_btnSwitchWeapons.GetComponent<UIButton>().AddInputDelegate(BtnSwitchWeapons);
		}
		
		m_btnPauseGame = GameObject.FindWithTag("PauseGameBtn");
		if(m_btnPauseGame)
		{
			m_btnPauseGame.GetComponent<UIButton>().AddInputDelegate(BtnPauseGame);
		}
		
		m_btnExitToMenu = GameObject.FindWithTag("ExitToMenuBtn");
		if(m_btnExitToMenu)
		{
			m_btnExitToMenu.GetComponent<UIButton>().AddInputDelegate(BtnExitToMenu);
			
		}
		
		m_btnTryAgain = GameObject.FindWithTag("TryAgainBtn");
		if(m_btnTryAgain)
		{
			m_btnTryAgain.GetComponent<UIButton>().AddInputDelegate(BtnTryAgain);			
		}
		
		m_btnMainMenu = GameObject.FindWithTag("MainMenuBtn");
		if(m_btnMainMenu)
		{
			m_btnMainMenu.GetComponent<UIButton>().AddInputDelegate(BtnMainMenu);			
		}
		
		m_btnResume = GameObject.FindWithTag("ResumeBtn");
		if(m_btnResume)
		{
			m_btnResume.GetComponent<UIButton>().AddInputDelegate(BtnResume);	
		}

		ShowMenu(false);
	}
	
	/// <summary>
	/// Does nothing unless the ConstantObj, InAppPurchases and Scripts tagged objects all exist. A
	/// platform of "Other" or a missing connection shows a message through Adverts instead of
	/// starting a purchase.
	/// </summary>
	void RemoveAdverts(ref POINTER_INFO ptr){
		
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			GameObject cObj = GameObject.FindWithTag("ConstantObj");
			GameObject inApp = GameObject.FindWithTag("InAppPurchases");
			GameObject scripts = GameObject.FindWithTag("Scripts");
			if(cObj && inApp && scripts)
			{
				if(cObj.GetComponent<ConstantObj>().PlatformIs() == "Other")
				{
					scripts.GetComponent<Adverts>().SetAdvertText("You can not remove the adverts in this version of DOA.");
				}
				else if(!cObj.GetComponent<ConstantObj>().IsConnectedToInternet())
				{
					scripts.GetComponent<Adverts>().SetAdvertText("An internet connection is required for In-App Purchases (to remove the adverts).");
				}
				else
				{
					inApp.GetComponent<InAppPurchases>().PurchaseItem(m_purchaseCodeRemoveAdverts);
				
				}
			}
		}
	}
	
	void BtnExitToMenu(ref POINTER_INFO ptr){
		
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			Exit();
		}
	}
	
	/// <summary>
	/// Reloads the current scene by index, restarting the level from scratch.
	/// </summary>
	void BtnTryAgain(ref POINTER_INFO ptr){
		
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			Application.LoadLevel(Application.loadedLevel);
		}
	}
	
	/// <summary>
	/// Fires on PRESS rather than on release, so the weapon changes as soon as the finger goes
	/// down.
	/// </summary>
	void BtnSwitchWeapons(ref POINTER_INFO ptr){
		
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			SwitchWeapons();
		}
	}
	
	/// <summary>
	/// Presses are ignored while the tutorial button reports itself active, so the tutorial cannot
	/// be paused from this button.
	/// </summary>
	void BtnPauseGame(ref POINTER_INFO ptr){
		
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if(m_tutorialBtn && m_tutorialBtn.GetComponent<TutorialButtonClear>().IsActive())
			{
				return;
			}
		
			PauseGame();
		}
	}
	
	void BtnMainMenu(ref POINTER_INFO ptr){
		
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			MainMenu();
		}
	}
	
	void BtnResume(ref POINTER_INFO ptr){
		
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			ResumeGame();
		}
	}
	
	void Update ()
	{
		
	}
	
	public bool IsPaused()
	{
		return m_pause;
	}
	
	/// <summary>
	/// The guards below apply to both directions of the toggle. While an advert shows, the player
	/// is dead or the tutorial controller is active, the call neither pauses nor resumes.
	/// </summary>
	public void PauseGame()
	{
		GameObject scripts = GameObject.FindWithTag("Scripts");
		if(scripts && scripts.GetComponent<Adverts>().IsAdvertShowing())
		{
			return;
		}
		
		// Needs a Player-tagged object carrying a Player component.
		if(GameObject.FindWithTag("Player").GetComponent<Player>().GetIsDead())
		{
			return;
		}
		
		if(scripts && scripts.GetComponent<TutorialController>() && scripts.GetComponent<TutorialController>().IsActive())
		{
			return;
		}
		
		// Any fire or move input held on the Xperia controller is finished before the state flips,
		// in both directions.
		GameObject xperiaController = GameObject.FindWithTag("XperiaController");
		
		if(xperiaController)
		{
			xperiaController.GetComponent<XperiaControls>().FinishFiring();
			xperiaController.GetComponent<XperiaControls>().FinishMoving();
		}
						
		
		// Pause branch: the thumb controls are hidden before time stops and the menu appears.
		if(!m_pause)
		{
			GameObject right = GameObject.FindWithTag("ThumbRight");
			if(right)
			{
				right.GetComponent<ThumbRight>().Hide();
			}
			
			GameObject left = GameObject.FindWithTag("ThumbLeft");
			if(left)
			{
				left.GetComponent<ThumbLeft>().Hide();
			}
			
			m_pause = true;
			// The scale must be read before it is zeroed; otherwise the resume branch would
			// restore 0.
			m_timeScaleStore = Time.timeScale;

			Time.timeScale = 0;
			ShowMenu(true);
		}
		else
		{
			m_pause = false;
			
			// Resume branch: the thumb controls are shown again, the saved scale is restored and
			// the menu is hidden.
			GameObject tRight = GameObject.FindWithTag("ThumbRight");
			if(tRight)
				tRight.GetComponent<ThumbRight>().Show(false);
			
			GameObject tLeft = GameObject.FindWithTag("ThumbLeft");
			if(tLeft)
				tLeft.GetComponent<ThumbLeft>().Show();
			
			Time.timeScale = m_timeScaleStore;
			ShowMenu(false);	
			
		}
	}
	
	/// <summary>
	/// Same toggle as PauseGame but without the tutorial check, the thumb controls or the menu, so
	/// only m_pause and Time.timeScale change.
	/// </summary>
	public void PauseGameNoMenu()
	{
		GameObject scripts = GameObject.FindWithTag("Scripts");
		if(scripts && scripts.GetComponent<Adverts>().IsAdvertShowing())
		{
			return;
		}
		
		if(GameObject.FindWithTag("Player").GetComponent<Player>().GetIsDead())
		{
			return;
		}
		
		GameObject xperiaController = GameObject.FindWithTag("XperiaController");
		if(xperiaController)
		{
			xperiaController.GetComponent<XperiaControls>().FinishFiring();
			xperiaController.GetComponent<XperiaControls>().FinishMoving();
		}
		
		if(!m_pause)
		{
			m_pause = true;
			m_timeScaleStore = Time.timeScale;
			Time.timeScale = 0;
		}
		else
		{
			m_pause = false;
			Time.timeScale = m_timeScaleStore;
		}
	}
	
	/// <summary>
	/// Same body as PauseGameNoMenu: it freezes or restores time and never touches the menu.
	/// </summary>
	public void PauseGameTutorial()
	{
		GameObject scripts = GameObject.FindWithTag("Scripts");
		if(scripts && scripts.GetComponent<Adverts>().IsAdvertShowing())
		{
			return;
		}
		
		if(GameObject.FindWithTag("Player").GetComponent<Player>().GetIsDead())
		{
			return;
		}
		
		GameObject xperiaController = GameObject.FindWithTag("XperiaController");
		if(xperiaController)
		{
			xperiaController.GetComponent<XperiaControls>().FinishFiring();
			xperiaController.GetComponent<XperiaControls>().FinishMoving();
		}
						
		
		if(!m_pause)
		{
			m_pause = true;
			m_timeScaleStore = Time.timeScale;
			
			Time.timeScale = 0;
		}
		else
		{
			m_pause = false;
			Time.timeScale = m_timeScaleStore;		
		}
	}
	
	/// <summary>
	/// The PauseGame call flips the pause state before the loading scene starts. From the open menu
	/// this resumes and restores Time.timeScale, which carries over between scenes.
	/// </summary>
	public void MainMenu()
	{
		PauseGame();
		Application.LoadLevel("LoadingToMainMenu");
	}
	
	public void RetryLevel1()
	{
		Application.LoadLevel("Game");	
	}
	
	public void RetryTutorial1()
	{
		Application.LoadLevel("Tutorial");	
	}
	
	public void Exit()
	{
		Application.LoadLevel("LoadingToMainMenu");
	}
	
	/// <summary>
	/// Resumes through the toggle. If the game is not paused, the same call pauses it instead.
	/// </summary>
	public void ResumeGame()
	{
		PauseGame();
	}
	
	/// <summary>
	/// Both the UIButton control and the renderers are switched, so hidden buttons also stop taking
	/// input. The renderer of each button's first child is switched as well, and the cursor follows
	/// the menu.
	/// </summary>
	public void ShowMenu(bool a_value)
	{
		m_btnMainMenu.GetComponent<UIButton>().controlIsEnabled = a_value;
		m_btnMainMenu.GetComponent<MeshRenderer>().enabled = a_value;
		m_btnMainMenu.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = a_value;
		
		
		
		m_btnResume.GetComponent<UIButton>().controlIsEnabled = a_value;
		m_btnResume.GetComponent<MeshRenderer>().enabled = a_value;
		m_btnResume.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = a_value;
		
		m_menuBackground.GetComponent<MeshRenderer>().enabled = a_value;
		
		Screen.showCursor = a_value;
	}
	
	void SwitchWeapons()
	{
		GameObject.FindWithTag("Player").GetComponent<Player>().SwitchWeaponFocus(true, false);
		
	}
}
