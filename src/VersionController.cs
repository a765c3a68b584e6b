/*
 * Removes its object on the wrong build type: with m_notForWeb set it is removed on web builds,
 * otherwise on non-web builds. m_debugMode keeps it either way, as does a missing Scripts object.
 */
using UnityEngine;

public class VersionController : MonoBehaviour
{
    public bool m_debugMode = false;

    public bool m_notForWeb = true;

    void Start()
    {
       GameObject scripts = GameObject.FindWithTag("Scripts");
	
       if(scripts)
       {
          if(m_notForWeb)
          {
             if(scripts.GetComponent<GameSettings>().IsForWeb() == true && m_debugMode == false)
             {
                Destroy(gameObject);
                return;
             }
          }
          else
          {
             if(scripts.GetComponent<GameSettings>().IsForWeb() == false && m_debugMode == false)
             {
                Destroy(gameObject);
                return;
             }
          }
       }
    }
}
