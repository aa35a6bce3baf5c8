// Stand-in for the billing plugin (Stan's Assets): SA_Singleton<T>, AndroidInAppPurchaseManager,
// AndroidInventory, BillingResult, GooglePurchaseTemplate and IOSInAppPurchaseManager. The store
// connects and lists products, but answers every purchase unpaid (ActionProductPurchased with a
// failed BillingResult). Only a test may make it pay, by setting AndroidInAppPurchaseManager.TestPays:
// then a purchase lands in the inventory with its SKU and an originalJson, until it is consumed.
// Restoring iOS purchases finds none.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	static T instance;

	// The live component of type T, or a new object carrying one when there is none.
	public static T Instance {
		get {
			if (instance == null) instance = FindObjectOfType(typeof(T)) as T;
			if (instance == null) instance = new GameObject(typeof(T).Name).AddComponent<T>();
			return instance;
		}
	}
}

public class GooglePurchaseTemplate {
	public string SKU;
	public string originalJson;
}

public class BillingResult {
	readonly int code;
	readonly string text;
	readonly GooglePurchaseTemplate template;

	public BillingResult(int response, string message, GooglePurchaseTemplate purchase = null) {
		code = response;
		text = message;
		template = purchase;
	}

	public string message { get { return text; } }
	public GooglePurchaseTemplate purchase { get { return template; } }
	public bool isSuccess { get { return code == AndroidInAppPurchaseManager.BILLING_RESPONSE_RESULT_OK; } }
}

public class AndroidInventory {
	// Replaced, never changed in place, so a loop over the purchases survives a consume.
	public List<GooglePurchaseTemplate> Purchases = new List<GooglePurchaseTemplate>();
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager> {
	public const int BILLING_RESPONSE_RESULT_OK = 0;
	public const int BILLING_RESPONSE_RESULT_USER_CANCELED = 1;
	public const int BILLING_RESPONSE_RESULT_ERROR = 6;

	// Test hook: while true, purchases are paid. Nothing but a test sets it.
	public static bool TestPays = false;

	public static event Action<BillingResult> ActionProductPurchased;
	public static event Action<BillingResult> ActionProductConsumed;
	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;

	readonly AndroidInventory inventory = new AndroidInventory();
	readonly List<string> products = new List<string>();
	bool connected;
	int orders;

	public AndroidInventory Inventory { get { return inventory; } }

	void Awake() { DontDestroyOnLoad(gameObject); }

	public void AddProduct(string SKU) {
		if (!products.Contains(SKU)) products.Add(SKU);
	}

	public void LoadStore(string base64EncodedPublicKey) {
		connected = true;
		Debug.Log("[Billing] LoadStore: connected, " + products.Count + " products");
		if (ActionBillingSetupFinished != null) ActionBillingSetupFinished(new BillingResult(BILLING_RESPONSE_RESULT_OK, "Setup successful."));
	}

	public void RetrieveProducDetails() {
		BillingResult result = connected ? new BillingResult(BILLING_RESPONSE_RESULT_OK, "Inventory retrieved.")
			: new BillingResult(BILLING_RESPONSE_RESULT_ERROR, "Billing is not connected.");
		if (ActionRetrieveProducsFinished != null) ActionRetrieveProducsFinished(result);
	}

	public void Purchase(string SKU) {
		BillingResult result;
		if (!connected) {
			result = new BillingResult(BILLING_RESPONSE_RESULT_ERROR, "Billing is not connected.");
		} else if (!TestPays) {
			result = new BillingResult(BILLING_RESPONSE_RESULT_USER_CANCELED, "Purchase not paid.");
		} else {
			orders++;
			GooglePurchaseTemplate purchase = new GooglePurchaseTemplate();
			purchase.SKU = SKU;
			purchase.originalJson = JsonSerializer.Serialize(new Dictionary<string, object> {
				{ "orderId", "TEST." + orders }, { "productId", SKU }, { "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
				{ "purchaseState", 0 }, { "purchaseToken", Guid.NewGuid().ToString("N") } });
			List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>(inventory.Purchases);
			purchases.Add(purchase);
			inventory.Purchases = purchases;
			result = new BillingResult(BILLING_RESPONSE_RESULT_OK, "Purchase successful.", purchase);
		}
		Debug.Log("[Billing] Purchase " + SKU + ": " + result.message);
		if (ActionProductPurchased != null) ActionProductPurchased(result);
	}

	// Like the plugin, only a purchase held in the inventory can be consumed.
	public void Consume(string SKU) {
		GooglePurchaseTemplate purchase = inventory.Purchases.Find(p => p.SKU == SKU);
		if (purchase == null) {
			Debug.Log("[Billing] Consume " + SKU + ": not in the inventory");
			return;
		}
		List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>(inventory.Purchases);
		purchases.Remove(purchase);
		inventory.Purchases = purchases;
		Debug.Log("[Billing] Consume " + SKU);
		if (ActionProductConsumed != null) ActionProductConsumed(new BillingResult(BILLING_RESPONSE_RESULT_OK, "Consumed.", purchase));
	}

	internal static void ResetForTests() {
		TestPays = false;
		ActionProductPurchased = null;
		ActionProductConsumed = null;
		ActionBillingSetupFinished = null;
		ActionRetrieveProducsFinished = null;
	}
}

public class IOSInAppPurchaseManager {
	static IOSInAppPurchaseManager instance;

	public static IOSInAppPurchaseManager Instance {
		get {
			if (instance == null) instance = new IOSInAppPurchaseManager();
			return instance;
		}
	}

	public void RestorePurchases() { Debug.Log("[Billing iOS] RestorePurchases: no purchases to restore"); }
}
