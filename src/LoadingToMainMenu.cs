/*
 * Shows a Loading label that cycles from one to three dots, one step per second, twice through.
 * After six seconds it loads the main menu scene.
 */
using UnityEngine;

public class LoadingToMainMenu : MonoBehaviour {
	
	private float m_loadingTimer = 0;
	private string m_loadingStr = "Loading";
	private float m_loadingTimerMax = 6.0f;
	
	void Start () {
		// Resets the time scale so the timer advances even if the previous scene left time paused
		// or scaled.
		Time.timeScale = 1.0f;
	}
	
	
	void Update () {
		m_loadingTimer += (1.0f * Time.deltaTime);
		
		// At exactly 0 no branch matches and the label stays plain "Loading". Past 6 seconds it
		// keeps the last text until the scene loads.
		if(m_loadingTimer > 0 && m_loadingTimer < 1){
			m_loadingStr = "Loading .";
		}else if(m_loadingTimer >= 1 && m_loadingTimer < 2){
			m_loadingStr = "Loading ..";
		}else if(m_loadingTimer >= 2 && m_loadingTimer < 3){
			m_loadingStr = "Loading ...";
		}else if(m_loadingTimer >= 3 && m_loadingTimer < 4){
			m_loadingStr = "Loading .";
		}else if(m_loadingTimer >= 4 && m_loadingTimer < 5){
			m_loadingStr = "Loading ..";
		}else if(m_loadingTimer >= 5 && m_loadingTimer < 6){
			m_loadingStr = "Loading ...";
		}
		
		this.GetComponent<SpriteText>().Text = m_loadingStr;
		
		if(m_loadingTimer > m_loadingTimerMax){
			// Runs on every frame after six seconds until the scene change takes effect.
			Application.LoadLevel("MainMenu1");
		}
	}
}
