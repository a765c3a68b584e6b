/*
 * Builds the Z-BUCKs upgrade list when the scene starts, with one row per element of the
 * ConstantObj component's m_items array. It uses the same row-filling steps as the purchases list.
 * Unbought rows are wired to BtnPurchase, and non-empty rows are registered through
 * AddZBucksMenuUpgradeBtn. On a tap, BtnPurchase compares the player's Z-BUCKs with the item cost.
 * It calls Purchase only when the player can afford the item, and otherwise shows a timed
 * notification.
 */
using UnityEngine;

// [Required Components]
// This class needs UIScrollList in order to work
[RequireComponent (typeof (UIScrollList))]

public class ListUpgrades : MonoBehaviour {

	public GameObject m_listItem;
	public GameObject m_listItemEmpty;
	
	// Use this for initialization
	void Start () {
		GameObject constantObj = GameObject.FindWithTag("ConstantObj");
		GameObject controlsMenu = GameObject.FindWithTag("XperiaController");
		
		// Check if m_listItem is valid
		if(m_listItem && constantObj)
		{
					
			// The list follows the order of m_items, and an empty array adds no rows.
			for(int i = 0; i < constantObj.GetComponent<ConstantObj>().m_items.Length; ++i)
			{
				// Instantiate the list item
				GameObject listItem = constantObj.GetComponent<ConstantObj>().m_items[i];
				
				GameObject item;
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
				// An already purchased item skips the delegate, so tapping its button does nothing
				// here.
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
					item.GetComponent<ListItemUpgrade>().m_name.GetComponent<SpriteText>().Text = string.Empty;
					item.GetComponent<ListItemUpgrade>().m_cost.GetComponent<SpriteText>().Text = string.Empty;
				}
				else
				{
					// Only real items are handed to the controller menu, so placeholder rows stay
					// out of it.
					controlsMenu.GetComponent<XperiaControlsMenu>().AddZBucksMenuUpgradeBtn(item.GetComponent<ListItemUpgrade>().m_btnUpgrade);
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
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			GameObject constantObj = GameObject.FindWithTag("ConstantObj");
			// The comparison is >=, so an exact balance is enough. For example, 50 Z-BUCKs against
			// a cost of 50 buys the item, while 40 against 50 shows the notice.
			if(constantObj.GetComponent<ConstantObj>().GetZBucks() >= ptr.targetObj.gameObject.GetComponent<ListItemUpgradeBtn>().GetItem().GetComponent<ItemObj>().m_cost)
			{
				// Purchase it
				ptr.targetObj.gameObject.GetComponent<ListItemUpgradeBtn>().GetItem().GetComponent<ItemObj>().Purchase();
			}
			else 
			{
				GameObject notificationObj = GameObject.FindWithTag("NotificationObj");
				if(notificationObj)
				{
					notificationObj.GetComponent<NotificationObj>().SetText("You don't have enough Z-BUCKs for this upgrade");
					// The notice stays visible for 5 seconds.
					notificationObj.GetComponent<NotificationObj>().Display(true, 5.0f);
				}
			}
		}
	}
	
	#region PublicFunctions
	
	#endregion
}
