/*
 * Shows rewarded Unity Ads videos for virtual money or for continuing a game, and reports each
 * request and each outcome to Google Analytics. The two availability properties report true
 * whenever Unity Ads is ready, and otherwise report their stored flag. Both show methods pass
 * OnUnityAdsFinish as the result callback; that callback logs and sends analytics per ShowResult,
 * while m_CurrentReward records which reward the request was for.
 */
using UnityEngine;
using UnityEngine.Advertisements;


public class SEC_AdManager : UnityEngine.MonoBehaviour {

    public static SEC_AdManager Instance;
    
    
    private bool m_AdAvailableFreeMoney = false;
    /// <summary>
    /// True when Unity Ads has an ad ready; otherwise falls back to m_AdAvailableFreeMoney, which
    /// ShowAdForVirtualMoney clears.
    /// </summary>
    public bool AdAvailableFreeMoney
    {
        get
        {
            if (UnityEngine.Advertisements.Advertisement.IsReady())
                return true;

            return m_AdAvailableFreeMoney;
            
        }
    }

    private bool m_AdAvailableContinue = false;
    public bool AdAvailableContinue
    {
        get
        {
            if (UnityEngine.Advertisements.Advertisement.IsReady())
                return true;

            return m_AdAvailableContinue;
        }
    }

    public enum Reward
    {
        VIRTUALMONEY,
        RETRY,
        TRIALPREMIUM
    }

    /// <summary>
    /// Which reward the latest ad request was made for.
    /// </summary>
    private Reward m_CurrentReward = Reward.VIRTUALMONEY;

    void Awake()
    {
        Instance = this;
    }

	// Use this for initialization
	void Start () {
	
	}

    #region VIRTUALMONEY

    public void ShowAdForVirtualMoney()
    {
        m_AdAvailableFreeMoney = false;
        m_CurrentReward = Reward.VIRTUALMONEY;

        if (m_AdAvailableFreeMoney)
        {
            GoogleAnalytics.Client.SendEventHit("Ad", "VidCoin", "Virtual Money", 0, false);
            return;
        }

        // When no Unity Ads video is ready, nothing is shown and no analytics event is sent.
        if (UnityEngine.Advertisements.Advertisement.IsReady())
        {

            GoogleAnalytics.Client.SendEventHit("Ad", "UnityAds", "Virtual Money", 0, false);
            // Call Show and provide our ShowOptions callback
            ShowOptions options = new ShowOptions();
            // OnUnityAdsFinish receives the outcome once the video closes; passing null as
            // placement uses the default placement.
            options.resultCallback = OnUnityAdsFinish;
            UnityEngine.Advertisements.Advertisement.Show(null, options);
        }
    }

    #endregion

    #region CONTINUE

    public void ShowAdForContinue()
    {
        // When the stored flag is set, the method records the RETRY reward and sends the VidCoin
        // event, then returns without calling Unity Ads.
        if (m_AdAvailableFreeMoney)
        {
            m_CurrentReward = Reward.RETRY;
            GoogleAnalytics.Client.SendEventHit("Ad", "VidCoin", "Continue", 0, false);
            return;
        }

        if (UnityEngine.Advertisements.Advertisement.IsReady())
        {
            m_CurrentReward = Reward.RETRY;
            GoogleAnalytics.Client.SendEventHit("Ad", "UnityAds", "Continue", 0, false);

            // Call Show and provide our ShowOptions callback
            ShowOptions options = new ShowOptions();
            options.resultCallback = OnUnityAdsFinish;
            UnityEngine.Advertisements.Advertisement.Show(null, options);
        }
    }


    #endregion

    #region UNITYADSCALLBACK


    /// <summary>
    /// Unity callbacks
    /// </summary>
    /// <param name="result"></param>
    public void OnUnityAdsFinish(ShowResult result)
    {
        // Finished means the video played to the end, Skipped that the player closed it early, and
        // Failed that it could not be shown.
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("[UnityAds] Unity validated the view.");
                GoogleAnalytics.Client.SendEventHit("Ad", "UnityAds", "Validated by Server", 0, false);
                break;
            case ShowResult.Skipped:
                Debug.Log("[UnityAds] User Cancelled the view.");
                GoogleAnalytics.Client.SendEventHit("Ad", "UnityAds", "Cancelled", 0, false);
                break;
            case ShowResult.Failed:
                Debug.Log("[UnityAds] Unity denied the view.");
                GoogleAnalytics.Client.SendEventHit("Ad", "Unity", "Denied by Server", 0, false);
                break;

        }

    }

    public void IOS_RestorePurchases()
    {
        // Forwards to the iOS in-app purchase manager and touches none of the ad state above.
        IOSInAppPurchaseManager.instance.restorePurchases();
    }

    #endregion
}
