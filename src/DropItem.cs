/*
 * Drives a droppable item that gathers enemy-tagged objects entering its trigger radius and, once
 * exploding, damages them in repeated pulses until it destroys itself. Start clones the particle
 * and sound prefabs as children and sets the fuse rate. Use switches to the "active" phase, which
 * adds the trigger collider that feeds OnTriggerEnter and OnTriggerExit. Update then either runs
 * the AutoKill fuse straight to "explode" or reacts to enemies in range, a timed countdown or
 * proximity. Phase plays effects only on a phase change, and Kill hands the object back to the
 * player by its ID.
 */
using UnityEngine;
using System.Collections;

public class DropItem : MonoBehaviour {

	/// <summary>
	/// Item kind selector; 12 and 13 get special handling in AutoKill, Phase, Update and Kill, and
	/// Kill reports only those two IDs to the player.
	/// </summary>
	private int m_indexID;
	/// <summary>
	/// Total damage per pulse, split evenly across the enemies in range: 10 damage with 4 enemies
	/// gives each 2.5.
	/// </summary>
	public float m_damageAmount = 10.0f;
	public GameObject m_soundEffectDrop;
	/// <summary>
	/// Keeps the drop sound to the first Use only.
	/// </summary>
	private bool m_soundEffectDropHasPlayed;
	public GameObject m_soundEffectInRadius;
    public GameObject m_soundEffectAttacking;
	public GameObject m_soundEffectIdle;
    public GameObject m_animation;
	public float m_animationSpeed = 1.2f;
	/// <summary>
	/// Starts empty, so the first Phase call with "idle", "active" or "explode" always runs its
	/// effects.
	/// </summary>
	private string m_phase = string.Empty;
	private GameObject m_player;
	private int m_numberOfKills;
    /// <summary>
    /// Set by AutoKill and never cleared; it switches Update to the fuse path.
    /// </summary>
    private bool m_autoKill;

    /// <summary>
    /// Set by the "active" phase; the normal Update path does nothing until it is true.
    /// </summary>
    public bool m_activated = false;
    /// <summary>
    /// Radius of the trigger sphere added when the item becomes active.
    /// </summary>
    public float m_radiusSize = 1.7f;
    public GameObject m_radiusVisual;
    public Material m_proximityActiveMaterial;
    /// <summary>
    /// Material captured in Start and put back on the radius visual when no enemies are in range.
    /// </summary>
    private Material m_storedMaterial;

    public float m_lightDisplayTimerMax = 0.1f;
    public GameObject m_pfxIdle;
    public GameObject m_pfxAttacking1;
    public GameObject m_pfxAttacking2;
    public GameObject m_pfxOnTouch;

    public GameObject m_pfxIdlePosition;
    public GameObject m_pfxAttacking1Position;
    public GameObject m_pfxAttacking2Position;
    public GameObject m_pfxOnTouchPosition;

    public GameObject m_lightIdle;
    public GameObject m_floorLightIdle;

    private GameObject m_floorLightStore;
    private float m_lightDisplayTimer;

    private GameObject m_scriptsObject;
    /// <summary>
    /// -1 disables the timed countdown; any other value is the number of seconds spent in "active"
    /// before exploding.
    /// </summary>
    public float m_countDownToExplodeMax = -1.0f;
    private float m_countDownToExplode;

	/// <summary>
	/// Accumulator shared by the proximity fuse, the warning pitch and the explosion damage pulses;
	/// it is reset to 0 after each pulse and whenever the range empties.
	/// </summary>
	private float m_damageDelay;
	/// <summary>
	/// Per-second growth of m_damageDelay; Start raises it by a tenth of the wave speed addition.
	/// </summary>
	private float m_damageDelayInc = 1.0f;
	public float m_damageDelayMax = 0.5f;

	private float m_exhaustedTimer;
    /// <summary>
    /// Seconds an exploding item keeps pulsing before Kill; if left at 0, Kill runs on the first
    /// exploding frame with a positive frame time.
    /// </summary>
    public float m_exhaustedTimerMax;

