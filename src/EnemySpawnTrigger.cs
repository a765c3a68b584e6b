/*
 * Spawns enemies from a point in the level once a player activates it, or at once if set to spawn
 * immediately. Update waits out a random delay chosen in SetActive, then calls SpawnEnemy every
 * frame. In timed mode, SpawnEnemy first runs down a timer; while its entry point stands and the
 * wave has room, it damages that entry point on a one-second timer instead of spawning.
 * CreateEnemy gets caps, the last enemy type and difficulty values from the WaveController on the
 * "Scripts" object, then creates the prefab here and registers it. The entry point starts as the
 * first child and is replaced through SetEntryPoint when EntryPoint breaks or rebuilds it.
 */
using UnityEngine;
using System.Collections;

public class EnemySpawnTrigger : MonoBehaviour
{
	/// <summary>
	/// When true, Update spawns without waiting for a player to activate the trigger.
	/// </summary>
	public bool m_spawnObjectsImmediately;
	/// <summary>
	/// Skips the timer and entry point checks, so CreateEnemy is tried every frame, still bounded
	/// by the WaveController caps.
	/// </summary>
	public bool m_spawnAllAtOnce;
	/// <summary>
	/// Seconds that must build up in m_spawnTime before a spawn. CreateEnemy takes 0.1 off each
	/// spawn while it is at least 5, so 8 falls just under 5 after about 30 spawns, and the default
	/// of 1 never changes.
	/// </summary>
	public float m_spawnTimeMax = 1.0f;
	public float m_spawnObjectMax = 50.0f;
    /// <summary>
    /// Counts the spawns CreateEnemy has made.
    /// </summary>
    private float m_spawnObjectNum;
    /// <summary>
    /// Enemies attempted each time the timer runs out in timed mode.
    /// </summary>
    public int m_amountToSpawnEachTime = 1;
    
	/// <summary>
	/// Seconds since the last spawn; reset by CreateEnemy and when the entry point reports
	/// DontSpawn.
	/// </summary>
	private float m_spawnTime;
	private bool m_active;
	private bool m_kill;
    public GameObject m_pathNodeSpawn;
    
    public ArrayList m_spawnedEnemies = new ArrayList();
    
    private float m_damageEntryPointTimerMax = 1.0f;
    /// <summary>
    /// When it passes m_damageEntryPointTimerMax, the entry point takes 10 plus the wave's damage
    /// addition and this restarts at zero.
    /// </summary>
    private float m_damageEntryPointTimer;
    
    private GameObject m_entryPoint;
    private GameObject m_scripts;
    
    /// <summary>
    /// Delay of 0 to 3.5 seconds, counted down in Update before spawning starts.
    /// </summary>
    private float m_randomTimeToGoActive;
    
    //called by the wave controller 
    public void SetEntryPoint(GameObject a_entryPoint)
    {
        m_entryPoint = a_entryPoint;
    } 
	
	//enemy triggers are set to active by players. 
	public bool GetActive()
	{
		return m_active;
	}
	
	public void SetActive( bool a_value )
	{
		m_active = a_value;
        // Each activation draws a fresh delay, so triggers fired together start spawning at
        // different moments.
        m_randomTimeToGoActive = Random.Range(0.0f,3.5f);
	}
	
	public void SpawnEnemy()
	{
	    if(!m_spawnAllAtOnce)
	    {   
            m_spawnTime = m_spawnTime + 1.0f * Time.deltaTime;
            
            // Until the timer exceeds the maximum, nothing else happens this frame.
            if( m_spawnTime <= m_spawnTimeMax ) 
            {
                
                return;    
            }
            // Without an entry point, timed mode never spawns.
            if( m_entryPoint )
            {
                // While the entrance stands and the wave has room, the frame is spent damaging the
                // entrance, so spawns only follow once it breaks or the wave is full.
                if( !m_entryPoint.GetComponent<EntryPoint>().IsBroken() &&
                    !m_scripts.GetComponent<WaveController>().AtMaxSpawnCount() )
                {
                    m_damageEntryPointTimer = m_damageEntryPointTimer + 1.0f * Time.deltaTime;
                    if( m_damageEntryPointTimer > m_damageEntryPointTimerMax )
                    {
                        float damageAmount = 10.0f +  m_scripts.GetComponent<WaveController>().GetDamageAddition();
                        m_entryPoint.GetComponent<EntryPoint>().TakeDamage( damageAmount  );
                        m_damageEntryPointTimer = 0.0f;                        
                    }    
                    
                    return;
                }
                else
                if(m_entryPoint.GetComponent<EntryPoint>().DontSpawn())
                {
                    // DontSpawn holds spawning, for example while a repair is more than half done;
                    // restarting the timer makes the next try wait a full interval.
                    m_spawnTime = 0.0f;
                    return;
                }
            }
            else
            {
                return; 
            }         
           
            // Each CreateEnemy call rechecks the caps, so fewer than m_amountToSpawnEachTime
            // enemies may appear.
            for(int i = 0 ; i < m_amountToSpawnEachTime ; i++)
            {
                CreateEnemy();
            }
        }
        else
        {
            CreateEnemy();
        }
	}
	
