/*
 * Runs the end-of-game score sheet. Start wires the four buttons found by tag and hides the sheet.
 * Show(true) stops the player's controls, reads kills, waves, cash and accuracy from the gameplay
 * objects, and unlocks achievements. It shows the sheet with the name input, but keeps play-again
 * and exit hidden. While the sheet is active, Update counts each displayed stat up toward its
 * total, and SetStats formats the stats and the Z-Bucks earned. Submitting or skipping hides the
 * input, starts WriteToDB when a name is set, and reveals play-again and exit, which reload the
 * level or load the menu.
 */
using System.Collections;
using UnityEngine;

public class ScoreCard : MonoBehaviour
{
	public GameObject m_killsStat;
	public GameObject m_wavesStat;
	public GameObject m_accuracyStat;
	public GameObject m_cashStat;
	public GameObject m_overallRating;
	
	/// <summary>
	/// Totals read once in Show. Accuracy is stored as a 0–1 fraction: bullets hit divided by
	/// bullets fired.
	/// </summary>
	private float m_kills;
	private float m_waves;
	private float m_cash;
	private float m_accuracy;
	
	/// <summary>
	/// Values currently displayed during the count-up. They start at zero and only Update changes
	/// them, clamping each at its total.
	/// </summary>
	private float m_killsStore;
	private float m_wavesStore;
	private float m_cashStore;
	private float m_accuracyStore;
	
	private GameObject m_playAgainBtn;
	private GameObject m_quitBtn;
	private GameObject m_submitBtn;
	private GameObject m_ignoreSubmitBtn;
	
	public GameObject m_playerNameObj;
	
	private GameObject m_scripts;
	private GameObject m_player;
	private bool m_active = false;
	
	public GameObject m_inputContainer;
	public GameObject m_highScoreNote;
	public GameObject m_zBucksIcon;
	public GameObject m_zBucksMadeText;
	public GameObject m_zBucksMadeAmount;
	public GameObject m_zBucksContainer;

	/// <summary>
	/// Purchase id checked in SetStats. When it is unlocked, Z-Bucks earned per wave double.
	/// </summary>
	private string m_purchaseCode = "com.galderen.deadonarrival.doazbucks6";

	// Use this for initialization
	void Start ()
	{
		// Prefills the name that WriteToDB saved on a previous submit.
		if ( m_playerNameObj && PlayerPrefs.HasKey("playername") )
		{
			m_playerNameObj.GetComponent<SpriteText>().Text = PlayerPrefs.GetString("playername");
		}
		
		m_scripts = GameObject.FindWithTag("Scripts");
		m_player = GameObject.FindWithTag("Player");
		
		m_playAgainBtn = GameObject.FindWithTag("TryAgainBtn");
		m_quitBtn = GameObject.FindWithTag("ExitToMenuBtn");
		m_submitBtn = GameObject.FindWithTag("SubmitScoreBtn");
		m_ignoreSubmitBtn = GameObject.FindWithTag("IgnoreSubmitScoreBtn");
		
		if ( m_ignoreSubmitBtn )
		{
			m_ignoreSubmitBtn.GetComponent<UIButton>().AddInputDelegate( IgnoreSubmitScoreBtn );
		}
		if ( m_submitBtn )
		{
			m_submitBtn.GetComponent<UIButton>().AddInputDelegate( SubmitScoreBtn );
		}
		if ( m_playAgainBtn )
		{
			m_playAgainBtn.GetComponent<UIButton>().AddInputDelegate( TryAgainBtn );
		}
		if ( m_quitBtn )
		{
			m_quitBtn.GetComponent<UIButton>().AddInputDelegate( ExitBtn );
		}
		
		// The whole sheet starts hidden until Show(true).
		EnableGUI(this.gameObject, false);
	}

