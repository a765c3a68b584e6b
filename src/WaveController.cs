/*
 * Runs a wave loop: an intermission countdown, then a wave that ends once the wave's enemy quota
 * has both spawned and died, then another intermission. Update drives the cycle: during an
 * intermission it advances the timer and calls WaveStart at m_waveIntermissionMax; during a wave,
 * once the quota has spawned it switches off every spawn trigger and calls WaveOver when reported
 * deaths catch up. Other scripts report through AddToSpawnCount, AddToDeadBodies, AddEnemyToList
 * and SetCurrentActiveEnemySpawnTrigger, and read difficulty values that ClientWaveStart raises
 * each wave. Start calls WaveOver first, so play opens in an intermission with m_waveNum already
 * 1.
 */
using UnityEngine;
using System.Collections;

public class WaveController : MonoBehaviour {

	/// <summary>
	/// Difficulty values that only ClientWaveStart raises and clamps; other scripts read them
	/// through the getters below.
	/// </summary>
	private float m_damageAddition = 0f;
	private float m_difficultMultiplier = 0f;
	private float m_speedAddition = 0f;
	
	public GameObject[] m_enemies;
	private int m_waveNum = 0;
	private float m_waveIntermissionTimer = 0f;
	public float m_waveIntermissionMax = 10.0f;
	/// <summary>
	/// Holds the inspector value of m_waveIntermissionMax, captured in Start, so an
	/// advert-lengthened intermission can be put back.
	/// </summary>
	private float m_waveIntermissionMaxStore = 10.0f;
	private bool m_waveOver = false;
	
	public GameObject m_audioWaveStart;
	public GameObject m_audioWaveOver;
	
	private GameObject m_waveDisplayLarge;
	
	public GUISkin m_GUISkin;
	
	private string m_waveDisplay = "Wave Starting in ";
	public Color m_waveDisplayColor = Color.white;
	private Vector3 m_waveDisplayLargeStartPos = new Vector3(0, 0, 0);
	private bool m_waveDisplayFade = true;
	/// <summary>
	/// Frame of the last fade step in OnGUI; -1 lets the first frame through.
	/// </summary>
	private int m_waveDisplayFadeFrame = -1;
	
	private GameObject m_currentEnemySpawnGroupTrigger = null;
	public GameObject[] m_enemySpawnGroupTriggers;
	private GameObject m_player = null;
	/// <summary>
	/// The last trigger SetCurrentActiveEnemySpawnTrigger accepted; a call that is rejected by the
	/// cooldown does not update it.
	/// </summary>
	private GameObject m_currectSpawnTrigger = null;
	private float m_switchSpawnTriggerCoolDownTimer = 0.0f;
	private float m_switchSpawnTriggerCoolDownTimerMax = 3.0f;
	private string m_purchaseCode = "com.galderen.deadonarrival.doazbucks6";
	
	/// <summary>
	/// Per-wave quota; ClientWaveStart adds one on even waves. m_deadCount and m_spawnCount reset
	/// each wave, m_overallDeadCount never does.
	/// </summary>
	public int m_enemyCountForThisWave = 12;
	private int m_deadCount = 0;
	private int m_overallDeadCount = 0;
	private int m_spawnCount = 0;
	/// <summary>
	/// Makes the spawn-trigger shutdown in Update happen once per wave instead of every frame.
	/// </summary>
	private bool m_stopEnemySpawn = false;
	
	/// <summary>
	/// Corpses in arrival order, oldest first, trimmed to m_theDeadMax by RemoveFromDeadBodies.
	/// </summary>
	public ArrayList m_theDead = new ArrayList();
	public int m_theDeadMax = 6;
	public int m_enemiesActiveMax = 6;
	private ArrayList m_enemiesActive = new ArrayList();
	
	public float m_minEnemySpeed = 2.0f;
	public float m_minEnemySpeedMax = 7.0f;
	public float m_maxEnemySpeed = 6.0f;
	public float m_maxEnemySpeedMax = 13.0f;
	
	private int m_previousEnemyIndex = 0;
	
	private GameObject m_scripts;
	
