/*
 * Describes one purchasable item and records whether it is owned. Awake restores ownership of
 * non-consumables from PlayerPrefs. Purchase either spends virtual currency at once or passes the
 * code to InAppPurchases, and Purchased is the completion path that credits currency and saves the
 * flag. In both paths the notification and sound play only when m_isPurchased turns from false to
 * true.
 */
using UnityEngine;

public class ItemObj : MonoBehaviour {
	
	public Material m_icon = null;
	
	public string m_name = string.Empty;
	public string m_description = string.Empty;
	
	public string m_purchaseCode = string.Empty;
	public bool m_isPurchased = false;
	public float m_cost = 0f;
	public bool m_virtualCurrency = true;
	public bool m_consumable = false;
	public float m_amountToAddToVirtualCurrency = 0f;
	
	public GameObject m_audioPurchased = null;
	
	void Awake()
	{
		CheckIfPurchased();
	}
	
	public void CheckIfPurchased()
	{
		// Consumables are never restored, so they stay buyable. The PlayerPrefs key is the
		// purchase code, and any stored value above 0 counts as owned.
		if(!m_consumable && PlayerPrefs.HasKey(m_purchaseCode) && PlayerPrefs.GetInt(m_purchaseCode) > 0)
		{
			m_isPurchased = true;
			print("$$ PREVIOUSLY PURCHASED (now active) : " + m_purchaseCode );
		}
	}
	
	public void Purchased()
	{
		GameObject cObj = GameObject.FindWithTag("ConstantObj");
		
		// Credits the currency amount on every completion, repeats included. With the default of 0
		// nothing is added.
		cObj.GetComponent<ConstantObj>().AddToZBucks(m_amountToAddToVirtualCurrency);
		print("$$ JUST PURCHASED:" + m_purchaseCode );
		
		if(!m_consumable)
		{
			PlayerPrefs.SetInt(m_purchaseCode, 1);
		}
			

		if(!m_isPurchased)
		{
			GameObject notObj = GameObject.FindWithTag("NotificationObj");
			if(notObj)
			{
				notObj.GetComponent<NotificationObj>().SetText( m_name + " Purchased");
				notObj.GetComponent<NotificationObj>().Display(true, 5);
			}
			
			if(m_audioPurchased && !m_audioPurchased.audio.isPlaying)
				m_audioPurchased.audio.Play();
		}
		
		m_isPurchased = true;
	}
	
	public void Purchase()
	{
		
		GameObject notObj;
		GameObject cObj = GameObject.FindWithTag("ConstantObj");
		GameObject inApp = GameObject.FindWithTag("InAppPurchases");
		if(cObj && inApp)
		{
			
			// The virtual-currency path completes at once. The store path only starts a purchase,
			// and completion comes later through Purchased.
			if(m_virtualCurrency)
			{
				cObj.GetComponent<ConstantObj>().SpendZBucks(m_cost);
				
				if(!m_consumable)
				{
					PlayerPrefs.SetInt(m_purchaseCode, 1);
					print("$ VC: JUST PURCHASED:" + m_purchaseCode );
				}
				
				if(!m_isPurchased)
				{
					notObj = GameObject.FindWithTag("NotificationObj");
					if(notObj)
					{
						notObj.GetComponent<NotificationObj>().SetText(m_name  +" Upgrade Purchased");
						notObj.GetComponent<NotificationObj>().Display(true, 5);
					}
					
					if(m_audioPurchased && !m_audioPurchased.audio.isPlaying)
						m_audioPurchased.audio.Play();
				}

				m_isPurchased = true;
			}
			else
			{
				inApp.GetComponent<InAppPurchases>().PurchaseItem(m_purchaseCode);
			}
		}
	}
}
