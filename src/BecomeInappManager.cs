/*
 * Runs Google Play in-app purchases against a billing server. Init subscribes to the store
 * plugin's events and starts InitProcess, which fetches the product list, registers each product
 * id with the store and loads it. After a successful purchase, or when the store reports leftover
 * purchases once product details load, each inventory purchase is sent to the server for
 * verification, one after another. On a success code the matching Product is raised through
 * PurchaseSucceedEvent and the purchase is consumed. Server replies are JSON, and the first Item
 * entry holds msgcode and the data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class BecomeInappManager : SA_Singleton<BecomeInappManager>
{
    #region InspectorFields
    /// <summary>
    /// 빌드 시 타입에 맞게 세팅
    /// </summary>
    /// 

    public string UserId = string.Empty;

	/// <summary>
	/// Raised once for each ProductList entry whose product_id matches the verified SKU, so a
	/// duplicated id in the list fires it more than once.
	/// </summary>
	public static event Action<Product> PurchaseSucceedEvent; // any listener of this event should handle components in "UnityThread". otherwise error occurs.
    #endregion

    #region NonSerialized
    /// <summary>
    /// Becomes true right after LoadStore is called in InitProcess, even when the product list
    /// request gave up after its retries.
    /// </summary>
    private bool _isInited = false;
    public bool IsInited
    {
        get { return _isInited; }
    }

    private bool mOverlapClickFlag;
    #endregion

    #region EnumData
    /// <summary>
    /// Result codes the server puts in msgcode. Only successed (10000) is checked here; any other
    /// value counts as a failed try.
    /// </summary>
    public enum MSGCODE : int
    {
        successed = 10000,
        exception_api = 20000,
        disconnect_db = 30001,
        overlap_nickname = 10001,
        non_user = 10002,
        overlap_udid = 10003,
        non_user_no = 10004,
        non_rank_plan = 10005,
        non_rank_data = 10006
    };

    /// <summary>
    /// Each field is stored as a string and converted on access: int setters keep value.ToString()
    /// and int getters parse it back, so reading an int field that was never set makes int.Parse
    /// throw.
    /// </summary>
    public class Product
    {
        private string mProduct_idx;
        public int product_idx
        {
            get { return int.Parse(mProduct_idx); }
            set { this.mProduct_idx = value.ToString(); }
        }
        private string mProduct_id;
        public string product_id
        {
            get { return mProduct_id; }
            set { this.mProduct_id = value.ToString(); }
        }
        private string mProduct_cost;
        public int product_cost
        {
            get { return int.Parse(mProduct_cost); }
            set { this.mProduct_cost = value.ToString(); }
        }
        private string mProduct_give_cash;
        public int product_give_cash
        {
            get { return int.Parse(mProduct_give_cash); }
            set { this.mProduct_give_cash = value.ToString(); }
        }
        private string mProduct_bonus;
        public int product_bonus
        {
            get { return int.Parse(mProduct_bonus); }
            set { this.mProduct_bonus = value.ToString(); }
        }
    }

    #endregion

    #region UnityStandardMethods

	private const string BillingServerURL = "https://billing.service.example/";

	/// <summary>
	/// Filled by InitProductList and cleared only when a request succeeds, so a failed fetch leaves
	/// any earlier contents in place.
	/// </summary>
	public List<Product> ProductList = new List<Product>();

    public string PackageName;
    public string AndroidBase64PublicKey = string.Empty;

    #endregion

    #region public
    public void Init()
    {
		// Each call adds these handlers again, so calling Init twice makes every store event run
		// the handlers twice.
		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
		AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
		// OnBillingConnected removes itself after the first setup result.
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;

        StartCoroutine(InitProcess());
    }
    #endregion

    #region Purchase Function
    /// <summary>
    /// 구매하기(android)
    /// </summary>
    public void InappPurchase(string sku)
    {
		// A purchase starts only when the store inventory holds no purchases, so a new buy is
		// refused while an earlier one is still unconsumed, and no result is reported in that
		// case.
		if(AndroidInAppPurchaseManager.Instance.Inventory.Purchases.Count == 0) {
			AndroidInAppPurchaseManager.Instance.Purchase(sku);
		}
    }

    #endregion

    #region IapPluginCallback

	/// <summary>
	/// The order matters: products are fetched before AddProduct registers them and before
	/// LoadStore. With an empty list, no ids are registered.
	/// </summary>
	private IEnumerator InitProcess() {
		yield return StartCoroutine(InitProductList());

		foreach(Product p in ProductList) {
			AndroidInAppPurchaseManager.Instance.AddProduct(p.product_id);
		}

		AndroidInAppPurchaseManager.Instance.LoadStore(AndroidBase64PublicKey);

		_isInited = true;
	}

    /// <summary>
    /// 상품 목록
    /// </summary>
    private IEnumerator InitProductList()
    {
        // Up to three attempts, each after a one-second wait. A transport error, an unparsed reply
        // or a non-success msgcode each use up one attempt, and after the third failure the loop
        // just ends.
        int retryCount = 3;

        while(retryCount > 0) {
            yield return new WaitForSeconds(1f);
		
            WWWForm form = new WWWForm();
            form.AddField("packageName", PackageName);

            WWW www = new WWW(BillingServerURL + "ProductList", form);
            yield return www;

            if(www.error != null) {
                Debug.Log("www connection error : " + www.error);
                retryCount--;
                continue;
            }

            // Regex.Unescape turns escape sequences in the reply back into characters before JSON
            // parsing.
            string packet = Regex.Unescape(www.text);

            JSONObject json = new JSONObject(packet);
            if(json == null) {
                Debug.LogError("Failed Result:" + packet);
                retryCount--;
                continue;
            }

            // Data sits in the first element of the Item array, e.g.
            // {"Item":[{"msgcode":"10000","productlist":[...]}]}; msgcode is read as a string
            // value.
            JSONObject jsonFirst = json["Item"][0];
            // GetJsonField yields "0" when msgcode is missing, so such a reply fails the check
            // below instead of throwing.
            int MsgCode = int.Parse(GetJsonField(json, "msgcode"));

            if(MsgCode != (int)MSGCODE.successed) {
                Debug.LogError("msgCode : " + MsgCode);
                retryCount--;
                continue;
            }
			
            JSONObject itemJsonData = jsonFirst["productlist"];

            ProductList.Clear();
            // Numeric fields are read as JSON numbers (.n) and truncated to int; product_id is
            // read as a string.
            for(int i = 0; i < itemJsonData.Count; i++) {
                Product newProduct = new Product();
                newProduct.product_idx = (int)itemJsonData[i].GetField("product_idx").n;
                newProduct.product_id = itemJsonData[i].GetField("product_id").str;
                newProduct.product_cost = (int)itemJsonData[i].GetField("product_cost").n;
                newProduct.product_give_cash = (int)itemJsonData[i].GetField("product_give_cash").n;
                newProduct.product_bonus = (int)itemJsonData[i].GetField("product_bonus").n;
                ProductList.Add(newProduct);
            }

            // Leaves the retry loop after the first successful fetch.
            break;
        }
    }

    /// <summary>
    /// 미소비 인게임 상품 정리
    /// </summary>
    private IEnumerator InventoryPurchaseVerification()
    {
		// Purchases are verified one at a time; each waits for the previous verification coroutine
		// to finish.
		foreach(GooglePurchaseTemplate purchase in AndroidInAppPurchaseManager.Instance.Inventory.Purchases) {
			yield return StartCoroutine(PurchaseVerification(purchase.originalJson, purchase.SKU));
		}
    }

    /// <summary>
    /// json 파일 검증
    /// </summary>
    private IEnumerator PurchaseVerification(string jsonstring, string productId)
    {
        // Same three-try pattern as InitProductList. If every try fails, the purchase is neither
        // reported nor consumed, so it stays in the inventory and InappPurchase keeps refusing new
        // buys.
        int retryCount = 3;

        while(retryCount > 0) {
            yield return new WaitForSeconds(1f);

            WWWForm form = new WWWForm();
            // The purchase's original JSON is sent unchanged together with UserId; the udid,
            // serverType and os values are fixed.
            form.AddField("json", jsonstring);
            form.AddField("user_id", UserId);
            form.AddField("udid", "NULL_ADID_ANDROID_USER");
            form.AddField("serverType", "0");
            form.AddField("os", "1");

            WWW www = new WWW(BillingServerURL + "PurchaseVerification", form);
            yield return www;

            if(www.error != null) {
                Debug.Log("PurchaseVerification Error : " + www.error);
                retryCount--;
                continue;
            }

            string packet = Regex.Unescape(www.text);

            JSONObject json = new JSONObject(packet);
            if(json == null) {
                Debug.LogError("Failed Result:" + packet);
                retryCount--;
                continue;
            }

            int MsgCode = int.Parse(GetJsonField(json, "msgcode"));

            if(MsgCode != (int)MSGCODE.successed) {
                Debug.LogError("msgCode :" + MsgCode);
                retryCount--; 
                continue;
            }

            // Success is reported before Consume is requested.
            if(PurchaseSucceedEvent != null) {
                foreach(Product product in ProductList) {
                    if(product.product_id.Equals(productId)) {
                        PurchaseSucceedEvent(product);
                    }
                }
            }
    				
			// Consume is requested even when no ProductList entry matched productId; a failed
			// consume is requested again by OnProductConsumed.
			AndroidInAppPurchaseManager.Instance.Consume(productId);

			break;
        }		
    }

    /// <summary>
    /// Returns the string value of a field in the first Item element, or "0" when that field is
    /// absent or empty. Only a missing Item object yields string.Empty.
    /// </summary>
    private string GetJsonField(JSONObject json, string field)
    {
        string rValue = string.Empty;

        if(json == null || json["Item"] == null) {
            Debug.LogError("Faild Format Json:" + field);
            return string.Empty;
        }

        JSONObject jsonFirst = json["Item"][0];
        if(jsonFirst != null) {
            JSONObject jsonValue = jsonFirst.GetField(field);
            if(jsonValue != null) {
                rValue = jsonValue.str;
            }
        }

        if(string.IsNullOrEmpty(rValue))
            rValue = "0";

        return rValue;
    }
	
	/// <summary>
	/// Verification runs over the whole inventory, not only the product just bought.
	/// </summary>
	private void OnProductPurchased(BillingResult result) {
		if(result.isSuccess) {
			StartCoroutine(InventoryPurchaseVerification());
		}
	}
	
	/// <summary>
	/// On failure the consume is requested again for the same SKU; success needs no action here.
	/// </summary>
	private void OnProductConsumed(BillingResult result) {
		if(result.isSuccess) {
			
		} else {
			AndroidInAppPurchaseManager.Instance.Consume(result.purchase.SKU);
		}
	}
	
	/// <summary>
	/// Unsubscribes on the first call so that only one setup result is handled; on success, product
	/// details are requested next.
	/// </summary>
	private void OnBillingConnected(BillingResult result) {
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		
		if(result.isSuccess) {
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
			AndroidInAppPurchaseManager.Instance.RetrieveProducDetails();
		}
	}
	
	/// <summary>
	/// Purchases already in the inventory once product details load are verified and consumed here.
	/// </summary>
	private void OnRetrieveProductsFinised(BillingResult result) {
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
		
		if(result.isSuccess && AndroidInAppPurchaseManager.Instance.Inventory.Purchases.Count > 0) {
			StartCoroutine(InventoryPurchaseVerification());
		}
	}
    #endregion
}
