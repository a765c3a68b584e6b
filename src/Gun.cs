using UnityEngine;

public class Gun : MonoBehaviour
{

    //this is the id of the gun, used when we want to check this gun with another, used in the Player, "StopFiring" method.
    private int m_indexID;

    public GameObject m_soundEffectFire;
    public GameObject m_soundEffectBeforeFiring;

    private GameObject m_soundEffectBeforeFiringStore;


	/// <summary>
	/// The timer grows at three units per second, so a fire rate max of 0.5 is reached in about a
	/// sixth of a second.
	/// </summary>
	private float m_fireRate = 3.0f;    
	public float m_fireRateMax = 0.5f;

    public GameObject m_fireFromPos;
    public float m_fireRateReload;
    public int m_projectileAmmo;
    public int m_projectileClip;
    private float m_fireRateTimer;
    public GameObject m_projectile;

    private bool m_autoReloadHasOccured = true;
    public bool m_autoReload = true;

    public float m_exhaustedFireTime = 5.0f;

    public GameObject m_audioReload;

    private bool m_outOfAmmo;
    private GameObject m_player;
    public float m_bulletSpeed;

    private bool m_beingUsed;

    public Vector3 m_offsetGun = new Vector3(0, 0, 0);
    private Vector3 m_nullVector = new Vector3(0, 0, 0);	
	
    public GameObject m_pfxMuzzleFlash;
    public GameObject m_pfxMuzzleFlash2;

	public GameObject m_pfxShells;
    private GameObject m_pfxShellsStore;

    public bool m_pfxMuzzleFlashForward;

    public GameObject m_muzzleFlashLight;
    public GameObject m_muzzleFlashFloorLight;
    private GameObject m_muzzleFlashFloorLightStore;
    private float m_muzzleFlashLightDisplayTimer;
    private float m_muzzleFlashLightDisplayTimerMax = 0.1f;

	private GameObject m_scriptsObject;

    public bool m_pfxMuzzleFlashScale = true;
    public float m_pfxMuzzleFlashScaleXMin = -0.6f;
    public float m_pfxMuzzleFlashScaleXMax = 0.2f;
    public float m_pfxMuzzleFlashScaleZMin = -0.25f;
    public float m_pfxMuzzleFlashScaleZMax = 0.25f;

    private bool m_prevStoppedFiring = true;

    public float m_fireDelay = 0.5f;
    public bool m_requiresLaserSight = true;

    private bool m_beforeFiringActive = false;
    private float m_beforeFiringActiveTimer = 0.0f;
	private float m_beforeFiringActiveTimerMax = 0.35f;

    public float m_takeDamageRate = 1.0f;