	/// <summary>
	/// Enemy GameObjects currently inside the trigger; OnTriggerEnter keeps it free of duplicates.
	/// </summary>
	private ArrayList m_enemies = new ArrayList();

    public bool m_explodeOnProximityCollision = false;
    public Vector3 m_offsetGun = new Vector3(0.0f,0.0f,0.0f);
    /// <summary>
    /// Zero vector used to skip the gun offset when none is set.
    /// </summary>
    private Vector3 m_nullVector = new Vector3(0.0f,0.0f,0.0f);

    /// <summary>
    /// Tiny offset for the alternating nudge in the normal Update path.
    /// </summary>
    private Vector3 m_moveVector = new Vector3(0.0001f,0.0f,0.0001f);
    private bool m_moveTo = true;
	
	public void SetIndexID(int a_indexID)
	{
		m_indexID = a_indexID;
	}
	
	public int GetIndexID()
	{
		return m_indexID;
	}
	
	public void SetPlayer(GameObject a_player)
	{
		m_player = a_player;
	}

	/// <summary>
	/// Starts the fuse path in Update. ID 13 is destroyed at once, while ID 12 starts its warning
	/// sound, active material and attack effects just as an enemy entering range would.
	/// </summary>
	public void AutoKill()
	{
        m_autoKill = true;

        if(m_indexID == 13)
        {
            Kill();
        }

        else if(m_indexID == 12) // proximity mine
        {
            if(m_soundEffectInRadius ) 
            {
                if(!m_soundEffectInRadius.audio.isPlaying)
                {
                    m_soundEffectInRadius.audio.Play();
                }
            }

            if(m_radiusVisual && m_proximityActiveMaterial)
            {
                if(m_radiusVisual.renderer.material != m_proximityActiveMaterial)
                {
                    m_radiusVisual.renderer.material = m_proximityActiveMaterial;
                }
            }

            if(m_indexID == 12) // proximity mine
            {
                if(m_pfxAttacking1)
                {
                    m_pfxAttacking1.GetComponent<PFXTimed>().m_timerEnabled = true; // reset animation timer
                }

                if(m_pfxAttacking2)
                {
                    m_pfxAttacking2.GetComponent<PFXTimed>().Reset(); // reset animation
                }
            }
        }
    }
	
	public string GetPhase()
	{
		return m_phase;
	}

    /// <summary>
    /// Adds m_offsetGun to the local position once, from Start; a zero offset leaves the position
    /// unchanged.
    /// </summary>
    public void RepositionGun()
    {
        if(m_offsetGun != m_nullVector)
        {
            Vector3 t_newNullPosition = transform.localPosition;
            t_newNullPosition.x += m_offsetGun.x;
            t_newNullPosition.y += m_offsetGun.y;
            t_newNullPosition.z += m_offsetGun.z;
            transform.localPosition = t_newNullPosition;
        }
    }
	
