/*
 * Drives the local player on desktop. Keyboard axes move it, the mouse aims, fires and reloads,
 * and keys switch weapon focus and pause; behind cheat flags, keys also toggle god mode, pause for
 * screenshots and pick weapon slots. Only the networked owner runs it. Update returns early on
 * mobile, while an advert is showing, while paused or the player is dead, or when the game is
 * over, telling Gameplay that firing has stopped in every case except mobile. OnGUI draws
 * cursorImage in place of the hidden system cursor.
 */
using UnityEngine;

public class PCControls : MonoBehaviour
{
	GameObject m_scriptsObject;
	GameObject m_inGameMenu;
	GameObject m_player;
	
	Vector3 m_lastPosToStayStill = new Vector3(0,0,0);
	
	public bool m_showCursor;
	public Texture cursorImage;
	
	public bool m_cheatScreenshotPause;
	public bool m_cheatAllWeapons;
	
	// Use this for initialization
	void Start ()
	{
		// Copies of this component owned by other peers do nothing, so only the local owner reads
		// input.
		if(!networkView.isMine)
			return;
		
		// Hides the system cursor; OnGUI draws cursorImage at the pointer instead when
		// m_showCursor is set.
		Screen.showCursor = false;
		
		m_lastPosToStayStill = transform.position;
		
		m_scriptsObject = GameObject.FindWithTag("Scripts");
		m_inGameMenu = GameObject.FindWithTag("InGameMenu");
		
		m_player = GameObject.FindWithTag("Player");
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!networkView.isMine)
			return;
		
		GameSettings gameSettings = m_scriptsObject.GetComponent<GameSettings>();
		if(gameSettings.IsForMobile()) { return; }
		
		// The nested ifs mean P pauses without the menu only when the cheat flag is set and the
		// menu object exists.
		if(m_cheatScreenshotPause)
		if( Input.GetKeyDown("p") && m_inGameMenu )
		{
			m_inGameMenu.GetComponent<InGameMenu>().PauseGameNoMenu();
		}
		
		if(m_scriptsObject)
		{
			if(m_scriptsObject.GetComponent<Adverts>().IsAdvertShowing() )
			{
				if(m_scriptsObject)
				m_scriptsObject.GetComponent<Gameplay>().SetStoppedFiring(true);
				return;	
			}
		}
			
		
		if(m_inGameMenu)
		if(m_player)
		if(m_inGameMenu.GetComponent<InGameMenu>().IsPaused() || m_player.GetComponent<Player>().GetIsDead() )
		{
			if(m_scriptsObject)
			m_scriptsObject.GetComponent<Gameplay>().SetStoppedFiring(true);
			return;	
		}
		
		if(m_scriptsObject.GetComponent<Gameplay>().GetGameOver())
		{	
			{
				if(m_scriptsObject)
				m_scriptsObject.GetComponent<Gameplay>().SetStoppedFiring(true);
				return;
			}
		}
		
		float deadSpeedMultiplier = 1.0f;
		if(m_scriptsObject.GetComponent<Gameplay>().GetPlayer().GetComponent<Player>().GetIsDead())
		{
			deadSpeedMultiplier = m_scriptsObject.GetComponent<Gameplay>().m_deadSpeedMultiplier;
		}	
		
		GameObject player = m_scriptsObject.GetComponent<Gameplay>().GetPlayer();
		// Walking speed is 80% of the player's m_speedMax. It is then scaled by the dead
		// multiplier and Time.deltaTime, so the speed is per second rather than per frame.
		float speed = player.GetComponent<Player>().m_speedMax * 0.8f;
		
		float moveHorizontal = Input.GetAxis ("Horizontal") * speed * deadSpeedMultiplier * Time.deltaTime;
		float moveVertical = Input.GetAxis ("Vertical")* speed * deadSpeedMultiplier * Time.deltaTime;
		
		// Facing is reset to world +Z before Translate, so the local-space move follows world axes
		// whatever the aim; aiming is applied afterwards.
		transform.forward = new Vector3(0,0,1);
		transform.Translate(moveHorizontal, 0.0f, moveVertical);
		
		// The mouse point is shifted 210 pixels down before the ray is cast. The ray's y is then
		// dropped, so the player turns only about the vertical axis.
		Ray mouseray = Camera.main.ScreenPointToRay(Input.mousePosition + new Vector3(0, -210, 0));
		
		mouseray.direction = new Vector3(mouseray.direction.x, 0.0f, mouseray.direction.z);
		transform.forward = mouseray.direction.normalized;
		
