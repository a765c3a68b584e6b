/*
 * Hides this object's renderer at start and leaves the object itself active.
 */
using UnityEngine;

public class PlayerCollision : MonoBehaviour 
{
	void Start () 
	{
		renderer.enabled = false;
	}
}
