/*
 * Runs the gun store screen: it shows cash, each gun button's unlock state, each gun's remaining
 * play time and the grenade count. It spends "total_cash" from PlayerPrefs on play time and
 * grenades. Paid unlocks and rewarded videos go through AdsManager, which subscribes a handler
 * just before each request and removes it when the result arrives. Every pop-up method except
 * BuyWeapon calls DisableAll first, so only one pop-up shows at a time. PurchaseTimeUp, with
 * ItemName, serves as the message box for purchases, skins and equips.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunStoreUICnotroller : MonoBehaviour
{
    private GameController ref_GameController;
    public Text ShotGunText, MP5Text, M4Text, AK47Text, GrenadeText, ItemName;
    public GameObject NextButton, SkinPanel, NotEnoughMoney, PurchaseTimeUp, EarnedCash, VideoNotAvaible;
    /// <summary>
    /// Video not avaible - 0,
    /// NotENoughMoney - 1,
    /// Purchage Time Up - 2,   
    /// earned cash - 3
    /// </summary>

    private ButtonClickActions ref_ButtonClickActions;
    /// <summary>
    /// Last item passed to AddGunTime, read back by OpenPurchaseTime for its message.
    /// </summary>
    private string SelectedItemName = string.Empty;
    void Awake()
    {
        // Runs before ref_GameController is set; this works because UpdateCashText looks up the
        // GameController itself when the field is null.
        UpdateCashText();
        ref_GameController = FindObjectOfType<GameController>();
        ref_ButtonClickActions = FindObjectOfType<ButtonClickActions>();
    }

    private void OnEnable()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.HideBanner();
        }
    }
    // Use this for initialization
    void Start()
    {
        SetInitialRefernces();
    }

    public Button[] gunButtons;
    public Sprite[] buttonsImage;
    public void SetInitialRefernces()
    {
        //run for each button to show sprites and lables
        foreach (Button gunBtn in gunButtons)
        {
            // Each button's GameObject name is its PlayerPrefs key. Only "Unlocked" gets
            // buttonsImage[0] and the "Unlocked" label; any other value, including a missing key,
            // gets the Buy look.
            string WeaponSku = PlayerPrefs.GetString(gunBtn.gameObject.name);
            if (WeaponSku.Equals("Unlocked"))
            {
                gunBtn.gameObject.GetComponent<Image>().sprite = buttonsImage[0];
                gunBtn.gameObject.transform.GetComponentInChildren<Text>().text = "Unlocked";
            }
            else
            {
                gunBtn.gameObject.GetComponent<Image>().sprite = buttonsImage[1];
                gunBtn.gameObject.transform.GetComponentInChildren<Text>().text = "Buy";
            }
        }
    }
    public void BuyGun(string gunSku)
    {
        // A value of "Unlocked" starts no purchase, and without an AdsManager nothing happens
        // either.
        if (!gunSku.Equals("Unlocked"))
        {
            if (AdsManager.Instance)
            {
                // Subscribed before the request so the result is caught; the handler removes
                // itself after any result.
                AdsManager.Instance.OnItemPurchased += Instance_OnItemPurchased;
                AdsManager.Instance.PurchaseProduct(gunSku);
            }
        }
    }

    private void Instance_OnItemPurchased(bool _result, string _productID)
    {
        // Only these three products unlock a gun here; any other product ID changes nothing but
        // still unsubscribes below.
        if (_productID == "gun_ak47" || _productID == "gun_m4" || _productID == "gun_shotgun")
        {
            if (_result == true)
            {
                //show ok button in store for uncloked this item
                PlayerPrefs.SetString(_productID, "Unlocked");
                // Redraws all button sprites and labels on whichever store controller
                // FindObjectOfType returns.
                FindObjectOfType<GunStoreUICnotroller>().SetInitialRefernces();
            }
        }
        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnItemPurchased -= Instance_OnItemPurchased;
        }
    }


    //Purchase time - 
    public void UpdateAllText()
    {
        foreach (GunStoreController.GunStats stat in GunStoreController.Instance.AllGunsStat)
        {
            // Stored play time is in seconds. Example: 125.6 rounds to 126, which gives 2 minutes
            // and 6 seconds, shown as "02:06".
            float Time = Mathf.Round(GunStoreController.Instance.GetGunTime(stat.GunName));

            float Minutes = Mathf.Floor(Time / 60);
            float Seconds = Time % 60;
            string TimeRemaing = string.Empty;

            //Minutes Calculation
            if (Mathf.Round(Minutes) >= 0 && Mathf.Round(Minutes) < 10)
            {
                TimeRemaing = "0" + Mathf.Round(Minutes);
            }
            else
            {
                TimeRemaing = "" + Mathf.Round(Minutes);
            }
            //Seconds Calculations
            if (Mathf.Round(Seconds) >= 0 && Mathf.Round(Seconds) < 10)
            {
                TimeRemaing = TimeRemaing + ":0" + Mathf.Round(Seconds);
            }
            else
            {
                TimeRemaing = TimeRemaing + ":" + Mathf.Round(Seconds);
            }
            UpdateAllText(stat.GunName, TimeRemaing);
        }
        UpdateGrenadeText(GunStoreController.Instance.GetGrenadeCount());
    }
    public void UpdateAllText(string GunName, string time)
    {
        // Only these four names have a text field; other gun names are skipped.
        switch (GunName)
        {
            case "Shotgun":
                UpdateShoGunText(time);
                break;
            case "M4":
                UpdateM4Text(time);
                break;
            case "MP5":
                UpdateMP5Text(time);
                break;
            case "AK47":
                UpdateAK47Text(time);
                break;
        }
    }
    public void AddGunTime(string GunOrGrenade)
    {
        // Stored before any check so the success pop-up can name the item.
        SelectedItemName = GunOrGrenade;
        if (ref_ButtonClickActions != null)
        {
            ref_ButtonClickActions.click();
        }
        if (GunOrGrenade.Equals("Grenade"))
        {// Grenade Add
            if (GunStoreController.Instance.CashToBuyGrenade <= PlayerPrefs.GetInt("total_cash"))
            {
                PlayerPrefs.SetInt("total_cash", PlayerPrefs.GetInt("total_cash") - GunStoreController.Instance.CashToBuyGrenade);
                int GrenadeCount = GunStoreController.Instance.GetGrenadeCount();
                // GrenadeCount on the store controller is the amount added per purchase, not the
                // current count.
                PlayerPrefs.SetInt("GrenadeCount", GunStoreController.Instance.GrenadeCount + GrenadeCount);
                UpdateCashText();
                UpdateAllText();
                GrenadePurchasePopUp();
            }
            else
            {
                OpenNotEnoughMoney();
            }
        }
        else
        {
            foreach (GunStoreController.GunStats stat in GunStoreController.Instance.AllGunsStat)
            {
                // Example: with 30 seconds stored and a TotalBuyTime of 300, a purchase costing
                // CashToBuyTime raises the gun's "_Time" to 330, shown as "05:30". The <= check
                // allows spending cash down to exactly zero.
                if (stat.GunName.Equals(GunOrGrenade))
                {
                    int CashToBuy = stat.CashToBuyTime;
                    if (CashToBuy <= PlayerPrefs.GetInt("total_cash"))
                    {
                        PlayerPrefs.SetInt("total_cash", PlayerPrefs.GetInt("total_cash") - CashToBuy);
                        float AvailableTimeForGun = PlayerPrefs.GetFloat(stat.GunName + "_Time");
                        PlayerPrefs.SetFloat(stat.GunName + "_Time", AvailableTimeForGun + stat.TotalBuyTime);
                        UpdateAllText();
                        UpdateCashText();
                        OpenPurchaseTime();
                    }
                    else
                    {
                        OpenNotEnoughMoney();
                    }
                }
            }
        }
    }

    public void PlayButtonPressed()
    {
        ref_ButtonClickActions.PlaGame();
    }

    public void OpenSkinPanel()
    {
        if (ref_ButtonClickActions != null)
        {
            ref_ButtonClickActions.click();
        }
        this.gameObject.SetActive(false);
        SkinPanel.SetActive(true);
    }

    public void DisableStore()
    {
        if (ref_ButtonClickActions != null)
        {
            ref_ButtonClickActions.click();
        }
        this.gameObject.SetActive(false);
    }

    public void UpdateCashText()
    {
        // Finds the GameController lazily; if none exists, the cash label is left unchanged.
        if (ref_GameController == null)
        {
            ref_GameController = FindObjectOfType<GameController>();
            if (ref_GameController != null)
            {
                ref_GameController.cashTxt.text = PlayerPrefs.GetInt("total_cash").ToString();
            }
        }
        else
        {
            ref_GameController.cashTxt.text = PlayerPrefs.GetInt("total_cash").ToString();
        }
    }
    public void UpdateShoGunText(string time)
    {
        ShotGunText.text = "REMAINING " + time;
    }
    public void UpdateMP5Text(string time)
    {
        MP5Text.text = "REMAINING " + time;
    }
    public void UpdateM4Text(string time)
    {
        M4Text.text = "REMAINING " + time;
    }
    public void UpdateAK47Text(string time)
    {
        AK47Text.text = "REMAINING " + time;
    }
    public void UpdateGrenadeText(int count)
    {
        GrenadeText.text = "Total grenade " + count;
    }

    public void DisableThis()
    {
        if (ref_ButtonClickActions != null)
        {
            ref_ButtonClickActions.click();
        }
        DisableAll();
    }
    private void DisableAll()
    {
        // Hides every pop-up, so the one opened next is the only one visible.
        VideoNotAvaible.SetActive(false);
        NotEnoughMoney.SetActive(false);
        PurchaseTimeUp.SetActive(false);
        EarnedCash.SetActive(false);
    }

    //integration of cash
    public void RewardVideoClicked()
    {
        if (ref_ButtonClickActions != null)
        {
            ref_ButtonClickActions.click();
        }

        if (AdsManager.Instance)
        {
            // Subscribed before the video is shown so the result reaches this object; the reward
            // of 500 is requested with the Cash_GunStore type.
            AdsManager.Instance.OnRewardedVideoCallBack += Instance_OnRewardedVideoCallBack;
            AdsManager.Instance.ShowRewardedVideo(RewardType.Cash_GunStore, 500);
        }
        else
        {
            OpenVideoNotAvaible();
        }
    }

    private void Instance_OnRewardedVideoCallBack(RewardVideoResults _result, RewardType _rewardType, int _valueOfReward)
    {
        // Cash is added only for a finished video of the Cash_GunStore type; the event is logged
        // and the handler removed for every result.
        if (_rewardType == RewardType.Cash_GunStore)
        {
            if (_result == RewardVideoResults.Finished)
            {
                GameController ref_GameControls = FindObjectOfType<GameController>();
                // Adds the cash through GameController.UpdateCash rather than writing "total_cash"
                // here.
                ref_GameControls.UpdateCash(500);
            }
        }

        if (AdsManager.Instance)
        {
            AdsManager.Instance.SetEvent("Cash Rewared Video Completed");
            AdsManager.Instance.OnRewardedVideoCallBack -= Instance_OnRewardedVideoCallBack;
        }
    }

    public void OpenVideoNotAvaible()
    {
        DisableAll();
        VideoNotAvaible.SetActive(true);
    }
    public void OpenNotEnoughMoney()
    {
        DisableAll();
        NotEnoughMoney.SetActive(true);
    }
    public void OpenPurchaseTime()
    {
        DisableAll();
        ItemName.text = "WEAPON PLAY TIME ADDED ON " + SelectedItemName;
        PurchaseTimeUp.SetActive(true);
    }
    public void GrenadePurchasePopUp()
    {
        DisableAll();
        ItemName.text = "2 Grenade have been added into your inventory!";
        PurchaseTimeUp.SetActive(true);
    }
    public void OpenPurchasePopUp(string GuName, string msg)
    {
        DisableAll();
        ItemName.text = msg + " Purchases on " + GuName;
        PurchaseTimeUp.SetActive(true);
    }
    public void BuyWeapon()
    {
        // Unlike the other pop-ups, this does not call DisableAll first, so any open pop-up stays
        // visible.
        ItemName.text = "Inventory should not be Empty!";
        PurchaseTimeUp.SetActive(true);
    }
    public void SkinTexturePopUp(string GunName, string msg)
    {
        DisableAll();
        ItemName.text = msg + GunName + " Successful";
        PurchaseTimeUp.SetActive(true);
    }

    public void OpenEarnedCash()
    {
        DisableAll();
        int TotalCash = PlayerPrefs.GetInt("total_cash");
        // Adds 500 straight to "total_cash"; GunStoreController.OpenRewardVideoCallBack calls this
        // method.
        PlayerPrefs.SetInt("total_cash", (TotalCash + 500));
        UpdateCashText();
        EarnedCash.SetActive(true);
    }
}
