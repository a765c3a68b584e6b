/*
 * Makes the renderer of each collider entering this trigger visible, and hides it again when that
 * collider leaves.
 */
using UnityEngine;

public class ObjectStatus : MonoBehaviour 
{
	// Only the renderer is switched: a deactivated object has no collider, so it could never
	// enter again.
	void OnTriggerEnter(Collider other)
	{
	    if(other.renderer)
	    {
	        other.renderer.enabled = true;
	    }
	}
	
	void OnTriggerExit(Collider other)
	{
	    if(other.renderer)
	    {
	        other.renderer.enabled = false;
	    }
	}
}
