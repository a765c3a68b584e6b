/*
 * Drives a graphics-quality options screen with three radio buttons. Start registers a tap handler
 * on each button, marks the one matching the stored selection, and hides the screen. Each handler
 * stores "low", "medium" or "high" in the ConstantObj component found by tag, then re-marks the
 * buttons so exactly one shows as chosen. EnableGUI shows or hides the screen, but lets the user
 * pick only levels up to the device limit that ConstantObj reports. Levels above that limit are
 * shown as "N/A", and a not-supported note appears.
 */
using UnityEngine;

public class OptionsController : MonoBehaviour
{
	public GameObject m_GUIContainer;
	
	public GameObject m_btnGraphicsLow;
	public GameObject m_btnGraphicsMedium;
	public GameObject m_btnGraphicsHigh;
	
	public GameObject m_graphicsNotSupported;

	private float m_posZFocused = -0.4f;
	private float m_posZHide = -0.3f;

	// Use this for initialization
	void Start ()
	{
		 
		if ( m_btnGraphicsLow )
		{
			m_btnGraphicsLow.GetComponent<UIRadioBtn>().AddInputDelegate( BtnGraphicsLow );
		}
		if ( m_btnGraphicsMedium )
		{
			m_btnGraphicsMedium.GetComponent<UIRadioBtn>().AddInputDelegate( BtnGraphicsMedium );
		}
		if ( m_btnGraphicsHigh )
		{
			m_btnGraphicsHigh.GetComponent<UIRadioBtn>().AddInputDelegate( BtnGraphicsHigh );
		}
	
		// Called with no argument, so the current choice is read from ConstantObj rather than
		// assumed.
		SetGraphicsRadioBtnChecked();
		
		// The screen starts hidden until a caller passes true to EnableGUI.
		EnableGUI(false);
	}

