/*
 * Models a breakable entrance that enemies damage and players repair. TakeDamage lowers
 * m_healthStore, and at zero BreakEntrance shakes the camera, places an m_entranceSpawn copy here,
 * removes this object and hands the copy to the owning EnemySpawnTrigger. Players enter m_players
 * through EntryPointRepairRadius. Each frame Fixing advances m_fixTime for the first listed player
 * while the entrance is broken. Past m_health it pays cash, swaps sounds and flags completion, and
 * the rebuild through FixEntrance and SpawnNew follows on the next frame. OnGUI draws health and
 * repair bars while the tagged player stands in range.
 */
using UnityEngine;
using System.Collections;

public class EntryPoint : MonoBehaviour
{
	/// <summary>
	/// Replacement object; FixEntrance only rebuilds while this refers to an object.
	/// </summary>
	public GameObject m_entrance;
	/// <summary>
	/// Prefab placed at this transform when breaking or rebuilding.
	/// </summary>
	public GameObject m_entranceSpawn;
    public GameObject m_audioRepair;
    public GameObject m_audioFixed;
    public GameObject m_audioBroken;
    public Texture2D m_healthBar;
    public Texture2D m_healthBarOverlay;
    public Texture2D m_fixBar;
	private bool m_getCameraPos;
	/// <summary>
	/// Current health, from 0 up to the maximum in m_health.
	/// </summary>
	private float m_healthStore;
	/// <summary>
	/// Marks the entrance enemies spawn through: Start leaves its health unset and removes its
	/// enemy blocking collider.
	/// </summary>
	public bool m_initalEntryPoint;
	
	/// <summary>
	/// Bar size in pixels, 50 by 6, before OnGUI positions it.
	/// </summary>
	private Rect m_healthRect = new Rect(0,0,50,6);
	private Vector3 m_screenPos = new Vector3(0,0,0);
	private bool m_broken = false;
	private bool m_brokenFixCompleted = false;
	private bool m_fixing = false;
	/// <summary>
	/// Repair progress, rising by m_fixSpeed per second; a repair ends once it passes m_health.
	/// </summary>
	private float m_fixTime = 0.0f;
	public int m_fixCashAmount = 25;
	/// <summary>
	/// At defaults a repair of 50 takes about 3.3 seconds; with m_purchaseCode unlocked the speed
	/// becomes 37.5, taking about 1.3.
	/// </summary>
	private float m_fixSpeed = 15.0f;
	public string m_purchaseCode = "quickrepair";
    
    
    //set for the initan spawning entry point so that cant be destoyed by cheetah/zombies
    public bool m_isSmashed = false;
    /// <summary>
    /// Screen size divided by 1024 by 768, used to scale GUI positions.
    /// </summary>
    private Vector2 m_screenRatio;
    
    public GameObject m_enemyFixedCollision;
    
    private  Vector2 m_baseScreenResolution = new Vector2(1024.0f, 768.0f);    
    
    public float m_health = 50.0f;
    
    /// <summary>
    /// Players in repair range, added and removed by EntryPointRepairRadius; only index 0 repairs.
    /// </summary>
    public ArrayList m_players = new ArrayList();
    
    //these objects are used for enemy spawning
    private GameObject m_player;
    private GameObject m_enemySpawnTrigger;
    private GameObject m_inGameMenu;
    private GameObject m_scripts;
    
    /// <summary>
    /// Lets replacements be registered with, and parented under, the trigger that owns this
    /// entrance.
    /// </summary>
    public void SetEnemySpawnTrigger( GameObject a_enemySpawnTrigger )
    {
    	m_enemySpawnTrigger = a_enemySpawnTrigger;
    }
    
    public bool IsBroken()
    {
        return m_broken;    
    }
    
    public void SetFixTime(float a_time)
    {
        m_fixTime = a_time;    
    }
    
    public void SetHealth( float a_health   )
	{
		m_healthStore = a_health;
	}
    
    public float GetHealth()
    {
        return m_healthStore;
    }
    
    public bool IsHealthFull()
    {
        // Full when current health is at or above the maximum.
        if(m_healthStore < m_health  )
        {
            return false;
        }
        else
        {
            return true;
        }
    }
   
    private GameObject BreakEntrance()
    {
        GameObject cameraObj = GameObject.FindWithTag("MainCamera");
        
        if(cameraObj)
        {
            cameraObj.GetComponent<PlayerCamera>().SetCameraShake(true);
        
        }
        
        // Health drops to zero, the enemy blocking collider goes, and this object is queued for
        // removal; the caller wires the returned replacement to the spawn trigger.
        m_healthStore = 0;   
        
        if(m_enemyFixedCollision)
        {
            Destroy (m_enemyFixedCollision);    
        }
        
        m_broken = true;    
        
        m_entrance  = Instantiate( m_entranceSpawn, 
                                   transform.position, 
                                   transform.rotation ) as GameObject;
        
        Destroy(gameObject);
        Destroy (this);
        
        return m_entrance;
    }
   
