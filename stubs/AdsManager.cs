// Stand-in for the ad, analytics and billing service. Nothing is shown, sent or sold: each call
// prints a line of what it would do. A rewarded video plays nothing and reports it watched to the
// end; a purchase answers unpaid, unless a test's own call has said to answer paid.
using System;
using UnityEngine;

public enum RewardType { Double, Cash_GunStore, Cash }

/// <summary>A video watched to the end; the callers name it both ways.</summary>
public enum RewardVideoResults { Completed, Finished = Completed }

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;
    public event Action<RewardVideoResults, RewardType, int> OnRewardedVideoCallBack;
    public event Action<bool, string> OnItemPurchased;
    /// <summary>Only a test sets this; no start, setting or scene can.</summary>
    internal bool answerPaid;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void SetEvent(string eventName) { print("[analytics] " + eventName); }
    public void SetCanvas(GameObject canvas) { print("[ads] canvas " + canvas.name); }
    public void HideBanner() { print("[ads] banner hidden"); }
    public void OnSettingsScreen() { print("[ads] settings screen"); }
    public void OnGamePause() { print("[ads] interstitial on pause"); }
    public void OnGameComplete() { print("[ads] interstitial on game complete"); }
    public void OnGameFail() { print("[ads] interstitial on game fail"); }
    public void OnLoading() { print("[ads] interstitial on loading"); }
    public void ShowRateUsPopUp() { print("[ads] rate us popup"); }
    public void ShowRemoveAdsPopUp() { print("[ads] remove ads popup"); }

    public void ShowRewardedVideo(RewardType rewardType, int valueOfReward)
    {
        print("[ads] rewarded video " + rewardType + " watched");
        if (OnRewardedVideoCallBack != null) OnRewardedVideoCallBack(RewardVideoResults.Completed, rewardType, valueOfReward);
    }

    public void PurchaseProduct(string productID)
    {
        print("[billing] " + productID + (answerPaid ? " paid" : " not paid"));
        if (OnItemPurchased != null) OnItemPurchased(answerPaid, productID);
    }
}