    private string m_doubleAmmoItemID = "com.galderen.deadonarrival.doubleammo";
    //----------------------------------------------
    public void SetIndexID(int a_indexID)
    {
        m_indexID = a_indexID;
    }
    //----------------------------------------------
    public int GetIndexID()
    {
        return m_indexID;
    }
    //----------------------------------------------
    public bool IsOutOfAmmo()
    {
        return m_outOfAmmo;
    }
    //----------------------------------------------
    public void SetBeingUsed(bool a_value)
    {
        m_beingUsed = a_value;
    }
	//----------------------------------------------
	public bool GetBeingUsed()
	{
		return m_beingUsed;
	}
    //----------------------------------------------
    public int GetProjectileClip()
    {
        return m_projectileClip;
    }
    //----------------------------------------------
    public int GetProjectileAmmo()
    {
        return m_projectileAmmo;
    }
    //----------------------------------------------
    public void SetPlayer(GameObject a_player)
    {
        m_player = a_player;
    }
    //----------------------------------------------
    public bool IsAmmoFull()
    {
        if ((m_projectileAmmo == m_projectile.GetComponent<Projectile>().GetAmmo()) && (m_projectileClip == m_projectile.GetComponent<Projectile>().m_clip))
            return true;
        return false;
    }
    //----------------------------------------------
    public bool RequiresLaserSight()
    {
        return m_requiresLaserSight;
    }
	//----------------------------------------------
    //reposition the gun
	public void RepositionGun()
	{
        //if there is an offset then use it
        if (m_offsetGun != m_nullVector)
        {
            //reposition the gun
            Vector3 reposition = transform.localPosition;
            reposition.x += m_offsetGun.x;
            reposition.y += m_offsetGun.y;
            reposition.z += m_offsetGun.z;
            transform.localPosition = reposition;
        }	
		
		CheckFireDelay();
	}
    //----------------------------------------------
    public void Fire(GameObject a_player, GameObject a_target)
    {        
        m_player = a_player;

        if (m_outOfAmmo)
            return;

        // Both the fire interval and the reload time must have elapsed; a reload sets
        // m_fireRateReload, which blocks firing until the timer passes it.
        if (m_fireRateTimer > m_fireRateMax && m_fireRateTimer > m_fireRateReload)
        {
			//fire a bullet sound
            if (m_soundEffectBeforeFiring && !m_beforeFiringActive)
            {
			
				// Unity's overloaded bool conversion makes this true both when never created and
				// when the instance has been destroyed.
				if ( false == m_soundEffectBeforeFiringStore)
				{
					//instantiate
					m_soundEffectBeforeFiringStore = Instantiate(m_soundEffectBeforeFiring, transform.position, transform.rotation) as GameObject;
				}

                //do a play here
                m_beforeFiringActiveTimer += 1.0f * Time.deltaTime;
                // For the first 0.35 timer seconds only the wind-up sound plays and no bullet is
                // created; after that, firing proceeds until WindDown resets it.
                if (m_beforeFiringActiveTimer < m_beforeFiringActiveTimerMax)
				{
					if ( m_soundEffectBeforeFiringStore.GetComponent<SoundEffectFire>() )
					{
						m_soundEffectBeforeFiringStore.GetComponent<SoundEffectFire>().Play();
					}
				    return; // dont do anything else! just wind down the flame thrower
				}
                //do nothing else
                else
                {
                    m_beforeFiringActive = true;
                }
            }
			
			//fire a bullet
			if (m_projectile)
			{
              
                //add to stats
                if (m_scriptsObject) //should never be null!
                {
                    m_scriptsObject.GetComponent<Gameplay>().AddToBulletsFired();
                }

                m_autoReloadHasOccured = false;

                //create a bullet
                m_projectile.GetComponent<Projectile>().m_player = a_player;
				GameObject newBullet = Instantiate(m_projectile, m_fireFromPos.transform.position, m_fireFromPos.transform.rotation) as GameObject;

                // m_soundEffectFire must be assigned, or GetComponent here throws.
                if (m_soundEffectFire.GetComponent<MultiAudio>())
                {
                    m_soundEffectFire.GetComponent<MultiAudio>().Play();
                }
                else
                {
                    Instantiate(m_soundEffectFire, transform.position, transform.rotation);
                }

                //its a bullet so add muzzle flash
                GameObject newMuzzleFlash = null;
                if (m_pfxMuzzleFlash)
                {
                    //////every single bullet!

                    //muzzle flash
                    newMuzzleFlash = Instantiate(m_pfxMuzzleFlash, m_fireFromPos.transform.position, Quaternion.identity) as GameObject;

                    //attach the muzzle flash to the gun, this ensures it stays with the gun
                    newMuzzleFlash.transform.parent = gameObject.transform;

                    if (m_pfxMuzzleFlashScale)
                    {
                        //scale
                        Vector3 scaleMe = m_pfxMuzzleFlash.transform.localScale;
                        scaleMe.x += Random.Range(m_pfxMuzzleFlashScaleXMin, m_pfxMuzzleFlashScaleXMax);
                        scaleMe.z += Random.Range(m_pfxMuzzleFlashScaleZMin, m_pfxMuzzleFlashScaleZMax);
                        newMuzzleFlash.transform.localScale = scaleMe;
                    }	

                    //this is incorrect, if the player is rolling, we are not using the player forward for direction we really should be using some form of the cursor direction!
                    if (newMuzzleFlash && m_pfxMuzzleFlashForward)
                    {
                        //match the rotation and direction of the brooch
                        newMuzzleFlash.transform.forward = m_player.transform.forward;

                        //attach the muzzle flash to the projectile so the flame particles follow
                        if (m_indexID == 6)
                        {
                            newMuzzleFlash.transform.parent = newBullet.transform;
                        }
                    }
                }

                if (m_pfxMuzzleFlash2)
                {
                    //muzzle flash2
                    GameObject muzzleFlash2 = Instantiate(m_pfxMuzzleFlash2, m_fireFromPos.transform.position, Quaternion.identity) as GameObject;

                    //attach the muzzle flash to the gun, this ensures it stays with the gun
                    muzzleFlash2.transform.parent = gameObject.transform;

                    if (muzzleFlash2 && m_pfxMuzzleFlashForward)
                    {
                        //match the rotation and direction of the brooch
                        muzzleFlash2.transform.forward = m_player.transform.forward;
                    }
                }

                if (m_muzzleFlashFloorLight)
                {
					//muzzle flash floor light
                    m_muzzleFlashFloorLightStore = Instantiate(m_muzzleFlashFloorLight, new Vector3(transform.position.x, 0.3f, transform.position.z), m_muzzleFlashFloorLight.transform.rotation) as GameObject;
                }

                if (m_muzzleFlashLight)
                {
                    //set up a muzzle flash for the flame thrower
                    GameObject lightExplosion = Instantiate(m_muzzleFlashLight, m_fireFromPos.transform.position, Quaternion.identity) as GameObject;

                    lightExplosion.transform.parent = gameObject.transform;
                }

				bool hasCollided = false;
				//determine direction to fire bullet
				Vector3 direction;

				GameObject dependentTarget = m_fireFromPos;
				bool firingReverseDirection = false;
				float bulletSpeed = m_bulletSpeed;

                float distanceFromTarget = 0.0f;

				if (a_target != null)
				{                    
					if (!a_target.GetComponent<AI>().IsDead())
					{												

						//calculate the direction
						direction = a_target.transform.position - a_player.transform.position;							

						float distance = direction.magnitude;

						//if the target is far away, switch projectiles direction when bullets hit close
						//quick hack 
						//the idea is that it is difficult to track opponents when they are far away
						//also it needs to appear to come from the player and then hit the opponent
						if ( distance > 20.0f )
						{
							//work backwards
							direction = -(a_player.transform.position - a_target.transform.position);

							distanceFromTarget = direction.magnitude;

							bulletSpeed -= bulletSpeed * 0.5f;
							dependentTarget = a_target;
							firingReverseDirection = true;
						  
                            hasCollided = true;

                            newBullet.GetComponent<Projectile>().SetHitPos(a_target.transform.position 
                                    + direction.normalized*6.5f);
						}
						//target is closer use normal shooting direction
						else
						{
							direction = a_player.transform.forward;
						}
					}
					else
					{
						direction = a_player.transform.forward;
					}
				}
				else
				{
					direction = a_player.transform.forward;
				}

				// Speed is scaled by 100, so a bullet speed of 0.4 gives a vector of length 40.
				direction = direction.normalized * (bulletSpeed * 100.0f);

                newBullet.GetComponent<Projectile>().SetGunID(m_indexID);

                //raycast the first possible surface and damage the opponent
                Vector3 raycastDirection = direction;
                Vector3 raycastStart = m_player.transform.position;
                // Only layer 8 is tested by the hit casts.
                int layerClip = (1 << 8); //player clip, this is map + the opponent the player is going up against

                ///////////////
                //multi hits
				if ( m_indexID == 8) //railgun
				{
                    //cast a ray ending at the player
                    RaycastHit[] hits;
                    // RaycastAll returns hits in no guaranteed order, so the two hits kept are not
                    // necessarily the nearest.
                    hits = Physics.RaycastAll(raycastStart, raycastDirection, 200f, layerClip); //only a max of 200 meters                    

                    int maxHits = 2;
                    for (int i = 0; i < hits.Length; )
                    {
                        RaycastHit hit = hits[i];

                        Vector3 hitPosDirection = hit.point - a_player.transform.position;

                        hasCollided = true;

                        a_target = hit.transform.gameObject;
                        newBullet.GetComponent<Projectile>().SetHitPos(hit.point 
                                        + hitPosDirection.normalized*6.5f);
                        distanceFromTarget = hit.distance;

                        // Only an enemy (an object with AI) is damaged; map geometry is passed.
                        if (hasCollided && a_target && a_target.GetComponent<AI>())
                        {
                            a_target.GetComponent<AI>().QueueProjectileToHit(newBullet.GetComponent<Projectile>().m_damage, newBullet.gameObject, newBullet.GetComponent<Projectile>().m_hitStatus, distanceFromTarget * m_takeDamageRate);
                        }

                        i++;
                        // Gun ID 8 damages at most two objects per shot; setting i past the length
                        // ends the loop.
                        if (i >= maxHits)
                        {
                            i = hits.Length + 1; //break the loop
                        }
                    }
				}
                else
                {
                RaycastHit shot = new RaycastHit();

                    if (Physics.Linecast(raycastStart, raycastStart + raycastDirection, out shot, layerClip) ) //per bullet raycast
                    {
                        Vector3 hitPosDirection = shot.point - a_player.transform.position;

                        hasCollided = true;

                        a_target = shot.transform.gameObject;
                        newBullet.GetComponent<Projectile>().SetHitPos(shot.point 
                                        + hitPosDirection.normalized*6.5f);

                        distanceFromTarget = shot.distance;
                    }

                    if (hasCollided && a_target)
                    {
						// Gun ID 3 still queues damage but does not mark the bullet as having
						// collided.
						if (m_indexID != 3)
						{
							newBullet.GetComponent<Projectile>().HasCollidedWithEnemy(true);
						}

                        // a_target may still be the original aimed target if the line hit nothing
                        // but the far-target branch set hasCollided; map geometry takes no damage.
                        if (a_target.GetComponent<AI>())
                        {
                            a_target.GetComponent<AI>().QueueProjectileToHit(newBullet.GetComponent<Projectile>().m_damage, newBullet.gameObject, newBullet.GetComponent<Projectile>().m_hitStatus,distanceFromTarget * m_takeDamageRate);
                        }
                    }

                }

                //default bullet direction
                newBullet.GetComponent<Projectile>().SetDirection(new Vector3(direction.x, 0.0f, direction.z));

                //reset
                m_fireRateTimer = 0.0f;
				m_fireRateReload = 0.0f;

                //change ammo
                m_projectileClip--;

                //auto reload if the clip is empty
                if (m_projectileClip <= 0)
                {
                    Reload();
                }

                //update players gun display too
                if (m_player)
                {
                    m_player.GetComponent<Player>().WeaponsStatsDisplay();
                }
            }
        }
	}
    //--------------------------------
    public void ReloadManual()
    {
        if (!m_autoReload)
            return;

        // Puts the timer one second before the reload time ends. Clamped at zero so a short reload
        // never makes the timer negative.
        m_fireRateTimer = m_fireRateReload - 1.0f;
        if (m_fireRateTimer < 0.0f)
			m_fireRateTimer = 0.0f;
        m_fireRateReload = 0.0f;

        Reload();

        //update players gun display too
        if (m_player)
        {
            m_player.GetComponent<Player>().WeaponsStatsDisplay();
        }
    }
	//------------------------
	private void Reload()
	{
		bool reloaded = false;
        m_autoReloadHasOccured = true;

		// A full clip returns early, so WindDown, the reload sound and the reload timer are
		// skipped.
		if (m_projectileClip == m_projectile.GetComponent<Projectile>().m_clip)
        {
            //its full
            return;
        }

        //infinite ammo
		if (m_projectileAmmo == -1)
		{
			m_projectileClip = m_projectile.GetComponent<Projectile>().m_clip;
			reloaded = true;
		}
		//clip is empty with ammo of atleast 1
		//clip could be
		//switching back to weapon with empty clip with ammo
		//emptied a clip with ammo
		else if (m_projectileAmmo > 0)
		{
			int bulletAmountToReload = 0;
			int projectileClip = m_projectile.GetComponent<Projectile>().m_clip;
			// Example: clip capacity 30, 12 left, 50 in reserve gives 18 reloaded, clip 30,
			// reserve 32.
			bulletAmountToReload = projectileClip - m_projectileClip;

			//check clip
			if (m_projectileAmmo > bulletAmountToReload)
			{
				m_projectileClip += bulletAmountToReload;
			}
			else
			{
				m_projectileClip += m_projectileAmmo;
			}
			// The full shortfall is subtracted even when the reserve was smaller, then clamped at
			// zero; e.g. reserve 5 and shortfall 18 leaves clip +5 and reserve 0.
			m_projectileAmmo -= bulletAmountToReload;
			
			if (m_projectileAmmo < 0)
			{
				m_projectileAmmo = 0;
			}
			
			reloaded = true; 
		}
		else
		{
			//out of bullets
			if (m_projectileClip <= 0)
			{
				m_outOfAmmo = true;

                //switch weapons primary/secondary
                if (m_player)
                {
                    m_player.GetComponent<Player>().SwitchWeaponFocus(true, true);
                }
			}						
		}
		
						
		if (reloaded == true)
		{
			//reloading
			m_fireRateReload = m_projectile.GetComponent<Projectile>().m_reloadRate;
			
			if (m_audioReload)
				m_audioReload.audio.Play();		
		}

        WindDown();
	}
    //----------------------------------------------
    public void ReloadAuto()      
    {
        // An unused gun only keeps its timer near the end of any reload; auto-reload applies only
        // to the held gun.
        if (!m_beingUsed)
        {
            m_fireRateTimer = m_fireRateReload - 1.0f;
            if (m_fireRateTimer < 0.0f)
                m_fireRateTimer = 0.0f;
            return;
        }

        //checks
        if (m_fireRateTimer < m_exhaustedFireTime
            || m_autoReloadHasOccured)
            return;

        m_fireRateTimer = m_fireRateReload - 1.0f;
        if (m_fireRateTimer < 0.0f)
            m_fireRateTimer = 0.0f;

        
        if (!m_autoReload)
            return;

        m_autoReloadHasOccured = true;
        bool reloaded = false;
        
        if (m_projectileClip == m_projectile.GetComponent<Projectile>().m_clip)
        {
            //its full
            return;
        }

        //infinite ammo
        if (m_projectileAmmo == -1)
        {
            m_projectileClip = m_projectile.GetComponent<Projectile>().m_clip;
            reloaded = true;
        }
        //clip is empty with ammo of atleast 1
        //clip could be
        //switching back to weapon with empty clip with ammo
        //emptied a clip with ammo
        else if (m_projectileAmmo > 0)
        {
            int bulletAmountToReload = 0;
            int projectileClip = m_projectile.GetComponent<Projectile>().m_clip;
            bulletAmountToReload = projectileClip - m_projectileClip;

            //check clip
            if (m_projectileAmmo > bulletAmountToReload)
            {
                m_projectileClip += bulletAmountToReload;
            }
            else
            {
                m_projectileClip += m_projectileAmmo;
            }
            m_projectileAmmo -= bulletAmountToReload;

            if (m_projectileAmmo < 0)
            {
                m_projectileAmmo = 0;
            }

            reloaded = true;
        }
        else
        {
            //out of bullets
            if (m_projectileClip <= 0)
            {
                m_outOfAmmo = true;
				
				//switch weapons primary/secondary
				if (m_player)
				{
					m_player.GetComponent<Player>().SwitchWeaponFocus(true, true);
				}
            }

        }


        if (reloaded == true)
        {
            //reloading
            m_fireRateReload = m_projectile.GetComponent<Projectile>().m_reloadRate;

            if (m_audioReload)
            {
                //check it's not already playing
                if (!m_audioReload.audio.isPlaying)
                    m_audioReload.audio.Play();
            }
        }

        WindDown();

        //update players gun display too
        if (m_player)
        {
            m_player.GetComponent<Player>().WeaponsStatsDisplay();
        }
	}
    //----------------------------------------------
    private void WindDown()
    {
        m_beforeFiringActive = false;
        m_beforeFiringActiveTimer = 0.0f;

        if (m_soundEffectBeforeFiringStore)
        {
            Destroy(m_soundEffectBeforeFiringStore.gameObject);
            Destroy(m_soundEffectBeforeFiringStore);
        }

        m_soundEffectBeforeFiringStore = null;
    }
    //----------------------------------------------
    private void CheckFireDelay()
    {
        //mobile
        GameObject thumbRight = GameObject.FindWithTag("ThumbRight");
        if (thumbRight)
        {
            thumbRight.GetComponent<ThumbRight>().SetFireDelay(m_fireDelay);
        }

        //xperia
        GameObject xperiaController = GameObject.FindWithTag("XperiaController");
        if (xperiaController)
        {
            xperiaController.GetComponent<XperiaControls>().SetFireDelay(m_fireDelay);
        }
    }
    //----------------------------------------------
    // Use this for initialization
	void Start () 
	{
		// Repositioning adds the offset to the current local position, so each call shifts the gun
		// again.
		RepositionGun();

        m_scriptsObject = GameObject.FindWithTag("Scripts");

        if (m_pfxShells)
        {
            //copy of the shells
            m_pfxShellsStore = Instantiate(m_pfxShells, transform.position, m_pfxShells.transform.rotation) as GameObject;

            //attach the shells to the gun, this ensures they stay with the gun
            m_pfxShellsStore.transform.parent = transform;
        }

        //double ammo item check
        GameObject constantObj = GameObject.FindWithTag("ConstantObj");
        if (constantObj && constantObj.GetComponent<ConstantObj>().CheckItemZBucksIsUnlocked(m_doubleAmmoItemID) && m_projectileAmmo != -1)
        {
            // Double ammo doubles a real reserve once at start; the clip is unchanged.
            m_projectileAmmo = m_projectileAmmo * 2;
            m_player = GameObject.FindWithTag("Player");
            if (m_player)
            {
                //update players gun display too
                if (m_player)
                {
                    m_player.GetComponent<Player>().WeaponsStatsDisplay();
                }
            }
        }

        //do this so the weapons can start firing straight away without needing to reload
        m_fireRateTimer = m_fireRateReload - 1.0f;
        if (m_fireRateTimer < 0.0f)
            m_fireRateTimer = 0.0f;

	}