	/// <summary>
	/// Each branch runs only when the requested phase differs from the current one, so repeated
	/// calls from Update do not restart sounds or effects. The phase string is stored even when it
	/// matches no branch.
	/// </summary>
	public void Phase(string a_phase)
	{
		if(a_phase == "idle" && m_phase != a_phase) 
		{
			SetAnimation("idle");
			
			if(m_soundEffectIdle)
            {
				if(!m_soundEffectIdle.audio.isPlaying)
                {
					m_soundEffectIdle.audio.Play();
				}
			}

            if(m_pfxIdle)
            {
                m_pfxIdle.GetComponent<PFXTimed>().Reset();
            }
		}
		
		else if((a_phase == "active" && m_phase != a_phase))
		{
            if(m_radiusVisual)
            {
                m_radiusVisual.renderer.enabled = true;
                m_radiusVisual.transform.rotation = Quaternion.identity;
            }

            // Unity sends trigger events only when one of the pair has a Rigidbody, so the sphere
            // and the gravity-free body added here are what let OnTriggerEnter and OnTriggerExit
            // fill m_enemies. The checks stop a second activation from adding them twice.
            if(!gameObject.GetComponent<SphereCollider>()) // add collider
            {
                SphereCollider t_sphereCollider = gameObject.AddComponent("SphereCollider") as SphereCollider;
                t_sphereCollider.isTrigger = true;
                t_sphereCollider.radius = m_radiusSize;
            }

            if(!gameObject.GetComponent<Rigidbody>()) // add rigidbody
            {
                Rigidbody rigidbody = gameObject.AddComponent("Rigidbody") as Rigidbody;
                rigidbody.useGravity = false;
            }
            
            m_activated = true;
            SetAnimation("attack");
			
			if(m_soundEffectIdle && m_soundEffectIdle.audio.isPlaying)
            {
				m_soundEffectIdle.audio.Stop();
			}

            if(m_pfxIdle)
            {
                m_pfxIdle.GetComponent<PFXTimed>().m_timerEnabled = true;
            }
			
			if(m_soundEffectAttacking) 
            {
                if(!m_soundEffectAttacking.audio.isPlaying)
                {
					m_soundEffectAttacking.audio.Play();
				}
			}

            if(m_pfxAttacking1)
            {
                m_pfxAttacking1.GetComponent<PFXTimed>().Reset(); // reset animation
            }
		}
		
		else if(a_phase == "explode" && m_phase != a_phase)
		{
			if(m_soundEffectIdle && m_soundEffectIdle.audio.isPlaying)
            {
				m_soundEffectIdle.audio.Stop();
			}

            if(m_pfxIdle) 
            {
                m_pfxIdle.GetComponent<PFXTimed>().m_timerEnabled = true;
            }

			if(m_indexID != 13 && m_soundEffectAttacking && m_soundEffectAttacking.audio.isPlaying) // 13 has effect sound looped
            {
				m_soundEffectAttacking.audio.Stop();
			}

            if(m_indexID == 12) // explode
            {
                if(m_pfxAttacking1)
                {
                    m_pfxAttacking1.GetComponent<PFXTimed>().m_timerEnabled = true;
                }

                if(m_pfxAttacking2)
                {
                    m_pfxAttacking2.GetComponent<PFXTimed>().m_timerEnabled = true;
                }
            }

            if(m_pfxOnTouch)
            {
                m_pfxOnTouch.GetComponent<PFXTimed>().Reset();
            }
		}
		
		m_phase = a_phase;
	}
	
	/// <summary>
	/// Sets the playback speed of every clip on the animation object once, before Start.
	/// </summary>
	void Awake() 
	{
        // set animation speed
		if(m_animation)
        {
			foreach (AnimationState legAnim in m_animation.animation)
            {
				legAnim.speed = m_animationSpeed;
			}
		} 
	}
	