		// Compares the move direction with the new facing. A dot product beyond ±0.6 picks a
		// strafe, otherwise forward or backwards. For example, moving along world +X while facing
		// +Z gives strafeRight 1, so the result is "right".
		Vector3 targetDir = new Vector3(moveHorizontal, 0.0f, moveVertical).normalized;
		float strafeRight = Vector3.Dot(transform.right, targetDir);
		float moveForward = Vector3.Dot(transform.forward, targetDir);
		
		if( strafeRight < -0.6f)
			GetComponent<Player>().SetMovement("left");
		else if(strafeRight > 0.6f)
			GetComponent<Player>().SetMovement("right");
		else if( moveForward >= 0)
			GetComponent<Player>().SetMovement("forward");
		else
			GetComponent<Player>().SetMovement("backwards");
		
		// Overrides the choice above when there is no input. A zero vector normalizes to zero,
		// which would otherwise have selected "forward".
		if(moveHorizontal == 0 && moveVertical == 0)
			GetComponent<Player>().SetMovement("idle");
		
		
		
		// Holding the left button fires every frame and clears the stopped-firing flag; releasing
		// it sets the flag again.
		if( Input.GetMouseButton(0) )
		{
			player.GetComponent<Player>().Fire(true);
			if(m_scriptsObject)
			m_scriptsObject.GetComponent<Gameplay>().SetStoppedFiring(false);
			
		}
		else
		{
			if(m_scriptsObject)
			m_scriptsObject.GetComponent<Gameplay>().SetStoppedFiring(true);
		}
		
		if( Input.GetMouseButtonDown(1) )
		{
			player.GetComponent<Player>().ReloadManual();
		}
		
		if(Input.GetKeyDown("q") && m_player)
			m_player.GetComponent<Player>().SwitchWeaponFocus(true, false);
			
		if (Input.GetKeyDown(KeyCode.Escape) && m_inGameMenu)
        	m_inGameMenu.GetComponent<InGameMenu>().PauseGame();
		
		if(m_cheatAllWeapons)
		{
		if (Input.GetKeyDown("g") && m_player)
	        m_player.GetComponent<Player>().m_godMode = !m_player.GetComponent<Player>().m_godMode;
		
		// Keys 1 to 0, then -, =, ] and [, map to weapon slots 0 to 13. The else-if chain acts on
		// at most one of them per frame.
		if (Input.GetKeyDown("1") && m_player)
	        m_player.GetComponent<Player>().SwitchWeapons(0);
		else if (Input.GetKeyDown("2") && m_player)
	        m_player.GetComponent<Player>().SwitchWeapons(1);
		else if (Input.GetKeyDown("3") && m_player)
	        m_player.GetComponent<Player>().SwitchWeapons(2);
		else if (Input.GetKeyDown("4") && m_player)
	        m_player.GetComponent<Player>().SwitchWeapons(3);
		else if (Input.GetKeyDown("5") && m_player)
	        m_player.GetComponent<Player>().SwitchWeapons(4);
		else if (Input.GetKeyDown("6") && m_player)
	        m_player.GetComponent<Player>().SwitchWeapons(5);
		else if (Input.GetKeyDown("7") && m_player)
	        m_player.GetComponent<Player>().SwitchWeapons(6);
		else if (Input.GetKeyDown("8") && m_player)
	        m_player.GetComponent<Player>().SwitchWeapons(7);
		else if (Input.GetKeyDown("9") && m_player)
	        m_player.GetComponent<Player>().SwitchWeapons(8);
		else if (Input.GetKeyDown("0") && m_player)
	        m_player.GetComponent<Player>().SwitchWeapons(9);
		else if (Input.GetKeyDown("-") && m_player)
	        m_player.GetComponent<Player>().SwitchWeapons(10);
		else if (Input.GetKeyDown("=") && m_player)
	        m_player.GetComponent<Player>().SwitchWeapons(11);
		else if (Input.GetKeyDown("]") && m_player)
	        m_player.GetComponent<Player>().SwitchWeapons(12);
		else if (Input.GetKeyDown("[") && m_player)
	        m_player.GetComponent<Player>().SwitchWeapons(13);
		}
	}
	
	public Texture GetCursorImage() { return cursorImage; }
	
	
	void OnGUI()
	{
		if(!cursorImage)
			return;
		
		if(!m_showCursor)
			return;
			
		Vector3 mousePos = Input.mousePosition;
		
		// GUI y grows downward while Input.mousePosition y grows upward, so y is flipped. The
		// texture's top-left corner sits at the pointer.
		Rect pos = new Rect(mousePos.x, Screen.height - mousePos.y, cursorImage.width, cursorImage.height);
		GUI.Label(pos, cursorImage);
	}
}