	private float m_tutorialEnemiesEnterTimer = 0.0f;
	private float m_tutorialEnemiesEnterTimerMax = 5.0f;
	private bool m_tutorialEnemiesEnterActive = true;
	
	private GameObject m_waveIndicator;
	
	public GameObject m_SFXRandomZombieMoan;
	public float m_randomSFXTimerMin = 2.5f;
	public float m_randomSFXTimerMax = 12.5f;
	private float m_randomSFXTimer = 0f;
	private float m_randomSFXTimerPlay = 0f;
	
	private bool m_deviceSoundEnabled = false;
	
	
	//gets
	public int GetWaveNum()
	{
		return m_waveNum;
	}
	public float GetRandomSpeed()
	{
		// Both bounds rise by 0.5 per wave until capped, so enemies spawned later in the game tend
		// to be faster.
		return Random.Range(m_minEnemySpeed, m_maxEnemySpeed);
	}
	public bool IsWaveOver()
	{
		return m_waveOver;
	}
	public int GetOverallDeadCount()
	{
		return m_overallDeadCount;
	}
	
	//sets
	public void SetPreviousEnemyIndex( int a_previousEnemyIndex )
	{
		m_previousEnemyIndex = a_previousEnemyIndex;
	}
	
	//misc
	public int GetPreviousEnemyIndex()
	{
		return m_previousEnemyIndex;
	}
	public float GetDamageAddition()
	{
		return m_damageAddition;		
	}
	public float GetDifficultMultiplier()
	{
		return m_difficultMultiplier;
	}
	public float GetSpeedAddition()
	{
		return m_speedAddition;
	}
	public void AddToSpawnCount()
	{
		m_spawnCount++;
	}
	public bool AtMaxSpawnCount()
	{
		// True from the moment the spawn count reaches the quota until ClientWaveStart resets the
		// count.
		if( m_spawnCount >= m_enemyCountForThisWave ){
			return true;
		}
		return false;
	}
	public void AddToDeadBodies( GameObject a_object)
	{
		// Each reported death counts toward both this wave's quota and the running total before
		// the corpse list is trimmed.
		m_deadCount++;
		m_overallDeadCount++;
		
		m_theDead.Add(a_object);
		
		RemoveFromDeadBodies();
	}
	private void RemoveFromDeadBodies()
	{
		// At most one corpse is removed per call, which is enough because each add triggers a
		// check: with max 6, the seventh corpse pushes the oldest out and the count returns to 6.
		if( m_theDead.Count > m_theDeadMax)
		{
			GameObject theDead = m_theDead[0] as GameObject;
			m_theDead.RemoveAt(0);
			if( theDead != null){
				GameObject scripts = GameObject.FindWithTag("Scripts");
				// The oldest corpse also leaves the active-enemy list of the WaveController found
				// on the object tagged "Scripts" before its AI is told to KillNetwork.
				scripts.GetComponent<WaveController>().RemoveEnemyFromList(theDead);
				
				theDead.GetComponent<AI>().KillNetwork();
			}
		}
	}
	// Use this for initialization
	void Awake () 
	{
		m_scripts = GameObject.FindWithTag("Scripts");
	}
	