	void BtnGraphicsLow( ref POINTER_INFO ptr )
	{			
		// Press, release and tap all apply the choice, so one touch can run this handler more than
		// once. Each run writes the same value, so the repeats have no further effect.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || 
			ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || 
			ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS )
		{
			string specs = "low";
			GameObject.FindWithTag("ConstantObj").GetComponent<ConstantObj>().SetSelectedMinimumSpecs(specs);
			SetGraphicsRadioBtnChecked(specs);
		}	
	}

	void BtnGraphicsMedium( ref POINTER_INFO ptr )
	{			
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || 
			ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || 
			ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS )
		{	
			string specs = "medium";
			GameObject.FindWithTag("ConstantObj").GetComponent<ConstantObj>().SetSelectedMinimumSpecs(specs);
			SetGraphicsRadioBtnChecked(specs);
		}	
	}

	void BtnGraphicsHigh( ref POINTER_INFO ptr )
	{			
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || 
			ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || 
			ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS )
		{
			string specs = "high";
			GameObject.FindWithTag("ConstantObj").GetComponent<ConstantObj>().SetSelectedMinimumSpecs(specs);
			SetGraphicsRadioBtnChecked(specs);
		}		
	}

	/// <summary>
	/// An empty argument means the stored selection is read instead. State 0 with Value true marks
	/// the chosen button, and state 1 with Value false clears the other two. Any value other than
	/// the three names leaves the buttons unchanged.
	/// </summary>
	void SetGraphicsRadioBtnChecked(string a_minSpecs = "")
	{
		if ( a_minSpecs == string.Empty )
		{
			a_minSpecs = GameObject.FindWithTag("ConstantObj").GetComponent<ConstantObj>().GetSelectedMinimumSpecs();
		}

		if ( a_minSpecs == "low" )
		{
			m_btnGraphicsLow.GetComponent<UIRadioBtn>().SetState(0);
			m_btnGraphicsLow.GetComponent<UIRadioBtn>().Value = true;
			
			m_btnGraphicsMedium.GetComponent<UIRadioBtn>().SetState(1);
			m_btnGraphicsMedium.GetComponent<UIRadioBtn>().Value = false;
			
			m_btnGraphicsHigh.GetComponent<UIRadioBtn>().SetState(1);
			m_btnGraphicsHigh.GetComponent<UIRadioBtn>().Value = false;
		}
		else if ( a_minSpecs == "medium" )
		{
			m_btnGraphicsLow.GetComponent<UIRadioBtn>().SetState(1);
			m_btnGraphicsLow.GetComponent<UIRadioBtn>().Value = false;
			
			m_btnGraphicsMedium.GetComponent<UIRadioBtn>().SetState(0);
			m_btnGraphicsMedium.GetComponent<UIRadioBtn>().Value = true;
			
			m_btnGraphicsHigh.GetComponent<UIRadioBtn>().SetState(1);
			m_btnGraphicsHigh.GetComponent<UIRadioBtn>().Value = false;
		}
		else if ( a_minSpecs == "high" )
		{
			m_btnGraphicsLow.GetComponent<UIRadioBtn>().SetState(1);
			m_btnGraphicsLow.GetComponent<UIRadioBtn>().Value = false;
			
			m_btnGraphicsMedium.GetComponent<UIRadioBtn>().SetState(1);
			m_btnGraphicsMedium.GetComponent<UIRadioBtn>().Value = false;
			
			m_btnGraphicsHigh.GetComponent<UIRadioBtn>().SetState(0);
			m_btnGraphicsHigh.GetComponent<UIRadioBtn>().Value = true;
		}
	}
	
	public void EnableGUI(bool a_enabled)
	{
		// Reads the device limit from GetMinimumSpecs, which is separate from the user's choice
		// returned by GetSelectedMinimumSpecs.
		string minSpecs = GameObject.FindWithTag("ConstantObj").GetComponent<ConstantObj>().GetMinimumSpecs();
		// Toggles the renderers of the screen's direct children first. The blocks below then set
		// each button's control state individually. If the limit is none of the three names, only
		// this step runs.
		EnableGUIChildren( this.gameObject, a_enabled );
		
		if ( minSpecs == "low" )
		{
			m_btnGraphicsLow.GetComponent<UIRadioBtn>().controlIsEnabled = a_enabled;
			m_btnGraphicsLow.renderer.enabled = a_enabled;
			EnableGUIChildren( m_btnGraphicsLow, a_enabled );
			
			// A level above the limit still appears and disappears with the screen, but its
			// control is always disabled, so it can never be picked.
			m_btnGraphicsMedium.GetComponent<UIRadioBtn>().controlIsEnabled = false;
			m_btnGraphicsMedium.renderer.enabled = a_enabled;
			EnableGUIChildren( m_btnGraphicsMedium, a_enabled );
			
			m_btnGraphicsHigh.GetComponent<UIRadioBtn>().controlIsEnabled = false;
			m_btnGraphicsHigh.renderer.enabled = a_enabled;
			EnableGUIChildren( m_btnGraphicsHigh, a_enabled );
			
			// State 2 and the "N/A" label mark unsupported levels. This method never sets the
			// label back.
			m_btnGraphicsMedium.GetComponent<UIRadioBtn>().SetState(2);
			m_btnGraphicsMedium.GetComponent<UIRadioBtn>().Text = "N/A";
			m_btnGraphicsHigh.GetComponent<UIRadioBtn>().SetState(2);
			m_btnGraphicsHigh.GetComponent<UIRadioBtn>().Text = "N/A";
			
			m_graphicsNotSupported.renderer.enabled = a_enabled;
		}
		else if ( minSpecs == "medium" )
		{
			m_btnGraphicsLow.GetComponent<UIRadioBtn>().controlIsEnabled = a_enabled;
			m_btnGraphicsLow.renderer.enabled = a_enabled;
			EnableGUIChildren( m_btnGraphicsLow, a_enabled );
			
			m_btnGraphicsMedium.GetComponent<UIRadioBtn>().controlIsEnabled = a_enabled;
			m_btnGraphicsMedium.renderer.enabled = a_enabled;
			EnableGUIChildren( m_btnGraphicsMedium, a_enabled );
			
			m_btnGraphicsHigh.GetComponent<UIRadioBtn>().controlIsEnabled = false;
			m_btnGraphicsHigh.renderer.enabled = a_enabled;
			EnableGUIChildren( m_btnGraphicsHigh, a_enabled );
			
			m_btnGraphicsHigh.GetComponent<UIRadioBtn>().SetState(2);
			m_btnGraphicsHigh.GetComponent<UIRadioBtn>().Text = "N/A";
			
			m_graphicsNotSupported.renderer.enabled = a_enabled;
		}
		else if ( minSpecs == "high" )
		{
			m_btnGraphicsLow.GetComponent<UIRadioBtn>().controlIsEnabled = a_enabled;
			m_btnGraphicsLow.renderer.enabled = a_enabled;
			EnableGUIChildren( m_btnGraphicsLow, a_enabled );
			
			m_btnGraphicsMedium.GetComponent<UIRadioBtn>().controlIsEnabled = a_enabled;
			m_btnGraphicsMedium.renderer.enabled = a_enabled;
			EnableGUIChildren( m_btnGraphicsMedium, a_enabled );
			
			m_btnGraphicsHigh.GetComponent<UIRadioBtn>().controlIsEnabled = a_enabled;
			m_btnGraphicsHigh.renderer.enabled = a_enabled;
			EnableGUIChildren( m_btnGraphicsHigh, a_enabled );
			
			// With every level supported, the not-supported note stays hidden even while the
			// screen is shown.
			m_graphicsNotSupported.renderer.enabled = false;
		}
	}

	/// <summary>
	/// Sets renderer.enabled on direct children only, not on deeper descendants, and expects every
	/// child to have a renderer. A null child ends the loop early.
	/// </summary>
	void EnableGUIChildren( GameObject a_object, bool a_enabled )
	{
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
				childObject.renderer.enabled = a_enabled;				
			}
			
			i ++;
		}
	}
}
