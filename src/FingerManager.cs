using UnityEngine;
using System.Collections;

/// <summary>
/// Touch dispatcher: follows each finger of Input.touches from Began to Ended/Canceled, keeps its
/// Finger record and sends FingerBegin, FingerMove, FingerEnd and FingerCancel to the objects whose
/// colliders were under it on the GUI camera, so both thumbsticks can be held at once.
/// </summary>
public class FingerManager : MonoBehaviour
{
	public Camera m_guiCamera;
	public float m_rayLength = 1000.0f;
	
	private Hashtable m_fingers = new Hashtable();
	
	// Update is called once per frame
	void Update ()
	{
		foreach (Touch touch in Input.touches)
		{
			Finger finger = (Finger)m_fingers[touch.fingerId];
			if (finger == null)
			{
				// a new finger picks up what lies under it and keeps it until it lifts
				finger = new Finger();
				finger.touch = touch;
				finger.lastPosition = touch.position;
				m_fingers[touch.fingerId] = finger;
				if (m_guiCamera)
				{
					Ray ray = m_guiCamera.ScreenPointToRay(touch.position);
					foreach (RaycastHit hit in Physics.RaycastAll(ray.origin, ray.direction, m_rayLength, -1))
					{
						finger.colliders.Add(hit.collider);
					}
				}
				Send(finger, "FingerBegin", touch);
			}
			
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				EndTouchInfo info = new EndTouchInfo(touch, finger.moved);
				Send(finger, touch.phase == TouchPhase.Ended ? "FingerEnd" : "FingerCancel", info);
				m_fingers.Remove(touch.fingerId);
			}
			else if (touch.position != finger.lastPosition)
			{
				finger.moved = true;
				Send(finger, "FingerMove", touch);
			}
			finger.touch = touch;
			finger.lastPosition = touch.position;
		}
	}
	
	void Send(Finger a_finger, string a_message, object a_value)
	{
		foreach (Collider collider in a_finger.colliders)
		{
			if (collider)
			{
				collider.gameObject.SendMessage(a_message, a_value, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
