/*
 * Makes an object pulse and spin: an iTween ping-pong loop scales it between m_minScale and
 * m_maxScale, and Update turns it about the world up axis.
 */
using UnityEngine;
using System.Collections;

public class TutorialIndicator : MonoBehaviour
{
    public bool m_recordMinScaleOnAwake = false;

    public Vector3 m_minScale = new Vector3(1.0f, 1.0f, 1.0f);
    public Vector3 m_maxScale = new Vector3(1.15f, 1.15f, 1.15f);

    public float m_speedVal = 0.75f;

    void Awake()
    {
       // Lets the object's scale as placed serve as the lower bound, which Start then resets to.
       if(m_recordMinScaleOnAwake == true)
       {
          m_minScale = transform.localScale;
       }
    }

    void Start()
    {
        // With ignoretimescale, the pulse keeps going when Time.timeScale is 0, while the spin,
        // driven by Time.deltaTime, stops.
        Hashtable scaleUpParam = iTween.Hash("scale", m_maxScale,
                                             "time", m_speedVal,
                                             "easetype",   
                                             iTween.EaseType.easeOutCirc,
                                             "looptype",  
                                             iTween.LoopType.pingPong,
                                             "ignoretimescale", 
                                             true);
        
        // Clears any earlier tweens so the loop starts from m_minScale.
        iTween.Stop(gameObject);

        transform.localScale = m_minScale;

        iTween.ScaleTo(gameObject, scaleUpParam);
    }

    void Update()
    {
        transform.RotateAround(Vector3.up, 1.0f * Time.deltaTime);
    }
}
