/*
 * Trigger volume around a player that tracks nearby entrances, shop items and fallen players.
 * Entering an EntryPoint adds the parent to that entrance's m_players and sets m_playerInRadius
 * for EntryPoint.OnGUI. Doors, guns and gun boxes go to BuyBtn only for the player Gameplay
 * returns, and are cleared on exit. Staying in contact with a dead player fills a revive bar at 25
 * units per second and revives them on reaching m_reviveDisplayWidthStore.
 */
using UnityEngine;

public class EntryPointRepairRadius : MonoBehaviour 
{
	public GameObject m_parent;	
	public GameObject m_entryPoint;
	private bool m_playerInRadius;
    private GameObject m_inGameMenu;
    private GameObject m_scripts;
    
     //called in awake()
    void Awake()
    {
        m_inGameMenu = GameObject.FindWithTag("InGameMenu");
        m_scripts = GameObject.FindWithTag("Scripts");
    }
    
    /// <summary>
    /// Revive progress shared by all dead players touching this trigger; at the default 100 it
    /// takes 4 seconds.
    /// </summary>
    float m_reviveDisplayWidth ;
    public float m_reviveDisplayWidthStore = 100.0f;
    void OnTriggerStay(Collider a_collider)
    {

         if( a_collider.gameObject.tag == "Player" )
         {
            if(a_collider.gameObject.GetComponent<Player>().GetIsDead())
            {
                
                m_reviveDisplayWidth = m_reviveDisplayWidth +  25.0f * Time.deltaTime;
                
                if(m_reviveDisplayWidth >= m_reviveDisplayWidthStore)
                {
                    a_collider.gameObject.GetComponent<Player>().Revive();
                    m_reviveDisplayWidth = 0;
                }
            }
            
            // At game over, progress is cleared every step.
            if(GameObject.FindWithTag("Scripts").GetComponent<Gameplay>().GetGameOver())
            {
                m_reviveDisplayWidth = 0.0f;
            }

         }

    }
	
	public bool IsPlayerInRadius()
	{
		return m_playerInRadius;
	}
	
	void OnTriggerEnter( Collider a_collider )
	{
        // Entries made while the parent is dead, paused or behind an advert are not registered,
        // though exits still remove.
        if(m_parent.GetComponent<Player>().GetIsDead() || 
           m_inGameMenu.GetComponent<InGameMenu>().IsPaused() ||
           m_scripts.GetComponent<Adverts>().IsAdvertShowing()
           )
            return;     
    
		if( a_collider.gameObject.tag == "EntryPoint" )
		{   
			m_playerInRadius = true;
			m_entryPoint = a_collider.gameObject;
	        a_collider.gameObject.GetComponent<EntryPoint>().m_players.Add( m_parent );
		}
		else
		if( a_collider.gameObject.tag == "Door" && (m_parent == GameObject.FindWithTag("Scripts").GetComponent<Gameplay>().GetPlayer()))
		{
			// A door is offered only while the Door on its parent reports active.
			if(a_collider.gameObject.transform.parent.GetComponent<Door>().GetActive())
            {
                GameObject.FindWithTag( "Scripts" ).GetComponent<BuyBtn>().SetObject(a_collider.gameObject);
            }
		}else
        
        if( a_collider.gameObject.tag == "BuyGun" && (m_parent == GameObject.FindWithTag("Scripts").GetComponent<Gameplay>().GetPlayer()) )
		{
			GameObject.FindWithTag( "Scripts" ).GetComponent<BuyBtn>().SetObject(a_collider.gameObject);
		}else
        
        
        if( a_collider.gameObject.tag == "GunBox" && (m_parent == GameObject.FindWithTag("Scripts").GetComponent<Gameplay>().GetPlayer()) )
		{
			GameObject.FindWithTag( "Scripts" ).GetComponent<BuyBtn>().SetObject(a_collider.gameObject);
            a_collider.GetComponent<GunBox>().SetAnimation("open");
		}
        
        
	}
    
    void OnTriggerExit( Collider a_collider )
	{

		if( a_collider.gameObject.tag == "EntryPoint" )
		{
			m_playerInRadius = false;
			m_entryPoint = null;
            a_collider.gameObject.GetComponent<EntryPoint>().m_players.Remove( m_parent );
		}else
		if( a_collider.gameObject.tag == "Door" && (m_parent == GameObject.FindWithTag("Scripts").GetComponent<Gameplay>().GetPlayer()) )
		{
			GameObject.FindWithTag( "Scripts" ).GetComponent<BuyBtn>().SetObject(null);
		}else
		if( a_collider.gameObject.tag == "BuyGun" && (m_parent == GameObject.FindWithTag("Scripts").GetComponent<Gameplay>().GetPlayer()) )
		{
			GameObject.FindWithTag( "Scripts" ).GetComponent<BuyBtn>().SetObject(null);
		}else
		if( a_collider.gameObject.tag == "GunBox" && (m_parent == GameObject.FindWithTag("Scripts").GetComponent<Gameplay>().GetPlayer()) )
		{
			GameObject.FindWithTag( "Scripts" ).GetComponent<BuyBtn>().SetObject(null);
			a_collider.GetComponent<GunBox>().SetAnimation("close");
		}
        
        
        // A dead player leaving clears the revive progress.
        if( a_collider.gameObject.tag == "Player" )
         {
            if(a_collider.gameObject.GetComponent<Player>().GetIsDead())
            {
                m_reviveDisplayWidth = 0.0f;    
            }

         }
	}
    public Texture2D m_reviveBar;
    public Texture2D m_reviveBarOverlay;
    
    void OnGUI()
    {
         // The bar is drawn only while progress is above zero.
         if( m_reviveDisplayWidth <= 0 )
         return;
        
        // x is half the screen width minus 0.9 of the bar width and y is 40% down, then
        // GameSettings scales it.
        Vector2 pos = new Vector2(Screen.width * 0.5f - m_reviveDisplayWidthStore * 0.9f,Screen.height * 0.40f );
		pos =  GameObject.FindWithTag("Scripts").GetComponent<GameSettings>().CorrectSizeBasedOnRatio(pos);
		
		Rect rect = new Rect(pos.x , pos.y , m_reviveDisplayWidthStore, 3);
		GUI.DrawTexture(rect, m_reviveBarOverlay);	
		// Fill fraction, e.g. 50 of 100 draws half the bar.
		float revivePercent =  m_reviveDisplayWidth / m_reviveDisplayWidthStore;
		rect = new Rect(pos.x , pos.y ,  m_reviveDisplayWidthStore * revivePercent, 3);
		GUI.DrawTexture(rect, m_reviveBar);
		
		
		rect = new Rect(pos.x , pos.y  + 5 , m_reviveDisplayWidthStore, 20);
		GUI.Label(rect, "Reviving");
        
    }
}
