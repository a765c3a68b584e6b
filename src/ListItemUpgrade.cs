/*
 * References to the button, icon, name, description and cost objects of one upgrade row.
 */
using UnityEngine;

public class ListItemUpgrade : MonoBehaviour {
	
	public GameObject m_btnUpgrade = null;
	public GameObject m_icon = null;
	public GameObject m_name = null;
	public GameObject m_description = null;
	public GameObject m_cost = null;

}
