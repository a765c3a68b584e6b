/*
 * Drives the scene between lights-on, lights-off and death looks. It swaps lightmap textures,
 * ambient color, light intensity and range, TV fade renderers and spark effects. Lights, TV fades
 * and effects register themselves. While flicker is on and the game is not over, Update runs a
 * cycle: it waits a random 8 to 25 seconds, toggles the lights five times at short random
 * intervals, then settles back on.
 */
using UnityEngine;
using System.Collections;

public class Lighting : MonoBehaviour {
	
	ArrayList m_lights = new ArrayList();
	ArrayList m_tvFades = new ArrayList();
	public GameObject m_floor;
	public Texture2D m_lightmapLightsOn;
	public Texture2D m_lightmapLightsOff;
	public Texture2D m_lightmapDeath;
	public Texture2D m_lightmapWallsLightsOn;
	public Texture2D m_lightmapWallsLightsOff;
	public Texture2D m_lightmapWallsDeath;
	ArrayList m_flickerPFX = new ArrayList();
	
	public Color m_lightmapLightsOnColor;
	public Color m_lightmapDeathColor;
	public Color m_lightmapLightsOffColor;
	
	public GameObject m_lightsFlickerAudio;
	
	private bool m_lightsFlicker = false;
	private float m_flickerRandomNum;
	private float m_flickerTimer;
	private float m_flickerTimerOn;
	/// <summary>
	/// Counts the toggles in the current burst; values 0 to 4 allow five toggles.
	/// </summary>
	private int m_flickerOnOffCounter = 0;
	private bool m_playLightFlickerAudio = false;
	/// <summary>
	/// Because 0.28 is above zero, the first wait is not redrawn, so the first flicker begins 0.28
	/// s after flicker is enabled.
	/// </summary>
	private float m_flickTimerWait = 0.28f;
	
	private bool m_lightsOn = true;
	
	public void SetLightsFlicker(bool a_value){
		m_lightsFlicker = a_value;
	}
	
	public void EndFlicker(){
		m_lightsFlicker = false;
		SwitchLightMaps("LightsOn");
		// This call runs after SwitchLightMaps and overrides its emission color with a dimmer
		// grey. The timers are not reset, so entering again resumes the cycle where it stopped.
		AllLightsIntensity(1.03f, new Color(0.69f, 0.69f, 0.69f, 1f), 85);
	}
	
	public void RegisterTVFade(GameObject a_tvFade){
		m_tvFades.Add(a_tvFade);
	}
	
	public void RegisterPFX(GameObject a_pfxObject){
		m_flickerPFX.Add(a_pfxObject);	
	}
	
	public void RegisterLight(GameObject a_light){
		m_lights.Add(a_light);	
	}
	
	void Start () {
		// The lights come on at load without the flicker sound, which is kept for the first flicker.
		SwitchLightMaps("LightsOn");
		m_lightsOn = true;
		m_playLightFlickerAudio = true;
		// At 0.15 the first cycle skips the lights-off step and toggles after 0.15 s; later cycles
		// reset this to 0.
		m_flickerRandomNum = 0.15f;
	}
	
	void Update () {
		bool l_gameOver = GameObject.FindWithTag("Scripts").GetComponent<Gameplay>().GetGameOver();
		
		if(l_gameOver == false && m_lightsFlicker){
			// Zero marks a finished cycle, so a new random wait is drawn only once per cycle.
			if(m_flickTimerWait <= 0){
				m_flickTimerWait = Random.Range(8.0f, 25.0f);
			}
			
			if(m_flickerTimer > m_flickTimerWait){
				
				// Every cycle after the first starts by turning the lights off and drawing a
				// toggle interval of 0.05 to 0.2 s.
				if(m_flickerRandomNum <= 0){
					SwitchLightMaps("LightsOff");
					m_lightsOn = false;
					m_flickerRandomNum = Random.Range(0.05f, 0.2f);
				}
				
				
				// From lights on, the five toggles give off, on, off, on, off; the block below
				// then forces the lights on.
				if(m_flickerOnOffCounter <= 4){
					if(m_flickerTimerOn > m_flickerRandomNum){
						if(m_lightsOn){
							SwitchLightMaps("LightsOff");
							m_lightsOn = false;
						}else{
							SwitchLightMaps("LightsOn");
							m_lightsOn = true;
						}
						
						m_flickerTimerOn = 0;
						m_flickerOnOffCounter++;
					}
				}
				
				
				// m_flickerTimerOn was reset after the fifth toggle, so this runs one full
				// interval later, not in the same frame.
				if(m_flickerTimerOn > m_flickerRandomNum && m_flickerOnOffCounter > 4){
					SwitchLightMaps("LightsOn");
					m_lightsOn = true;
					m_flickerTimerOn = 0;
					m_flickerTimer = 0;
					m_flickerRandomNum = 0;
					m_flickTimerWait = 0;
					m_flickerOnOffCounter = 0;
					// Arms the flicker sound again for the first light change of the next cycle.
					m_playLightFlickerAudio = true;
				}
			
				// The interval timer advances only during a burst, while m_flickerTimer keeps
				// counting up to the wait.
				m_flickerTimerOn += (Time.deltaTime * 1.0f);
			}	
			
			m_flickerTimer += (Time.deltaTime * 1.0f);
		}
	}
	
