using UnityEngine;

public class LoadingTutorial : MonoBehaviour {

	public GameObject m_progressBar;
	
	private bool m_moveToNextPage = false;
	
	private float m_progressBarWidth = 0.1f; // The percentage of the progress bar
	private float m_progressBarWidthInc = 1.0f; // How quick the loading bar moves
	
	private Vector3 m_gotoPos = new Vector3(9.245f, 4.36f, -8.55f);
	private float m_gotoSpeed = 18.0f;
	private bool m_moveInit = true;
	
	public string m_levelName = "Tutorial";
	
	// Use this for initialization
	void Start () {
		if(m_progressBar)
		{
			m_progressBar.GetComponent<UIProgressBar>().SetSize(m_progressBarWidth, 0.1f);
		}
		
		System.GC.Collect();
	}
	
	// Update is called once per frame
	void Update () {
		if(m_progressBar)
		{
			// The width grows one unit per second, starting from 0.1.
			m_progressBarWidth += m_progressBarWidthInc * Time.deltaTime;
			m_progressBar.GetComponent<UIProgressBar>().SetSize(m_progressBarWidth, 0.1f);
			
			// Past width 3.75, reached after about 3.65 seconds, the tutorial level loads; there
			// is no slide here, and m_moveInit is never cleared, so the check stays true until the
			// level changes.
			if(m_progressBar.GetComponent<UIProgressBar>().width > 3.75f && m_moveInit == true)
			{
				Application.LoadLevel(m_levelName);
			}
		}
	}
}
