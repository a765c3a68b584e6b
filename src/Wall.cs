/*
 * Applies m_render to the renderer at start; Kill destroys the object.
 */
using UnityEngine;

public class Wall : MonoBehaviour
{
    public bool m_render = true;

    void Start()
    {
        renderer.enabled = m_render;
    }

    public void Kill()
    {
       Destroy(gameObject);
       Destroy(this);
    }
}
