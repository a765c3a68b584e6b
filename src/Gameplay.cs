/*
 * Tracks the round's game-over state and shooting statistics for the scene. Each frame, Update
 * runs a one-time Init that hides the score card, then checks every object tagged Player and
 * declares game over once none is alive. SetGameOver switches to the death light maps and shows
 * the score card only on the first change to game over. Gun reports fired shots through
 * AddToBulletsFired and reads the stopped-firing flag kept here.
 */
using UnityEngine;

public class Gameplay : MonoBehaviour {
	
	public GUISkin m_GUISkinInGame;

	public float m_deadSpeedMultiplier = 0.1f;
	
    private bool m_gameOver;
    private GameObject m_player;

    private GameObject m_statsObj;
    private float m_statsAlphaVal;
    private bool m_showDeadStats;

	public Vector2 m_textOffset = new Vector2(30,30);

	private bool m_init = true;

	//new stuff support
	private bool m_stoppedFiring = true;

	public GUITexture m_dialogBox;
	public GUIText m_dialogText;

	private GUITexture m_characterImage;
	
	//---------------------------
	public void SetPlayer(GameObject a_player)
	{
		m_player = a_player;
	}
	//---------------------------
	public GameObject GetPlayer()
	{
		return m_player;
	}
    //---------------------------
    public void AddToBulletsFired()
    {
        m_numBulletsFired++;        
    }
    //---------------------------
    public void AddToBulletsHitEnemies()
    {
        m_numBulletsHitEnemies++;
    }
    //---------------------------
    public int GetNumberBulletsFired()
    {
        return m_numBulletsFired;
    }
    //---------------------------
    public int GetNumberBulletsHit()
    {
        return m_numBulletsHitEnemies;
    }
    //---------------------------
    public void SetStoppedFiring(bool a_firing)
    {
        m_stoppedFiring = a_firing;
    }
    //---------------------------
    public bool GetStoppedFiring()
    {
        return m_stoppedFiring;
    }
    //---------------------------
    //precache the bullet before firing
    public bool PreCacheBullet()
    {
        return m_preCacheBullet;
    }
    //---------------------------
    public void SetPreCacheBullet(bool a_preCache)
    {
        m_preCacheBullet = a_preCache;
    }

    //---------------------------
    public bool GetGameOver()
    {
        return m_gameOver;
    }
    //---------------------------
    //-------Use this for initialization
    void Awake ()
    {
		// The refresh is skipped when no object is tagged ConstantObj.
		GameObject constantObj = GameObject.FindWithTag("ConstantObj");
		if (constantObj)
		{				
			constantObj.GetComponent<ConstantObj>().RefreshCheckAllUpates();
		}	
	}
	//----------
	void Start() 
    {
        // This may stay null; ShowDeadStatsDisplay checks it before use, and Init runs after this
        // because it is called from Update.
        m_statsObj = GameObject.FindWithTag("ScoreCard");
	}
	//----------
	void Init()
	{
		if (m_init == true)
		{
			Vector2 check = new Vector2(0,0);


			// Needs an object tagged Scripts that carries GameSettings.
			check = GameObject.FindWithTag("Scripts").GetComponent<GameSettings>().GetScreenCenter(check);

			//default to off
			ShowDeadStatsDisplay(false);

			// Cleared so the setup runs on the first Update only.
			m_init = false;
		}
	}
	//----------
	// Update is called once per frame
	void Update ()
	{
		Init();

        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

        // This stays true only when every player is dead; any living player sets
        // it false.
        bool areAllPlayersDead = true;

        // With no Player-tagged objects the loop does not run, the flag stays true, and the game
        // is declared over.
        for (int i = 0; i < players.Length; i++)
        {
            GameObject player = players[i];

            if (false == player.GetComponent<Player>().GetIsDead())
            {
                areAllPlayersDead = false;
                break;
            }
        }

        //no one is alive
		if (areAllPlayersDead == true)
		{
            // This is called every frame while all players are dead, but SetGameOver's effects
            // fire only once.
            SetGameOver(true);
		}

	}
	//-------------
	public void SetCharacterImage( GUITexture a_image)
	{
		m_characterImage = a_image;
	}
	
	//-------------
	public void SetGameOver(bool a_value)
	{
        // Only the change from false to true triggers the effects, so repeated true calls add
        // nothing. Setting false first lets a later true trigger them again.
        if (!m_gameOver && a_value)
		{
			GameObject.FindWithTag("Scripts").GetComponent<Lighting>().SwitchLightMaps("Death");
            ShowDeadStatsDisplay(true);
		}

        m_gameOver = a_value;
    }

    //-------------
    private void ShowDeadStatsDisplay(bool a_value)
    {
        m_showDeadStats = a_value;

        if ( m_statsObj )
        m_statsObj.GetComponent<ScoreCard>().Show(m_showDeadStats);

        if ( !m_showDeadStats )
        {
            // Hiding resets the stats alpha value to zero.
            m_statsAlphaVal = 0.0f;
        }
    }
		
	//--------------
	void OnGUI() 
	{

    }


    //new stuff support
	private bool m_preCacheBullet = true;
    private int m_numBulletsFired;
    private int m_numBulletsHitEnemies;
}
