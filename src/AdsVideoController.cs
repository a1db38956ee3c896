/*
 * Keeps one persistent instance that listens for EasyMobile rewarded-ad completion and skip events
 * and grants a reward based on which static Show method ran last. Each Show method sets typeAds (0
 * plain gift, 1 gameplay bonus with idBonus, 2 doubled win bonus) before showing the ad. The
 * completion handler switches on that value. _UIGamePlay and _SystemWin must be set by other code
 * before types 1 and 2 complete.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class AdsVideoController : MonoBehaviour {

    public static UIGamePlay _UIGamePlay;
    public static SystemWinController _SystemWin;
    /// <summary>
    /// Awake keeps the first instance and destroys later copies, so reloading a scene does not add
    /// a second pair of event subscriptions.
    /// </summary>
    public static AdsVideoController singleton;
    private string gameId = "YOUR_UNITY_ADS_GAME_ID";
    public static AssetBundle _loadingAssetBundle;
    /// <summary>
    /// Both fields are static and shared by every Show call, so whichever Show method ran last
    /// decides the reward. typeAds picks the handler branch, and idBonus is passed on only for type
    /// 1.
    /// </summary>
    public static int typeAds, idBonus;
    void Awake()
    {
        if (singleton != null)
        {
            Destroy(this.gameObject);
            return;
        }
        singleton = this;
        DontDestroyOnLoad(this.gameObject);
    }

    void Start() {
    }

    void OnEnable()
    {
        // Handlers are added here and removed in OnDisable, so they are attached only while this
        // object is active.
        EasyMobile.Advertising.RewardedAdCompleted += RewardedAdCompletedHandler;
        EasyMobile.Advertising.RewardedAdSkipped += RewardedAdSkippedHandler;
    }

    void OnDisable()
    {
        EasyMobile.Advertising.RewardedAdCompleted -= RewardedAdCompletedHandler;
        EasyMobile.Advertising.RewardedAdSkipped -= RewardedAdSkippedHandler;
    }
    public static void RequestInterstitial()
    {
    }

    public static void RequestRewardBasedVideo()
    {
    }


    public static bool IsRewardedAdReady()
    {
        return EasyMobile.Advertising.IsRewardedAdReady();
    }

    public static void ShowAdFull()
    {
        //check neu load cua ads full
        if ( EasyMobile.Advertising.IsInterstitialAdReady())
        {
            EasyMobile.Advertising.ShowInterstitialAd();
        }
    }
    /// <summary>
    /// The bonus id and type are stored before the ad is shown so the completion handler can read
    /// them. With no ad ready, ContinueFailAds is called at once.
    /// </summary>
    public static void ShowAdsGamePlay(int idBonus)
    {

        AdsVideoController.idBonus = idBonus;
        typeAds = 1;
        //check neu load cua ads
        if (EasyMobile.Advertising.IsRewardedAdReady())
        {
            EasyMobile.Advertising.ShowRewardedAd();
        }
        else
        {
            _UIGamePlay.ContinueFailAds();
        }
    }

    /// <summary>
    /// With no rewarded ad ready nothing happens and typeAds stays 0.
    /// </summary>
    public static void ShowAds()
    {
        typeAds = 0;
        //check neu load cua ads
        if (EasyMobile.Advertising.IsRewardedAdReady())
        {
           EasyMobile.Advertising.ShowRewardedAd();
        }
    }
    //duplicate bonus
    public static void ShowAdsDoubleBonus()
    {
        typeAds = 2;
        if (EasyMobile.Advertising.IsRewardedAdReady())
        {
            EasyMobile.Advertising.ShowRewardedAd();
        }
    }


    // Subscribe for this event to get notified when rewarded ad is completed.
    void RewardedAdCompletedHandler(EasyMobile.RewardedAdNetwork network, EasyMobile.AdPlacement adPlacement)
    {
        //bonus
        switch (typeAds)
        {
            // BonusGift 0 gives 2000 coins, and any other value gives 10 gems.
            case 0:
                //chothuong
                if (GameManager.BonusGift == 0)
                {
                    GameManager.totalCoin += 2000;
                }
                else
                {
                    GameManager.totalGem += 10;
                }
                break;
            case 1:
                _UIGamePlay.WatchVideoSuccess(idBonus) ;
                break;
            case 2:
                //duplicate bonus
                _SystemWin.WatchVideoSuccess();
                break;
        }
        // The alert appears after every completion, even when typeAds is outside 0–2 and nothing
        // was granted.
        EasyMobile.NativeUI.Alert(Application.productName, "The Gift has been received successfully.");
    }

    // Subscribe for this event to get notified when rewarded ad is skipped.
    void RewardedAdSkippedHandler(EasyMobile.RewardedAdNetwork network, EasyMobile.AdPlacement adPlacement)
    {
        EasyMobile.NativeUI.Alert(Application.productName, "You do not receive a bonus because the video ads is not complete.");
    }
}