	public void FixEntrance(bool a_owner)
	{
		
		// The new piece is registered with the spawn trigger and parented under it, then SpawnNew
		// removes this one; m_fixTime is cleared either way.
		if(m_entrance )
		{	
			
			//create the new piece back at the start
			m_entrance  = Instantiate( m_entranceSpawn, 
                                       transform.position, 
                                       transform.rotation ) as GameObject;
			
			//set up the new entry point script
			if(m_enemySpawnTrigger)
			{
				m_enemySpawnTrigger.GetComponent<EnemySpawnTrigger>().SetEntryPoint(m_entrance);
				m_entrance.GetComponent<EntryPoint>().SetEnemySpawnTrigger(m_enemySpawnTrigger);
				m_entrance.transform.parent = m_enemySpawnTrigger.transform;	
			}

	   		SpawnNew ();
		}
		
        m_fixTime = 0.0f;
        
        
	}
    
    void Update ()
    {
        Fixing ();
    }
    
    //m_fixTime is the value each client has for displaying fixing bar
    private void Fixing()
    {
        // With no one in range, the sound stops and m_fixing clears, but progress in m_fixTime is
        // kept.
        if( m_players.Count <= 0 )
        {   
           //stop the sound
            if(m_audioRepair.audio.isPlaying)
            {
                m_audioRepair.audio.Stop();
            }
            
            m_fixing = false;
            return;
            
        }

        //a player repairing is the first player in the list
        GameObject player = m_players[0] as GameObject;
        
        // A dead repairer, a pause or an advert halts repair without losing progress.
        if(player.GetComponent<Player>().GetIsDead() || 
           m_inGameMenu.GetComponent<InGameMenu>().IsPaused() ||
           m_scripts.GetComponent<Adverts>().IsAdvertShowing()
           )
        {
            m_audioRepair.audio.Stop();
            m_fixing = false;
            return;
        }
        
        //make sure the fix sound is playing
        if( m_broken && !m_audioRepair.audio.isPlaying && !IsHealthFull() )
        {
        	m_audioRepair.audio.Play();
        }
        
		//oepn up the door / remove it from play mode
        if( m_broken && m_brokenFixCompleted )
        {
        	m_fixing = false;
        	FixEntrance(true);
        }


		if(m_broken && m_brokenFixCompleted)
		{
			m_fixing =false;
	    	SpawnNew ();
		}
		else
	    if (m_broken)
		{
			m_fixing = true;
		    //crackle the fixing bar so the player knows someone has started repairing
		    m_fixTime = m_fixTime +  m_fixSpeed  * Time.deltaTime;

            // Past m_health (50 by default), progress resets, completion is flagged, the repairer
            // gets m_fixCashAmount and sounds swap; the rebuild runs next frame.
            if(m_fixTime > m_health)
            {
                m_fixTime = 0;
                
                if(m_broken)
                {
                	m_brokenFixCompleted = true;
                    player.GetComponent<Player>().AddCash(m_fixCashAmount);
                    
                    
                    m_audioRepair.audio.Stop();
                    m_audioFixed.audio.Play();
                }
                
            }

		}
		
		
	}
    
    void SpawnNew()
    {
        // Restores full health, clears the broken state, counts a repair for the tagged player,
        // then removes this object.
        m_healthStore = m_health;
        m_broken = false;
		m_brokenFixCompleted = false;
		m_entrance = null;
		
        if(m_player)
        {
        	m_player.GetComponent<Player>().IncreaseDoorRepairCount();
        }

		if(m_audioRepair.audio.isPlaying)
        {
            m_audioRepair.audio.Stop();
        }

        
        Destroy(gameObject);
 		Destroy (this);
        
        
    }
    
	void Start()
	{
        m_inGameMenu = GameObject.FindWithTag("InGameMenu");
        m_scripts = GameObject.FindWithTag("Scripts");
        m_player = GameObject.FindWithTag("Player");
        
        // Other entrances start at full health; the initial one keeps its stored value, which
        // starts at zero.
        if( !m_initalEntryPoint ) 
        {
            m_healthStore = m_health;
        }
        else
        //we do this so enemies dont just walk through the inital entry point where they spawn from   
        {
            if(m_enemyFixedCollision)
            {
                Destroy (m_enemyFixedCollision);    
            }    
        }
        
        //destoryed entrance    
        if( m_isSmashed )
        {
            // Smashed entrances start broken at zero health, so they can only be repaired, and
            // TakeDamage ignores them.
            m_healthStore = 0.0f;
            m_broken = true;  
            m_brokenFixCompleted = false;
        }
        
    
        if(m_audioRepair)
        {
            // The repair sound prefab is replaced by an instance parented here, so it plays from
            // this spot.
            m_audioRepair = Instantiate( m_audioRepair, 
                                         transform.position, 
                                         transform.rotation ) as GameObject;
        
            m_audioRepair.transform.parent = transform; 
        }
        
       
        m_screenRatio.x = (Screen.width / m_baseScreenResolution.x);
        m_screenRatio.y = (Screen.height / m_baseScreenResolution.y);
        
        GameObject obj = GameObject.FindWithTag("ConstantObj");  
        
        if( obj && obj.GetComponent<ConstantObj>().CheckItemZBucksIsUnlocked( m_purchaseCode ) )
        {
            
            // Unlocked purchase makes repairs 2.5 times faster.
            m_fixSpeed = m_fixSpeed * 2.5f; 
        }
        
        
	}
    
