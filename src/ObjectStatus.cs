using UnityEngine;

public class ObjectStatus : MonoBehaviour 
{
	void OnTriggerEnter(Collider other)
	{
	    other.gameObject.active = true;
	}
	
	void OnTriggerExit(Collider other)
	{
	    other.gameObject.active = false;
	}
}