	// Use this for initialization
	void Start () 
	{
		m_waveIndicator = GameObject.FindWithTag("WaveIndicator");
		
		m_player = GameObject.FindWithTag("Player");
		m_waveDisplayLarge = GameObject.FindWithTag("WaveDisplay");
		// Captured before any advert can change m_waveIntermissionMax.
		m_waveIntermissionMaxStore = m_waveIntermissionMax;
		
		
		
		if(m_waveDisplayLarge)
		{
			m_waveDisplayLargeStartPos = m_waveDisplayLarge.transform.localPosition;
			m_waveDisplayLarge.GetComponent<UIButton>().controlIsEnabled = false;
		}
		// Opens with an intermission: wave number goes 0 to 1, wave-over audio plays and every
		// spawn trigger is switched off.
		WaveOver();
		
		GameObject constantObj = GameObject.FindWithTag("ConstantObj");
		m_deviceSoundEnabled = constantObj.GetComponent<ConstantObj>().DeviceSoundEnabled();
		
		// Starting at the maximum means the first sector switch passes the cooldown as soon as
		// Update adds any time.
		m_switchSpawnTriggerCoolDownTimer = m_switchSpawnTriggerCoolDownTimerMax;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// In the tutorial, counts 5 seconds from the first spawn, then reports "entry" once; in
		// other levels the flag clears on the first spawn so the check stops.
		if( m_spawnCount > 0 && m_tutorialEnemiesEnterActive){
			if( Application.loadedLevelName == "Tutorial"){
				m_tutorialEnemiesEnterTimer += 1.0f*Time.deltaTime;
				if( m_tutorialEnemiesEnterTimer > m_tutorialEnemiesEnterTimerMax){
					GameObject scripts = GameObject.FindWithTag("Scripts");
					scripts.GetComponent<TutorialController>().TutorialStatus("entry", false);
					m_tutorialEnemiesEnterActive = false;
				}
			}else{
				m_tutorialEnemiesEnterActive = false;
			}
			
		}
		if(m_waveOver)
		{
			m_waveIntermissionTimer += 1.0f*Time.deltaTime;
			
			// Advert timing is fed only from wave 2 on, after at least one real wave has ended.
			if( m_waveNum > 1)
			{
				GameObject scripts = GameObject.FindWithTag("Scripts");
				if(scripts)
				{
					scripts.GetComponent<Adverts>().SetWaveIntermissionTimer(m_waveIntermissionTimer);
				}
			}
			
			UpdateWaveDisplay();
			
			// With max 10 the countdown text reads ceil(10 - t): 10 at t = 0.3, 1 at t = 9.1, then
			// the wave starts.
			if( m_waveIntermissionTimer >= m_waveIntermissionMax)
			{
				WaveStart();
			}
		}
		if(AtMaxSpawnCount())
		{
			if( !m_stopEnemySpawn){
				m_stopEnemySpawn = true;
				SetActiveEnemySpawnTriggers(false);
			}
			// The wave ends only when reported deaths reach the quota; the !m_waveOver check
			// matters because the spawn count stays at the quota until the next wave starts, and
			// without it WaveOver would repeat every frame and keep bumping the wave number.
			if( m_deadCount >= m_enemyCountForThisWave && !m_waveOver){
				WaveOver();
			}
		}
		if( !m_waveOver)
		{
			if(m_deviceSoundEnabled)
			{
				// Zero means no delay has been drawn; a new 2.5 to 12.5 second delay is drawn, the
				// moan plays once it passes, and both resets force a fresh draw.
				if( m_randomSFXTimerPlay == 0)
				{
					m_randomSFXTimerPlay = Random.Range(m_randomSFXTimerMin, m_randomSFXTimerMax);
				}
				m_randomSFXTimer += 1.0f*Time.deltaTime;
				if( m_randomSFXTimer > m_randomSFXTimerPlay && m_SFXRandomZombieMoan)
				{
					m_SFXRandomZombieMoan.GetComponent<MultiAudio>().Play();
					m_randomSFXTimer = 0;
					m_randomSFXTimerPlay = 0;
				}
			}
		}
		// Runs every frame in all states, so SetCurrentActiveEnemySpawnTrigger measures time since
		// its last accepted switch.
		m_switchSpawnTriggerCoolDownTimer += 1.0f*Time.deltaTime;
	}
	
	private void UpdateWaveDisplay()
	{
		if(m_waveDisplayLarge)
		{
			m_waveDisplayLarge.GetComponent<UIButton>().Text = m_waveDisplay + Mathf.Ceil(m_waveIntermissionMax - m_waveIntermissionTimer);
		}
	}
	
	private void WaveOver()
	{
		ClientWaveOver();
		SetActiveEnemySpawnTriggers( false );
	}
	
	private void WaveStart()
	{
		ClientWaveStart();
		// Only the player's current sector is re-enabled; the other groups stay off from WaveOver.
		if( m_currentEnemySpawnGroupTrigger)
		{
			m_currentEnemySpawnGroupTrigger.GetComponent<EnemySpawnGroupTrigger>().SetActiveEnemySpawnTriggers(true);
		}
	}
	