	public void CreateEnemy()
	{
	    // Both caps are checked before any state changes, so a refused spawn leaves the timer
	    // running and the counter unchanged.
	    if(GameObject.FindWithTag("Scripts").GetComponent<WaveController>().DoesMaxEnemiesExist())
		return;    
	    
        if(GameObject.FindWithTag("Scripts").GetComponent<WaveController>().AtMaxSpawnCount())
		return;    
       
	   // The interval restarts here, so it only restarts after a spawn that goes ahead.
	   m_spawnTime = 0.0f;
       	m_spawnObjectNum = m_spawnObjectNum + 1.0f;
        
    	//speed up time before spawns
    	if( m_spawnTimeMax >= 5.0f )
    		m_spawnTimeMax = m_spawnTimeMax - 0.1f;
            
       //make sure we dont have to similar enemies back to back
    	int index = GameObject.FindWithTag("Scripts").GetComponent<WaveController>().GetPreviousEnemyIndex();
    	GameObject[] enemies = GameObject.FindWithTag("Scripts").GetComponent<WaveController>().m_enemies;
	    
	    // Draws random indices until one differs from the previous type, e.g. previous 2 of 4
	    // prefabs retries until 0, 1 or 3; with one prefab it keeps that one.
	    while( (GameObject.FindWithTag("Scripts").GetComponent<WaveController>().GetPreviousEnemyIndex() == index) && (enemies.Length > 1) )
    	{
    		index = Random.Range(0, enemies.Length);
    	}
	    
    	GameObject enemy = enemies[index];
    	// Storing the choice makes the next spawn avoid it.
    	GameObject.FindWithTag("Scripts").GetComponent<WaveController>().SetPreviousEnemyIndex(index);
    	GameObject new_enemy = null;
    	
        new_enemy = Instantiate( enemy, 
                                 new Vector3(transform.position.x,
                                             transform.position.y, 
                                             transform.position.z), 
                                 transform.rotation ) as GameObject;
          
        GameObject.FindWithTag("Scripts").GetComponent<WaveController>().AddEnemyToList(new_enemy);
        
        //just made an enemy active, also setup his variables
        if( m_active )
        {
            // Only an active trigger tunes the enemy: health times the difficulty multiplier (100
            // at 1.5 gives 150), speed replaced by a random wave speed that also sets animation,
            // damage raised by the damage addition.
            new_enemy.GetComponent<AI>().FindPlayer();
            
            //health
            float health = new_enemy.GetComponent<AI>().m_health;
            health = health * GameObject.FindWithTag("Scripts").GetComponent<WaveController>().GetDifficultMultiplier();
            new_enemy.GetComponent<AI>().m_health = health;
            
            //speed
            float speed = new_enemy.GetComponent<AI>().m_speed;
            speed =  GameObject.FindWithTag("Scripts").GetComponent<WaveController>().GetRandomSpeed();
            new_enemy.GetComponent<AI>().m_speed = speed;
        	new_enemy.GetComponent<AI>().SetInitAnimationSpeed( speed );
            
            //damage
            float damage = new_enemy.GetComponent<AI>().m_damage;
            damage += GameObject.FindWithTag("Scripts").GetComponent<WaveController>().GetDamageAddition();
            new_enemy.GetComponent<AI>().m_damage = damage;
            
            //patrol for enemies that can be activated after spawn
            if( m_pathNodeSpawn )
            {
               // A set path node sends the enemy towards it.
               new_enemy.GetComponent<PathController>().SetGoToObject( m_pathNodeSpawn );
            }
        }
        
        m_spawnedEnemies.Add( new_enemy );
        //set this enemy as a thing that has been spawned, used for tracking when the next level starts
        GameObject.FindWithTag("Scripts").GetComponent<WaveController>().AddToSpawnCount();
        
   	}
	
	//called by enemy spawn trigger radius scripts
	public void FireTrigger( bool a_value )
	{
		// Forwards to the TriggerSourceEnemySpawnTrigger on this same object.
		GetComponent<TriggerSourceEnemySpawnTrigger>().FireTrigger(a_value);    
	}
	
	void Awake()
	{
		//initail entry point for enemies to spawn from
		m_entryPoint = transform.GetChild(0).gameObject;
        // The first child must hold an EntryPoint; telling it its owner lets it hand any
        // replacement back to this trigger.
        m_entryPoint.GetComponent<EntryPoint>().SetEnemySpawnTrigger( gameObject );
        
        
	}
	
	void Start()
	{
		// The trigger itself is not drawn in play.
		renderer.enabled = false;
        m_scripts = GameObject.FindWithTag("Scripts");
	}
	

	void Update()
	{
		if( m_active || m_spawnObjectsImmediately )
		{
		    if( m_randomTimeToGoActive <= 0.0f )
            {
                SpawnEnemy();    
            }
            else
            {   
                //makes sure not all enemies come out at once from angle spawn points    
                m_randomTimeToGoActive -= 1.0f * Time.deltaTime;     
            }
            
		}
        
        // m_kill is only set by SetKill.
        if(m_kill)
        {
            Kill ();    
        }
    }
    
    private void SetKill()
    {
        m_kill = true;    
    }
    
    public void Kill()
    {
        // Destroying the GameObject also removes this component; both take effect at the end of
        // the frame.
        Destroy(gameObject);
        Destroy (this);
    }
}
