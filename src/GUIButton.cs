/*
 * Swaps the renderer's material to show a button's look, driven by mouse events and by touch
 * messages. The touch messages are FingerBegin, FingerMove, FingerEnd and FingerCancel. All of
 * them funnel into the virtual OnDown, OnDrag and OnUp, which subclasses can override.
 */
using UnityEngine;

public class GUIButton : MonoBehaviour {

	public Material m_buttonNormal;
	public Material m_buttonOver;
	public Material m_buttonDown;
	public Material m_buttonDisabled;
	
	private Material m_currentImage;
	
	private void SetButton(string a_status)
	{
		// An unrecognised status string leaves the current material unchanged.
		if(a_status == "normal")
		{
			m_currentImage = m_buttonNormal;
			renderer.material = m_currentImage;
		}
		else if(a_status == "over")
		{
			m_currentImage = m_buttonOver;
			renderer.material = m_currentImage;
		}
		else if(a_status == "down")
		{
			m_currentImage = m_buttonDown;
			renderer.material = m_currentImage;
		}
		else if(a_status == "disabled")
		{
			m_currentImage = m_buttonDisabled;
			renderer.material = m_currentImage;
		}
	}
	
	// Use this for initialization
	void Start () {
		SetButton("normal");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public virtual void OnDown (Vector2 a_input) {
		
		SetButton("down");
	}
	
	void OnMouseDown () {
		OnDown(Input.mousePosition);
	}
	
	void FingerBegin ( Touch evt ) {
		OnDown(evt.position);
	}
	
	public virtual void OnUp () {
		
		SetButton("normal");
	}
	
	void OnMouseUp () {
		OnUp();
	}
	
	void FingerEnd ( EndTouchInfo touch ) {
		OnUp();
	}
	
	void FingerCancel ( EndTouchInfo touch ) {
		// Cancelling a touch is handled like lifting it, so the button returns to normal.
		FingerEnd(touch);
	}
	
	public virtual void OnDrag (Vector2 a_input) {
		
		SetButton("down");
	}
	
	void OnMouseDrag () {
		OnDrag(Input.mousePosition);
	}
	
	void FingerMove ( Touch evt ) {
		OnDrag(evt.position);
	}
	
}
