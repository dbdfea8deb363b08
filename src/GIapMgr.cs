/*
 * Wraps the Android in-app billing client in a persistent singleton that reports each asynchronous
 * step through a caller-supplied callback. InitIAP registers every store SKU, hooks the purchase
 * and consume events, then connects. A successful connection triggers a product-detail request,
 * and only when that also succeeds does IsInit become true and the connect callback receive true.
 * Purchase and Consume each store one pending callback, so starting a second request before the
 * first answers replaces the earlier callback.
 */
using System;
using UnityEngine;

public class GIapMgr : MonoBehaviour 
{
	//--------------------------------------------
	// Get/Set 
	//--------------------------------------------
	public static GIapMgr Instance { get; private set; }
	/// <summary>
	/// Stays false until product details have been retrieved after a successful billing connection.
	/// </summary>
	public bool IsInit { get; private set; }

	//--------------------------------------------
	// 公開參數
	//--------------------------------------------
	public bool IsDebug;
	
	//--------------------------------------------
	// 私用參數
	//--------------------------------------------
	private Action<bool> mConnectCb;
	/// <summary>
	/// Holds one callback at a time. The purchase and consume handlers do not clear these, so a
	/// later event with no new request still reaches the last stored callback.
	/// </summary>
	private Action<bool, string> mPurchaseCb;
	private Action<bool, string> mConsumeCB;

	//--------------------------------------------
	private void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(this);
	}
	//--------------------------------------------
	private void Start () 
	{
		IsInit = false;
	}
	//--------------------------------------------
	private void _OnBillingConnected(BillingResult res)
	{
		// Unsubscribes first so that a later setup event cannot run this chain a second time.
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= _OnBillingConnected;
		if(res.isFailure)
		{
			Debug.Log("IAP連線失敗！response=" + res.response + ",msg=" + res.message);
			if(mConnectCb != null) mConnectCb(false);
			mConnectCb = null;
			return;
		}
		// Setup only succeeded at this point. IsInit waits for the product-detail result handled
		// below.
		AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += _OnRetrieveProductsFinised;
	}
	//--------------------------------------------
	private void _OnRetrieveProductsFinised(BillingResult res)
	{
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= _OnRetrieveProductsFinised;
		if(res.isFailure)
		{
			Debug.Log("接收商品資訊失敗！response=" + res.response + ",msg=" + res.message);
			if(mConnectCb != null) mConnectCb(false);
			mConnectCb = null;
			return;
		}
		// Setting IsInit here means it is true only after both the connection and the
		// product-detail request have succeeded.
		IsInit = true;
		if(mConnectCb != null) mConnectCb(true);
		mConnectCb = null;
	}
	//--------------------------------------------
	private void _OnProductPurchased(BillingResult res)
	{
		if(res.isFailure)
		{
			Debug.Log("購買商品失敗！response=" + res.response + ",msg=" + res.message);
		}
		// On failure the SKU argument is an empty string, because res.purchase is read only on
		// success.
		if(mPurchaseCb != null) mPurchaseCb(res.isSuccess, res.isSuccess ? res.purchase.SKU : string.Empty);
	}
	//--------------------------------------------
	private void _OnProductConsumed(BillingResult res)
	{
		if(res.isFailure)
		{
			Debug.Log("消耗商品失敗！response=" + res.response + ",msg=" + res.message);
		}
		if(mConsumeCB != null) mConsumeCB(res.isSuccess, res.isSuccess ? res.purchase.SKU : string.Empty);
	}

	//--------------------------------------------
	// 公開函數
	//--------------------------------------------
	public void InitIAP(Action<bool> connectCb = null)
	{
		// A null connectCb is allowed. The handlers check for null before invoking it.
		mConnectCb = connectCb;
		// 註冊商品編號
		foreach(string SKU in CShopData.StoreIdList)
		{
			AndroidInAppPurchaseManager.Client.AddProduct(SKU);
		}

		AndroidInAppPurchaseManager.ActionProductPurchased += _OnProductPurchased;
		AndroidInAppPurchaseManager.ActionProductConsumed += _OnProductConsumed;

		AndroidInAppPurchaseManager.ActionBillingSetupFinished += _OnBillingConnected;
		AndroidInAppPurchaseManager.Client.Connect();
	}
	//--------------------------------------------
	public void Purchase(string SKU, Action<bool, string> cb = null)
	{
		Debug.Log("Purchase: SKU=" + SKU);
		// In debug mode no store call is made, and the callback reports success with the requested
		// SKU at once.
		if(IsDebug)
		{
			if(cb != null) cb(true, SKU);
			return;
		}
		mPurchaseCb = cb;
		AndroidInAppPurchaseManager.Client.Purchase(SKU);
	}
	//--------------------------------------------
	public bool IsProductPurchased(string SKU)
	{
		// Reads the client's locally cached inventory rather than making a new store request.
		bool isPurchase = AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(SKU);
		Debug.Log("IsProductPurchased: SKU=" + SKU + ",Res=" + isPurchase);
		return isPurchase;
	}
	//--------------------------------------------
	public void Consume(string SKU, Action<bool, string> cb = null)
	{
		Debug.Log("Consume: SKU=" + SKU);
		// Like Purchase, debug mode reports success immediately and skips the store.
		if(IsDebug)
		{
			if(cb != null) cb(true, SKU);
			return;
		}
		mConsumeCB = cb;
		AndroidInAppPurchaseManager.Client.Consume(SKU);
	}
}
