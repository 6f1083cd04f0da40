/*
 * Initializes Unity Ads on start and shows interstitial ads, gated by a retry counter and by
 * UserIntel and GameConstants thresholds. IncrementRetries makes the decision, and
 * ShowInterstitial records that an ad was shown.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class PromoManager : MonoBehaviour {
    public static PromoManager Instance;
    private int retries;
    private bool alreadyShowed;

    void Awake() {
        Instance = this;
    }

    void Start () {
        Advertisement.Initialize(GameConstants.Instance.UnityAdsGameId_Android);
    }
	
    public void ShowInterstitial()
    {
        if (Advertisement.IsReady()) 
        {
            GoogleAnalytics.Client.SendEventHit("Ad", "Interstitial", "Show", retries, false); 
            Advertisement.Show();
            alreadyShowed = true;

            Debug.Log("Ad shown");
        }
    }

    public void ShowInterstitialForReviewer()
    {
        if (Advertisement.IsReady())
        {
            GoogleAnalytics.Client.SendEventHit("Ad", "Interstitial", "ShowForReviewer", retries, false);
            Advertisement.Show("review");
        }
    }

    public void IncrementRetries()
    {
       
        // Example with UnityAdsEveryXRetries 3: retries 3, 6 and 9 reach the inner checks; the
        // retries > 1 test only matters when the interval is 1, where it skips the first retry.
        retries++;
        Debug.LogError("INCREMENTING");
        if (retries % GameConstants.Instance.UnityAdsEveryXRetries == 0 && retries > 1)
        {
            if (UserIntel.Instance != null)
            {
                if (UserIntel.Instance.DaysSinceFirstLaunch >= GameConstants.Instance.DaysUntilFirstAd &&
                    UserIntel.Instance.SessionCount >= GameConstants.Instance.SessionCountUntilFirstAd)
                {
                    // With UnityAdsOnlyOnce set, alreadyShowed blocks every later ad; only
                    // ShowInterstitial sets it, not the reviewer variant.
                    if (GameConstants.Instance.UnityAdsOnlyOnce)
                    {
                        if (!alreadyShowed)
                            ShowInterstitial();
                    }
                    else
                    {
                        ShowInterstitial();
                    }
                }

            }

        }
    }



}
