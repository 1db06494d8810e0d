/*
 * Runs the game's Appodeal interstitial and rewarded-video ads and pays out rewarded-video
 * rewards. OnEnable initializes both ad types and registers this object as the rewarded-video
 * listener. ShowRewardVideo and ShowGiftVideo store the panel and reward type; the close callback
 * only sets a flag, and Update reads that flag to grant coins or a gift and then clears it.
 * Interstitials depend on a death counter: AddDeadTime raises it, and ShowRandomAds shows an ad
 * only when CheckConditionShowAd passes, the ads feature is on and an ad is loaded.
 */
using UnityEngine;
using Spine.Unity;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class AdManager : Singleton<AdManager>, IRewardedVideoAdListener {
    /// <summary>
    /// Deaths since the last interstitial or rewarded payout. AddDeadTime raises it by one, and
    /// both of those events reset it to 0.
    /// </summary>
    public float deadTime;
    /// <summary>
    /// Raised by ShowInterstitialAds on every call, even when no ad appeared. Once it passes 2,
    /// CheckConditionShowAd accepts any deadTime of 4 or more.
    /// </summary>
    public int amountAdsShowed = 0;

    int currentCoin;
    GameObject x2Panel;
    GameObject giftPanel;
    /// <summary>
    /// Set by the most recent Show call. Update and onRewardedVideoFailedToLoad both branch on it.
    /// </summary>
    RewardAdsType rewardType;

    bool RewardedVideoClosed;

    void OnEnable() {
        string appKey = string.Empty;

        // iOS gets its own key, and every other platform, the editor included, uses the Android
        // key.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            appKey = "YOUR_APPODEAL_IOS_APP_KEY";
        }
        else
        {
            appKey = "YOUR_APPODEAL_ANDROID_APP_KEY";
        }
        // Excludes the yandex network before either ad type is initialized.
        Appodeal.disableNetwork("yandex");
        Appodeal.initialize(appKey, Appodeal.INTERSTITIAL);
        Appodeal.initialize(appKey, Appodeal.REWARDED_VIDEO);

        // After this call, the SDK sends rewarded-video events to this object's callback methods
        // below.
        Appodeal.setRewardedVideoCallbacks(this);
    }

    void Start() {
        // Keeps this object alive across scene loads, such as the TempUnlock load in Update, so
        // its listener registration and pending flag survive.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// The reward is granted here, on the main thread, once per video watched to the end; the flag
    /// is cleared afterwards so it pays out only once.
    /// </summary>
    void Update() {
        if (RewardedVideoClosed)
        {
            // The doubling reward adds GameManager's coinGetInThisTimes once more and hides the
            // panel that ShowRewardVideo stored.
            if (rewardType == RewardAdsType.x2Coin)
            {
                SaveData.AddCoin(Singleton<GameManager>.Instance.coinGetInThisTimes);
                x2Panel.SetActive(false);

                GameObject FallCoins = Resources.Load("FallCoins") as GameObject;
                Instantiate(FallCoins);
                SoundManager.PlaySFX("Sound-_Gift_Coin");
            }
            else
            {
                // Only the first gift opens the TempUnlock scene. Because the flag is written
                // first, every later gift takes the 50-coin branch.
                if (PlayerPrefs.GetInt("GiftFirstTime", 0) == 0)
                {
                    PlayerPrefs.SetInt("GiftFirstTime", 1);
                    SceneController.Instance.GoToScene("TempUnlock");
                    Singleton<DataTime>.Instance.SaveLastGiftDay();
                    giftPanel.SetActive(false);
                    Debug.Log("gift skin");
                }
                else
                {
                    SaveData.AddCoin(50);
                    Debug.Log("gift coin");
                    Singleton<DataTime>.Instance.SaveLastGiftDay();
                    giftPanel.SetActive(false);
                   
                    GameObject FallCoins = Resources.Load("FallCoins") as GameObject;
                    Instantiate(FallCoins);
                    GameObject RewardEffect = Resources.Load("RewardEffect") as GameObject;
                    Instantiate(RewardEffect);
                    SoundManager.PlaySFX("Sound-_Gift-_Coin-_Gift");
                    SoundManager.PlaySFX("Sound-_Gift_Coin");
                }
            }

            // A rewarded payout also restarts the interstitial death count.
            deadTime = 0;
            RewardedVideoClosed = false;
        }

    }

    void OnApplicationFocus(bool hasFocus)
    {

        if (hasFocus)
        {
            Appodeal.onResume();
        }

    }

    public void AddDeadTime() {
        deadTime += 1;
    }

    public void ShowRandomAds() {

        Debug.Log("Dead time : " + deadTime);

        // deadTime is reset only when an interstitial is actually shown. If none is loaded, deaths
        // keep accumulating.
        if (CheckConditionShowAd() && SaveData.IsHasAdsFeature())
        {
            if (Appodeal.isLoaded(Appodeal.INTERSTITIAL))
            {
                Appodeal.show(Appodeal.INTERSTITIAL);
                deadTime = 0;
            }
        }

    }


    /// <summary>
    /// While amountAdsShowed is 0 to 2, deadTime must equal exactly 4; after that, 4 or more is
    /// enough. For example, deadTime 5 fails when amountAdsShowed is 1 but passes when it is 3.
    /// </summary>
    bool CheckConditionShowAd() {

        bool result = false;

        if (amountAdsShowed <= 2)
        {
            if (deadTime == 4)
            {
                result = true;
            }
        }
        else
        {
            if (deadTime >= 4)
            {
                result = true;
            }
        }

        return result;
    }

    public void ShowInterstitialAds() {
            ShowRandomAds();
            // Incremented after the attempt, so the check above still sees the previous count.
            amountAdsShowed += 1;
    }

    /// <summary>
    /// Stores the panel for Update to hide later. If no video is loaded, nothing is shown and the
    /// panel stays open.
    /// </summary>
    public void ShowRewardVideo(int currentCoin, GameObject watchx2Panel) {
        Debug.Log("Show reward vid");
        this.currentCoin = currentCoin;
        x2Panel = watchx2Panel;

        rewardType = RewardAdsType.x2Coin;

        if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
        {
            Appodeal.show(Appodeal.REWARDED_VIDEO);
        }

        // In the editor, no ad plays, so raising the flag makes Update grant the reward on the
        // next frame.
        if (Application.isEditor)
        {
            RewardedVideoClosed = true;
        }

    }

    /// <summary>
    /// Works the same way as ShowRewardVideo, but selects the gift branch in Update and stores the
    /// gift panel.
    /// </summary>
    public void ShowGiftVideo(GameObject giftPanel) {
        Debug.Log("Show reward vid");
        this.giftPanel = giftPanel;
        rewardType = RewardAdsType.gift;

        if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
        {
            Appodeal.show(Appodeal.REWARDED_VIDEO);
        }
        
       if (Application.isEditor)
        {
            RewardedVideoClosed = true;
        }
        
    }

    #region RewardedVideo callback handlers

    public void onRewardedVideoLoaded() {
        Debug.Log("video load");
    }
    /// <summary>
    /// The panel that matches the last requested reward type is hidden, if one was requested.
    /// </summary>
    public void onRewardedVideoFailedToLoad() {
       Debug.Log("fail load");
        

        if (rewardType == RewardAdsType.x2Coin)
        {
            if (x2Panel != null) x2Panel.SetActive(false);
        }
        else
        {
            if (giftPanel != null) giftPanel.SetActive(false);
        }
    }
    public void onRewardedVideoShown() {
        Debug.Log("video show");
    }
    /// <summary>
    /// Nothing is granted here; the reward comes only from the close callback.
    /// </summary>
    public void onRewardedVideoFinished(int amount, string name) {
    }

    /// <summary>
    /// Set only when the video was watched to the end, so closing early grants nothing.
    /// </summary>
    public void onRewardedVideoClosed(bool finished) {
       RewardedVideoClosed = finished;
    }

    #endregion
}
