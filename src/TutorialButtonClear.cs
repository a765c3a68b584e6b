using UnityEngine;

/// <summary>
/// TutorialButtonClear
/// </summary>
public class TutorialButtonClear : MonoBehaviour {
	// tutorial quad
	private bool m_active;
	/// <summary>
	/// Replaced in Start by the editor position of the object.
	/// </summary>
	private Vector3 m_localPosShow = new Vector3(0.0f, 0.0f, 0.0f);
	/// <summary>
	/// Hiding moves the object 999 local units along x instead of disabling it.
	/// </summary>
	private Vector3 m_localPosHide = new Vector3(999.0f, 0.0f, 0.0f);
	
	/// <summary>
	/// TutorialButtonClear
	/// </summary>
	public TutorialButtonClear() {
	}
	
	/// <summary>
	/// SetActive.
	/// </summary>
	/// <param name="a_active"></param>
	public void SetActive(bool a_active) {
		// Calling this before Start shows the object at the origin, because the shown position is
		// not yet captured.
		m_active = a_active;
		if(m_active) {
			// The shown position is the one recorded in Start.
			transform.localPosition = m_localPosShow;
		} else {
			transform.localPosition = m_localPosHide;
		}
	}

	/// <summary>
	/// IsActive.
	/// </summary>
	/// <returns></returns>
	public bool IsActive() {
		// Reports the flag only; the position may still be mid-change.
		return m_active;
	}
	
	/// <summary>
	/// Start is called on script creation.
	/// </summary>
	void Start () {
		// Records the placed position so showing returns to it.
		m_localPosShow = transform.localPosition;
	}
	
	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	void Update () {
	}
	
	/// <summary>
	/// OnDown.
	/// </summary>
	/// <param name="a_input"></param>
	void OnDown(Vector2 a_input) {
	}
	
	/// <summary>
	/// OnMouseDown.
	/// </summary>
	void OnMouseDown() {
		// directs to OnDown
		OnDown(Input.mousePosition);
	}
	
	/// <summary>
	/// FingerBegin.
	/// </summary>
	/// <param name="evt"></param>
	void FingerBegin(Touch evt) {
		// directs to OnDown
		OnDown(evt.position);
	}
	
	/// <summary>
	/// OnUp.
	/// </summary>
	public void OnUp() {
		// Only an active button reacts, so a second release does not hide the tutorial twice.
		if(m_active) {
			// hide button
			SetActive(false);

			// hide it all
			GameObject.FindWithTag("Scripts").GetComponent<TutorialController>().HideTutorial();
		}
	}
	
	/// <summary>
	/// OnMouseUp.
	/// </summary>
	void OnMouseUp() {
		// directs to OnUp
		OnUp();
	}
	
	/// <summary>
	/// FingerEnd.
	/// </summary>
	/// <param name="touch"></param>
	void FingerEnd(EndTouchInfo touch) {
		// directs to OnUp
		// The touch data is not used.
		OnUp();
	}    
	
	/// <summary>
	/// FingerCancel.
	/// </summary>
	/// <param name="touch"></param>
	void FingerCancel(EndTouchInfo touch) {
		// directs to FingerEnd
		// A cancelled touch is treated as a release, so it also clears the tutorial.
		FingerEnd(touch);
	}
	
	/// <summary>
	/// OnDrag.
	/// </summary>
	/// <param name="a_input"></param>
	void OnDrag(Vector2 a_input) {
	}
	
	/// <summary>
	/// OnMouseDrag.
	/// </summary>
	void OnMouseDrag() {
		// directs to OnDrag
		OnDrag(Input.mousePosition);
	}
	
	/// <summary>
	/// FingerMove.
	/// </summary>
	/// <param name="evt"></param>
	void FingerMove (Touch evt) {
		// directs to OnDrag
		OnDrag(evt.position);
	}
}