	/// <summary>
	/// Both paths end the same way: while exploding they pulse damage and call Kill once
	/// m_exhaustedTimer passes its maximum.
	/// </summary>
	void Update ()
	{
        if(m_autoKill)
        {
            // m_damageDelay grows at m_damageDelayInc per second and drives both the warning pitch
            // and the fuse. For example, with increment 1.0 and max 0.5, the pitch rises from 1.0
            // to 3.0 over half a second, then the item explodes. Once exploding, only the repeat
            // timer below advances it.
            if(m_phase != "explode")
            {
                m_damageDelay += m_damageDelayInc * Time.deltaTime;
            }
            float t_pitchPercentage = m_damageDelay/m_damageDelayMax;
            float t_pitchValue = 1.0f + 2.0f * t_pitchPercentage;

            if(m_soundEffectInRadius)
            {
                if(m_soundEffectInRadius.audio.isPlaying)
                {
                    m_soundEffectInRadius.audio.pitch = t_pitchValue;
                }
            }

            if(m_damageDelay > m_damageDelayMax) // explode
            {
                Phase("explode");
            }
            
            // REMOVE MISSING AND DEAD ENEMIES FROM LIST
            for(int i = m_enemies.Count - 1; i >= 0; i--)
            {
                GameObject t_enemy = m_enemies[i] as GameObject;
                // The loop runs from the end, so RemoveAt only shifts entries that have already
                // been checked.
                if(!t_enemy || t_enemy.GetComponent<AI>().IsDead())
                {
                    m_enemies.RemoveAt(i);
                }
            }
            
            if(m_phase == "explode") // do damage to enemies
            {
                // Damage repeats each time the accumulator passes the maximum. When the fuse
                // itself triggered the explosion, the value is already over the maximum, so the
                // first pulse lands in the same frame; with increment 1.0 and max 0.5, later
                // pulses follow every half second.
                m_damageDelay += m_damageDelayInc * Time.deltaTime;
                
                if(m_damageDelay > m_damageDelayMax) // apply delayed damage
                {
                    for(int i=0;i<m_enemies.Count;i++)
                    {    
                        GameObject t_enemy = m_enemies[i] as GameObject;
                        if(t_enemy)
                        {
                            string t_deathPhase = "normal";
                            if(m_indexID == 13)
                            {
                                t_deathPhase = "chemical";
                            }
                            
                            // Dividing by the list size keeps each pulse at m_damageAmount in
                            // total, however many enemies are in range.
                            t_enemy.GetComponent<AI>().TakeDamage(m_damageAmount/m_enemies.Count,gameObject,t_deathPhase,m_indexID);

                            if(t_enemy.GetComponent<AI>().m_health <= 0)
                            {
                                m_numberOfKills++;
                            }
                            
                            // With five or more enemies in range, the achievement for ID 13 or 12
                            // is requested on every hit, through the object tagged "OpenfeintObj".
                            if(m_enemies.Count >= 5)
                            {
                                if(m_indexID == 13) // chemical bomb
                                {
                                    GameObject.FindWithTag("OpenfeintObj").GetComponent<OpenFeintDOA>().UnlockAchievement(OpenFeintDOA.ACHIEVEMENTS.M5_CHEMICAL_BOMB); // achievement
                                }
                                else if(m_indexID == 12) // proximity mine
                                {
                                    GameObject.FindWithTag("OpenfeintObj").GetComponent<OpenFeintDOA>().UnlockAchievement(OpenFeintDOA.ACHIEVEMENTS.M12_PROXIMITY_MINE); // achievement
                                }
                            }
                        }
                    }
                    
                    // Reset so the next pulse waits a full m_damageDelayMax / m_damageDelayInc
                    // seconds.
                    m_damageDelay = 0.0f;
                }
                
                // Counts the total time spent exploding, independent of the pulses.
                m_exhaustedTimer += 1.0f * Time.deltaTime;
                
                if(m_exhaustedTimer > m_exhaustedTimerMax)
                {
                    Kill();	
                }
            }
        }
        
        // standard item use - not auto kill
        else
        {
            if(m_activated)
            {
                // ANIMATE FORWARD AND BACKWARD
                if(m_moveTo)
                {
                    // The offsets cancel every two frames, so the item jitters in place without
                    // drifting.
                    transform.position += m_moveVector;
                    m_moveTo = false;
                }
                else
                {
                    transform.position -= m_moveVector;
                    m_moveTo = true;
                }

                // The sound and material are checked before they are changed, so only the first
                // frame with enemies in range alters them.
                if(m_enemies.Count > 0)
                {
                    if(m_soundEffectInRadius) 
                    {
                        if(!m_soundEffectInRadius.audio.isPlaying)
                        {
                            m_soundEffectInRadius.audio.Play();
                        }
                    }

                    if(m_radiusVisual && m_proximityActiveMaterial)
                    {
                        if(m_radiusVisual.renderer.material != m_proximityActiveMaterial)
                        {
                            m_radiusVisual.renderer.material = m_proximityActiveMaterial;
                        }
                    }

                    if(m_indexID == 12) // proximity mine
                    {
                        if(m_pfxAttacking1)
                        {
                            m_pfxAttacking1.GetComponent<PFXTimed>().m_timerEnabled = true; // reset animation timer
                        }

                        if(m_pfxAttacking2)
                        {
                            m_pfxAttacking2.GetComponent<PFXTimed>().Reset(); // reset animation
                        }
                    }
                }
                else
                {
                    if(m_soundEffectInRadius) 
                    {
                        if(m_soundEffectInRadius.audio.isPlaying)
                        {
                            m_soundEffectInRadius.audio.Stop();
                        }
                    }

                    // Emptying the range resets the accumulator, so the proximity fuse starts
                    // again from zero when enemies return.
                    m_damageDelay = 0.0f;

                    if(m_radiusVisual && m_storedMaterial)
                    {
                        if(m_radiusVisual.renderer.material != m_storedMaterial)
                        {
                            m_radiusVisual.renderer.material = m_storedMaterial;
                        }
                    }

                    if(m_indexID == 12) // proximity mine
                    {
                        if(m_pfxAttacking1)
                        {
                            m_pfxAttacking1.GetComponent<PFXTimed>().Reset(); // reset animation
                        }

                        if(m_pfxAttacking2)
                        {
                            m_pfxAttacking2.GetComponent<PFXTimed>().m_timerEnabled = true; // reset animation timer
                        }
                    }
                } 
                
                // REMOVE MISSING ENEMIES FROM LIST
                for(int i=0;i<m_enemies.Count;i++)
                {    
                    GameObject t_enemy = m_enemies[i] as GameObject;
                    if(!t_enemy)
                    {
                        m_enemies.RemoveAt(i);
                        // Stepping i back revisits the index that the next entry has shifted into,
                        // so no entry is skipped.
                        i--;
                    }
                    else
                    {
                        if(t_enemy.GetComponent<AI>().IsDead())
                        {
                            m_enemies.RemoveAt(i);
                            i--;
                        }
                    }
                }

                // COUNTDOWN TO EXPLODE
                if(m_phase == "active" && m_countDownToExplodeMax != -1.0f)
                {
                    // Counts only time spent in "active"; a max of 3.0 explodes after three
                    // seconds whether or not enemies are near.
                    m_countDownToExplode += 1.0f * Time.deltaTime;

                    if(m_countDownToExplode > m_countDownToExplodeMax) // auto activate explode
                    {
                        Phase("explode");
                        // Setting the max back to -1 keeps the countdown from running again.
                        m_countDownToExplodeMax = -1.0f;
                    }
                }
                
                // EXPLODE ON PROXIMITY TO ENEMY
                if(m_explodeOnProximityCollision 
                   && m_phase != "explode" 
                   && m_enemies.Count > 0)
                {
                    // The fuse advances only while enemies are in range, and the else branch above
                    // resets it when they leave. With increment 1.0 and max 0.5, the item explodes
                    // after enemies have stayed in range for half a second.
                    m_damageDelay += m_damageDelayInc * Time.deltaTime;
                    float t_pitchPercentage = m_damageDelay/m_damageDelayMax;
                    float t_pitchValue = 1.0f + 2.0f * t_pitchPercentage;

                    if(m_soundEffectInRadius)
                    {
                        if(m_soundEffectInRadius.audio.isPlaying)
                        {
                            m_soundEffectInRadius.audio.pitch = t_pitchValue;
                        }
                    }

                    if(m_damageDelay > m_damageDelayMax) // explode
                    {
                        Phase("explode");
                    }
                }
                
                if(m_phase == "explode") // do damage to enemies
                {
                    // Same pulse schedule and exhaustion timer as the AutoKill explosion block.
                    m_damageDelay += m_damageDelayInc * Time.deltaTime;
                    
                    if(m_damageDelay > m_damageDelayMax) // apply delayed damage
                    {
                        for(int i=0;i<m_enemies.Count;i++)
                        {    
                            GameObject t_enemy = m_enemies[i] as GameObject;
                            if(t_enemy)
                            {
                                string t_deathPhase = "normal";
                                if(m_indexID == 13)
                                {
                                    t_deathPhase = "chemical";
                                }

                                t_enemy.GetComponent<AI>().TakeDamage(m_damageAmount/m_enemies.Count,gameObject,t_deathPhase,m_indexID);

                                if(t_enemy.GetComponent<AI>().m_health <= 0)
                                {
                                    m_numberOfKills++;
                                }
                                
                                if(m_enemies.Count >= 5)
                                {
                                    if(m_indexID == 13) // chemical bomb
                                    {
                                        GameObject.FindWithTag("OpenfeintObj").GetComponent<OpenFeintDOA>().UnlockAchievement(OpenFeintDOA.ACHIEVEMENTS.M5_CHEMICAL_BOMB); // achievement
                                    }
                                    else if(m_indexID == 12) // proximity mine
                                    {
                                        GameObject.FindWithTag("OpenfeintObj").GetComponent<OpenFeintDOA>().UnlockAchievement(OpenFeintDOA.ACHIEVEMENTS.M12_PROXIMITY_MINE); // achievement
                                    }
                                }
                            }
                        }
                        
                        m_damageDelay = 0.0f;
                    }
                    
                    m_exhaustedTimer += 1.0f * Time.deltaTime;
                    
                    if(m_exhaustedTimer > m_exhaustedTimerMax)
                    {
                        Kill();	
                    }
                }	
            }
        }
	}
	
