/*
 * Shows a timed notification panel. Display(true) resets the timer, makes the background opaque
 * again and switches on renderers and controls across the whole hierarchy. Update then counts
 * seconds, hides the text once the limit passes, and fades the background alpha toward zero. When
 * the alpha reaches zero it calls Display(false), which switches everything off. SetText only
 * changes the SpriteText on the text object.
 */
using UnityEngine;

public class NotificationObj : MonoBehaviour
{
	public GameObject m_text;
	public GameObject m_background;

	private bool m_show = false;
	private float m_displayTimer = 0.0f;
	public float m_displayTimerMax = 10.0f;
	/// <summary>
	/// Tint for the background. Only its alpha changes: it is set back to 0.85 on each show and
	/// lowered during the fade.
	/// </summary>
	private Color m_color = new Color( 0, 0, 0, 0.85f );
	
	public float m_fadeSpeed = 1.0f;
    // Use this for initialization
    void Start()
    {
		Display( false );
    }
	
	public void SetText(string a_text)
	{
		if ( m_text )
		{
			m_text.GetComponent<SpriteText>().Text = a_text;
		}
	}

	public void Display( bool a_value, float a_maxTimer = 5.0f )
	{
		m_show = a_value;
		// Every call overwrites the limit, so a notification shown without a duration lasts 5
		// seconds rather than the inspector value.
		m_displayTimerMax = a_maxTimer;

	    if ( a_value )
	    {
	        m_displayTimer = 0;
			m_color.a = 0.85f;
			m_background.renderer.material.SetColor("_Color", m_color );
			EnableGUI(this.gameObject, a_value);
		}
		else
		{
			EnableGUI(this.gameObject, a_value);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if ( m_show )
		{
			m_displayTimer += 1 * Time.deltaTime;
			// keep on for the display time
			if ( m_displayTimer > m_displayTimerMax )
			{	
				// then fade out
				m_color.a -= m_fadeSpeed * Time.deltaTime;
				
				if ( m_text )
				{
					// The text disappears as soon as fading starts and only the background fades
					// out. Nothing turns the text back on except the hierarchy-wide EnableGUI in
					// Display(true).
					m_text.renderer.enabled = false;
				}
				if ( m_background )
				{
					m_background.renderer.material.SetColor("_Color", m_color );
				}
				// At fade speed 1, the alpha falls from 0.85 to 0 in about 0.85 s. Display(false)
				// then clears m_show, so fading stops.
				if ( m_color.a <= 0.0f )
				{
					// hide
					Display(false, 5.0f);
				}
			}
		}
	}

	/// <summary>
	/// Applies the flag to this object's renderer and to any of the listed UI controls it carries.
	/// It then recurses into each child, depth-first. A null child ends the scan of its remaining
	/// siblings.
	/// </summary>
	void EnableGUI(GameObject a_object, bool a_enable)
	{
		if ( !a_object )
		{
			return;
		}
		
		if ( a_object.renderer )
		{
			a_object.renderer.enabled = a_enable;
		}
		
		if ( a_object.GetComponent<UITextField>() )
		{
			a_object.GetComponent<UITextField>().controlIsEnabled = a_enable;
		}
		if ( a_object.GetComponent<UIButton>() )
		{
			a_object.GetComponent<UIButton>().controlIsEnabled = a_enable;
		}
		if ( a_object.GetComponent<UIRadioBtn>() )
		{
			a_object.GetComponent<UIRadioBtn>().controlIsEnabled = a_enable;
		}
		if ( a_object.GetComponent<UIScrollList>() )
		{
			a_object.GetComponent<UIScrollList>().controlIsEnabled = a_enable;
		}
		if ( a_object.GetComponent<ListItemUpgradeBtn>() )
		{
			a_object.GetComponent<ListItemUpgradeBtn>().SetActive( a_enable );
		}
		
		bool validObject = true;
		int i = 0;
		while ( validObject )
		{
			if ( i >= a_object.transform.childCount )
			{
				break;
			}
			
			GameObject childObject = a_object.transform.GetChild(i).gameObject;
			
			if ( !childObject )
			{
				validObject = false;
			}
			else
			{
				EnableGUI( childObject, a_enable );
			}
			
			i ++;
		}
	}
}
