/*
 * Runs the end-of-level screen. Start reads the outcome and the rewards that the level left in
 * PlayerPrefs, then starts one of two coroutines that pop panels in one after another and count
 * the numbers up on screen. On a win it also credits XP at once through GameController, and Update
 * then fills the XP bar in half-second steps. The player leaves through Continue or collectReward,
 * optionally after a rewarded video that raises the counter multiplier. Both exits credit
 * GameController, broadcast UpdateRecords, delete the reward keys and destroy this object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class GameUp : MonoBehaviour
{
    //-----------------------------------------------------------------------------------------
    public GameObject Title;
    public GameObject ScoreObject;
    public GameObject BonusObject;
    public GameObject RewardPanel;
    public GameObject ContinueBtn;
    public GameObject DoubleRewardBtn;
    public GameController GameC;
    public Text LevelRewardCash, LevelRewardGold, BonusRewardCash, XPReward,XPNeededTxt,LvLTxt;
    public Text ScoreTxt;
    public int cashreward, goldreward, bonus, xp, score;
    
    string series;
   
    public Image xpBar;
    public GameObject CollectButtton;
    public ParticleSystem LvLParticles;
    /// <summary>
    /// XP points shown so far on the bar. Update adds one every half second, starting from whatever
    /// value the Inspector gives it.
    /// </summary>
    public int xpBoost;
    /// <summary>
    /// Stop point for the bar, set from the XpReward key in Start. Update clamps xpBoost to it.
    /// </summary>
    public int targetXp;
    /// <summary>
    /// Gates the XP bar animation in Update. It is set only on the GameUp path and cleared when
    /// either stop condition is met.
    /// </summary>
    bool isBoost;
    public GameObject messageBox;

    public AudioSource audioSource,audioSource2;
    public AudioClip LevelTitle, hitSound, TypeWriteSound;
    /// <summary>
    /// Integer values last shown by each counter loop. A loop ends once its value equals its
    /// target.
    /// </summary>
    int totalScore, totalBonus, TotalCashReward;
    /// <summary>
    /// Float accumulator behind the counters. It keeps the fractional per-frame steps that the int
    /// cast would otherwise lose.
    /// </summary>
    float countedValue;

    /// <summary>
    /// Seconds since the last XP step. It is set back to zero at each step, so time past 0.5 s is
    /// not carried over.
    /// </summary>
    float timer;
    /// <summary>
    /// Reward multiplier. It is 1 at the start, is raised by doubleReward on a completed video, and
    /// is applied in collectReward and in the doubled texts.
    /// </summary>
    int counter = 1;
    void OnEnable()
    {
        // Keeps the level-up particles, children included, stopped until Update plays them when
        // the bar reaches the level target.
        if(LvLParticles != null)
        {
            LvLParticles.Stop(true);
        }  
    }


    /// <summary>
    /// Win sequence. Every element is hidden first, then shown in order: title, score, bonus,
    /// reward panel, Continue and the double-reward button, with half-second gaps between them.
    /// </summary>
    public IEnumerator ShowMissionComplete(int score, int bonus, int RewardCash)
    {
        Title.SetActive(false);
        ScoreObject.SetActive(false);
        BonusObject.SetActive(false);
        RewardPanel.SetActive(false);
        ContinueBtn.SetActive(false);
        DoubleRewardBtn.SetActive(false);

        yield return new WaitForSeconds(1);

        audioSource.PlayOneShot(LevelTitle);

        // Pop-in pattern used for each element: start at double size, activate, then tween back to
        // normal scale over 0.5 s with an overshooting ease.
        Title.transform.localScale = Vector3.one * 2;
        Title.SetActive(true);
        LeanTween.scale(Title, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
        audioSource.PlayOneShot(hitSound);

        yield return new WaitForSeconds(.5f);
        ScoreObject.transform.localScale = Vector3.one * 2;
        ScoreObject.SetActive(true);
        LeanTween.scale(ScoreObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);

        // Counts the score up at 700 units per second, so a score of 1400 takes about 2 s.
        // MoveTowards clamps at the target, so countedValue lands exactly on score and the int
        // comparison ends the loop. This first count starts from whatever countedValue holds,
        // which is zero on a fresh component.
        while (totalScore != score)
        {
            // The typewriter tick plays on the second source in each frame where the first source
            // is silent. The ticks therefore wait for the title or hit sound to finish.
            if (!audioSource.isPlaying)
            {
                audioSource2.PlayOneShot(TypeWriteSound);
            }
            countedValue = Mathf.MoveTowards(countedValue, score, 700 * Time.deltaTime);
            totalScore = (int)countedValue;
            ScoreTxt.text = totalScore.ToString();
            yield return null;
        }

        yield return new WaitForSeconds(.5f);
        audioSource.PlayOneShot(hitSound);

        BonusObject.transform.localScale = Vector3.one * 2;
        BonusObject.SetActive(true);
        LeanTween.scale(BonusObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);

        // countedValue is shared by all three counters and must restart from zero before each one.
        countedValue = 0;
        while (totalBonus != bonus)
        {
            if (!audioSource.isPlaying)
            {
                audioSource2.PlayOneShot(TypeWriteSound);
            }
            countedValue = Mathf.MoveTowards(countedValue, bonus, 700 * Time.deltaTime);
            totalBonus = (int)countedValue;
            BonusRewardCash.text = totalBonus.ToString();
            yield return null;
        }

        yield return new WaitForSeconds(.5f);
        audioSource.PlayOneShot(hitSound);

        RewardPanel.transform.localScale = Vector3.one * 2;
        RewardPanel.SetActive(true);
        LeanTween.scale(RewardPanel, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);

        countedValue = 0;
        while (TotalCashReward != RewardCash)
        {
            if(!audioSource.isPlaying)
            {
                audioSource2.PlayOneShot(TypeWriteSound);
            }
            countedValue = Mathf.MoveTowards(countedValue, RewardCash, 700 * Time.deltaTime);
            TotalCashReward = (int)countedValue;
            LevelRewardCash.text = TotalCashReward.ToString();
            yield return null;
        }
        yield return new WaitForSeconds(.5f);
        audioSource.PlayOneShot(hitSound);

        ContinueBtn.transform.localScale = Vector3.one * 2;
        ContinueBtn.SetActive(true);
        LeanTween.scale(ContinueBtn, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);

        yield return new WaitForSeconds(.5f);
        audioSource.PlayOneShot(hitSound);

        DoubleRewardBtn.transform.localScale = Vector3.one * 2;
        DoubleRewardBtn.SetActive(true);
        LeanTween.scale(DoubleRewardBtn, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);

        yield return new WaitForSeconds(1f);

        // The ad and rate-us calls run only if an AdsManager instance exists. The game-complete
        // notice is sent after every element has been shown.
        if(AdsManager.Instance)
        {
            AdsManager.Instance.OnGameComplete();
        }


        print("Current Level : " + GamePlayController.instance.level);

        // The static flag is cleared after the prompt is shown, so the rate-us prompt appears once
        // until other code sets the flag again. Without an AdsManager the flag stays set.
        if (GamePlayController.isShowRateus)
            
        {
            if (AdsManager.Instance)
            {
                AdsManager.Instance.ShowRateUsPopUp();
                GamePlayController.isShowRateus = false;
                Debug.Log("ShowRateUsPopUp Called");

            }

        }

        yield return null;

        
    }


    /// <summary>
    /// Loss sequence. It uses the same pop-in and count-up steps as the win screen, but only for
    /// title, score, bonus and Continue, with no reward panel or double button. It ends by sending
    /// the fail notice to AdsManager.
    /// </summary>
    public IEnumerator GameOver(int score, int bonus)
    {
        Title.SetActive(false);
        ScoreObject.SetActive(false);
        BonusObject.SetActive(false);
        ContinueBtn.SetActive(false);

        yield return new WaitForSeconds(.5f);

        audioSource.PlayOneShot(LevelTitle);

        Title.transform.localScale = Vector3.one * 2;
        Title.SetActive(true);
        LeanTween.scale(Title, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);

        yield return new WaitForSeconds(.5f);
        audioSource.PlayOneShot(hitSound);

        ScoreObject.transform.localScale = Vector3.one * 2;
        ScoreObject.SetActive(true);
        LeanTween.scale(ScoreObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);


        // Counts from countedValue's current value toward score at 700 per second, as in the win
        // sequence.
        while (totalScore != score)
        {
            if (!audioSource.isPlaying)
            {
                audioSource2.PlayOneShot(TypeWriteSound);
            }
            countedValue = Mathf.MoveTowards(countedValue, score, 700 * Time.deltaTime);
            totalScore = (int)countedValue;
            ScoreTxt.text = totalScore.ToString();
            yield return null;
        }

        BonusObject.transform.localScale = Vector3.one * 2;
        BonusObject.SetActive(true);
        LeanTween.scale(BonusObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);

        // countedValue restarts at zero so the bonus count does not begin from the score.
        countedValue = 0;
        while(totalBonus != bonus)
        {

            if (!audioSource.isPlaying)
            {
                audioSource2.PlayOneShot(TypeWriteSound);
            }
            countedValue = Mathf.MoveTowards(countedValue, bonus, 700 * Time.deltaTime);
            totalBonus = (int)countedValue;
            BonusRewardCash.text = totalBonus.ToString();
            yield return null;
        }

        yield return new WaitForSeconds(.2f);
        audioSource.PlayOneShot(hitSound);

        ContinueBtn.transform.localScale = Vector3.one * 2;
        ContinueBtn.SetActive(true);
        LeanTween.scale(ContinueBtn, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(1f);

        if(AdsManager.Instance)
        {
            AdsManager.Instance.OnGameFail();
        }
        yield return null;

        
    }

    /// <summary>
    /// Seeds the review keys on first run, then branches on the GameStatus key. GameUp starts the
    /// win sequence, credits the XP reward and arms the bar. GameOver writes the final texts and
    /// starts the loss sequence. Any other status shows nothing, and ReviewCount rises by one on
    /// every Start whatever the status.
    /// </summary>
    void Start()
    {

        if (!PlayerPrefs.HasKey("Review"))
        {
            PlayerPrefs.SetString("Review", "NotDone");

        }

        if (!PlayerPrefs.HasKey("ReviewCount"))
        {
            PlayerPrefs.SetInt("ReviewCount", 0);
        }




        GameC = FindObjectOfType<GameController>();

        if (PlayerPrefs.GetString("GameStatus").Equals("GameUp"))
        {
            StartCoroutine(ShowMissionComplete(PlayerPrefs.GetInt("PlayerGameScore"), PlayerPrefs.GetInt("LevelBonus"), PlayerPrefs.GetInt("CashReward")));
            // XP is credited to GameController before the bar animates, so the bar only displays a
            // reward that has already been applied.
            GameC.UpdateXP(PlayerPrefs.GetInt("XpReward"));
            isBoost = true;
            targetXp = PlayerPrefs.GetInt("XpReward");
            // Shows the XP reward over the level target, for example 30/100, until Update's first
            // step replaces it.
            XPNeededTxt.text = PlayerPrefs.GetInt("XpReward").ToString() + "/" + GameC.nextTargetXp.ToString();
            CollectButtton.SetActive(false);
            
        }
        else if (PlayerPrefs.GetString("GameStatus").Equals("GameOver"))
        {
            BonusRewardCash.text = PlayerPrefs.GetInt("LevelBonus").ToString();
            ScoreTxt.text = PlayerPrefs.GetInt("PlayerGameScore").ToString();
            StartCoroutine(GameOver(PlayerPrefs.GetInt("PlayerGameScore"), PlayerPrefs.GetInt("LevelBonus")));
        }
        PlayerPrefs.SetInt("ReviewCount", PlayerPrefs.GetInt("ReviewCount") + 1);


    }



    void Update()
    {
       
        if (isBoost)
        {
            // Every 0.5 s the bar advances by one point. With nextTargetXp 10 and xpBoost at 4 the
            // fill is 4 / 10 = 0.4, and the 1.0f factor keeps the division from being integer.
            timer += Time.deltaTime;
            if (timer >= 0.5f)
            {
                timer = 0;
                xpBoost++;
                xpBar.fillAmount = xpBoost * 1.0f / GameC.nextTargetXp;
                XPReward.text = "LvL " + GameC.currentLvl.ToString();
                XPNeededTxt.text = xpBoost.ToString() + "/" + GameC.nextTargetXp.ToString();
                // Reaching the level target stops the bar, plays the particles and shows the
                // Collect button.
                if (xpBoost >= GameC.nextTargetXp)
                {
                    xpBar.fillAmount = 1;
                    isBoost = false;
                    CollectButtton.SetActive(true);
                    LvLParticles.Play(true);
                    XPReward.text = "LvL " + GameC.currentLvl.ToString();
                }

                // Stops at the earned XP. With targetXp 3 the bar halts after three steps, about
                // 1.5 s, is clamped to exactly 3, and Collect appears.
                if (xpBoost >= targetXp)
                {
                    xpBoost = targetXp;
                    isBoost = false;
                    CollectButtton.SetActive(true);
                }
            }
        }

    }


    public void collectReward()
    {
        // counter is 1, or 2 after a completed doubling video, so cash, gold and score are credited
        // as the screen shows them.
        GameC.UpdateCash(PlayerPrefs.GetInt("CashReward") * counter);
        GameC.UpdateGold(PlayerPrefs.GetInt("GoldReward") * counter);
        GameC.UpdateScore( (PlayerPrefs.GetInt("PlayerGameScore") * counter));
        // Clears GamePlayController.isOver before reset destroys this screen.
        GamePlayController.isOver = false;
        reset();
    }

    /// <summary>
    /// Handles a rewarded-video outcome string. The message box is shown for any value, but only
    /// "completed" changes state: it raises counter and rewrites the four totals, so CashReward 250
    /// shows as 500 at counter 2. An unknown string shows the box with whatever text it already
    /// had.
    /// </summary>
    public void doubleReward(string msg)
    {


        messageBox.SetActive(true);
        if (msg.Equals("failed"))
        {
            
            messageBox.GetComponent<MessageBoxSady>().UpdateMessage("failed! reward can't be doubled.");
        }
        else if (msg.Equals("completed"))
        {
            messageBox.GetComponent<MessageBoxSady>().UpdateMessage("congrats! reward has been doubled.");

            counter++;
            LevelRewardCash.text = ((PlayerPrefs.GetInt("CashReward")) * counter).ToString();
            LevelRewardGold.text = ((PlayerPrefs.GetInt("GoldReward")) * counter).ToString();
            BonusRewardCash.text = ((PlayerPrefs.GetInt("LevelBonus"))*counter).ToString();
            ScoreTxt.text = ((PlayerPrefs.GetInt("PlayerGameScore"))*counter).ToString();



            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEvent("Double Rewarded Vidoe Completed");
            }
        }
        else if (msg.Equals("incomplete"))
        {
            messageBox.GetComponent<MessageBoxSady>().UpdateMessage("Interupted! reward can't be doubled");
        }

    }

    /// <summary>
    /// Subscribes the callback before the video starts so the result is caught. Without an
    /// AdsManager the button does nothing.
    /// </summary>
    public void doublerewardBtn() {
        if(AdsManager.Instance)
        {
            AdsManager.Instance.OnRewardedVideoCallBack += Instance_OnRewardedVideoCallBack;
            AdsManager.Instance.ShowRewardedVideo(RewardType.Double, 100);
        }
        
    }

    /// <summary>
    /// Only a completed Double reward reaches doubleReward, and other results end silently. The
    /// handler unsubscribes itself after any result, so each button press adds one subscription
    /// that lasts for a single callback.
    /// </summary>
    void Instance_OnRewardedVideoCallBack(RewardVideoResults _result, RewardType _rewardType, int _valueOfReward)
    {
        if(_rewardType == RewardType.Double)
        {
            if(_result == RewardVideoResults.Completed)
            {
                doubleReward("completed");
            }
        }

        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnRewardedVideoCallBack -= Instance_OnRewardedVideoCallBack;
            
        }
    }

    /// <summary>
    /// Loss-screen exit. It credits the bonus as cash and the score once each, with no multiplier.
    /// </summary>
    public void Continue()
    {
        GameC.UpdateCash(PlayerPrefs.GetInt("LevelBonus"));
        GameC.UpdateScore(PlayerPrefs.GetInt("PlayerGameScore"));
        GamePlayController.isOver = false;

        reset();
    }

    /// <summary>
    /// updateAchAndTasks runs before the keys are deleted, so UpdateRecords receivers are called
    /// while the reward keys still exist. Deleting GameStatus means the next Start shows nothing,
    /// and destroying the object stops its coroutines and Update.
    /// </summary>
    void reset()
    {
        updateAchAndTasks();
        PlayerPrefs.DeleteKey("CashReward");
        PlayerPrefs.DeleteKey("GoldReward");
        PlayerPrefs.DeleteKey("LevelBonus");
        PlayerPrefs.DeleteKey("GameStatus");
        PlayerPrefs.DeleteKey("XpReward");
        PlayerPrefs.DeleteKey("PlayerGameScore");
        Destroy(gameObject);
    }

    void updateAchAndTasks()
    {
               
        
            // BroadcastMessage calls UpdateRecords by name on GameController's object and on all
            // its children.
            GameC.gameObject.BroadcastMessage("UpdateRecords");
       
    }
}
