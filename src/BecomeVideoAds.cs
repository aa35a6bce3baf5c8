/*
 * Wraps Unity Ads video. The SDK is initialized in Start when the platform is supported, and
 * showUnityAd plays an ad, raising BecomeVideoAdsFinished only when it was watched to the end.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class BecomeVideoAds : MonoBehaviour
{
    #region Instance
    private static BecomeVideoAds _instance;

    public static BecomeVideoAds Instance
    {
        get
        {
            if(_instance == null) {
                _instance = FindObjectOfType(typeof(BecomeVideoAds)) as BecomeVideoAds;
            }

            return _instance;
        }
    }
    #endregion

    #region UnityKey
    private string UnityAdKey = "YOUR_UNITY_ADS_GAME_ID";
    #endregion

    #region Action
	public static event Action BecomeVideoAdsFinished;
	#endregion

    #region UnityStandardMethods
    void Start()
    {
        if(Advertisement.isSupported) {
            Advertisement.Initialize(UnityAdKey);
        }
    }
    #endregion

    #region Function

    public void showUnityAd()
    {
        // When no ad is ready, nothing is shown and no event is raised; skipped or failed views
        // also raise nothing.
        if(Advertisement.IsReady()) {
            ShowOptions options = new ShowOptions();
            options.resultCallback = (result) =>
            {
                if(result == ShowResult.Finished) {
                    if(BecomeVideoAdsFinished != null)
                        BecomeVideoAdsFinished();
                }
            };

            // A null placement id selects the default placement.
            Advertisement.Show(null, options);
        }
    }

    #endregion
}
