/*
 * Each physics step pins the object's height to 1 and leaves X and Z free.
 */
using UnityEngine;

public class Prop : MonoBehaviour 
{
	void Start () 
	{

	}

	void FixedUpdate () 
	{
		transform.position = new Vector3(transform.position.x, 1.0f, transform.position.z);
	}
}