	private void ClientWaveOver()
	{
		m_audioWaveOver.audio.Play();
		
		// The number goes up when a wave ends, so during an intermission it already names the
		// coming wave.
		m_waveNum++;
		m_waveOver = true;
		
		// Red at half alpha; OnGUI fades this alpha while the intermission lasts.
		m_waveDisplayColor.r = 1;
		m_waveDisplayColor.g = 0;
		m_waveDisplayColor.b = 0;
		m_waveDisplayColor.a = 0.5f;
		if(m_waveDisplayLarge)
		{
			m_waveDisplayLarge.renderer.enabled = true;
			m_waveDisplayLarge.transform.GetChild(0).renderer.enabled = true;
			m_waveDisplayLarge.transform.localPosition = m_waveDisplayLargeStartPos;
			UpdateWaveDisplay();
		}
		
		GameObject zBucksTotals = GameObject.FindWithTag("Z-BucksTotal");
		GameObject constantObj = GameObject.FindWithTag("ConstantObj");
		if(zBucksTotals && constantObj)
		{
			// Z-Bucks are paid after each real wave but not for the opening call at wave 1 or in
			// the tutorial: 2 if the item checked by m_purchaseCode is unlocked, otherwise 1.
			if( m_waveNum > 1 && Application.loadedLevelName != "Tutorial")
			{
				if( !constantObj.GetComponent<ConstantObj>().CheckItemPurchasesIsUnlocked(m_purchaseCode))
				{
					constantObj.GetComponent<ConstantObj>().AddToZBucks(1.0f);
				}else{
					constantObj.GetComponent<ConstantObj>().AddToZBucks(2.0f);
				}
				zBucksTotals.GetComponent<Pulse>().SetPlusEnabled(true, true);
			}
			// The shown total is refreshed even on waves that award nothing.
			zBucksTotals.GetComponent<SpriteText>().Text = constantObj.GetComponent<ConstantObj>().GetZBucks().ToString();
		}
		// On odd waves from 5 upward, a banner may stretch the intermission. The stored max puts
		// it back when no advert is showing, and on the waves between, which show none.
		if(m_waveNum % 2 == 1 && m_waveNum > 3)
		{
			GameObject scripts = GameObject.FindWithTag("Scripts");
			if(scripts)
			{
				scripts.GetComponent<Adverts>().ShowBanner();
				if( scripts.GetComponent<Adverts>().IsAdvertShowing())
				{
					m_waveIntermissionMax = scripts.GetComponent<Adverts>().GetWaveIntermissionMax();
				}else{
					m_waveIntermissionMax = m_waveIntermissionMaxStore;
				}
			}
		}
		else
		{
			m_waveIntermissionMax = m_waveIntermissionMaxStore;
		}
	}
	private void ClientWaveStart()
	{
		// Per-wave counters reset here, which clears AtMaxSpawnCount for the new wave.
		m_waveOver = false;
		m_waveIntermissionTimer = 0;
		m_deadCount = 0;
		m_spawnCount = 0;
		m_stopEnemySpawn = false;
		m_waveDisplayColor = Color.white;
		m_waveDisplayColor.a = 0.5f;
		
		// Each wave adds to every value; e.g. min speed goes 2.0, 2.5, 3.0 and hits its 7.0 cap
		// after ten waves, max speed 6.0 reaches 13.0 after fourteen.
		m_difficultMultiplier += 0.5f;
		m_damageAddition += 0.25f;
		m_speedAddition += 0.5f;
		m_minEnemySpeed += 0.5f;
		m_maxEnemySpeed += 0.5f;
		
		if( m_minEnemySpeed > m_minEnemySpeedMax){
			m_minEnemySpeed = m_minEnemySpeedMax;
		}
		if( m_maxEnemySpeed > m_maxEnemySpeedMax){
			m_maxEnemySpeed = m_maxEnemySpeedMax;
		}
		
		// With the default 12, waves 1 to 3 read 12, 12, 13, and wave 4 reads 14.
		if( (m_waveNum % 2) == 0)
		{
			m_enemyCountForThisWave++;
		}
		
		if(m_waveDisplayLarge)
		{
			m_waveDisplayLarge.renderer.enabled = false;
			m_waveDisplayLarge.transform.GetChild(0).renderer.enabled = false;
			m_waveDisplayLarge.transform.localPosition = m_waveDisplayLargeStartPos;
			UpdateWaveDisplay();
		}
		
		// The multiplier starts at 0, so wave 1 gives 0.5 which is raised to 1; wave 2 then gives
		// 1.5.
		if( m_difficultMultiplier < 1){
			m_difficultMultiplier = 1;
		}
		
		// Caps are reached after 40 waves for damage (0.25 each) and 18 for speed (0.5 each).
		if( m_damageAddition > 10){
			m_damageAddition = 10;
		}
		if( m_speedAddition > 9){
			m_speedAddition = 9;
		}
		
		m_audioWaveStart.audio.Play();
		
		GameObject zBucksTotals = GameObject.FindWithTag("Z-BucksTotal");
		GameObject constantObj = GameObject.FindWithTag("ConstantObj");
		if(zBucksTotals && constantObj)
		{
			zBucksTotals.GetComponent<SpriteText>().Text = constantObj.GetComponent<ConstantObj>().GetZBucks().ToString();
		}
		if(m_waveIndicator)
		{
			m_waveIndicator.GetComponent<SpriteText>().Text = "Wave " + m_waveNum;
		}
		
		// Matches ClientWaveOver, which shows banners only from wave 5 on, so wave 1 never hides
		// one.
		if( m_waveNum > 1)
		{
			GameObject scripts = GameObject.FindWithTag("Scripts");
			if(scripts)
			{
				scripts.GetComponent<Adverts>().HideBanner(false);
			}
		}
		
		GameObject openFeint = GameObject.FindWithTag("OpenfeintObj");
		if( openFeint)
		{
			
			// Achievements unlock at wave 2 and then at every fifth wave from 6 to 51, outside the
			// tutorial.
			if( m_waveNum == 2 && Application.loadedLevelName != "Tutorial")
			{
				openFeint.GetComponent<OpenFeintDOA>().UnlockAchievement(1143212);
			}
			if( m_waveNum == 6 && Application.loadedLevelName != "Tutorial")
			{
				openFeint.GetComponent<OpenFeintDOA>().UnlockAchievement(1143222);
			}
			if( m_waveNum == 11 && Application.loadedLevelName != "Tutorial")
			{
				openFeint.GetComponent<OpenFeintDOA>().UnlockAchievement(1143232);
			}
			if( m_waveNum == 16 && Application.loadedLevelName != "Tutorial")
			{
				openFeint.GetComponent<OpenFeintDOA>().UnlockAchievement(1143242);
			}
			if( m_waveNum == 21 && Application.loadedLevelName != "Tutorial")
			{
				openFeint.GetComponent<OpenFeintDOA>().UnlockAchievement(1143262);
			}
			if( m_waveNum == 26 && Application.loadedLevelName != "Tutorial")
			{
				openFeint.GetComponent<OpenFeintDOA>().UnlockAchievement(1143272);
			}
			if( m_waveNum == 31 && Application.loadedLevelName != "Tutorial")
			{
				openFeint.GetComponent<OpenFeintDOA>().UnlockAchievement(1143282);
			}
			if( m_waveNum == 36 && Application.loadedLevelName != "Tutorial")
			{
				openFeint.GetComponent<OpenFeintDOA>().UnlockAchievement(1143292);
			}
			if( m_waveNum == 41 && Application.loadedLevelName != "Tutorial")
			{
				openFeint.GetComponent<OpenFeintDOA>().UnlockAchievement(1143302);
			}
			if( m_waveNum == 46 && Application.loadedLevelName != "Tutorial")
			{
				openFeint.GetComponent<OpenFeintDOA>().UnlockAchievement(1143312);
			}
			if( m_waveNum == 51 && Application.loadedLevelName != "Tutorial")
			{
				openFeint.GetComponent<OpenFeintDOA>().UnlockAchievement(1143322);
			}
		}
	}
	
