/*
 * Drives the gun skin panel: picking a gun shows its skin sprite, name, price and highlighted
 * checkbox, then shows Buy, Equip or neither according to the state stored in PlayerPrefs under
 * the gun name plus "_Skin". That state is "NON", "ApplySkin" or "SetDefault". Buying or equipping
 * writes "ApplySkin", and the default action turns "ApplySkin" into "SetDefault". Prices come from
 * the GunStoreController instance's stats, and cash comes from the "total_cash" key. Pop-ups and
 * the cash label go through the store UI controller. A gun must be selected first, since the buy,
 * equip and default actions all work on SelectedGunName.
 */
using UnityEngine;
using UnityEngine.UI;
public class GunSkinUI : MonoBehaviour {
	private ButtonClickActions ref_ButtonClickActions;
	public GameObject PriceLable;
	public Text GunNameText,Price;
	public Image GunBg;
	public Image[] checkBox;
	public GameObject BuyButton,EquipButton,StorePanel;
	//in checkbox -- 0-Shottgun,1-MP5,2-M4,3-AK47
	public Sprite[] DefaultSprite,PurchaseSprite;
	[HideInInspector]
	public string SelectedGunName = string.Empty;
	//["Shotgun","MP5","M4","AK47"]
	public GunStoreUICnotroller ref_GunStoreUIController;
	/// <summary>
	/// Working color shared by the two checkbox methods; EnableColorAlpha reuses whatever
	/// SetCheckBoxAplha left in it.
	/// </summary>
	Color tempColor;
	void Awake(){
		ref_ButtonClickActions = GameObject.FindObjectOfType<ButtonClickActions>();
	}
	// Use this for initialization
	void Start () {
		SetInitialReference();
	}
	/// <summary>
	/// Both buttons stay hidden until a gun is picked, because skin state is kept per gun.
	/// </summary>
	private void SetInitialReference(){
		BuyButton.SetActive(false);
		EquipButton.SetActive(false);
	}
	public void SkinBuy(){
		ref_ButtonClickActions.click();
		// Each stats entry whose name matches is charged separately. Example: cash 1000 and skin
		// price 300 leave 700 in "total_cash".
		foreach(GunStoreController.GunStats stats in GunStoreController.Instance.AllGunsStat){
			if(stats.GunName.Equals(SelectedGunName)){
				int Price = stats.GunSkinPrice;
				if(Price <= PlayerPrefs.GetInt("total_cash")){
					//update the cash
					PlayerPrefs.SetInt("total_cash",PlayerPrefs.GetInt("total_cash") - Price);
					ref_GunStoreUIController.UpdateCashText();
					// A bought skin is marked applied at once, so it skips the Equip step.
					PlayerPrefs.SetString(stats.GunName+"_Skin","ApplySkin");
					//Open a Sucess Message
					ref_GunStoreUIController.OpenPurchasePopUp(stats.GunName,"SKIN");
					ChangeSpriteImage(SelectedGunName,"Buy");
					BuyButton.SetActive(false);
					EquipButton.SetActive(false);
					PriceLable.SetActive(false);
				}else{
					ref_GunStoreUIController.OpenNotEnoughMoney();
				}
			}
		}
	}
	public void GunSelectionPressed(string GunName){
		ref_ButtonClickActions.click();
		UpdateGunSelectedReferences(GunName);
	}
	public void UpdateGunSelectedReferences(string GunName){
		//for gun selection
		if(!SelectedGunName.Equals(GunName)){
			SelectedGunName = GunName;
			//show color gun image
			ChangeSpriteImage(GunName,"Buy");
			//Display checkBox with 50 % color alpha
			SetCheckBoxAplha();
			//Display Current Selected checkbox with 100 % color alpha
			EnableColorAlpha(GunName);
			UpdateGunNameWithPrice(GunName);
			// A state other than the three known strings leaves both buttons as they were.
			if(PlayerPrefs.GetString(GunName+"_Skin").Equals("ApplySkin")){
				BuyButton.SetActive(false);
				EquipButton.SetActive(false);
			}else if(PlayerPrefs.GetString(GunName+"_Skin").Equals("NON")){
				EquipButton.SetActive(false);
				BuyButton.SetActive(true);
			}else if(PlayerPrefs.GetString(GunName+"_Skin").Equals("SetDefault")){
				EquipButton.SetActive(true);
				BuyButton.SetActive(false);
			}
		}
	}
	public void UpdateGunNameWithPrice(string GunName){
		foreach(GunStoreController.GunStats stats in GunStoreController.Instance.AllGunsStat){
			if(stats.GunName.Equals(GunName)){
				//lable shown when skin is not bought
				int SkinPrice = stats.GunSkinPrice;
				GunNameText.text = GunName+" SKIN";
				// The price label shows only while the skin is unbought ("NON"); the price text is
				// written either way.
				if(PlayerPrefs.GetString(GunName+"_Skin").Equals("ApplySkin")){
					PriceLable.SetActive(false);
				}else if(PlayerPrefs.GetString(GunName+"_Skin").Equals("NON")){
					PriceLable.SetActive(true);
				}else{
					PriceLable.SetActive(false);
				}
				Price.text = "PRICE: "+SkinPrice;
			}
		}
	}
	//Set Alpha while gun is selected
	private void EnableColorAlpha(string GunName){
		// Keeps the RGB left by SetCheckBoxAplha and only raises alpha, so the selected box gets
		// the last box's tint at full opacity. Names outside the four cases change nothing.
		tempColor.a = 1f;
		switch(GunName){
		case "Shotgun":
			checkBox[0].color = tempColor;
			break;
		case "MP5":
			checkBox[1].color = tempColor;
			break;
		case "M4":
			checkBox[2].color = tempColor;
			break;
		case "AK47":
			checkBox[3].color = tempColor;
			break;
		}
	}
	//Set Alpha when gun is deselected
	private void SetCheckBoxAplha(){
		foreach(Image img in checkBox){
			tempColor = img.color;
			tempColor.a = 0.5f;
			img.color = tempColor;
		}
	}
	//change sprite color to default and white for purchase
	private void ChangeSpriteImage(string GunName,string SkinType){
		print("GunName"+GunName);
		// Any SkinType other than "Buy" picks from DefaultSprite. Slots follow the checkbox order,
		// so both sprite arrays need four entries.
		if(SkinType.Equals("Buy")){
			switch(GunName){
			case "Shotgun":
				GunBg.sprite = PurchaseSprite[0];
				break;
			case "MP5":
				GunBg.sprite = PurchaseSprite[1];
				break;
			case "M4":
				GunBg.sprite = PurchaseSprite[2];
				break;
			case "AK47":
				GunBg.sprite = PurchaseSprite[3];
				break;
			}
		}else{
			switch(GunName){
			case "Shotgun":
				GunBg.sprite = DefaultSprite[0];
				break;
			case "MP5":
				GunBg.sprite = DefaultSprite[1];
				break;
			case "M4":
				GunBg.sprite = DefaultSprite[2];
				break;
			case "AK47":
				GunBg.sprite = DefaultSprite[3];
				break;
			}
		}
	}
	public void NextPressed(){
		ref_ButtonClickActions.click();
	}
	//Equip Button Clicked
	public void Equiped(){
		ref_ButtonClickActions.click();
		if(!SelectedGunName.Equals(string.Empty)){
			// Writes "ApplySkin" without checking the current state; the other methods show Equip
			// only for "SetDefault".
			PlayerPrefs.SetString(SelectedGunName+"_Skin","ApplySkin");
			ref_GunStoreUIController.SkinTexturePopUp(SelectedGunName,"Skin Applied on ");
			ChangeSpriteImage(SelectedGunName,"Buy");
			EquipButton.SetActive(false);
			BuyButton.SetActive(false);
		}
	}
	//Set Defualt Button Clicked
	public void SetToDefault(){
		ref_ButtonClickActions.click();
		if(!SelectedGunName.Equals(string.Empty)){
			// Only an applied skin is switched to default; for "NON" or "SetDefault" the buttons
			// are just reset, and the default sprite is shown afterwards in every case.
			if(PlayerPrefs.GetString(SelectedGunName+"_Skin").Equals("ApplySkin")){
				PlayerPrefs.SetString(SelectedGunName+"_Skin","SetDefault");
				ref_GunStoreUIController.SkinTexturePopUp(SelectedGunName,"Default Skin Set on ");
				BuyButton.SetActive(false);
				EquipButton.SetActive(true);
			}else if(PlayerPrefs.GetString(SelectedGunName+"_Skin").Equals("NON")){
				EquipButton.SetActive(false);
				BuyButton.SetActive(true);
			}else if(PlayerPrefs.GetString(SelectedGunName+"_Skin").Equals("SetDefault")){
				EquipButton.SetActive(true);
				BuyButton.SetActive(false);
			}
			ChangeSpriteImage(SelectedGunName,"default");
			UpdateGunNameWithPrice(SelectedGunName);
		}
	}
	/// <summary>
	/// Returns to the store panel; the store controller's OpenSkinPanel does the reverse.
	/// </summary>
	public void DisableThis(){
		ref_ButtonClickActions.click();
		this.gameObject.SetActive(false);
		StorePanel.SetActive(true);
	}
}
