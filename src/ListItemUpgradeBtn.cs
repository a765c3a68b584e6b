/*
 * Keeps an upgrade button in step with the item it sells by checking every frame. While active
 * with an item set, a purchased non-consumable shows the purchased icon and hides and disables the
 * button; otherwise the icon is hidden. When inactive, both the icon and the button are hidden.
 */
using UnityEngine;

public class ListItemUpgradeBtn : MonoBehaviour {
	
	bool m_active = true;
	/// <summary>
	/// Expected to carry an ItemObj component, which Update reads each frame.
	/// </summary>
	GameObject m_item = null;

	public GameObject m_purchasedIcon = null;
	
	public void SetItem(GameObject a_item)
	{
		m_item = a_item;
	}
		
	public GameObject GetItem()
	{
		return m_item;
	}
	
	public void SetActive(bool a_active)
	{
		m_active = a_active;
	}
	
	/// <summary>
	/// Marks the slot as holding no item, so Update keeps it hidden from then on.
	/// </summary>
	public void SetEmpty()
	{
		m_active = false;
	
		if(m_purchasedIcon)
		{
			m_purchasedIcon.GetComponent<MeshRenderer>().enabled = false;
		}
		
	}
	
	// Use this for initialization
	void Start () {

		if(m_purchasedIcon)
		{
			m_purchasedIcon.GetComponent<MeshRenderer>().enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if(m_active)
		{
			if(m_item)
			{		
				// Consumables (Z-Bucks packs) stay buyable, so they never show the purchased icon.
				if(m_item.GetComponent<ItemObj>().m_isPurchased && !m_item.GetComponent<ItemObj>().m_consumable)
				{	
					if(m_purchasedIcon)
					{
						m_purchasedIcon.GetComponent<MeshRenderer>().enabled = true;
					}
					
					// This class never turns the renderer or control back on, so once hidden the
					// button stays hidden.
					gameObject.GetComponent<MeshRenderer>().enabled= false;
					gameObject.GetComponent<UIButton>().controlIsEnabled = false;
				}
				else
				{
					if(m_purchasedIcon)
					{
						m_purchasedIcon.GetComponent<MeshRenderer>().enabled = false;
					}
				}
			}
		}
		else
		{
			if(m_purchasedIcon)
			{
				m_purchasedIcon.GetComponent<MeshRenderer>().enabled = false;
			}
			
			gameObject.GetComponent<MeshRenderer>().enabled= false;
			gameObject.GetComponent<UIButton>().controlIsEnabled = false;
	
		}

		

	}
}
