/*
 * Runs in-app billing for the whole session. Awake keeps the object across scenes, starts the
 * billing plugin and subscribes to its events. Start restores past transactions on the first
 * install only. PurchaseItem checks connectivity and then passes the request to ManageItems, which
 * matches the product id against the purchase codes of ConstantObj's items. PurchaseSucceededEvent
 * later goes back through ManageItems to unlock the item. The advert getters pick one of two
 * placeholder textures for a phone or a tablet.
 */
using UnityEngine;

public class InAppPurchases : MonoBehaviour {
	
	/// <summary>
	/// Controls only the extra logs; the lines marked with asterisks always print.
	/// </summary>
	public bool m_debug;
	public Texture2D m_tmpPhoneAdvert;
	public Texture2D m_tmpTabletAdvert;
	public Texture2D m_tmpPhoneAdvertPC;
	public Texture2D m_tmpTabletAdvertPC;
	
	/// <summary>
	/// Starts true and changes only when BillingSupportedEvent fires, so purchases can be tried
	/// before the plugin has answered.
	/// </summary>
	private bool m_isBillingSupported = true;
	/// <summary>
	/// When set, a purchase calls the plugin's test purchase and unlocks the item at once, without
	/// waiting for PurchaseSucceededEvent.
	/// </summary>
	public bool m_testMode = true;
	
	public bool GetIsBillingSupported(){
		return m_isBillingSupported;	
	}
	
	private void Awake ()
	{
		// Surviving scene loads keeps these event subscriptions alive for the whole session.
		DontDestroyOnLoad(this.transform.gameObject);
		
		if(m_debug)
			Debug.Log("InAppPurchases - Awake Function()");
		
        // The stuff pertaining to in-app billing
        IABAndroid.init("YOUR_BILLING_PUBLIC_KEY");
		
		Debug.Log("**************** BILLING INIT!");
		
		IABAndroidManager.billingSupportedEvent += BillingSupportedEvent;
		IABAndroidManager.purchaseSucceededEvent += PurchaseSucceededEvent;
		IABAndroidManager.purchaseCancelledEvent += PurchaseCancelledEvent;
		IABAndroidManager.purchaseRefundedEvent += PurchaseRefundedEvent;
		IABAndroidManager.purchaseFailedEvent += PurchaseFailedEvent;
		IABAndroidManager.transactionsRestoredEvent += TransactionsRestoredEvent;
		IABAndroidManager.transactionRestoreFailedEvent += TransactionRestoreFailedEvent;
	}
	
	void Start ()
	{
        // check user preferences to see if this is the first time install
        string key = "NewInstall";
        // Only the key's presence matters, not its value. The first launch restores transactions,
        // and their results arrive through the subscribed events.
        if(PlayerPrefs.HasKey(key))
        {
			if(m_debug)
            	print("This 'IS NOT' a new install ... no need to restore transactions");
        }
        else
        {
            IABAndroid.restoreTransactions();

            // register this as not the first time install anymore
            PlayerPrefs.SetInt(key, 1);
            
			if(m_debug)
				print("This 'IS' a new install ... transactions restored (if any exist)");
        }
	}
	
    void BillingSupportedEvent( bool isSupported )
    {
		// ManageItems and PurchaseItem read this value to decide whether to go on.
		m_isBillingSupported = isSupported;
			
		if(m_debug){
        	Debug.Log( "BillingSupportedEvent: " + isSupported );
		}
		
		Debug.Log("**************** BILLING ENABLED!");
    }
	
	void PurchaseSucceededEvent(string productId)
	{
		// Routes the id through ManageItems with the success tag, so only items with a matching
		// code get marked as purchased.
		ManageItems(productId, "PurchaseSucceededEvent");
		
        if(m_debug){
			Debug.Log( "PurchaseSucceededEvent: " + productId );
		}
	}
	
	void PurchaseCancelledEvent()
	{
        if(m_debug){
			Debug.Log( "PurchaseCancelledEvent" );
		}
		
		Debug.Log("**************** BILLING PurchaseCancelledEvent!");
	}
	
	void PurchaseRefundedEvent()
	{
        if(m_debug){
			Debug.Log( "PurchaseRefundedEvent" );
		}
	}
	
	void PurchaseFailedEvent(string error)
	{
        if(m_debug){
			Debug.Log( "PurchaseFailedEvent: " + error );
		}
	}
	
	void TransactionsRestoredEvent()
	{
        if(m_debug){
			Debug.Log( "TransactionsRestoredEvent" );
		}
		
		Debug.Log("**************** BILLING TransactionsRestoredEvent!");
	}
	
	void TransactionRestoreFailedEvent(string error)
	{
        if(m_debug){
			Debug.Log( "TransactionRestoreFailedEvent: " + error );
		}
		
		Debug.Log("**************** BILLING TransactionRestoreFailedEvent!");
	}
	
