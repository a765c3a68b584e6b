/*
 * Builds a scroll list of purchasable entries when the scene starts, with one row per element of
 * the ConstantObj component's m_itemsPurchases array. Each row is cloned from one of two prefabs
 * and filled from the entry's ItemObj. Its button is then either wired to BtnPurchase or marked as
 * bought. Non-empty rows also hand their button to the XperiaControlsMenu component, and a later
 * tap on a wired button calls Purchase on the ItemObj that the button holds.
 */
using UnityEngine;

// [Required Components]
// This class needs UIScrollList in order to work
[RequireComponent (typeof (UIScrollList))]

public class ListPurchases : MonoBehaviour {

	/// <summary>
	/// Prefab for a normal row. Start reads ListItemUpgrade, SpriteText, renderer,
	/// ListItemUpgradeBtn and UIButton components on this prefab and on m_listItemEmpty without
	/// checking for null.
	/// </summary>
	public GameObject m_listItem;
	public GameObject m_listItemEmpty;
	
	// Use this for initialization
	void Start () {
		GameObject constantObj = GameObject.FindWithTag("ConstantObj");
		GameObject controlsMenu = GameObject.FindWithTag("XperiaController");
		
		// Check if m_listItem is valid
		if(m_listItem && constantObj)
		{
					
			// Rows are appended in array order, so the list shows entries in the same order as
			// m_itemsPurchases.
			for(int i = 0; i < constantObj.GetComponent<ConstantObj>().m_itemsPurchases.Length; ++i)
			{
				// Instantiate the list item
				GameObject listItem = constantObj.GetComponent<ConstantObj>().m_itemsPurchases[i];
				
				GameObject item;
				// Only an entry whose name equals "empty" exactly, with case sensitivity, uses the
				// empty-row prefab.
				if(listItem.GetComponent<ItemObj>().m_name == "empty")
				{
					item = Instantiate(m_listItemEmpty, m_listItemEmpty.transform.position, 
										m_listItemEmpty.transform.rotation) as GameObject;
					
				}
				else
				{
					item = Instantiate(m_listItem, m_listItem.transform.position, 
										m_listItem.transform.rotation) as GameObject;
				}
				
				// Fill the item
				item.GetComponent<ListItemUpgrade>().m_name.GetComponent<SpriteText>().Text = listItem.GetComponent<ItemObj>().m_name;
				item.GetComponent<ListItemUpgrade>().m_cost.GetComponent<SpriteText>().Text = listItem.GetComponent<ItemObj>().m_cost.ToString();
				item.GetComponent<ListItemUpgrade>().m_icon.renderer.material = listItem.GetComponent<ItemObj>().m_icon;
				item.GetComponent<ListItemUpgrade>().m_description.GetComponent<SpriteText>().Text = listItem.GetComponent<ItemObj>().m_description;
				item.GetComponent<ListItemUpgrade>().m_btnUpgrade.GetComponent<ListItemUpgradeBtn>().SetItem(listItem);
				
				// Purchased entries get no input delegate, so their button never reaches
				// BtnPurchase.
				if(listItem.GetComponent<ItemObj>().m_isPurchased == true)
				{
					// Set button's m_itemObj to purchased
					item.GetComponent<ListItemUpgrade>().m_btnUpgrade.GetComponent<ListItemUpgradeBtn>().GetItem().GetComponent<ItemObj>().m_isPurchased = true;
				}
				else
				{
					item.GetComponent<ListItemUpgrade>().m_btnUpgrade.GetComponent<UIButton>().AddInputDelegate(BtnPurchase);
				}
				
				
				if(listItem.GetComponent<ItemObj>().m_name == "empty")
				{
					item.GetComponent<ListItemUpgrade>().m_btnUpgrade.GetComponent<ListItemUpgradeBtn>().SetEmpty();
					// Name and cost were already filled above, so for empty rows they are
					// overwritten with blank text here.
					item.GetComponent<ListItemUpgrade>().m_name.GetComponent<SpriteText>().Text = string.Empty;
					item.GetComponent<ListItemUpgrade>().m_cost.GetComponent<SpriteText>().Text = string.Empty;
				}
				else
				{
					controlsMenu.GetComponent<XperiaControlsMenu>().AddPurchasesMenuUpgradeBtn(item.GetComponent<ListItemUpgrade>().m_btnUpgrade);
				}
				
				GetComponent<UIScrollList>().AddItem(item);
			}
		}
	}
	
	/// <summary>
	/// Buy the item from this button
	/// </summary>
	/// <param name="ptr">Ptr.</param>
	void BtnPurchase(ref POINTER_INFO ptr)
	{
		// Only taps act, and other pointer events are ignored. No Z-BUCKs balance is compared here
		// before Purchase is called.
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			GameObject constantObj = GameObject.FindWithTag("ConstantObj");
			if(constantObj)
			{
				// Purchase it
				ptr.targetObj.gameObject.GetComponent<ListItemUpgradeBtn>().GetItem().GetComponent<ItemObj>().Purchase();
			}
		}
	}
	
	#region PublicFunctions
	
	#endregion
}