	void IgnoreSubmitScoreBtn(ref POINTER_INFO ptr)
	{			
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || 
		ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || 
		ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS )
		{
			// Passing true skips the upload and writes the "not submitted" note instead.
			ScoreSubmited(true);
		}
	}

	void SubmitScoreBtn(ref POINTER_INFO ptr)
	{			
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || 
		ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || 
		ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS )
		{
			ScoreSubmited();
		}
	}
	
	void TryAgainBtn(ref POINTER_INFO ptr)
	{			
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || 
		ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || 
		ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS )
		{
			// Bullet time may still be running from the game just lost; the reload ends it.
			Time.timeScale = 1.0f;
			// Reloads the current scene, which restarts the game.
			Application.LoadLevel(Application.loadedLevel);
		}
	}
	
	void ExitBtn(ref POINTER_INFO ptr)
	{			
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || 
		ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || 
		ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS )
		{
			Application.LoadLevel("LoadingToMainMenu");
		}
	}

	void ScoreSubmited( bool a_ignoreSubmitScore = false )
	{
		// Does nothing unless the input container is assigned; in that case play-again and exit
		// stay hidden.
		if ( m_inputContainer )
		{
			if ( !a_ignoreSubmitScore )
			{
				string playerName = m_playerNameObj.GetComponent<SpriteText>().Text;
				// With an empty name nothing is uploaded, but the input still closes and the
				// follow-up buttons still appear.
				if ( !string.IsNullOrEmpty(playerName) && playerName.Length > 0 )
				{
					// Level type is 1 for the scene named "Game" and 0 for any other scene.
					int type = 0;
					if ( Application.loadedLevelName == "Game" )
					{
						type = 1;
					}
					StartCoroutine( WriteToDB( playerName, m_waves, m_kills, m_accuracy, m_cash, type ) );
				}
			}
			else
			{
				m_highScoreNote.GetComponent<SpriteText>().Text = "Score not submitted. Why not get some upgrades with your Z-Bucks and try for a better score?";
			}

			EnableGUI(m_inputContainer, false);

			// When a score was sent, the note keeps whatever text it already had.
			m_highScoreNote.renderer.enabled = true;
			
			m_playAgainBtn.renderer.enabled = true;
			// Child 0 of each button is expected to carry the label renderer.
			m_playAgainBtn.transform.GetChild(0).renderer.enabled = true;
			m_playAgainBtn.GetComponent<UIButton>().controlIsEnabled = true;
			m_quitBtn.renderer.enabled = true;
			m_quitBtn.transform.GetChild(0).renderer.enabled = true;
			m_quitBtn.GetComponent<UIButton>().controlIsEnabled = true;
		}
	}
	
	public IEnumerator WriteToDB(string a_name, float a_waves, float a_kills, float a_accuracy, float a_cash, int a_level)
	{		
		// Converts the fraction to a whole percent, rounded up: 0.123 becomes 12.3, then 13.
		a_accuracy *= 100;
		a_accuracy = Mathf.Ceil(a_accuracy);
				
		string post_url = "http://www.highscores.example/insert-record-.php";
		// The integer overload excludes the maximum, so progress is 1 to 255.
		int progress = Random.Range(1, 256);
		// Mixes kills with progress. For 50 kills and progress 10: 50 % 991 = 50, plus 97 gives
		// 147, times 997 gives 146559, plus 10 gives 146569. XOR with 60 gives 146613, and 146613
		// % 999 = 759.
		int timervalue = ((((((((int)a_kills % 991) + 97) * 997) + progress) ^ (((int)a_kills) + progress)) % 999));
			
		// The name is saved before the request, so it is kept for next time even if the upload
		// fails.
		PlayerPrefs.SetString("playername", a_name);
	
		//Local variable for our  HighScoreForm element
		WWWForm HighScoreForm = new WWWForm();
		
		//Create our Form to submit to the server with the appropriate field values
		HighScoreForm.AddField( "name_ttyl_getties_1", a_name );
		HighScoreForm.AddField( "waves_ttyl_getties_2", a_waves.ToString() );
		HighScoreForm.AddField( "kills_ttyl_getties_3", a_kills.ToString() );
		HighScoreForm.AddField( "accuracy_ttyl_getties_4", a_accuracy.ToString() );
		HighScoreForm.AddField( "cash_ttyl_getties_5", a_cash.ToString() );
		HighScoreForm.AddField( "progress_ttyl_getties_6", progress.ToString() );
		HighScoreForm.AddField( "timer_ttyl_getties_7", timervalue.ToString() );
		HighScoreForm.AddField( "level_ttyl_getties_8", a_level.ToString() );
		
		//Local reference to Unity’s WWW class, and call the POST function, passing in the URL and the Form element   
		WWW send_high_score = new WWW(post_url, HighScoreForm);
		
		// Waits for the answer, since the error is only known once the request is done.
		yield return send_high_score;
		
		// The outcome is only logged; there is no retry.
		if (send_high_score.error != null)
		{
			//if there's a problem, log to console
			Debug.Log(send_high_score.error);
		}
		else
		{
			//if not, just log check related messages
			Debug.Log("Finished Uploading Score");
		}
	}
	
	public void Show(bool a_show)
	{
		// Both objects are looked up once in Start. Without objects tagged Scripts and Player,
		// Show does nothing.
		if ( !m_scripts || !m_player )
		{
			return;
		}
		
		// m_active makes repeated calls with the same value do nothing, so the stats are read once
		// per showing.
		if ( a_show && m_active == false )
		{
			
			// disable firing
			GameObject fireBtn = GameObject.FindWithTag("InputBtn");
			if ( fireBtn )
			{
				fireBtn.renderer.enabled = false;
				fireBtn.GetComponent<UIButton>().controlIsEnabled = false;
			}
			GameObject thumbRight = GameObject.FindWithTag("ThumbRight");
			if ( thumbRight )
			{
				// OnUp runs before Hide so a stick that is still held is released and the player
				// stops.
				thumbRight.GetComponent<ThumbRight>().OnUp();
				thumbRight.GetComponent<ThumbRight>().Hide();
			}
			GameObject thumbLeft = GameObject.FindWithTag("ThumbLeft");
			if ( thumbLeft )
			{
				thumbLeft.GetComponent<ThumbLeft>().OnUp();
				thumbLeft.GetComponent<ThumbLeft>().Hide();
			}
			
			// XPERIA: stop moving and firing
			GameObject controller = GameObject.FindWithTag("XperiaController");
			if ( controller )
			{
				controller.GetComponent<XperiaControls>().FinishFiring();
				controller.GetComponent<XperiaControls>().FinishMoving();
			}
			
			// disable drop armour btn
			GameObject dropBtn = GameObject.FindWithTag("DropBtn");
			if ( dropBtn )
			{
				dropBtn.GetComponent<DropBtn>().Hide();
			}
			
			// kills
			m_kills = m_scripts.GetComponent<WaveController>().GetOverallDeadCount();
			// waves
			m_waves = m_scripts.GetComponent<WaveController>().GetWaveNum();
			// cash
			m_cash = m_player.GetComponent<Player>().GetCash();
			// accuracy
			m_accuracy = 0;
			// Both counts must be nonzero, otherwise accuracy stays 0 and no division by zero
			// occurs.
			if ( m_scripts.GetComponent<Gameplay>().GetNumberBulletsHit() != 0 && m_scripts.GetComponent<Gameplay>().GetNumberBulletsFired() != 0 )
			{
				m_accuracy = (float)m_scripts.GetComponent<Gameplay>().GetNumberBulletsHit() / (float)m_scripts.GetComponent<Gameplay>().GetNumberBulletsFired();
			}
			
			// Shows zeros until the count-up starts.
			SetStats( 0, 0, 0, 0 );
			
			// The tutorial branch shows no name input and no Z-Bucks, and its note explains why.
			if ( Application.loadedLevelName != "Tutorial" )
			{
				// score sheet
				EnableGUI(this.gameObject, a_show);
				// highscore note
				m_highScoreNote.renderer.enabled = false;
				// play again btn
				m_playAgainBtn.renderer.enabled = false;
				m_playAgainBtn.transform.GetChild(0).renderer.enabled = false;
				m_playAgainBtn.GetComponent<UIButton>().controlIsEnabled = false;
				// quit btm
				m_quitBtn.renderer.enabled = false;
				m_quitBtn.transform.GetChild(0).renderer.enabled = false;
				m_quitBtn.GetComponent<UIButton>().controlIsEnabled = false;
				
				// Unlocks achievements by id: one for at least 100 kills with perfect accuracy,
				// one for at least 1000 kills.
				if ( m_kills >= 100 && m_accuracy >= 1.0f )
				{
					GameObject.FindWithTag("OpenfeintObj").GetComponent<OpenFeintDOA>().UnlockAchievement(1143412);
				}
				if ( m_kills >= 1000 )
				{
					GameObject.FindWithTag("OpenfeintObj").GetComponent<OpenFeintDOA>().UnlockAchievement(1143422);
				}
				
				if ( m_zBucksContainer )
				{
					// pulse the icon
					Hashtable args = iTween.Hash( "scale", new Vector3(1.035f, 1.035f, 1.0f), "time", 0.2f,
												  "easetype", iTween.EaseType.easeOutCirc, "looptype", iTween.LoopType.pingPong,
												  "ignoretimescale", true );
					// Stopping any running tween and resetting the scale first keeps repeated
					// showings from stacking the pulse. The ignoretimescale flag keeps the pulse
					// moving when the time scale is lowered.
					iTween.Stop( m_zBucksContainer );
					m_zBucksContainer.transform.localScale = Vector3.one;
					iTween.ScaleTo( m_zBucksContainer, args );
				}
			}
			else
			{
				EnableGUI(this.gameObject, a_show);
				EnableGUI(m_inputContainer, false);
				// highscore note
				m_highScoreNote.renderer.enabled = true;
				m_highScoreNote.GetComponent<SpriteText>().Text = "When you play the real levels (not this tutorial), you can submit high scores online and also earn z-Bucks per wave!";
				
				if ( m_zBucksIcon )
				{
					m_zBucksIcon.renderer.enabled = false;
				}
				if ( m_zBucksMadeText )
				{
					m_zBucksMadeText.renderer.enabled = false;
				}
				if ( m_zBucksMadeAmount )
				{
					m_zBucksMadeAmount.renderer.enabled = false;
				}
			}
			
			m_active = true;
		}
		else if ( !a_show && m_active )
		{
			EnableGUI(this.gameObject, a_show);
			m_active = false;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if ( m_active )
		{
			// Each step is rounded up, so every stat rises by at least 1 per frame. Accuracy is at
			// most 1, so it reaches its total on the first frame. Kills rise about 1000 per
			// second: at 60 fps each step is ceil(16.7) = 17.
			m_wavesStore += Mathf.Ceil(3.0f * Time.deltaTime);
			// update waves
			if ( m_wavesStore > m_waves )
			{
				// Once a stat reaches its total it is clamped there and its Pulse gets
				// SetPlusEnabled(false, true). This repeats on every frame after that.
				m_wavesStore = m_waves;
				m_wavesStat.GetComponent<Pulse>().SetPlusEnabled(false, true);
				m_zBucksMadeAmount.GetComponent<Pulse>().SetPlusEnabled(false, true);
			}
			
			m_killsStore += Mathf.Ceil(1000.0f * Time.deltaTime);
			// update kills
			if ( m_killsStore > m_kills )
			{
				m_killsStore = m_kills;
				m_killsStat.GetComponent<Pulse>().SetPlusEnabled(false, true);
			}
						
			m_accuracyStore += Mathf.Ceil(3.0f * Time.deltaTime);
			// update accuracy
			if ( m_accuracyStore > m_accuracy )
			{
				m_accuracyStore = m_accuracy;
				m_accuracyStat.GetComponent<Pulse>().SetPlusEnabled(false, true);
			}
			
			m_cashStore += Mathf.Ceil(2000.0f * Time.deltaTime);
			// update cash
			if ( m_cashStore > m_cash )
			{
				m_cashStore = m_cash;
				m_cashStat.GetComponent<Pulse>().SetPlusEnabled(false, true);
			}
			
			SetStats( m_wavesStore, m_killsStore, m_accuracyStore, m_cashStore );
		}
	}
	
	void SetStats( float a_waves, float a_kills, float a_accuracy, float a_cash  )
	{
		m_killsStat.GetComponent<SpriteText>().Text = a_kills.ToString();
		m_wavesStat.GetComponent<SpriteText>().Text = a_waves.ToString();
		
		GameObject income =  GameObject.FindWithTag("Z-BucksTotal");
		GameObject constObj = GameObject.FindWithTag("ConstantObj");
		// Z-Bucks per wave are 1. They are 2 only when both tagged objects exist, the purchase is
		// unlocked, and more than one wave is displayed (checked against m_wavesStore).
		int earnings = 1;
		if ( income && constObj )
		{
			if ( constObj.GetComponent<ConstantObj>().CheckItemPurchasesIsUnlocked(m_purchaseCode) )
			{
				if ( m_wavesStore > 1 )
				{
					earnings = 2;
				}
			}
		}
		
		// The first wave earns nothing. For example, 5 waves with doubling give (5 - 1) * 2 = 8.
		m_zBucksMadeAmount.GetComponent<SpriteText>().Text = ((a_waves - 1) * earnings).ToString();
		m_cashStat.GetComponent<SpriteText>().Text = "$" + a_cash;
		
		// Formatted with a point on every device, since the point is what is removed below.
		string percentage = a_accuracy.ToString("N2", System.Globalization.CultureInfo.InvariantCulture);
		percentage = percentage.Replace(".", string.Empty);
		// Examples: 0.5 formats as "0.50", becomes "050", then takes two digits, "50". For 1.0 the
		// result "100" is kept whole. For 0.07, "007" starts with "00", so only "7" is kept. For
		// 0, "000" gives "0".
		if ( percentage.Length > 1 )
		{
			if (percentage[0] == '0' && percentage[1] == '0' )
			{
				percentage = percentage.Substring(2, 1);
			}
			else if (percentage != "100" )
			{
				percentage = percentage.Substring(1, 2);
			}
		}
		
		m_accuracyStat.GetComponent<SpriteText>().Text =  percentage + "%";
	}
	
	/// <summary>
	/// Applies the flag to this object's renderer and its UI controls, then recurses into every
	/// child. A null child ends the scan of its remaining siblings.
	/// </summary>
	void EnableGUI(GameObject a_object, bool a_enable)
	{
		if ( !a_object )
		{
			return;
		}
		
		if ( a_object.renderer )
		{
			a_object.renderer.enabled = a_enable;
		}
		
		if ( a_object.GetComponent<UITextField>() )
		{
			a_object.GetComponent<UITextField>().controlIsEnabled = a_enable;
		}
		if ( a_object.GetComponent<UIButton>() )
		{
			a_object.GetComponent<UIButton>().controlIsEnabled = a_enable;
		}
		if ( a_object.GetComponent<UIRadioBtn>() )
		{
			a_object.GetComponent<UIRadioBtn>().controlIsEnabled = a_enable;
		}
		if ( a_object.GetComponent<UIScrollList>() )
		{
			a_object.GetComponent<UIScrollList>().controlIsEnabled = a_enable;
		}
		if ( a_object.GetComponent<ListItemUpgradeBtn>() )
		{
			a_object.GetComponent<ListItemUpgradeBtn>().SetActive( a_enable );
		}
		
		bool validObject = true;
		int i = 0;
		while ( validObject )
		{
			if ( i >= a_object.transform.childCount )
			{
				break;
			}
			
			GameObject childObject = a_object.transform.GetChild(i).gameObject;
			
			if ( !childObject )
			{
				validObject = false;
			}
			else
			{
				EnableGUI( childObject, a_enable );
			}
			
			i ++;
		}
	}
}
