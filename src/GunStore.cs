/*
 * Runs the weapon shop screen. Start seeds a purchase-status key for every rifle and sniper sprite
 * name and a placeholder equipped name for each type, then loads MP5. getDataForGun looks a gun up
 * in GameDataReader and fills the name, price, stat bars, image and buy-button sprite. It also
 * stores the selection fields that buyGun acts on, so a gun must be loaded before buyGun runs.
 * buyGun spends cash or gold through GameController, or equips an owned gun, records the result in
 * PlayerPrefs and reports it in DialogBox popups parented to GameController.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GunStore : MonoBehaviour {

    public AudioClip clicksound;
    public GameDataReader GunData;
    [Space(10)]
    [Header("\tUI")]
    public Text CurrentGunName;
    public Text CurrentGunPrice;
    public Image priceIcon;
    public Sprite cashIcon;
    public Sprite goldIcon;
    public Button buyBtn;
    public Sprite buySprite;
    public Sprite equipSprite;
    public Sprite equippedSprite;
    public GameObject RifleContent;
    public GameObject SniperContent;
    public GameController GC;
    /// <summary>
    /// priceType, Name and TypeOfGun hold the current selection, written by getDataForGun and read
    /// by buyGun.
    /// </summary>
    public string priceType;
    public string priceOfGun;
    public string Name;
    public string TypeOfGun;
    [Space(10)]
    [Header("\tUI Values")]
    public Image rangeBar;
    public Image clipBar;
    public Image accuracyBar;
    public Image damageBar;
    public Image GunImg;
    public Sprite[] SniperSprites;
    public Sprite[] RifleSprites;
    public Sprite selected;
    public Sprite unselected;
    public Button RifleGuns;
    public Button SniperGuns;
   
    public void sounds()
    {
        // Plays the click only when the Sounds key holds exactly "True". Any other value,
        // including an unset key, stays silent.
        if(PlayerPrefs.GetString("Sounds").Equals("True"))
        {
            GetComponent<AudioSource>().PlayOneShot(clicksound);

        }

    }

	void Start () {
        GunData = FindObjectOfType<GameDataReader>();
        GC = FindObjectOfType<GameController>();
        // Rifle and sniper names get an "unpurchased" default, so each must be bought before it
        // can be equipped.
        foreach (Sprite spr in System.Linq.Enumerable.Concat(RifleSprites, SniperSprites))
        {
            // The HasKey guard keeps existing statuses, so later runs never reset a bought gun. A
            // name that appears in both arrays gets one key.
            if (!PlayerPrefs.HasKey(spr.name + "_status"))
            {
                PlayerPrefs.SetString(spr.name + "_status", "unpurchased");
            }
        }





        // NAN marks that no gun of this type is equipped. openGunType maps it to MP5 for display.
        if (!PlayerPrefs.HasKey("Sniper_CurrentGunName"))
        {
            PlayerPrefs.SetString("Sniper_CurrentGunName", "NAN");
        }
        if (!PlayerPrefs.HasKey("Rifle_CurrentGunName"))
        {
            PlayerPrefs.SetString("Rifle_CurrentGunName", "NAN");
        }

        // The screen opens on MP5 rather than on the equipped rifle.
        getDataForGun("Rifle", "MP5");





    }

    /// <summary>
    /// Only "Rifle" is handled, and it records Rifle as CurrentGunType. Any other type string
    /// leaves the screen unchanged.
    /// </summary>
    public void openGunType(string gunType)
    {
        if (gunType.Equals("Rifle"))
        {
            PlayerPrefs.SetString("CurrentGunType", "Rifle");
            // Shows the equipped rifle, or MP5 while none is ("NAN").
            string gunName = PlayerPrefs.GetString("Rifle_CurrentGunName");
                
                openGunName(gunName == "NAN" ? "MP5" : gunName);


        }
        
      

    }

    /// <summary>
    /// Only rifle sprite names are searched, so a sniper name leaves the screen unchanged. Each
    /// matching sprite triggers one load.
    /// </summary>
    public void openGunName(string gunName)
    {
        foreach(Sprite spr in RifleSprites)
        {
            if(spr.name == gunName)
            {
                getDataForGun("Rifle", gunName);
            }
        }
    }

    void Update () {
		
	}

    /// <summary>
    /// Two-level search: first the category whose Name equals gunType, then the gun whose Name
    /// equals gunName. TypeOfGun and Name are set before the search, whether or not a match is
    /// found.
    /// </summary>
    public void getDataForGun(string gunType, string gunName)
    {

        TypeOfGun = gunType;
        Name = gunName;
        for (int i = 0; i < GunData.AllGuns.Count; i++)
        {
            if (GunData.AllGuns[i].Name.Equals(gunType))
            {
                for (int j = 0; j < GunData.AllGuns[i].listOfGuns.Count; j++)
                {
                    if (GunData.AllGuns[i].listOfGuns[j].Name.Equals(gunName))
                    {

                        CurrentGunName.text = GunData.AllGuns[i].listOfGuns[j].Name;
                        CurrentGunPrice.text = GunData.AllGuns[i].listOfGuns[j].Price.ToString();
                        priceOfGun = GunData.AllGuns[i].listOfGuns[j].Price.ToString();
                        if (GunData.AllGuns[i].listOfGuns[j].PriceType.Equals("cash"))
                        {
                            priceIcon.sprite = cashIcon;
                        }
                        else if (GunData.AllGuns[i].listOfGuns[j].PriceType.Equals("gold"))
                        {
                            priceIcon.sprite = goldIcon;
                        }
                        // priceType later decides whether buyGun calls buyFromCash or buyFromGold.
                        priceType = GunData.AllGuns[i].listOfGuns[j].PriceType;

                        // Stats are read on a 0–100 scale, so a Range of 75 fills the bar to 0.75.
                        // The 1.0f factor keeps the division from being integer.
                        rangeBar.fillAmount = (GunData.AllGuns[i].listOfGuns[j].Range * 1.0f) / 100.0f;
                        clipBar.fillAmount = (GunData.AllGuns[i].listOfGuns[j].Clip * 1.0f) / 100.0f;
                        damageBar.fillAmount = (GunData.AllGuns[i].listOfGuns[j].Damage * 1.0f) / 100.0f;
                        accuracyBar.fillAmount = (GunData.AllGuns[i].listOfGuns[j].Accuracy * 1.0f) / 100.0f;

                        // Sets the button from PlayerPrefs. An unpurchased gun shows Buy. An owned
                        // gun shows Equipped if its name matches the type's current-gun key, else
                        // Equip. The purchased and equiped statuses are treated alike, and only
                        // the current-name key decides which gun is equipped.
                        if(TypeOfGun.Equals("Sniper"))
                        {
                            foreach (Sprite spr in SniperSprites)
                            {
                                if (spr.name == Name)
                                {

                                    GunImg.sprite = spr;
                                    if (PlayerPrefs.GetString(spr.name + "_status") == "unpurchased")
                                    {
                                        buyBtn.GetComponent<Image>().sprite = buySprite;
                                    }
                                    else if (PlayerPrefs.GetString("Sniper_CurrentGunName") == CurrentGunName.text)
                                    {
                                        buyBtn.GetComponent<Image>().sprite = equippedSprite;
                                    }
                                    else
                                    {
                                        buyBtn.GetComponent<Image>().sprite = equipSprite;
                                    }

                                }
                            }


                        }
                        else
                        {
                            // Any type other than Sniper uses the rifle sprites and the Rifle
                            // current-gun key.
                            foreach (Sprite spr in RifleSprites)
                            {
                                if (spr.name == Name)
                                {

                                    GunImg.sprite = spr;
                                    if (PlayerPrefs.GetString(spr.name + "_status") == "unpurchased")
                                    {

                                        buyBtn.GetComponent<Image>().sprite = buySprite;
                                    }
                                    else if (PlayerPrefs.GetString("Rifle_CurrentGunName") == CurrentGunName.text)
                                    {
                                        buyBtn.GetComponent<Image>().sprite = equippedSprite;
                                    }
                                    else
                                    {
                                        buyBtn.GetComponent<Image>().sprite = equipSprite;
                                    }

                                }
                            }

                        }

                       


                    }
                }
            }
        }

    }

    

    /// <summary>
    /// Acts on the selection from the last getDataForGun: an unpurchased gun is bought using its
    /// price type, and an owned one is equipped. The price is parsed back from the displayed text,
    /// so that text must stay a plain integer.
    /// </summary>
    public void buyGun()
    {
        print("buy gun name" + TypeOfGun);
        if(TypeOfGun.Equals("Sniper"))
        {
            // Status is read with Name but written with CurrentGunName.text. Both equal the loaded
            // gun's name, because the text is set only on an exact name match.
            if (PlayerPrefs.GetString(Name + "_status") == "unpurchased")
            {
                if (priceType.Equals("cash"))
                {
                    // buyFromCash returns whether the purchase went through. On success the gun is
                    // marked purchased, the type's _Gun key becomes Unlocked and the button moves
                    // to Equip. On failure only a popup appears and the status stays unpurchased.
                    if (GC.buyFromCash(int.Parse(CurrentGunPrice.text)))
                    {
                       
                                GameObject pop = Instantiate(GC.popup) as GameObject;
                                pop.GetComponent<DialogBox>().SetPopUpDetails("Congratulations!", "You have successfully purchased\n" + CurrentGunName.text, "OK", "ok", null);
                                // Passing false to SetParent keeps the popup's local position and
                                // scale under GameController's object.
                                pop.transform.SetParent(GC.gameObject.transform, false);
                                PlayerPrefs.SetString(CurrentGunName.text + "_status", "purchased");
                                PlayerPrefs.SetString(TypeOfGun + "_Gun", "Unlocked");
                                buyBtn.GetComponent<Image>().sprite = equipSprite;
                     

                    }
                    else
                    {
                        GameObject pop = Instantiate(GC.popup) as GameObject;
                        pop.name = "NotEnoughCash";
                        pop.GetComponent<DialogBox>().SetPopUpDetails("Insufficient Cash", "Get contracts and earn more cash", "OK", "ok", null);
                        pop.gameObject.transform.SetParent(GC.gameObject.transform, false);
                        buyBtn.GetComponent<Image>().sprite = buySprite;


                    }
                }

                else if (priceType.Equals("gold"))
                {
                    if (GC.buyFromGold(int.Parse(CurrentGunPrice.text)))
                    {
                       
                            GameObject pop = Instantiate(GC.popup) as GameObject;
                            pop.GetComponent<DialogBox>().SetPopUpDetails("Congratulations!", "You have successfully purchased\n" + CurrentGunName.text, "OK", "ok", null);
                            pop.transform.SetParent(GC.gameObject.transform, false);
                            PlayerPrefs.SetString(CurrentGunName.text + "_status", "purchased");
                            buyBtn.GetComponent<Image>().sprite = equipSprite;
                            PlayerPrefs.SetString(TypeOfGun + "_Gun", "Unlocked");
                     
                    }
                    else
                    {
                        GameObject pop = Instantiate(GC.popup) as GameObject;
                        pop.name = "NotEnoughGold";
                        pop.GetComponent<DialogBox>().SetPopUpDetails("Insufficient Gold", "Get contracts and earn more cash", "OK", "ok", null);
                        pop.gameObject.transform.SetParent(GC.gameObject.transform, false);
                        buyBtn.GetComponent<Image>().sprite = buySprite;
                    }
                }
            }
            else
            {
                // For an owned gun: if it is already the current sniper, only a popup appears;
                // otherwise it becomes current. The previously equipped gun keeps its equiped
                // status, which still counts as owned.
                if (PlayerPrefs.GetString("Sniper_CurrentGunName") == CurrentGunName.text)
                {
                    GameObject pop = Instantiate(GC.popup) as GameObject;
                    pop.name = "equiped";
                    pop.GetComponent<DialogBox>().SetPopUpDetails("Already Equiped", ""+CurrentGunName.text+" is already equiped", "OK", "ok", null);
                    pop.gameObject.transform.SetParent(GC.gameObject.transform, false);
                    buyBtn.GetComponent<Image>().sprite = equippedSprite;
                }
                else
                {

                    PlayerPrefs.SetString(CurrentGunName.text + "_status", "equiped");
                    buyBtn.GetComponent<Image>().sprite = equippedSprite;
                    PlayerPrefs.SetString("Sniper_CurrentGunName", CurrentGunName.text);
                }
            }
        }

        else if (TypeOfGun.Equals("Rifle"))
        {
            // Same flow as the sniper branch, but with the Rifle current-gun key. A type other
            // than Sniper or Rifle does nothing.
            if (PlayerPrefs.GetString(Name + "_status") == "unpurchased")
            {
                if (priceType.Equals("cash"))
                {
                    if (GC.buyFromCash(int.Parse(CurrentGunPrice.text)))
                    {
                        
                            GameObject pop = Instantiate(GC.popup) as GameObject;
                            pop.GetComponent<DialogBox>().SetPopUpDetails("Congratulations!", "You have successfully purchased\n" + CurrentGunName.text, "OK", "ok", null);
                            pop.transform.SetParent(GC.gameObject.transform, false);
                            PlayerPrefs.SetString(CurrentGunName.text + "_status", "purchased");
                            PlayerPrefs.SetString(TypeOfGun + "_Gun", "Unlocked");
                            buyBtn.GetComponent<Image>().sprite = equipSprite;
                       

                    }
                    else
                    {
                        GameObject pop = Instantiate(GC.popup) as GameObject;
                        pop.name = "NotEnoughCash";
                        pop.GetComponent<DialogBox>().SetPopUpDetails("Insufficient Cash", "Get contracts and earn more cash", "OK", "ok", null);
                        pop.gameObject.transform.SetParent(GC.gameObject.transform, false);
                        buyBtn.GetComponent<Image>().sprite = buySprite;


                    }
                }

                else if (priceType.Equals("gold"))
                {
                    if (GC.buyFromGold(int.Parse(CurrentGunPrice.text)))
                    {
                       
                            GameObject pop = Instantiate(GC.popup) as GameObject;
                            pop.GetComponent<DialogBox>().SetPopUpDetails("Congratulations!", "You have successfully purchased\n" + CurrentGunName.text, "OK", "ok", null);
                            pop.transform.SetParent(GC.gameObject.transform, false);
                            PlayerPrefs.SetString(CurrentGunName.text + "_status", "purchased");
                            buyBtn.GetComponent<Image>().sprite = equipSprite;
                            PlayerPrefs.SetString(TypeOfGun + "_Gun", "Unlocked");

                       
                    }
                    else
                    {
                        GameObject pop = Instantiate(GC.popup) as GameObject;
                        pop.name = "NotEnoughGold";
                        pop.GetComponent<DialogBox>().SetPopUpDetails("Insufficient Gold", "Get contracts and earn more cash", "OK", "ok", null);
                        pop.gameObject.transform.SetParent(GC.gameObject.transform, false);
                        buyBtn.GetComponent<Image>().sprite = buySprite;
                    }
                }
            }
            else
            {
                if (PlayerPrefs.GetString("Rifle_CurrentGunName") == CurrentGunName.text)
                {
                    GameObject pop = Instantiate(GC.popup) as GameObject;
                    pop.name = "NotEnoughGold";
                    pop.GetComponent<DialogBox>().SetPopUpDetails("Already Equiped", "" + CurrentGunName.text + " is already equiped", "OK", "ok", null);
                    pop.gameObject.transform.SetParent(GC.gameObject.transform, false);
                    buyBtn.GetComponent<Image>().sprite = equippedSprite;
                }
                else
                {

                    // Equipping costs no currency; only the status and current-name keys change.
                    PlayerPrefs.SetString(CurrentGunName.text + "_status", "equiped");
                    buyBtn.GetComponent<Image>().sprite = equippedSprite;
                    PlayerPrefs.SetString("Rifle_CurrentGunName", CurrentGunName.text);
                }
            }
        }

    }
}
