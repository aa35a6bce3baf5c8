/*
 * Hub for the Android offerwall and analytics SDKs. Start builds the Adjust token map and
 * initializes Tnk, Igaworks, Nas and a Tapjoy placement with a per-install user id. It then raises
 * Event_OfferwallStart so reward handlers can register. Handler classes report earned points
 * through GivePointForUser, which forwards them to Event_OfferwallSuccess listeners and tells the
 * caller whether anyone took them. Buy events also go to Adjust, with revenue looked up in
 * BecomeInappManager's product list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using IgaworksUnityAOS;
using TnkAd;
using Nas;
using TapjoyUnity;
using com.adjust.sdk;

public class BecomeOfferwallAds : MonoBehaviour
{

    #region Instance
    private static BecomeOfferwallAds _instance;

    /// <summary>
    /// Found in the scene on first access and cached; it is null if no such component exists, and
    /// OnApplicationQuit resets the cache.
    /// </summary>
    public static BecomeOfferwallAds Instance
    {
        get
        {
            if(_instance == null) {
                _instance = FindObjectOfType(typeof(BecomeOfferwallAds)) as BecomeOfferwallAds;
            }

            return _instance;
        }
    }
    #endregion

    #region Action
    public static event Action Event_OfferwallStart;
    public static event Action<int> Event_OfferwallSuccess;
    #endregion

    #region Adjust_Key
    [SerializeField]
    private List<string> adjustKey_IOS = new List<string>();
    [SerializeField]
    private List<string> adjustTokenValue_IOS = new List<string>();
    
    [SerializeField]
    private List<string> adjustKey_AOS = new List<string>();
    [SerializeField]
    private List<string> adjustTokenValue_AOS = new List<string>();

    /// <summary>
    /// Built in Start from the Android key and token lists, paired by index.
    /// </summary>
    private Dictionary<string, string> adjustTokenList = new Dictionary<string, string>();

    /// <summary>
    /// Both this property and adjustTokenValue return the Android lists.
    /// </summary>
    private List<string> adjustKey {
        get { return adjustKey_AOS; }
    }
	
    private List<string> adjustTokenValue {
        get { return adjustTokenValue_AOS; }
    }
    #endregion

    #region offerwall
    public static bool isUseOfferwall = true;
    public TJPlacement offerwallPlacement;
    #endregion

    #region public
		
    /// <summary>
    /// Returns true only when at least one listener is subscribed, and then passes the full amount
    /// to every listener. Handlers use this result to decide whether to confirm or spend the reward
    /// with the provider.
    /// </summary>
    public bool GivePointForUser(int point) {
	    if(Event_OfferwallSuccess != null) {
			Event_OfferwallSuccess(point);
            return true;
        }
        return false;
    }
    #endregion

    #region UnityStandardMethods
    void Start()
    {
        string userId = getUserId();
        
        // The token map must exist before any sendBuy call reaches SetAdjustToken.
        SetAdjustKey();

        #region Tnk
        {
            TnkAd.Plugin.Instance.initInstance();
            TnkAd.Plugin.Instance.applicationStarted();
            TnkAd.Plugin.Instance.setUserName(userId);
        }
        #endregion
        
        #region igaworksUnityPluginAOS
        {
            IgaworksUnityPluginAOS.InitPlugin();
            IgaworksUnityPluginAOS.Common.startApplication();
            IgaworksUnityPluginAOS.Common.startSession();
			IgaworksUnityPluginAOS.Common.setUserId(userId);
            IgaworksUnityPluginAOS.LiveOps.initialize();
            IgaworksUnityPluginAOS.Adpopcorn.setSensorLandscapeEnable(false);
        }
        #endregion

        #region Nas
        {
            Nas.Plugin.Instance.init(false, userId, "NasHandler");
        }
        #endregion
		
		#region Tapjoy
		// A placement assigned in the Inspector is kept; otherwise one named offerwall_unit is
		// created, which is the name TapjoyHandler checks before showing content.
		if(offerwallPlacement == null) {
		    offerwallPlacement = TJPlacement.CreatePlacement("offerwall_unit");
		}
		#endregion

        // Raised last, after every SDK above is initialized, so AdpopcornHandler registers its
        // plugin listeners only after the plugin is set up.
        if(Event_OfferwallStart != null) {
			Event_OfferwallStart();
		}
    }
    
	public virtual void OnApplicationQuit()
    {
        // Clearing the cache makes the next Instance access search the scene again.
        _instance = null;
        IgaworksUnityPluginAOS.Common.endSession();
    }
    #endregion
    
    /// <summary>
    /// FreeCharge1 to FreeCharge4 open Tnk, AdPopcorn, Nas and Tapjoy respectively.
    /// </summary>
    public void showOfferwall_FreeCharge1()
    {
        showOfferwall_Tnk();
    }
    
    public void showOfferwall_FreeCharge2()
    {
		showOfferwall_AdPopcorn();
    }
    
    public void showOfferwall_FreeCharge3()
    {
        showOfferwall_Nas();
    }
    
    public void showOfferwall_FreeCharge4()
    {
        showOfferwall_Tapjoy();
    }

    #region showOfferwall(Android)
   
    /// <summary>
    /// AdPopcorn Offerwall
    /// </summary>
    private void showOfferwall_AdPopcorn()
    {
        IgaworksUnityPluginAOS.Adpopcorn.openOfferwall();
    }

    
	/// <summary>
    /// Tnk Offerwall
    /// </summary>
    private void showOfferwall_Tnk()
    {
		TnkAd.Plugin.Instance.showAdList();
    }
	
	/// <summary>
    /// Nas Offerwall
    /// </summary>
    private void showOfferwall_Nas()
    {
        Nas.Plugin.Instance.open(getUserId());
    }
    
	/// <summary>
	/// Only requests content; TapjoyHandler shows it once the request succeeds.
	/// </summary>
	private void showOfferwall_Tapjoy() {
		if(offerwallPlacement != null) {
		    offerwallPlacement.RequestContent();
		}
	}
    #endregion

    #region AdbrixRemasteredSDK

	public void sendFirstTimeExperience(string name)
	{
		IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(name);
	}

	public void sendFirstTimeExperience(string name, string param)
	{
		IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(name, param);
	}
	
	/// <summary>
	/// Both sendBuy overloads also report to Adjust, so name must be a key in adjustTokenList, or
	/// the dictionary lookup throws.
	/// </summary>
	public void sendBuy(string name)
	{
		IgaworksUnityPluginAOS.Adbrix.buy(name);
        SetAdjustToken(name);
	}
    
	public void sendBuy(string name, string param)
	{
		IgaworksUnityPluginAOS.Adbrix.buy(name, param);
        SetAdjustToken(name);
	}
	
	public void sendRetention(string name)
	{
		IgaworksUnityPluginAOS.Adbrix.retention(name);
	}
	
	public void sendRetention(string name, string param)
	{
		IgaworksUnityPluginAOS.Adbrix.retention(name, param);
	}

	/// <summary>
	/// Ends the Igaworks session on pause, and on return starts a new one and resumes LiveOps.
	/// </summary>
	void OnApplicationPause(bool pauseStatus )
	{
		if (pauseStatus) {
			IgaworksUnityPluginAOS.Common.endSession();
		} else {
			IgaworksUnityPluginAOS.Common.startSession();
            IgaworksUnityPluginAOS.LiveOps.resume();
		}
	}
    #endregion

    #region AdjustSetting

    /// <summary>
    /// 액션 부분에 들어갈 토큰 삽입
    /// </summary>
    /// <param name="_productName"></param>
    public void SetAdjustToken(string _productName)
    {
        AdjustEvent tracker = new AdjustEvent(adjustTokenList[_productName]);
        tracker.setRevenue(Convert.ToDouble(GetProductCost(_productName)),"KRW");
        Adjust.trackEvent(tracker);
    }

    private void SetAdjustKey()
    {
        // Keys and tokens pair by position, so adjustTokenValue needs at least as many entries as
        // adjustKey. A repeated key makes Add throw.
        for (int i=0; i<adjustKey.Count; i++ )
        {
            adjustTokenList.Add(adjustKey[i], adjustTokenValue[i]); 
        }
    }
    #endregion
    #region  Function
    /// <summary>
    /// Returns the first matching product's cost as a string, or string.Empty when no product id
    /// matches.
    /// </summary>
    public string GetProductCost(string productID)
    {
        //상품목록 재료
        List<BecomeInappManager.Product> _dataList = SA_Singleton<BecomeInappManager>.Instance.ProductList;
       
        //상품 목록을 돌면서
        for (int i = 0; i < _dataList.Count; i++)
        {
            //해당되는 가격을 넘김;
            if(string.Equals(_dataList[i].product_id, productID))
            {
                return _dataList[i].product_cost.ToString();
            }
        }
        return string.Empty;
    }
	#endregion
    #region GetUserID
    /// <summary>
    /// Per-install id: generated once as a GUID, stored in PlayerPrefs under SYSTEM_GUID, and
    /// reused on later calls and launches.
    /// </summary>
    public string getUserId()
    {
        string name = PlayerPrefs.GetString("SYSTEM_GUID", string.Empty);

        if(name.Length == 0) {
			name = System.Guid.NewGuid().ToString();
			PlayerPrefs.SetString("SYSTEM_GUID", name);
			PlayerPrefs.Save();
		}

        return name;
    }
    #endregion

	#region Offerwall Query
	/// <summary>
	/// Asks Igaworks, Tapjoy and Tnk for pending points. The results come back through the
	/// AdpopcornHandler, TapjoyHandler and TnkHandler callbacks.
	/// </summary>
	public void queryAllOfferwall()
	{
        IgaworksUnityPluginAOS.Common.getClientPendingRewardItems();
        Tapjoy.GetCurrencyBalance();
        TnkAd.Plugin.Instance.queryPoint("TnkHandler");
	}
	#endregion
}
