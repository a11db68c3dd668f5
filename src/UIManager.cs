/*
 * Drives the mission selection menu. It seeds PlayerPrefs defaults, shows one level's details from
 * the data GameDataReader parsed, lets the player step through levels and series, and launches the
 * gameplay scene with that level's settings. Progress is keyed by season name plus series name, as
 * in "GlasgowPrimary_LevelComp", and the current season and series are stored in "GPSeason" and
 * "GPSeries". nextLevel, prevLevel and Draw change the level and then call DrawUI, which copies
 * the matched level into the Text fields and into the fields PlayGame writes to PlayerPrefs. A
 * daily mission countdown runs in Update and is saved on pause and quit as a time plus remaining
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIManager : MonoBehaviour
{
    public GameDataReader GameData;
    public GameObject canvasObj;
    public Button SecondaryMissionBtn;
    [Header("\t LEVEL SELECTION")]
    [Space(10f)]
    public Text SEASON;
    public Text SERIES;
    public Text LEVEL;
    public Text OBJECTIVE;
    public Text LEVEL_TIME;
    public Text GOLD;
    public Text CASH;
    public Text XP;
    public Text GUN;
    public Text LEVEL_STATUS;
    public Text DAILY_TIME;
    public Text CONTRACTS;
    public Image STATUS_BAR;
    [Space(20f)]
    public Image GUN_IMG;
    
    [Space(20f)]
    public Sprite[] GunSprites;
    public Sprite Locked;
    public Sprite Unlocked;
    bool missionunlock;
    int cash;
    int gold;
    int xp;

    public int Chiefs;
    public int Commandors;
    public int Rangers;
    public int Soldiers;
    public float GameTime;

    public string CurrentSeries;
    public string GunTypeNeed;
    public string maintarget;
    public string recommendedGun;
    public string CurrentSeason;

    [Space(20f)]
    public GameObject EquipButton;
    public AudioClip click;

    int level = 1;
    public GameController GC;
    public GunStore GS;
    public GameObject LoadingObj;
    public GameObject PrimaryUIObj;
    public GameObject DailyUIObj;
    public GameObject SupportUIObj;

    /// <summary>
    /// Pairs a series name with its two highlight objects. DrawUI compares name with the drawn
    /// series name to choose which pair to animate.
    /// </summary>
    [Serializable]
    public class MissionsEffects
    {
        public string name;
        public GameObject Selector;
        public GameObject Rounder;
    }

    private UIEffects Effects;
    public MissionsEffects[] AllEffects;

    int total_levels;
    void Start()
    {
        // Mission2 records whether the secondary unlock popup has already been shown (1) or not
        // (0).
        if (!PlayerPrefs.HasKey("Mission2"))
        {
            PlayerPrefs.SetInt("Mission2", 0);
        }
        if (AdsManager.Instance)
        {
            AdsManager.Instance.SetCanvas(canvasObj);
            AdsManager.Instance.SetEvent("Main Menu Screen");

            if (GamePlayController.isShowRemoveAds)
            {
                AdsManager.Instance.ShowRemoveAdsPopUp();
                GamePlayController.isShowRemoveAds = false;
                Debug.Log("ShowRemoveAdsPopUp Called");
            }
        }

        GC = FindObjectOfType<GameController>();
        GS = FindObjectOfType<GunStore>();
        Effects = FindObjectOfType<UIEffects>();
        // LevelComp defaults to 2 and Level to 1. Levels below LevelComp are playable, so a new
        // player can select only level 1, and level is computed below as LevelComp - 1.
        if (!PlayerPrefs.HasKey("GlasgowPrimary_LevelComp"))
        {
            PlayerPrefs.SetInt("GlasgowPrimary_LevelComp", 2);
        }
        if (!PlayerPrefs.HasKey("GlasgowSecondary_LevelComp"))
        {
            PlayerPrefs.SetInt("GlasgowSecondary_LevelComp", 2);
        }
        if (!PlayerPrefs.HasKey("GlasgowDaily_LevelComp"))
        {
            PlayerPrefs.SetInt("GlasgowDaily_LevelComp", 2);
        }
        if (!PlayerPrefs.HasKey("GlasgowSupport_LevelComp"))
        {
            PlayerPrefs.SetInt("GlasgowSupport_LevelComp", 2);
        }

        if (!PlayerPrefs.HasKey("GlasgowPrimary_Level"))
        {
            PlayerPrefs.SetInt("GlasgowPrimary_Level", 1);
        }
        if (!PlayerPrefs.HasKey("GlasgowSecondary_Level"))
        {
            PlayerPrefs.SetInt("GlasgowSecondary_Level", 1);
        }
        if (!PlayerPrefs.HasKey("GlasgowDaily_Level"))
        {
            PlayerPrefs.SetInt("GlasgowDaily_Level", 1);
        }
        if (!PlayerPrefs.HasKey("GlasgowSupport_Level"))
        {
            PlayerPrefs.SetInt("GlasgowSupport_Level", 1);
        }
        if (!PlayerPrefs.HasKey("GPSeries"))
        {
            PlayerPrefs.SetString("GPSeries", "Primary");
        }
        if (!PlayerPrefs.HasKey("GPSeason"))
        {
            PlayerPrefs.SetString("GPSeason", "Glasgow");
        }
        if (!PlayerPrefs.HasKey("DailyMissionTime"))
        {
            // Stored as the string form of DateTime.ToBinary so that dailyMissionSetting can
            // rebuild it with FromBinary. This default must exist before dailyMissionSetting runs
            // below, which parses it with Convert.ToInt64.
            PlayerPrefs.SetString("DailyMissionTime", DateTime.Now.ToBinary().ToString());

        }
        if (!PlayerPrefs.HasKey("DailyMissionRemainingTime"))
        {
            // 24 * 60 * 60 = 86400 seconds, one full day.
            PlayerPrefs.SetFloat("DailyMissionRemainingTime", 24 * 60 * 60);
        }
		// A LevelComp above 6 means more than five Primary levels are playable. In that case the
		// Secondary button is enabled and the one-time popup is shown. UnlockedMission uses GC, so
		// GC must be found before this point.
		if(PlayerPrefs.GetInt("GlasgowPrimary_LevelComp") > 6)
		{
            SecondaryMissionBtn.interactable = true;
            UnlockedMission();
            PlayerPrefs.SetInt("Mission2", 1);
        }
        else
        {
            SecondaryMissionBtn.interactable = false;
        }
        dailyMissionSetting();
        // Opens on the highest playable level of the saved series: with LevelComp 4, this is level
        // 3.
        level = PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp")-1;
        PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries")+"_Level", level);
        // DrawUI reads GameData.AllSeason, which GameDataReader fills in Awake. Unity runs Awake
        // before Start for objects loaded with the scene.
        GameData = FindObjectOfType<GameDataReader>();
        DrawUI(PlayerPrefs.GetString("GPSeason"), PlayerPrefs.GetString("GPSeries"), level);
    }

    /// <summary>
    /// Shows the popup at most once, because the Mission2 flag returns early every later time.
    /// </summary>
    void UnlockedMission(){
        
        if ( PlayerPrefs.GetInt("Mission2") == 1)
        {
            return;
        }
        GC.UnlockMission.SetActive(true);
        PlayerPrefs.SetInt("Mission2", 1);
    }
    /// <summary>
    /// Cycles through playable levels only, wrapping to 1 on reaching LevelComp. With LevelComp 4
    /// the sequence is 1, 2, 3, 1. The choice is saved to the _Level key before redrawing.
    /// </summary>
    public void nextLevel(){
        level++;
		if(level == PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp"))
		{
            level = 1;
        }
        PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level", level);
        DrawUI(PlayerPrefs.GetString("GPSeason"), PlayerPrefs.GetString("GPSeries"), level);
    }

    /// <summary>
    /// Subscribes before requesting the purchase so that the result callback reaches the handler.
    /// </summary>
    public void RemeveAds()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnItemPurchased += Instance_OnItemPurchased;
            AdsManager.Instance.PurchaseProduct("remove_ads");
        }
    }

    /// <summary>
    /// Only a successful "remove_ads" result sets the RemoveAds preference. The handler
    /// unsubscribes on every callback, whatever the product or result.
    /// </summary>
    private void Instance_OnItemPurchased(bool _result, string _productID)
    {
        if (_productID == "remove_ads" && _result)
        {
            PlayerPrefs.SetString("RemoveAds", "true");
            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEvent("Remove Ads Purchased");
            }
        }
        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnItemPurchased -= Instance_OnItemPurchased;
        }
    }

    /// <summary>
    /// Mirrors nextLevel: going below 1 wraps to the highest playable level, LevelComp - 1.
    /// </summary>
    public void prevLevel(){
        level--;
		if(level < 1)
		{
			level = PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") - 1; 
        }
        PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level", level);
        DrawUI(PlayerPrefs.GetString("GPSeason"), PlayerPrefs.GetString("GPSeries"), level);
    }
    /// <summary>
    /// Switches series and jumps to that series' highest playable level. The season stays as saved.
    /// </summary>
    public void Draw(string series){
		PlayerPrefs.SetString ("GPSeries", series);
		level = PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries")+"_LevelComp")-1;
		PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level", level);
		print("Season : " + PlayerPrefs.GetString("GPSeason"));
		print("Series : " + series);
		print ("Level : " + level);
		DrawUI(PlayerPrefs.GetString("GPSeason"),series, level);
		                                        
    }

    public void PlayGame(){
        if(PlayerPrefs.GetString("Sounds").Equals("True")){
            GetComponent<AudioSource>().PlayOneShot(click);
        }
        // The lock check reads the text that DrawUI put in LEVEL_STATUS, so it reflects the level
        // drawn last.
        if(LEVEL_STATUS.text.Equals("Locked")){
            GC = FindObjectOfType<GameController>();
            GameObject popup = Instantiate(GC.popup) as GameObject;
            popup.GetComponent<DialogBox>().SetPopUpDetails("Locked", "Can't go way!", "OK","ok",null);
            popup.gameObject.transform.SetParent(GC.gameObject.transform, false);
            return;
        }
        // These values come from the last DrawUI and are read by the gameplay scene. The rewards
        // already include the 25% bonus.
        PlayerPrefs.SetInt("GPChiefs", Chiefs);
        PlayerPrefs.SetInt("GPCommandors", Commandors);
        PlayerPrefs.SetInt("GPRangers", Rangers);
        PlayerPrefs.SetInt("GPSoldiers", Soldiers);
        PlayerPrefs.SetString("GPTarget", maintarget);
        PlayerPrefs.SetFloat("GPTime", GameTime);
        PlayerPrefs.SetInt("CashReward",cash);
        PlayerPrefs.SetInt("GoldReward", gold);
        PlayerPrefs.SetInt("XpReward",xp);
        GameObject loader = Instantiate(LoadingObj) as GameObject;
        loader.GetComponent<Loading>().LoadScene("GamePlay");
        loader.gameObject.transform.SetParent(GC.gameObject.transform, false);
        // Adds the seconds spent in this scene to a running total stored under "Timer".
        PlayerPrefs.SetFloat("Timer", PlayerPrefs.GetFloat("Timer") + Time.timeSinceLevelLoad);

        if (AdsManager.Instance)
        {
            AdsManager.Instance.HideBanner();
            AdsManager.Instance.OnLoading();
        }

    }
    /// <summary>
    /// Uses GunTypeNeed and recommendedGun from the last DrawUI.
    /// </summary>
    public void EquipAction(){
        GC.OpenMenu("GunStore");
        GS.getDataForGun(GunTypeNeed, recommendedGun);
    }

    public float dailyMissionRemainingTime;
    public bool canPlayDailyMission;
    DateTime currentDate;
    DateTime OldDate;

    public DateTime CurrentTime;
    public DateTime PreviousTime;
    TimeSpan Difference;
    /// <summary>
    /// Recomputes the countdown from the saved pair: remaining equals the saved remaining seconds
    /// minus the seconds elapsed since the saved time. For example, 86400 saved two hours ago gives
    /// 86400 - 7200 = 79200, which shows as 22h:00m:00s. Any status other than "Done" or "NotDone"
    /// leaves the state untouched.
    /// </summary>
    void dailyMissionSetting()
    {
        if (GameConstants.getDailyMission() == "Done")
        {
            
            currentDate = System.DateTime.Now;
            // The saved pair is not rewritten here, so each call starts again from the same stored
            // values.
            long savedTime = Convert.ToInt64(PlayerPrefs.GetString("DailyMissionTime"));
            DateTime oldDate = DateTime.FromBinary(savedTime);
            Difference = currentDate.Subtract(oldDate);
            dailyMissionRemainingTime = PlayerPrefs.GetFloat("DailyMissionRemainingTime") - Convert.ToSingle(Difference.TotalSeconds);
            canPlayDailyMission = true;
        }
        else if (GameConstants.getDailyMission() == "NotDone")
        {
            // Resets the stored remaining time to a full day and shows zero. Update stops counting
            // because canPlayDailyMission is false.
            canPlayDailyMission = false;
            dailyMissionRemainingTime = 0;
            PlayerPrefs.SetFloat("DailyMissionRemainingTime", 24 * 60 * 60);
            TimeSpan t = TimeSpan.FromSeconds(dailyMissionRemainingTime);
            DAILY_TIME.text = string.Format("{0:D2}h:{1:D2}m:{2:D2}s", t.Hours, t.Minutes, t.Seconds);
        }

        print(GameConstants.getDailyMission() + " Hello");
    }

    /// <summary>
    /// Saving the current time together with the remaining seconds lets dailyMissionSetting
    /// subtract only the time the app was closed.
    /// </summary>
    private void OnApplicationQuit()
    {
        if (GameConstants.getDailyMission() == "Done")
        {
            PlayerPrefs.SetString("DailyMissionTime", DateTime.Now.ToBinary().ToString());
            PlayerPrefs.SetFloat("DailyMissionRemainingTime", dailyMissionRemainingTime);
        }
    }
    /// <summary>
    /// On pause the pair is saved as on quit. On resume it is recomputed, which covers the time
    /// Update did not run.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {

        if (pause)
        {
            if (GameConstants.getDailyMission() == "Done")
            {
                PlayerPrefs.SetString("DailyMissionTime", DateTime.Now.ToBinary().ToString());
                PlayerPrefs.SetFloat("DailyMissionRemainingTime", dailyMissionRemainingTime);
            }
        }
        else
        {
            if (GameConstants.getDailyMission() == "Done")
            {
                dailyMissionSetting();
            }
        }
    }

    public float timer;
    /// <summary>
    /// Counts down by frame time. Once the value drops below zero, the status becomes "NotDone" and
    /// dailyMissionSetting zeroes the time, so the text below shows 00h:00m:00s.
    /// </summary>
    void Update(){
        if (canPlayDailyMission)
        {
            dailyMissionRemainingTime -= Time.deltaTime;
            if (dailyMissionRemainingTime < 0)
            {
                GameConstants.setDailyMission("NotDone");
                dailyMissionSetting();
            }

            // Hours is the 0–23 component of the TimeSpan, so a span of a day or more drops the
            // days.
            TimeSpan t = TimeSpan.FromSeconds(dailyMissionRemainingTime);
            DAILY_TIME.text = string.Format("{0:D2}h:{1:D2}m:{2:D2}s", t.Hours, t.Minutes, t.Seconds);
        }
    }
    string message = string.Empty;
	/// <summary>
	/// Waits 0.2 s, then reveals the objective one character every 0.01 s. A 50-character objective
	/// takes about 0.7 s.
	/// </summary>
	IEnumerator TypeMessage (string msg){

		yield return new WaitForSeconds(0.2f);
		message = string.Empty;
		OBJECTIVE.text = string.Empty;
		foreach( char c in msg){
			message += c;
			OBJECTIVE.text = message;
			yield return new WaitForSeconds (0.01f);
		}
	}

	/// <summary>
	/// Matches the season by name, the series by name and the level by levelNo. If nothing matches,
	/// no field or text changes, and PlayGame keeps the values of the level drawn before.
	/// </summary>
	public void DrawUI (string seasonName, string seriesName, int levelNumber){
		for (int i = 0; i < GameData.AllSeason.Count; i++) {
			if (GameData.AllSeason[i].Name.Equals(seasonName)){
				for (int j = 0; j < GameData.AllSeason[i].listOfSeries.Count; j++){
					if (GameData.AllSeason[i].listOfSeries[j].Name.Equals(seriesName)){
						for (int k = 0; k < GameData.AllSeason[i].listOfSeries[j].listOfLevels.Count; k++) {
							if (GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].levelNo==levelNumber){
								LEVEL.text = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].levelNo.ToString()+"/"+ GameData.AllSeason[i].listOfSeries[j].listOfLevels.Count.ToString();
								// Stops the running typing coroutine so that two objectives never
								// type into OBJECTIVE at once. This also stops any other coroutine
								// on this component.
								StopAllCoroutines ();
								StartCoroutine (TypeMessage(GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Objective.ToString()));
								total_levels = GameData.AllSeason[i].listOfSeries[j].listOfLevels.Count;
								// A series name other than these four leaves the panels as they
								// were.
								if(seriesName == "Primary" || seriesName == "Secondary" ){
									PrimaryUIObj.SetActive(true);
									DailyUIObj.SetActive(false);
									SupportUIObj.SetActive(false);
								}else if(seriesName == "Daily" ){
									PrimaryUIObj.SetActive(false);
									DailyUIObj.SetActive(true);
									SupportUIObj.SetActive(false);
								}else if(seriesName == "Support" ){
									PrimaryUIObj.SetActive(false);
									DailyUIObj.SetActive(false);
									SupportUIObj.SetActive(true);
									
									CONTRACTS.text = GameConstants.getGameContracts().ToString();
								}
								// Mins is the total minutes and Seconds the remainder. For
								// example, LevelTime 90.5 gives Mins 1, Hours 0 and Seconds
								// floor(30.5) = 30, shown as 00:01:30.
								float  LevelT = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].LevelTime;
								float Mins = Mathf.FloorToInt(LevelT / 60F);
							    float Hours=Mathf.FloorToInt(Mins / 60F);
							    float Seconds = Mathf.FloorToInt(LevelT - Mins * 60);
                                LEVEL_TIME.text = string.Format("{00:00}:{01:00}:{02:00}", Hours, Mins, Seconds); 

							    GameTime=GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].LevelTime;
							   cash = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].CashReward;
							   gold = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].GoldReward;
							    // Adds a 25% bonus, rounded down: cash 1000 becomes 1250, while
							    // cash 3 stays 3 because floor(0.75) is 0. XP gets no bonus.
							    cash += Mathf.FloorToInt(cash*0.25f);
							    gold += Mathf.FloorToInt(gold * 0.25f);
                                GOLD.text = gold.ToString();
                                CASH.text = cash.ToString();
                                XP.text = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Xp.ToString();
							    xp = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Xp;
								
							    GUN.text=GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Gun;
							    recommendedGun = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Gun;
							    // If no sprite is named exactly like the level's gun, GUN_IMG
							    // keeps its previous sprite.
							    foreach (Sprite Gunimg in GunSprites) {
								if(Gunimg.name== GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Gun)
								{
									GUN_IMG.sprite = Gunimg;
								    recommendedGun = Gunimg.name;
								}
							    }
                                // The entry for the drawn series gets rotating tweens and yellow
                                // and red colours, and every other entry is reset to white with
                                // its tweens off. Each Selector and Rounder needs both a
                                // TweenRotation and an Image component.
                                for (int l = 0; l < AllEffects.Length; l++){
                                    if(AllEffects[l].name == GameData.AllSeason[i].listOfSeries[j].Name)
                                    {
                                        AllEffects[l].Rounder.GetComponent<TweenRotation>().enabled = true;
                                        AllEffects[l].Selector.GetComponent<TweenRotation>().enabled = true;
                                        AllEffects[l].Selector.GetComponent<Image>().color = Color.yellow;
                                        AllEffects[l].Rounder.GetComponent<Image>().color = Color.red;
                                    }
                                    else
                                    {
                                        AllEffects[l].Rounder.GetComponent<TweenRotation>().enabled = false;
                                        AllEffects[l].Selector.GetComponent<TweenRotation>().enabled = false;
                                        AllEffects[l].Selector.GetComponent<Image>().color = Color.white;
                                        AllEffects[l].Rounder.GetComponent<Image>().color = Color.white;
                                    }
                                }
							    Commandors = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Commandors;
							    Soldiers = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Soldiers;
							    Chiefs = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Chiefs;
							    Rangers = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].Rangers;
							    maintarget = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].MainTarget;
							    GunTypeNeed = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].GunType;
							    SEASON.text = seasonName;
							    SERIES.text = seriesName;
							    CurrentSeason = seasonName;
							    CurrentSeries = seriesName;
								
                                
							    // A level is playable when its number is below the series'
							    // LevelComp. The bar fill is levelNo divided by the series' level
							    // count, so level 3 of 10 gives 0.3.
							    if (levelNumber < PlayerPrefs.GetInt(seasonName + seriesName+"_LevelComp")) {
								   LEVEL_STATUS.text = " ";
								    STATUS_BAR.fillAmount = GameData.AllSeason[i].listOfSeries[j].listOfLevels[k].levelNo * 1.0f / GameData.AllSeason[i].listOfSeries[j].listOfLevels.Count;
							    }
							    else {
								    LEVEL_STATUS.text = "Locked";
								    LEVEL_STATUS.color = Color.red;
							    }

						    }
					    }
                    }
                }
            }
        }
    }
}