	public void SetCurrentActiveEnemySpawnTrigger(GameObject a_trigger)
	{
		// Repeat calls for the same trigger and calls within 3 seconds of the last accepted switch
		// are ignored.
		if( m_currectSpawnTrigger == a_trigger){
			return;
		}
		if( m_switchSpawnTriggerCoolDownTimer <= m_switchSpawnTriggerCoolDownTimerMax){
			return;
		}
		m_switchSpawnTriggerCoolDownTimer = 0.0f;
		
		foreach (GameObject trigger  in m_enemySpawnGroupTriggers) 
		{
			// The matching group becomes current and sets the player's sector; every other group
			// is switched off.
			if( a_trigger == trigger && m_player )
			{
				m_currentEnemySpawnGroupTrigger = trigger;
				m_player.GetComponent<Player>().SetSector(m_currentEnemySpawnGroupTrigger);
			}else{
				trigger.GetComponent<EnemySpawnGroupTrigger>().SetActiveEnemySpawnTriggers(false);
			}
		}
		// During an intermission the new sector stays off; WaveStart turns it on later.
		if( !m_waveOver)
		{
			m_currentEnemySpawnGroupTrigger.GetComponent<EnemySpawnGroupTrigger>().SetActiveEnemySpawnTriggers(true);
		}
		m_currectSpawnTrigger  = a_trigger;
	}
	
