/*
 * A door the player buys with in-game cash. Start appends the cost to the description and makes
 * the leaves triggers. OpenDoor checks the player's cash through Gameplay and pays. SetActive then
 * kills the blocking walls and makes the leaves solid on weak hinges. The next Update clears
 * BuyBtn's target once.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    private bool m_active = true;

    private bool m_opened;

    public string m_description = "Open this door for $";

    /// <summary>
    /// Walls killed when the door opens; each needs a Wall component.
    /// </summary>
    public GameObject[] m_collision;

    /// <summary>
    /// Price in player cash, appended to the description in Start.
    /// </summary>
    public int m_cost;

    private GameObject m_constantObj;

    //***
    public bool GetActive()
    {
        return m_active;
    }

    //***
    void Start()
    {
        // Start runs once, so the cost is appended once: a cost of 250 gives "Open this door for
        // $250".
        m_description += m_cost;

        // Closed leaves are triggers, so the m_collision walls do the blocking; the leaves only
        // become solid colliders when SetActive runs.
        transform.GetChild( 0 ).collider.isTrigger = true;

        // Child 1 is an optional second leaf; GetChild throws when the index is out of range, so
        // the child count is checked.
        if ( transform.childCount > 1 )
        {
            transform.GetChild( 1 ).collider.isTrigger = true;
        }

        m_constantObj = GameObject.FindWithTag( "ConstantObj" );
    }

    //***
    public string GetDescription()
    {
        if ( m_constantObj && m_constantObj.GetComponent<ConstantObj>().PlatformIs() == "Other" )
        {
            return m_description + " (Press \"E\")";
        }
        else
        {
            return m_description;
        }
    }

    public void Update()
    {
        if ( m_opened )
        {
            // m_opened together with m_active false means the door was just bought. The buy
            // button's target is cleared, then m_opened resets so this runs once.
            if ( m_active == false )
            {
                GameObject scripts = GameObject.FindWithTag( "Scripts" );
                scripts.GetComponent<BuyBtn>().SetObject( null );
                m_opened = false;
            }
        }
    }

    //***
    public bool OpenDoor()
    {
        if ( m_active == false )
        {
            return false;
        }

        // scripts
        GameObject scripts = GameObject.FindWithTag( "Scripts" );

        // game player
        GameObject gamePlayer = scripts.GetComponent<Gameplay>().GetPlayer();

        // Equal cash is enough: a cost of 250 with 250 cash opens the door and leaves 0. A failed
        // purchase returns false and changes nothing.
        if ( gamePlayer.GetComponent<Player>().GetCash() >= m_cost )
        {
            gamePlayer.GetComponent<Player>().SpendCash( m_cost );

            SetActive( false );

            return true;
        }

        return false;
    }

    //***
    public void SetActive( bool a_bool )
    {
        m_active = a_bool;

        foreach( GameObject wall in m_collision )
        {
            wall.GetComponent<Wall>().Kill();
        }

        // A break force of 1 lets almost any push snap the hinge, so the leaves fall away once
        // they are solid.
        transform.GetChild( 0 ).GetComponent<HingeJoint>().breakForce = 1.0f;
        transform.GetChild( 0 ).collider.isTrigger = false;

        if ( transform.childCount > 1 )
        {
            transform.GetChild( 1 ).GetComponent<HingeJoint>().breakForce = 1.0f;
            transform.GetChild( 1 ).collider.isTrigger = false;
        }

        m_opened = true;
    }
}