	/// <summary>
	/// Unparents the on-touch and first attack effects and enables their timers, so they are not
	/// destroyed along with this object's children. For IDs 12 and 13 it then returns the object to
	/// the player, before destroying the component and its object.
	/// </summary>
	public void Kill()
	{
        if(m_pfxOnTouch) // remove explosion from dead mine
        {
            m_pfxOnTouch.GetComponent<PFXTimed>().m_timerEnabled = true;
            m_pfxOnTouch.transform.parent = null;
        }

        if(m_pfxAttacking1) // remove arcing from dead mine
        {
            m_pfxAttacking1.GetComponent<PFXTimed>().m_timerEnabled = true;
            m_pfxAttacking1.transform.parent = null;
        }

        if(m_indexID == 12)
        {
            GameObject.FindWithTag("Player").GetComponent<Player>().ReleaseProximityMine(gameObject);
        }
        else if(m_indexID == 13)
        {
            GameObject.FindWithTag("Player").GetComponent<Player>().ReleaseChemicalBomb(gameObject);
        }
        
        Destroy(this);
        Destroy(gameObject);	
	}
	
	/// <summary>
	/// Order matters: Phase resets the radius visual's rotation to identity, so the ID 12 tilt
	/// always ends at a fixed 90 degrees.
	/// </summary>
	public void Use()
	{
		Phase("active");

        if(m_indexID == 12 && m_radiusVisual)
        {
            m_radiusVisual.transform.Rotate(Vector3.left,90);
        }
		
		if(m_soundEffectDrop && !m_soundEffectDropHasPlayed)
        {
			m_soundEffectDrop.audio.Play();
			m_soundEffectDropHasPlayed = true;
		}
	}