	public void SetActiveEnemySpawnTriggers(bool a_value)
	{
		foreach (GameObject trigger  in m_enemySpawnGroupTriggers) 
		{
			trigger.GetComponent<EnemySpawnGroupTrigger>().SetActiveEnemySpawnTriggers(a_value);
		}
	}
	
	public void AddEnemyToList( GameObject a_enemy )
	{
		m_enemiesActive.Add(a_enemy);
	}
	
	public void RemoveEnemyFromList( GameObject a_enemy )
	{
		m_enemiesActive.Remove(a_enemy);
	}
	
	public void AllEnemiesFindNewTarget()
	{
		// Each entry is cast back to GameObject and its AI re-targets the player.
		for(int i = 0; i < m_enemiesActive.Count; i++)
		{
			GameObject currentObject =  m_enemiesActive[i] as GameObject;
			currentObject.GetComponent<AI>().FindPlayer();
		}
	}
	
	public int NumEnemiesActive()
	{
		return m_enemiesActive.Count;
	}
	
	public bool DoesMaxEnemiesExist()
	{
		// True at or above the cap, so callers can stop spawning at exactly m_enemiesActiveMax.
		if( m_enemiesActive.Count >= m_enemiesActiveMax)
		{
			return true;
		}
		return false;
	}
	
	void OnGUI()
	{
		// The banner pulses only during intermissions.
		if( !m_waveOver){
			return;
		}
		// OnGUI can run several times per frame; only the first call of a frame moves the alpha.
		if( m_waveDisplayFadeFrame == Time.frameCount){
			return;
		}
		m_waveDisplayFadeFrame = Time.frameCount;
		float fadeSpeed = 0.2f;
		// Alpha ping-pongs at 0.2 per second: from 0.5 it reaches 0 in 2.5 s, then climbs to 1 in
		// 5 s; m_waveDisplayFade is never reset, so the next intermission resumes the same
		// direction.
		if( m_waveDisplayFade){
			m_waveDisplayColor.a -= fadeSpeed*Time.deltaTime;
			if( m_waveDisplayColor.a < 0){
				m_waveDisplayColor.a = 0;
				m_waveDisplayFade = false;
			}
		}else{
			m_waveDisplayColor.a += fadeSpeed*Time.deltaTime;
			if( m_waveDisplayColor.a > 1){
				m_waveDisplayColor.a = 1;
				m_waveDisplayFade = true;
			}
		}
		if(m_waveDisplayLarge)
		{
			// sharedMaterial changes the material asset itself, affecting any renderer that shares
			// it, while .material gives the child renderer its own copy.
			m_waveDisplayLarge.renderer.sharedMaterial.SetColor("_Color", m_waveDisplayColor);
			m_waveDisplayLarge.transform.GetChild(0).renderer.material.SetColor("_Color", m_waveDisplayColor);
		}
	}
}
