// Stand-in for the Prime31 In-App Billing Android plugin (not the real plugin or store): it ANSWERS
// UNPAID. Purchases are recorded and answered "cancelled", restores restore nothing; only a test's own
// call to IABAndroid.HostCompletePurchase raises purchaseSucceededEvent (at once). The store's answers
// come later, as on a device: the IABAndroidManager object in the scene raises them on its next Update.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IABAndroid
{
	// Host settings and records, cleared on EngineHost.Reset.
	public static bool BillingSupported = true;
	public static List<string> RequestedProducts = new List<string>();
	public static List<string> Calls = new List<string>();

	static IABAndroid()
	{
		EngineHost.Resetting += () =>
		{
			BillingSupported = true;
			RequestedProducts.Clear();
			Calls.Clear();
		};
	}

	public static void init(string a_publicKey)
	{
		Calls.Add("init");
		bool supported = BillingSupported;
		IABAndroidManager.Answer(() => IABAndroidManager.RaiseBillingSupported(supported));
	}

	public static void purchaseProduct(string a_productId)
	{
		Calls.Add("purchaseProduct(" + a_productId + ")");
		RequestedProducts.Add(a_productId);
		IABAndroidManager.Answer(IABAndroidManager.RaisePurchaseCancelled);
	}

	// The store's test product: recorded and answered "cancelled" like any purchase.
	public static void testPurchaseProduct()
	{
		Calls.Add("testPurchaseProduct");
		IABAndroidManager.Answer(IABAndroidManager.RaisePurchaseCancelled);
	}

	public static void restoreTransactions()
	{
		Calls.Add("restoreTransactions");
		IABAndroidManager.Answer(IABAndroidManager.RaiseTransactionsRestored);
	}

	// Host hook for tests only: the store reporting a completed purchase.
	public static void HostCompletePurchase(string a_productId)
	{
		IABAndroidManager.RaisePurchaseSucceeded(a_productId);
	}
}

public class IABAndroidManager : MonoBehaviour
{
	public static event Action<bool> billingSupportedEvent;
	public static event Action<string> purchaseSucceededEvent;
	public static event Action purchaseCancelledEvent;
	public static event Action purchaseRefundedEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action transactionsRestoredEvent;
	public static event Action<string> transactionRestoreFailedEvent;

	// The store's answers not yet delivered
	static Queue<Action> s_answers = new Queue<Action>();

	static IABAndroidManager()
	{
		EngineHost.Resetting += () =>
		{
			s_answers.Clear();
			billingSupportedEvent = null;
			purchaseSucceededEvent = null;
			purchaseCancelledEvent = null;
			purchaseRefundedEvent = null;
			purchaseFailedEvent = null;
			transactionsRestoredEvent = null;
			transactionRestoreFailedEvent = null;
		};
	}

	internal static void Answer(Action a_answer)
	{
		s_answers.Enqueue(a_answer);
	}

	void Update()
	{
		while (s_answers.Count > 0)
		{
			s_answers.Dequeue()();
		}
	}

	internal static void RaiseBillingSupported(bool a_supported)
	{
		if (billingSupportedEvent != null)
		{
			billingSupportedEvent(a_supported);
		}
	}

	internal static void RaisePurchaseSucceeded(string a_productId)
	{
		if (purchaseSucceededEvent != null)
		{
			purchaseSucceededEvent(a_productId);
		}
	}

	internal static void RaisePurchaseCancelled()
	{
		if (purchaseCancelledEvent != null)
		{
			purchaseCancelledEvent();
		}
	}

	internal static void RaiseTransactionsRestored()
	{
		if (transactionsRestoredEvent != null)
		{
			transactionsRestoredEvent();
		}
	}
}
