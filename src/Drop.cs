/*
 * A weapon that drops items rather than shooting. It holds the next drop item pre-instantiated as
 * its own child. Fire moves that item under the player, releases it and registers mine or bomb
 * indexes with Player. It then uses a round and either creates the next item or, on the last
 * round, switches the player's weapon. m_isFiring allows one drop per press until Gameplay reports
 * firing stopped. Start doubles capacity when ConstantObj reports the item in m_doubleAmmoItemID
 * unlocked. Update keeps an idle item pinned to the weapon.
 */
using UnityEngine;

public class Drop : MonoBehaviour
{
    private int m_indexID;

    public float m_fireDelay;

    /// <summary>
    /// Rounds remaining; m_ammo is the capacity it is filled to in Start.
    /// </summary>
    private float m_ammoStore;

    public float m_ammo = 3;

    /// <summary>
    /// Set when the last round is used; Fire returns at once while it is true.
    /// </summary>
    private bool m_outOfAmmo;

    public bool m_usesAmmo = true;

    /// <summary>
    /// Blocks repeat drops until Gameplay reports firing has stopped, so one press drops one item.
    /// </summary>
    private bool m_isFiring = false;

    public GameObject m_dropItem;
    /// <summary>
    /// The next item to drop: a child of this weapon, kept at its position while idle.
    /// </summary>
    private GameObject m_dropItemStore;

    private GameObject m_player;

    private bool m_beingUsed = false;

    private GameObject m_scriptsObject;

    private string m_doubleAmmoItemID = "com.galderen.deadonarrival.doubleammo";

    /// <summary>
    /// Reference value for RepositionGun; Unity's Vector3 inequality is approximate, so tiny
    /// offsets count as zero.
    /// </summary>
    private Vector3 m_nullVector = new Vector3( 0.0f, 0.0f, 0.0f );
    public Vector3 m_offsetGun = new Vector3( 0.0f, 0.0f, 0.0f );

    //***
    public void SetIndexID( int a_indexID )
    {
        m_indexID = a_indexID;
    }

    //***
    public int GetIndexID()
    {
        return m_indexID;
    }

    //***
    public float GetAmmo()
    {
        return m_ammoStore;
    }

    public bool IsOutOfAmmo()
    {
        if ( m_ammoStore <= 0.0f )
        {
            return true;
        }

        return false;
    }

    //***
    public void SetPlayer( GameObject a_player )
    {
        m_player = a_player;
    }

    //***
    public void SetBeingUsed( bool a_value )
    {
        m_beingUsed = a_value;
    }

    //***
    public bool GetBeingUsed()
    {
        return m_beingUsed;
    }

    // reposition gun model according to offset
    public void RepositionGun()
    {
        // The offset is added to the current local position, so each call shifts the gun again;
        // Start calls it once.
        if ( m_offsetGun != m_nullVector )
        {
            Vector3 temp = transform.localPosition;
            temp.x += m_offsetGun.x;
            temp.y += m_offsetGun.y;
            temp.z += m_offsetGun.z;

            transform.localPosition = temp;
        }

        CheckFireDelay();
    }

    //***
    public bool IsAmmoFull()
    {
        // Exact float compare: after a double-ammo start m_ammo is 6, so 5 remaining is not full.
        if ( m_ammoStore == m_ammo )
        {
            return true;
        }

        return false;
    }

