// Stand-in for the Android plug-in's Google Play billing (AndroidInAppPurchaseManager): setup and
// product details succeed; purchases and consumes fail and nothing is owned, unless a test sets
// TestPaid. Answers come on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchaseTemplate
{
    public string SKU;
}

public class BillingResult
{
    public int response;
    public string message;
    public GooglePurchaseTemplate purchase;

    public bool isSuccess { get { return response == 0; } }
    public bool isFailure { get { return !isSuccess; } }

    public BillingResult(int response, string message, string sku = null)
    {
        this.response = response;
        this.message = message;
        purchase = new GooglePurchaseTemplate { SKU = sku };
    }
}

public class AndroidInventory
{
    internal readonly HashSet<string> mOwned = new HashSet<string>();

    public bool IsProductPurchased(string sku)
    {
        return mOwned.Contains(sku);
    }
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
    /// <summary>Tests only: purchases and consumes succeed.</summary>
    public static bool TestPaid;

    public static event Action<BillingResult> ActionBillingSetupFinished;
    public static event Action<BillingResult> ActionRetrieveProducsFinished;
    public static event Action<BillingResult> ActionProductPurchased;
    public static event Action<BillingResult> ActionProductConsumed;

    public static AndroidInAppPurchaseManager Client { get { return Instance; } }

    public AndroidInventory Inventory { get; } = new AndroidInventory();

    private readonly List<string> mProducts = new List<string>();

    public void AddProduct(string sku)
    {
        mProducts.Add(sku);
    }

    public void Connect()
    {
        Later(() => Fire(ActionBillingSetupFinished, new BillingResult(0, "Setup successful")));
    }

    public void RetrieveProducDetails()
    {
        Later(() => Fire(ActionRetrieveProducsFinished, new BillingResult(0, mProducts.Count + " products")));
    }

    public void Purchase(string sku)
    {
        Debug.Log("Billing: purchase " + sku + (TestPaid ? " paid" : " not paid"));
        Later(() =>
        {
            if (TestPaid)
            {
                Inventory.mOwned.Add(sku);
            }
            Fire(ActionProductPurchased, TestPaid ? new BillingResult(0, "OK", sku) : new BillingResult(1, "User canceled"));
        });
    }

    public void Consume(string sku)
    {
        Later(() =>
        {
            if (TestPaid)
            {
                Inventory.mOwned.Remove(sku);
            }
            Fire(ActionProductConsumed, TestPaid ? new BillingResult(0, "OK", sku) : new BillingResult(8, "Item not owned"));
        });
    }
}
