/*
 * Once Kill is called, fades the material alpha by 0.3 per second, so full opacity lasts about 3.3
 * seconds, then destroys the object.
 */
using UnityEngine;

public class Decal : MonoBehaviour
{
    private bool m_kill;

    private float m_alphaVal = 1.0f;

    //***
    public void Kill()
    {
        m_kill = true;
    }

    //***
    void Update()
    {
        if ( m_kill )
        {
            m_alphaVal -= 0.3f * Time.deltaTime;

            renderer.material.color = new Color( 1.0f, 1.0f, 1.0f, m_alphaVal );

            if ( m_alphaVal < 0.0f )
            {
                Destroy( gameObject );
                Destroy( this );
            }
        }
    }
}
