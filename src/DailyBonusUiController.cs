/*
 * Shows a seven-day reward panel driven by the saved collected count that CheckDailyBonuns reads
 * and writes. Awake labels every slot and marks the days already taken. ActiveRewardImage then
 * enables the one slot that can be claimed now. Each day handler passes that day's amount to
 * CheckDailyBonuns, which advances the count, then marks the slot, plays coins and notifies
 * AdsManager if one exists. ActiveRewardImage needs the reference set in Awake, so the panel has
 * to be activated before it is called.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DailyBonusUiController : MonoBehaviour {

    private CheckDailyBonuns refCheckDailyBonus;
    /// <summary>
    /// Awake and the day handlers index entries 0 to 6, so both lists need at least seven items. On
    /// each button, child 0 is the collected marker and child 1 holds the amount Text.
    /// </summary>
    public List<Button> RewardImages;  // list of image holders - 7
    public List<int> RewardAmount;     // reward amount corrsponding to reward images
    public GameObject CoinsEffect;
    public AudioClip CoinSound;
    // Use this for initialization
    void Start () {
        

	}

    /// <summary>
    /// Awake runs only once, on the panel's first activation. If no CheckDailyBonuns is found, the
    /// slots are left as set in the scene.
    /// </summary>
    void Awake() {
        refCheckDailyBonus = FindObjectOfType<CheckDailyBonuns>();
        if (refCheckDailyBonus != null) {
            int giftsCollected = refCheckDailyBonus.CurrentGiftStatus();

            for (int i = 0; i < 7; i++) {
                RewardImages[i].interactable = false;

                RewardImages[i].gameObject.transform.GetChild(1).transform.gameObject.GetComponent<Text>().text="X"+RewardAmount[i];

                print("name is :" + RewardImages[i].gameObject.transform.GetChild(1).transform.gameObject.name);
            }

            // A saved count of 3 shows markers on days 1 to 3. The count is never 7, because it
            // returns to 0 after the seventh day.
            if (giftsCollected != 0) {
                for (int i = 0; i < giftsCollected; i++) {
                    RewardImages[i].gameObject.transform.GetChild(0).transform.gameObject.SetActive(true);
                }

            }  
        }
    }
	
	// Update is called once per frame
	void Update () {
        
	}

    /// <summary>
    /// Deactivating does not run Awake again when the panel reopens, so markers set this session
    /// stay visible.
    /// </summary>
    public void ClosePress() {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// RewardCollected runs first, so the cash and the saved count are updated before the slot is
    /// marked. Disabling the button then blocks a second claim while the panel stays open.
    /// </summary>
    public void RewardCollected_Day1() {
        refCheckDailyBonus.RewardCollected(RewardAmount[0]);
        RewardImages[0].gameObject.transform.GetChild(0).transform.gameObject.SetActive(true);
        RewardImages[0].interactable = false;
        ShowCoins_Effect_And_Sound(0);
        if(AdsManager.Instance)
        {
            AdsManager.Instance.OnGamePause();
            AdsManager.Instance.SetEvent("Reward Collected Day 1");
        }
    }

    public void RewardCollected_Day2() {
        refCheckDailyBonus.RewardCollected(RewardAmount[1]);
        RewardImages[1].gameObject.transform.GetChild(0).transform.gameObject.SetActive(true);
        RewardImages[1].interactable = false;
        ShowCoins_Effect_And_Sound(1);
        if(AdsManager.Instance)
        {
            AdsManager.Instance.OnGamePause();
            AdsManager.Instance.SetEvent("Reward Collected Day 2");
        }
    }

    public void RewardCollected_Day3() {
        refCheckDailyBonus.RewardCollected(RewardAmount[2]);
        RewardImages[2].gameObject.transform.GetChild(0).transform.gameObject.SetActive(true);
        RewardImages[2].interactable = false;
        ShowCoins_Effect_And_Sound(2);
        if(AdsManager.Instance)
        {
            AdsManager.Instance.OnGamePause();
            AdsManager.Instance.SetEvent("Reward Collected Day 3");
        }
    }

    public void RewardCollected_Day4() {
        refCheckDailyBonus.RewardCollected(RewardAmount[3]);
        RewardImages[3].gameObject.transform.GetChild(0).transform.gameObject.SetActive(true);
        RewardImages[3].interactable = false;
        ShowCoins_Effect_And_Sound(3);
        if(AdsManager.Instance)
        {
            AdsManager.Instance.OnGamePause();
            AdsManager.Instance.SetEvent("Reward Collected Day 4");
        }
    }

    public void RewardCollected_Day5() {
        refCheckDailyBonus.RewardCollected(RewardAmount[4]);
        RewardImages[4].gameObject.transform.GetChild(0).transform.gameObject.SetActive(true);
        RewardImages[4].interactable = false;
        ShowCoins_Effect_And_Sound(4);
        if(AdsManager.Instance)
        {
            AdsManager.Instance.OnGamePause();
            AdsManager.Instance.SetEvent("Reward Collected Day 5");
        }
    }

    public void RewardCollected_Day6() {
        refCheckDailyBonus.RewardCollected(RewardAmount[5]);
        RewardImages[5].gameObject.transform.GetChild(0).transform.gameObject.SetActive(true);
        RewardImages[5].interactable = false;
        ShowCoins_Effect_And_Sound(5);
        if(AdsManager.Instance)
        {
            AdsManager.Instance.OnGamePause();
            AdsManager.Instance.SetEvent("Reward Collected Day 6");
        }
    }

    /// <summary>
    /// Here the saved count wraps to 0, so the next ActiveRewardImage enables day 1 again.
    /// </summary>
    public void RewardCollected_Day7() {
        refCheckDailyBonus.RewardCollected(RewardAmount[6]);
        RewardImages[6].gameObject.transform.GetChild(0).transform.gameObject.SetActive(true);
        RewardImages[6].interactable = false;
        ShowCoins_Effect_And_Sound(6);
        if(AdsManager.Instance)
        {
            AdsManager.Instance.OnGamePause();
            AdsManager.Instance.SetEvent("Reward Collected Day 7");
        }
    }

    public void ShowCoins_Effect_And_Sound(int id) {
        // The effect is parented without keeping its world position, so it takes the button's
        // local placement. It is destroyed after three seconds.
        GameObject coinsEffect = Instantiate(CoinsEffect) as GameObject;
        coinsEffect.transform.SetParent(RewardImages[id].gameObject.transform, false);
        AudioSource.PlayClipAtPoint(CoinSound, Camera.main.transform.position);
        print("particle has been shown");
        Destroy(coinsEffect,3);
    }

    public void ActiveRewardImage() {
        // The saved count is the index of the next unclaimed day: a count of 2 enables the day 3
        // button.
        int id = refCheckDailyBonus.CurrentGiftStatus();
        RewardImages[id].interactable = true;
    }
}
