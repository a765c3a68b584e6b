/*
 * Shows, among this object's child GUI objects, only those with one chosen name and makes their
 * controls usable, and optionally sets and shows an instruction text sprite. Start hides
 * everything. ShowInstructions and HideInstructions both run the recursive EnableGUIObject over
 * this object's children. That walk leaves objects named in m_ignoreObjects untouched but still
 * walks into their children.
 */
using UnityEngine;

public class XperiaPlayPad : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// An empty name matches no named child, so at start every non-ignored descendant with a
		// non-empty name is hidden and its controls disabled.
		HideInstructions();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	
    /// <summary>
    /// Matched by name, not by reference: a descendant whose name equals an entry keeps its own
    /// state, but its children are still processed. Null entries are skipped.
    /// </summary>
    public GameObject[] m_ignoreObjects;
    public GameObject m_instructionsObj;
    
    public void ShowInstructions(string a_info, string a_objNameToShow)
    {
        // Shows the descendants named a_objNameToShow and hides the rest before the text is set.
        EnableGUIObject( a_objNameToShow, this.gameObject );
        
        // Without an instructions object, only the GUI toggling takes place.
        if ( m_instructionsObj )
        {
            m_instructionsObj.GetComponent<SpriteText>().Text = a_info;
            m_instructionsObj.renderer.enabled = true;
        }
    }
    
    public void HideInstructions()
    {
        EnableGUIObject( string.Empty, this.gameObject );
        
        if ( m_instructionsObj )
            m_instructionsObj.renderer.enabled = false;
    }
    
    void EnableGUIObject( string a_name, GameObject a_object )
    {
        // Each child is handled and then recursed into with the same name. The name test therefore
        // applies at every depth, so children of a shown object are hidden if their names differ.
        if (!a_object ) return;
        
        bool validObject = true;
        
        for (int i=0; validObject; i++)
        {
            // The loop ends once every direct child has been visited.
            if ( i >= a_object.transform.childCount)
                break;
                
            GameObject obj = a_object.transform.GetChild( i ).gameObject;
            
            bool canContinue = false;
            
            foreach( GameObject ignore in m_ignoreObjects )
            {
                if ( ignore && ignore.name == obj.gameObject.name)
                {
                    canContinue = true;
                    break;
                }
            }
            
            // Ignored objects are not toggled, but their subtree is still processed.
            if ( canContinue && obj )
            {
                EnableGUIObject( a_name, obj );
            }
            else if ( !obj )
            {
                validObject = false;
            }
            else
            {
                // An exact, case-sensitive name comparison picks the branch. For example, with
                // a_name "Pause", a child named "Pause" is enabled and a sibling named "Options"
                // is disabled.
                if ( a_name != obj.gameObject.name )
                {
                    if (obj.gameObject.renderer )
                        obj.gameObject.renderer.enabled = false;
                    
                    if (obj.gameObject.GetComponent<UITextField>() )
                        obj.gameObject.GetComponent<UITextField>().controlIsEnabled = false;
                        
                    if (obj.gameObject.GetComponent<UIButton>() )
                        obj.gameObject.GetComponent<UIButton>().controlIsEnabled = false;
                      
                    if (obj.gameObject.GetComponent<UIRadioBtn>() )
                        obj.gameObject.GetComponent<UIRadioBtn>().controlIsEnabled = false;
                        
                    if (obj.gameObject.GetComponent<UIScrollList>() )
                        obj.gameObject.GetComponent<UIScrollList>().controlIsEnabled = false;
                        
                    // This component is toggled through SetActive rather than controlIsEnabled.
                    if (obj.gameObject.GetComponent<ListItemUpgradeBtn>() )
                        obj.gameObject.GetComponent<ListItemUpgradeBtn>().SetActive( false );
                }
                else
                {
                    if (obj.gameObject.renderer )
                        obj.gameObject.renderer.enabled = true;
                    
                    if (obj.gameObject.GetComponent<UITextField>() )
                        obj.gameObject.GetComponent<UITextField>().controlIsEnabled = true;
                        
                    if (obj.gameObject.GetComponent<UIButton>() )
                        obj.gameObject.GetComponent<UIButton>().controlIsEnabled = true;
                      
                    if (obj.gameObject.GetComponent<UIRadioBtn>() )
                        obj.gameObject.GetComponent<UIRadioBtn>().controlIsEnabled = true;
                        
                    if (obj.gameObject.GetComponent<UIScrollList>() )
                        obj.gameObject.GetComponent<UIScrollList>().controlIsEnabled = true;
                        
                    if (obj.gameObject.GetComponent<ListItemUpgradeBtn>() )
                        obj.gameObject.GetComponent<ListItemUpgradeBtn>().SetActive( true );
                }
                
                // Recurses only after the child's own state has been set, whether it was shown or
                // hidden.
                EnableGUIObject( a_name, obj );
            }
        }
    }
}
