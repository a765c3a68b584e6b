/*
 * Holds only the transform where a blood splatter is attached.
 */
using UnityEngine;

public class Headless : MonoBehaviour {
	
	public Transform m_bloodSplatterAttachmentPoint;
}
