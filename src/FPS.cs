/*
 * Shows a frame rate label in the top-left corner, averaged over updateInterval seconds. OnGUI
 * adds timeScale over deltaTime each call and divides by the call count when the interval runs
 * out. Since Unity can call OnGUI several times per frame, the counts are per GUI call.
 */
using UnityEngine;
using System;

public class FPS : MonoBehaviour
{
    public float updateInterval = 0.5f;
    
    public bool m_show = true;

    private float accum = 0.0f;
    private int frames = 0;

    private float timeleft = 0.0f;
    private string format = string.Empty;

    void Start()
    {
        timeleft = updateInterval;  
    }

    void Update()
    {
    	if( !m_show )
    		return;
    }

    void OnGUI()
    {	
    	if ( !m_show )
    		return;

        timeleft -= Time.deltaTime;
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        if( timeleft <= 0.0 )
        {
            float fps = accum / frames;
            format = System.String.Format("{0:F2} FPS", fps);
            
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }

        Rect rect = new Rect(0, 0, 50, 20);
        GUI.Label(rect, format);
    }
}
