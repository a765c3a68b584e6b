using UnityEngine;

public class Loading : MonoBehaviour {

	public GameObject m_progressBar;
	
	private bool m_moveToNextPage = false;
	
	private float m_progressBarWidth = 0.1f; // The percentage of the progress bar
	private float m_progressBarWidthInc = 1.0f; // How quick the loading bar moves
	
	/// <summary>
	/// The slide ends at this position; only x is animated, so y and z must already match for the
	/// move to stop.
	/// </summary>
	private Vector3 m_gotoPos = new Vector3(9.245f, 4.36f, -8.55f);
	private float m_gotoSpeed = 18.0f;
	private bool m_moveInit = true;
	
	public string m_levelName = "Game";
	
	// Use this for initialization
	void Start () {
		if(m_progressBar)
		{
			m_progressBar.GetComponent<UIProgressBar>().SetSize(m_progressBarWidth, 0.1f);
		}
		
		// A collection is forced once as the loading screen opens.
		System.GC.Collect();
	}
	
	// Update is called once per frame
	void Update () {
		if(m_progressBar)
		{
			// With an increment of 1 per second the bar grows about one unit each second, so it
			// passes 6 near 6 seconds and 10.52 near 10.5 seconds.
			m_progressBarWidth += m_progressBarWidthInc * Time.deltaTime;
			m_progressBar.GetComponent<UIProgressBar>().SetSize(m_progressBarWidth, 0.1f);
			
			// m_moveInit makes the slide start only once.
			if(m_progressBar.GetComponent<UIProgressBar>().width > 6.0f && m_moveInit == true)
			{
				m_moveToNextPage = true;
				m_moveInit = false;
			}
			
			// Check if about to exit the level
			if(m_progressBar.GetComponent<UIProgressBar>().width > 10.52f)
			{
				// Load
				Application.LoadLevel(m_levelName);
			}
		}
		
		if(m_moveToNextPage && m_gotoPos != transform.position)
		{
			float incX = m_gotoSpeed * Time.deltaTime;
			Vector3 newPos = transform.position;
			newPos.x += incX;
			
			// Overshoot is clamped to the target, which also ends the slide.
			if(newPos.x > m_gotoPos.x)
			{
				newPos = m_gotoPos;
				m_moveToNextPage = false;
			}
			
			transform.position = newPos;
		}
	}
}
