/*
 * Spins the object about m_rotationAxis at m_speed degrees per second, in local space.
 */
using UnityEngine;

public class Rotator : MonoBehaviour 
{
	public Vector3 m_rotationAxis = new Vector3(0, 1, 0);
	public float m_speed  = 25.0f;

	void Update () 
	{
		transform.Rotate(m_rotationAxis, m_speed * Time.deltaTime);
	}
}