	private void SetAnimation(string a_name,bool a_blend = true)
	{
		if(!m_animation)
        {
			return;
		}
		
		if(a_blend)
        {
			m_animation.animation.CrossFade(a_name);
		}	
		else
        {
			m_animation.animation.Play(a_name);
		}
	}
	
	/// <summary>
	/// Runs after Awake and before the first Update. Each configured effect or sound field is
	/// replaced by a clone parented to this object, so later Phase, Update and Kill calls act on
	/// the clones, not on the prefabs.
	/// </summary>
	void Start () 
	{
        RepositionGun(); // float visible gun to player view
        
        // Needs an object tagged "Scripts" with a WaveController. With a speed addition of 5 the
        // increment becomes 1.5, so a fuse with max 0.5 burns in about a third of a second.
        m_damageDelayInc = m_damageDelayInc + GameObject.FindWithTag("Scripts").GetComponent<WaveController>().GetSpeedAddition() * 0.1f; // damage delay

        #region new
        // PARTICLES

        // idle
        if(m_pfxIdle && m_pfxIdlePosition)
        {
            m_pfxIdle = Instantiate(m_pfxIdle, m_pfxIdlePosition.transform.position , Quaternion.identity) as GameObject;
            m_pfxIdle.GetComponent<PFXTimed>().m_timerEnabled = false;
            m_pfxIdle.GetComponent<PFXTimed>().m_dontDestroy = true;
            m_pfxIdle.transform.parent = gameObject.transform;
            m_pfxIdle.GetComponent<PFXTimed>().Reset(); // reset animation
        }

        // attacking 1
        if(m_pfxAttacking1 && m_pfxAttacking1Position)
        {
            m_pfxAttacking1 = Instantiate(m_pfxAttacking1, m_pfxAttacking1Position.transform.position , Quaternion.identity) as GameObject;
            m_pfxAttacking1.GetComponent<PFXTimed>().m_timerEnabled = false;
            m_pfxAttacking1.GetComponent<PFXTimed>().m_dontDestroy = true;
            m_pfxAttacking1.transform.parent = gameObject.transform;
        }

        // attacking 2
        if(m_pfxAttacking2 && m_pfxAttacking2Position)
        {
            m_pfxAttacking2 = Instantiate(m_pfxAttacking2, m_pfxAttacking2Position.transform.position , Quaternion.identity) as GameObject;
            m_pfxAttacking2.GetComponent<PFXTimed>().m_timerEnabled = false;
            m_pfxAttacking2.GetComponent<PFXTimed>().m_dontDestroy = true;
            m_pfxAttacking2.transform.parent = gameObject.transform;
        }

        // on touch
        if(m_pfxOnTouch && m_pfxOnTouchPosition)
        {
            m_pfxOnTouch = Instantiate(m_pfxOnTouch, m_pfxOnTouchPosition.transform.position , Quaternion.identity) as GameObject;
            m_pfxOnTouch.GetComponent<PFXTimed>().m_timerEnabled = false;
            m_pfxOnTouch.transform.parent = gameObject.transform;
        }



        if(m_radiusVisual) // turn off after reset
        {
            m_radiusVisual.renderer.enabled = false;
            // Stored so Update can restore it when no enemies remain in range.
            m_storedMaterial = m_radiusVisual.renderer.material;
        }

        // SOUNDS
		
		// idle sound
		if(m_soundEffectIdle) 
        {	
			m_soundEffectIdle = Instantiate(m_soundEffectIdle, transform.position , Quaternion.identity) as GameObject; // clone sound
			m_soundEffectIdle.transform.parent = gameObject.transform; // parent
			
			// The idle sound starts as soon as the item exists, before any Phase call.
			if(!m_soundEffectIdle.audio.isPlaying)
            {
				m_soundEffectIdle.audio.Play();
			}
		}
		
		// attacking sound
		if(m_soundEffectAttacking) 
        {
			m_soundEffectAttacking = Instantiate(m_soundEffectAttacking, transform.position , Quaternion.identity) as GameObject; // clone sound
			m_soundEffectAttacking.transform.parent = gameObject.transform; // parent
		}
		
		// sound in radius
		if(m_soundEffectInRadius) 
        {
			m_soundEffectInRadius = Instantiate(m_soundEffectInRadius, transform.position , Quaternion.identity) as GameObject; // clone sound
			m_soundEffectInRadius.transform.parent = gameObject.transform; // parent
		}
		
		// drop sound
		if(m_soundEffectDrop)
        {
			m_soundEffectDrop = Instantiate(m_soundEffectDrop, transform.position , Quaternion.identity) as GameObject; // clone sound
			m_soundEffectDrop.transform.parent = gameObject.transform; // parent
		}
        #endregion
	}
	
	/// <summary>
	/// Adds each enemy-tagged object only once, even when several of its colliders enter.
	/// </summary>
	void OnTriggerEnter(Collider collision) 
	{
		if(collision.gameObject.tag == "Enemy")
        {
			for(int i=0;i<m_enemies.Count;i++)
            {
				GameObject t_enemy = m_enemies[i] as GameObject;
				if(t_enemy == collision.gameObject)
                {
					return;
				}
			}
			m_enemies.Add(collision.gameObject);
		}	
	}
	void OnTriggerExit(Collider collision) 
	{
		if(collision.gameObject.tag == "Enemy")
        {	
			for(int i=0;i<m_enemies.Count;i++)
            {	
				GameObject t_enemy = m_enemies[i] as GameObject;
				if(t_enemy == collision.gameObject)
                {
					// Removes the first match; OnTriggerEnter keeps entries unique, so this is the
					// only one.
					m_enemies.Remove(t_enemy);
					return;
				}
			}
		}	
	}
}
