/*
 * Per-widget depth offset that EnableGUI adds when showing the widget.
 */
using UnityEngine;

public class MenuPosition : MonoBehaviour {
	
	public float	m_posZOffset	= -0.1f;
}