    //***
    public void Fire( GameObject a_player, GameObject a_target )
    {
        // don't fire is can't fire!
        if ( m_outOfAmmo )
        {
            return;
        }

        m_player = a_player; // store reference

        // Needs a prefab and a held item, else no drop happens; m_isFiring is still set below.
        if ( !m_isFiring && m_dropItem && m_dropItemStore )
        {

            // Placed at the player's position with y fixed at 1 and a random whole-degree yaw,
            // then detached so it no longer follows the weapon.
            m_dropItemStore.transform.position = new Vector3( m_player.transform.position.x, 1.0f, m_player.transform.position.z );
            m_dropItemStore.transform.rotation = Quaternion.identity;

            int rndRot = Random.Range( 0, 360 );
            m_dropItemStore.transform.Rotate( Vector3.up, rndRot );

            m_dropItemStore.GetComponent<DropItem>().SetIndexID( m_indexID );

            m_dropItemStore.GetComponent<DropItem>().Use();
            m_dropItemStore.transform.parent = null;

            // Indexes 12 and 13 are handed to Player as a proximity mine and a chemical bomb so it
            // can track the dropped object.
            if ( m_indexID == 12 )
            {
                m_player.GetComponent<Player>().RegisterProximityMine( m_dropItemStore );
            }

            if ( m_indexID == 13 )
            {
                m_player.GetComponent<Player>().RegisterChemicalBomb( m_dropItemStore );
            }

            // Trace with 3 rounds: drops leave 2, then 1, then 0. The third drop sets m_outOfAmmo
            // and switches the player's weapon instead of creating a new item.
            m_ammoStore--;

            if ( m_ammoStore <= 0 )
            {
                m_ammoStore = 0;

                m_outOfAmmo = true;

                if ( m_player )
                {
                    m_player.GetComponent<Player>().SwitchWeaponFocus( true, true );
                }
            }
            else
            {
                // replace bullet straight away
                m_dropItemStore = Instantiate( m_dropItem, this.transform.position, this.transform.rotation ) as GameObject;
                m_dropItemStore.transform.parent = this.transform;
            }
        }

        m_isFiring = true;

        if ( m_player )
        {
            m_player.GetComponent<Player>().WeaponsStatsDisplay();
        }
    }

    //***
    void CheckFireDelay()
    {
        // Pushes this weapon's delay to whichever fire controls exist in the scene.
        GameObject thumbStick = GameObject.FindWithTag( "ThumbRight" );
        if ( thumbStick )
        {
            thumbStick.GetComponent<ThumbRight>().SetFireDelay( m_fireDelay );
        }

        GameObject xperiaController = GameObject.FindWithTag( "XperiaController" );
        if ( xperiaController )
        {
            xperiaController.GetComponent<XperiaControls>().SetFireDelay( m_fireDelay );
        }
    }

    //***
    void Start()
    {
        RepositionGun();
        m_scriptsObject = GameObject.FindWithTag( "Scripts" );
        
        GameObject constantObj = GameObject.FindWithTag( "ConstantObj" );
        if ( constantObj && constantObj.GetComponent<ConstantObj>().CheckItemZBucksIsUnlocked( m_doubleAmmoItemID ) )
        {
            // Doubling happens before m_ammoStore is filled, so a default of 3 starts at 6 rounds.
            m_ammo = m_ammo * 2.0f;

            // player
            m_player = GameObject.FindWithTag( "Player" );
            if ( m_player )
            {
                m_player.GetComponent<Player>().WeaponsStatsDisplay();
            }
        }

        m_ammoStore = m_ammo;

        m_player = GameObject.FindWithTag("Player");

        m_dropItemStore = Instantiate( m_dropItem, this.transform.position, this.transform.rotation ) as GameObject;

        m_dropItemStore.transform.parent = this.transform;

        if ( m_player )
        { 
            m_player.GetComponent<Player>().WeaponsStatsDisplay();
        }
    }

    //***
    void Update()
    {
        if ( m_scriptsObject )
        {
            if ( m_scriptsObject.GetComponent<Gameplay>().GetStoppedFiring() )
            {
                if ( m_isFiring )
                {
                    m_isFiring = false;
                }
            }
        }

        // While its phase is "idle", the held item is snapped to the weapon's position each frame.
        if ( m_dropItemStore && m_dropItemStore.GetComponent<DropItem>() )
        {
            if ( m_dropItemStore.GetComponent<DropItem>().GetPhase() == "idle" )
            {
                m_dropItemStore.transform.position = this.transform.position;
            }
        }
    }
}