    public void TakeDamage( float a_damageAmount )
	{
	    // Broken or smashed entrances take no damage.
	    if(m_broken)
        return;  
        
        if(m_isSmashed)
        return;
    
        // With 50 health and 15 per hit, the fourth hit takes it below zero and breaks it.
        m_healthStore = m_healthStore - a_damageAmount; 
		if(m_healthStore <= 0)
		{
			m_healthStore = 0;
			if(!m_broken)
			{
                m_audioBroken.GetComponent<MultiAudio>().Play();
                
				GameObject obj = BreakEntrance();
				
				//set up the new entry point script for enemy spawn registration
				if(m_enemySpawnTrigger)
				{
					// Points the spawn trigger and the replacement at each other so spawning
					// continues through the new object.
					m_enemySpawnTrigger.GetComponent<EnemySpawnTrigger>().SetEntryPoint(obj);
					obj.GetComponent<EntryPoint>().SetEnemySpawnTrigger(m_enemySpawnTrigger);
					obj.transform.parent = m_enemySpawnTrigger.transform;	
				}
			}
		}
	}
    
	public bool DontSpawn()
	{
		// Holds spawning while a repair is over half done (past 25 of 50) and under way, and
		// whenever the entrance is not smashed.
		float percentage = m_fixTime / m_health;
		
		if(percentage > 0.5f && m_fixing)
		{
			return true;    
		}
		
        if(!m_isSmashed)
        {
            return true; 
        }
		
		return false;
	}
    
	void OnGUI()
	{
		
        // GUI hides during adverts, a pause, death of the tagged player, or with no one in range.
        if(m_scripts)
        {
            if(m_scripts.GetComponent<Adverts>().IsAdvertShowing())
            return;     
        }
        
        if(m_inGameMenu)
        {
            if(m_inGameMenu.GetComponent<InGameMenu>().IsPaused())
            return;     
        }
        
        if(m_player)
        {
            if(m_player.GetComponent<Player>().GetIsDead())
            return;     
        }
        
        if( m_players.Count <= 0 ) return;
        // Leaving range clears m_getCameraPos, so the bar position is worked out again on the next
        // entry.
        if (!m_player.GetComponent<Player>().m_entryPointObject.GetComponent<EntryPointRepairRadius>().IsPlayerInRadius())
		{ m_getCameraPos = false; return; }
	
		if(!m_getCameraPos)
		{
			// In 1024 by 768 units x is 508 - 50 × 0.4 = 488 and y is 440; the z value is dropped
			// when converted to Vector2.
			m_screenPos = new Vector3( 	508 - (m_healthRect.width * 0.4f),
		                               	440, 
		                               	38.5f);
	        
	        m_screenPos = CorrectSizeBasedOnRatio(m_screenPos);
        }
        
		m_getCameraPos = true;
		
	    m_healthRect.x = m_screenPos.x;
	    m_healthRect.y = m_screenPos.y;
		
		//normal healthbar
        Rect rect = new Rect(m_healthRect.x, m_healthRect.y, m_healthRect.width, m_healthRect.height);
        // Both overlay and fill are drawn only above zero health; fill width follows the health
        // fraction, so 25 of 50 gives 25 pixels.
        if( m_healthStore > 0 )
        GUI.DrawTexture(rect, m_healthBarOverlay);
		
		float healthPercent = m_healthStore / m_health;
        
        if(m_healthStore > 0)
        {
            rect = new Rect(m_healthRect.x, m_healthRect.y, m_healthRect.width * healthPercent, m_healthRect.height);
            GUI.DrawTexture(rect, m_healthBar);    
        }


		//fixer bar
		if ( m_fixTime <= 0 )
		{
		    return;
        }
		
		// Repair bar sits 2 pixels below the health bar at half its height, filled by m_fixTime
		// over m_health.
		rect = new Rect(m_healthRect.x, m_healthRect.y + m_healthRect.height + 2, m_healthRect.width, m_healthRect.height/2);
		GUI.DrawTexture(rect, m_healthBarOverlay);	
		float fixPercent = m_fixTime / m_health;
		rect = new Rect(m_healthRect.x, m_healthRect.y + m_healthRect.height  + 2,  m_healthRect.width * fixPercent, m_healthRect.height/2);
		GUI.DrawTexture(rect, m_fixBar);
		
		rect = new Rect(m_healthRect.x, m_healthRect.y + m_healthRect.height + 2   + 5, m_healthRect.width, 20);
		GUI.Label(rect, "Fixing");



	}
	
	public Vector2 CorrectSizeBasedOnRatio( Vector2 a_vector )
    {
        // Scales each axis by the screen ratio, so x = 488 on a 2048-wide screen becomes 976.
        a_vector.x = a_vector.x  * m_screenRatio.x;
        a_vector.y = a_vector.y  * m_screenRatio.y;  
        
        return a_vector;
    }
    
}
