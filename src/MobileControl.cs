/*
 * At start, removes this object on the platforms chosen by its flags, using the GameSettings
 * component on the object tagged Scripts.
 */
using UnityEngine;

public class MobileControl : MonoBehaviour 
{
    public bool m_debugMode;

    public bool m_ifAndroidDestroy;
    public bool m_ifIOSDestroy;
    public bool m_ifNotMobileDestroy = true;
    
	void Start() 
	{
        GameObject _scripts = GameObject.FindWithTag("Scripts");
        if (_scripts)
        {
            // The three checks are independent, so several flags can be set at once; m_debugMode
            // keeps the object on every platform, and nothing is removed when no Scripts object
            // exists.
            if (m_ifNotMobileDestroy && !_scripts.GetComponent<GameSettings>().IsForMobile() && !m_debugMode)
            {
                Destroy(gameObject);
            }

            if (m_ifAndroidDestroy && _scripts.GetComponent<GameSettings>().IsAndroid() && !m_debugMode)
            {
                Destroy(gameObject);
            }

            if (m_ifIOSDestroy && _scripts.GetComponent<GameSettings>().IsiOS() && !m_debugMode)
            {
                Destroy(gameObject);
            }
        }
	}
}