    // Update is called once per frame
	void Update () 
	{
        m_fireRateTimer += m_fireRate * Time.deltaTime;

        ReloadAuto();

		if (m_outOfAmmo && m_player)
        {
        }

        // A live floor-light instance means a shot just fired; the player's shadow is hidden and
        // shell emission runs while it exists.
        if (m_muzzleFlashFloorLightStore)
        {
            //turn off the shadow
            if (m_player)
            {
                m_player.GetComponent<Player>().SetShadow(false);
            }

            //enable emission
            if (m_pfxShellsStore)
            {
                m_pfxShellsStore.particleEmitter.emit = true;
            }
        }
        else
        {
            //turn on the shadow
            if (m_player)
            {
                m_player.GetComponent<Player>().SetShadow(true);
            }

            //no emission
            if (m_pfxShellsStore)
            {
                m_pfxShellsStore.particleEmitter.emit = false;
            }
        }


        // Gun ID 2 handles sounds on the edges of the stop-firing flag: the wind-up sound on
        // starting, the reload sound on stopping.
        if ((m_indexID == 2) && (m_beingUsed)) //flame thrower
        {
            if (!m_scriptsObject.GetComponent<Gameplay>().GetStoppedFiring() && m_prevStoppedFiring)
            {
                if (!m_soundEffectBeforeFiringStore)
                {
                        //instantiate
                        m_soundEffectBeforeFiringStore = Instantiate(m_soundEffectBeforeFiring, transform.position, transform.rotation) as GameObject;
                }

                //check that the before firing stuff is not playing instead of the gunfire
                if (m_soundEffectBeforeFiringStore && !m_soundEffectBeforeFiringStore.audio.isPlaying)
                {
                    Destroy(m_soundEffectBeforeFiringStore.gameObject);
                    Destroy(m_soundEffectBeforeFiringStore);
                }
            }
            else if (m_scriptsObject.GetComponent<Gameplay>().GetStoppedFiring() && !m_prevStoppedFiring)
            {
                //check it's not already playing
                if (m_audioReload && !m_audioReload.audio.isPlaying)
                    m_audioReload.audio.Play();
            }
        }

        //destroy it if it's not playing
        if (m_soundEffectBeforeFiringStore && !m_soundEffectBeforeFiringStore.audio.isPlaying)
        {
            Destroy(m_soundEffectBeforeFiringStore.gameObject);
            Destroy(m_soundEffectBeforeFiringStore);
        }

        // Stored for edge detection against next frame's value; the Scripts object must exist or
        // this throws each frame.
        m_prevStoppedFiring = m_scriptsObject.GetComponent<Gameplay>().GetStoppedFiring();


    }
    //---------------

}
