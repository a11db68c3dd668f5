using UnityEngine;
using System;
using System.Globalization;

/// <summary>
/// Decides on launch whether the daily bonus popup opens, and keeps the saved day index and last
/// reward time in PlayerPrefs.
/// </summary>
public class CheckDailyBonuns : MonoBehaviour {
    public GameObject DailyBonus;

    private DailyBonusUiController refDailyBonusUIController;

    // Use this for initialization
    void Start () {
        DateTime  now = System.DateTime.Now;

        // "HasLogin" is written only once a reward is collected, so until then every launch counts
        // as first and reopens the popup.
        if(!PlayerPrefs.HasKey("HasLogin")) {
            print("user has login first time");
            PlayerPrefs.SetString("LoginDayTime",now.ToString(CultureInfo.InvariantCulture));
            print("use is login first time . give reward");
            ShowDailyBonusPopUp();
            ShowRewardButton();
        }

        else {
            print("pprevious time is :  "+ Convert.ToDateTime(PlayerPrefs.GetString("LoginDayTime"), CultureInfo.InvariantCulture));
            // Elapsed time since the last reward. Both ends use local time, written and read in the
            // invariant culture, so a change of device language or region doesn't change the parse.
            TimeSpan elapsed = now - Convert.ToDateTime(PlayerPrefs.GetString("LoginDayTime"), CultureInfo.InvariantCulture);
            print("time difference is : " + elapsed.Hours+ " dfsd"+elapsed.TotalHours+"days : "+elapsed.TotalDays);
            // TotalDays > 1 matches TotalHours > 24, so a gap of exactly 24 hours does not open
            // the popup.
            if (elapsed.TotalHours>24 || elapsed.TotalDays>1) {
                print("it is login after 24 hours");
                ShowDailyBonusPopUp();
                ShowRewardButton();
            }
        }
    }

    /// <summary>
    /// Awake runs before Start, so the controller reference exists before Start calls
    /// ShowRewardButton.
    /// </summary>
    void Awake() {
        refDailyBonusUIController = DailyBonus.GetComponent<DailyBonusUiController>();
    }
    // Update is called once per frame
    void Update () {
        
    }

    public void ShowDailyBonusPopUp() {
        DailyBonus.SetActive(true);
    }


    public void ShowRewardButton() {
        if(refDailyBonusUIController!=null)
        refDailyBonusUIController.ActiveRewardImage();
    }

    public int CurrentGiftStatus() {
        int giftsCollected = PlayerPrefs.GetInt("CurrentGiftCollected",0);
        print("current gift status is : " + giftsCollected);
        return giftsCollected;
    }

    /// <summary>
    /// The index is incremented before the wrap test, so giftsCollected is the day just
    /// collected. After day seven (giftsCollected 6) it goes back to 0.
    /// </summary>
    public void RewardCollected(int reward) {
        PlayerPrefs.SetInt("HasLogin", 0);
        int giftsCollected = PlayerPrefs.GetInt("CurrentGiftCollected",0);
        PlayerPrefs.SetInt("CurrentGiftCollected", (giftsCollected+1));

        gameObject.GetComponent<GameController>().UpdateCash(reward);

        if (giftsCollected >= 6) {
            PlayerPrefs.SetInt("CurrentGiftCollected", 0);
        }
        // Resets the 24 hour window from the moment of collection, not from the launch.
        ResetTime();
    }

    public void ResetTime() {
        DateTime now = System.DateTime.Now;
        PlayerPrefs.SetString("LoginDayTime", now.ToString(CultureInfo.InvariantCulture));
    }
}