	public void SwitchLightMaps(string a_status){
		// Slot 0 takes the floor lightmap and slot 1, if present, the wall lightmap. An unknown
		// status writes the array back unchanged.
		LightmapData[] tempLightmaps = LightmapSettings.lightmaps;
		if(a_status == "LightsOn"){
			tempLightmaps[0].lightmapFar = m_lightmapLightsOn;
			if(tempLightmaps.Length > 1){
				tempLightmaps[1].lightmapFar = m_lightmapWallsLightsOn;
			}
			RenderSettings.ambientLight = m_lightmapLightsOnColor;
			AllLightsIntensity(1.03f, new Color(1.5f, 1.5f, 1.5f, 1f), 85);
			DisplayTVFades(true);
			PFXObjectsDisplay(true);
		}else if(a_status == "LightsOff"){
			tempLightmaps[0].lightmapFar = m_lightmapLightsOff;
			if(tempLightmaps.Length > 1){
				tempLightmaps[1].lightmapFar = m_lightmapWallsLightsOff;
			}
			RenderSettings.ambientLight = m_lightmapLightsOffColor;
			AllLightsIntensity(0.8f, new Color(0.19f, 0.19f, 0.19f, 1f), 70);
			DisplayTVFades(false);
			PFXObjectsDisplay(false);
		}else if(a_status == "Death"){
			tempLightmaps[0].lightmapFar = m_lightmapDeath;
			if(tempLightmaps.Length > 1){
				tempLightmaps[1].lightmapFar = m_lightmapWallsDeath;
			}
			RenderSettings.ambientLight = m_lightmapDeathColor;
			AllLightsIntensity(1.03f, new Color(1.3f, 1.3f, 1.3f, 1f), 85);
			DisplayTVFades(true);
			PFXObjectsDisplay(true);
		}
		
		LightmapSettings.lightmaps = tempLightmaps;
	}
	
	
	
	private void AllLightsEnabled(bool a_value){
		bool l_flag = false;
		for(int i = 0; i < m_lights.Count; i++){
			GameObject _light = m_lights[i] as GameObject;
			if(!l_flag){
				// Only the first light's shared material is set, which changes every object using
				// that material.
				_light.renderer.sharedMaterial.SetColor("_Emission", new Color(0,0,0,1));
				l_flag = true;
			}
			
			_light.GetComponent<LightObject>().Flicker();
		}
	}
	
	private void AllLightsIntensity(float a_lightIndesity, Color a_objectColor, int a_lightRange){
		bool l_flag = false;
		for(int i = 0; i < m_lights.Count; i++){
			GameObject _light = m_lights[i] as GameObject;
			if(!l_flag){
				// As above, the emission is set once through the shared material, while intensity
				// and range are set on each light, and every call fires that light's sparks.
				_light.renderer.sharedMaterial.SetColor("_Emission", a_objectColor);
				l_flag = true;
			}
			
			_light.GetComponent<LightObject>().Flicker();
			_light.GetComponent<LightObject>().m_light.light.intensity = a_lightIndesity;
			_light.GetComponent<LightObject>().m_light.light.range = a_lightRange;
		}
	}
	
	private void DisplayTVFades(bool a_enabled){
		for(int i = 0; i < m_tvFades.Count; i++){
			GameObject _tvFade = m_tvFades[i] as GameObject;
			_tvFade.renderer.enabled = a_enabled;
			_tvFade.GetComponent<TVFadeObject>().Flicker();
		}
	}
	
	private void PFXObjectsDisplay(bool a_enabled){
		
		// The sound plays at most once each time it is armed.
		if(m_playLightFlickerAudio){
			if(m_lightsFlickerAudio){
				m_lightsFlickerAudio.GetComponent<MultiAudio>().Play();
			}
			m_playLightFlickerAudio = false;
		}
		
		for(int i = 0; i < m_flickerPFX.Count; i++){
			GameObject _pfx = m_flickerPFX[i] as GameObject;
			
			// Effects fire only when the lights go off; the lights-on path leaves them alone.
			if(_pfx && _pfx.GetComponent<PFXPool>() && !a_enabled){
				_pfx.GetComponent<PFXPool>().SetActive(true);
			}
		}
	}
	
}