	/// <summary>
	/// a_functionality selects the action: "PurchaseItem" starts a purchase and
	/// "PurchaseSucceededEvent" unlocks the item. Any other value can match an item but does
	/// nothing.
	/// </summary>
	void ManageItems(string a_itemID, string a_functionality){
		if(m_debug){
			print("ManageItems: a_itemID = " + a_itemID);
		}
		
		if(m_debug){
			Debug.Log( "ManageItems: a_functionality 1 = " + a_functionality );
		}
		
		GameObject l_const = GameObject.FindWithTag("ConstantObj");
		//dont process the case that in-app billing is not supported
		if(!m_isBillingSupported){
			
			if(l_const){
				GameObject l_noti = GameObject.FindWithTag("NotificationObj");
				if(l_noti){
					l_noti.GetComponent<NotificationObj>().SetText("In-App Billing is not supported on your device");
					l_noti.GetComponent<NotificationObj>().Display(true, 3.5f);
				}
			}
			
			return;	
		}
		
		// Every item whose m_purchaseCode equals a_itemID is handled, so duplicate codes act on
		// each matching item.
		for(int pIndex = 0; pIndex < l_const.GetComponent<ConstantObj>().m_itemsPurchases.Length; pIndex++){
			GameObject _itemObj = l_const.GetComponent<ConstantObj>().m_itemsPurchases[pIndex];
			
			if(m_debug){
			print("ManageItems: a_itemID ( "+a_itemID+" ) == m_itemIDs[pIndex] ( "+_itemObj.GetComponent<ItemObj>().m_purchaseCode+" )");
			}
			
			if(a_itemID == _itemObj.GetComponent<ItemObj>().m_purchaseCode){
				if(a_functionality == "PurchaseItem"){
					if(m_testMode){
						IABAndroid.testPurchaseProduct();
						_itemObj.GetComponent<ItemObj>().Purchased();
						
								
						if(m_debug){
							Debug.Log( "Purchase Test Product: " + a_itemID );
						}
					}else{
						// A real purchase unlocks nothing here; the unlock waits for
						// PurchaseSucceededEvent to call back into ManageItems.
						IABAndroid.purchaseProduct(a_itemID);
						
						if(m_debug){
							Debug.Log( "Purchase Product ID: " + a_itemID );
						}
					}
				}else{
					if(a_functionality == "PurchaseSucceededEvent"){
						_itemObj.GetComponent<ItemObj>().Purchased();
					
						if(m_debug){
							Debug.Log( "Product ID Enabled: " + a_itemID );
						}
					}
				}
			}
		}//loop
	}
	
	public void PurchaseItem(string a_itemID){
		GameObject l_noti = GameObject.FindWithTag("NotificationObj");
		// The processing notice appears only when billing is supported; the message for
		// unsupported billing comes from ManageItems.
		if(l_noti && m_isBillingSupported){
			l_noti.GetComponent<NotificationObj>().SetText("Processing Purchase ...");
			l_noti.GetComponent<NotificationObj>().Display(true, 3.5f);
		}
		
		GameObject l_const = GameObject.FindWithTag("ConstantObj");
		// Without a ConstantObj the connectivity check is skipped and the purchase goes ahead.
		if(l_const){
			if(!l_const.GetComponent<ConstantObj>().IsConnectedToInternet()){
				
				if(l_noti){
					l_noti.GetComponent<NotificationObj>().SetText("An internet connect is required for In-App Purchases");
					l_noti.GetComponent<NotificationObj>().Display(true, 3.5f);
				}
				
				return;
			}
		}
		
		ManageItems(a_itemID, "PurchaseItem");
	}
	
	
	public Texture2D GetTempAdvertPhone(){
		// Random.Range with int arguments excludes the maximum, so l_tmp is 0 or 1 and the default
		// case never runs.
		int l_tmp = Random.Range(0,2);
		switch(l_tmp){
		case 0:
			return m_tmpPhoneAdvert;
			
		case 1:
			return m_tmpPhoneAdvertPC;
		
		default:
			return m_tmpPhoneAdvert;
		}
	}
	
	public Texture2D GetTempAdvertTablet(){
		int l_tmp = Random.Range(0,2);
		switch(l_tmp){
		case 0:
			return m_tmpTabletAdvert;
			
		case 1:
			return m_tmpTabletAdvertPC;
		
		default:
			return m_tmpTabletAdvertPC;
		}
	}
	
	/// <summary>
	/// Compares texture references, so only the two phone textures set on this component count as
	/// phone adverts.
	/// </summary>
	public bool IsAdvertPhone(Texture2D a_advert){
		if(a_advert == m_tmpPhoneAdvert || a_advert == m_tmpPhoneAdvertPC)
			return true;
		
		return false;
	}
}
