using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The popup prefab: a title, a message and a yes and a no button. Yes does the action and closes
/// ("ok" only closes; "WatchVideo" adds the offered cash once the video is watched), no closes.
/// </summary>
public class DialogBox : MonoBehaviour
{
    public Text TitleText, MessageText, YesText, NoText;
    public GameObject NoButton;
    string action;
    System.Action callback;

    public void SetPopUpDetails(string title, string message, string buttonLabel, string action, System.Action callback)
    {
        SetPopUpDetails(action, title, buttonLabel, null, message, callback);
    }

    public void SetPopUpDetails(string action, string title, string yesLabel, string noLabel, string message, System.Action callback)
    {
        this.action = action;
        this.callback = callback;
        TitleText.text = title;
        MessageText.text = message;
        YesText.text = yesLabel;
        NoText.text = noLabel;
        NoButton.SetActive(noLabel != null);
    }

    public void Yes()
    {
        if (action == "WatchVideo" && AdsManager.Instance)
        {
            AdsManager.Instance.OnRewardedVideoCallBack += Instance_OnRewardedVideoCallBack;
            AdsManager.Instance.ShowRewardedVideo(RewardType.Cash, 100);
        }
        if (callback != null)
        {
            callback();
        }
        No();
    }

    public void No()
    {
        Destroy(gameObject);
    }

    void Instance_OnRewardedVideoCallBack(RewardVideoResults _result, RewardType _rewardType, int _valueOfReward)
    {
        if (_rewardType == RewardType.Cash && _result == RewardVideoResults.Completed)
        {
            FindObjectOfType<GameController>().UpdateCash(_valueOfReward);
        }
        AdsManager.Instance.OnRewardedVideoCallBack -= Instance_OnRewardedVideoCallBack;
    }
}
