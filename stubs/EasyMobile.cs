// Stand-in for Easy Mobile (ads, in-app purchases, native alert, store review): only the members the game's scripts call.
using System;
using UnityEngine;

namespace EasyMobile
{
    public enum RewardedAdNetwork
    {
        None,
        AdMob,
        UnityAds
    }

    public class AdPlacement
    {
        public static readonly AdPlacement Default = new AdPlacement("Default");

        public readonly string Name;

        public AdPlacement(string name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// No ad network: no ad is ever ready unless a test loads one with LoadRewardedAdForTest.
    /// </summary>
    public static class Advertising
    {
        public static event Action<RewardedAdNetwork, AdPlacement> RewardedAdCompleted;
        public static event Action<RewardedAdNetwork, AdPlacement> RewardedAdSkipped;

        /// <summary>How many times the game asked whether an interstitial ad could be shown.</summary>
        public static int InterstitialRequests;

        static bool rewardedReady;
        static bool rewardedShowing;

        public static bool IsRewardedAdReady()
        {
            return rewardedReady;
        }

        public static bool IsInterstitialAdReady()
        {
            InterstitialRequests++;
            return false;
        }

        public static void ShowRewardedAd()
        {
            if (!rewardedReady)
            {
                Debug.Log("[Ads] No rewarded ad is ready.");
                return;
            }
            rewardedReady = false;
            rewardedShowing = true;
            Debug.Log("[Ads] Showing a rewarded ad.");
        }

        public static void ShowInterstitialAd()
        {
            Debug.Log("[Ads] No interstitial ad is ready.");
        }

        /// <summary>Makes one rewarded ad ready.</summary>
        public static void LoadRewardedAdForTest()
        {
            rewardedReady = true;
        }

        /// <summary>Ends the rewarded ad being shown, watched to the end or skipped.</summary>
        public static void FinishRewardedAdForTest(bool completed)
        {
            if (!rewardedShowing)
            {
                Debug.Log("[Ads] No rewarded ad is being shown.");
                return;
            }
            rewardedShowing = false;
            Action<RewardedAdNetwork, AdPlacement> handler = completed ? RewardedAdCompleted : RewardedAdSkipped;
            if (handler != null)
            {
                handler(RewardedAdNetwork.UnityAds, AdPlacement.Default);
            }
        }
    }

    public static class NativeUI
    {
        public static void Alert(string title, string message)
        {
            Console.WriteLine("[Alert] " + title + ": " + message);
        }
    }

    public static class RuntimeManager
    {
        static bool initialized;

        public static void Init()
        {
            initialized = true;
        }

        public static bool IsInitialized()
        {
            return initialized;
        }
    }

    public class IAPProduct
    {
        public string Name;
        /// <summary>The store's price text; null when unknown.</summary>
        public string Price;
    }

    /// <summary>
    /// The billing stand-in has no catalogue and answers every purchase as unpaid, unless a test
    /// pays for the next one with PayNextPurchaseForTest.
    /// </summary>
    public static class InAppPurchasing
    {
        public static event Action<IAPProduct> PurchaseCompleted;
        public static event Action<IAPProduct, string> PurchaseFailed;

        static bool payNext;

        public static IAPProduct GetIAPProductByName(string name)
        {
            return null;
        }

        public static void Purchase(string productName)
        {
            IAPProduct product = new IAPProduct();
            product.Name = productName;
            if (payNext)
            {
                payNext = false;
                if (PurchaseCompleted != null)
                {
                    PurchaseCompleted(product);
                }
                return;
            }
            if (PurchaseFailed != null)
            {
                PurchaseFailed(product, "unpaid");
            }
        }

        /// <summary>The next purchase is paid and completes.</summary>
        public static void PayNextPurchaseForTest()
        {
            payNext = true;
        }
    }

    public static class StoreReview
    {
        public static int Requests;

        public static void RequestRating()
        {
            Requests++;
            Debug.Log("[StoreReview] A rating was requested.");
        }
    }
}
