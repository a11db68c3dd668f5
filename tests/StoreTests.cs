/*
 * Covers buying and equipping in the gun store, the store page and the skin page. Each purchase is
 * first tried with no money to check the refusal dialog, then funded through GameController's
 * UpdateCash or UpdateGold before it is tried again. Results are read from the Screen dump,
 * PlayerPrefs keys such as "<gun>_status", "<type>_CurrentGunName" and "<gun>_Skin", and Output.
 */
using UnityEngine;
using Xunit;

public class StoreTests
{
    [Fact]
    public void GunStoreShowsAGunAndBuysEquipsAndRefuses()
    {
        using Launch game = new Launch();
        game.Do("ButtonClickActions.actionOfButton GunStore", "GunStore.getDataForGun Rifle M4");
        string screen = game.Screen();
        Assert.Contains("Canvas/GunStore/Name: \"M4\"", screen);
        Assert.Contains("Canvas/GunStore/Price: \"1500\"", screen);
        Assert.Contains("Canvas/GunStore/PriceIcon: image cash", screen);
        // Range is drawn as a fill amount, here 0.65 for M4.
        Assert.Contains("Canvas/GunStore/Range: image - fill 0.65", screen);
        Assert.Contains("Canvas/GunStore/Buy: button buy", screen);

        // With no cash the purchase is refused, and closing the dialog must leave M4 unpurchased.
        game.Do("GunStore.buyGun");
        Assert.Contains("Canvas/NotEnoughCash/Title: \"Insufficient Cash\"", game.Screen());
        game.Do("DialogBox.Yes");
        Assert.Equal("unpurchased", PlayerPrefs.GetString("M4_status"));

        // With 2000 cash, buying the 1500 M4 leaves 500. The same Buy button then reads equip, and
        // a further press reports the gun as already equipped.
        game.Find<GameController>().UpdateCash(2000);
        game.Do("GunStore.buyGun");
        Assert.Contains("Canvas/PopUp(Clone)/Message: \"You have successfully purchased\nM4\"", game.Screen());
        Assert.Contains("Canvas/GunStore/Buy: button equip", game.Screen());
        Assert.Equal((500, "purchased"), (PlayerPrefs.GetInt("total_cash"), PlayerPrefs.GetString("M4_status")));
        game.Do("DialogBox.Yes", "GunStore.buyGun");
        Assert.Equal("M4", PlayerPrefs.GetString("Rifle_CurrentGunName"));
        Assert.Contains("Canvas/GunStore/Buy: button equipped", game.Screen());
        game.Do("GunStore.buyGun");
        Assert.Contains("Canvas/NotEnoughGold/Title: \"Already Equiped\"", game.Screen());
        // Reopening the Rifle type shows the equipped gun, M4.
        game.Do("DialogBox.Yes", "GunStore.openGunType Rifle");
        Assert.Equal("M4", PlayerPrefs.GetString("Rifle_CurrentGunName"));
        Assert.Contains("Canvas/GunStore/Name: \"M4\"", game.Screen());

        // AK47 is paid in gold, so with no gold it answers Insufficient Gold.
        game.Do("GunStore.getDataForGun Rifle AK47", "GunStore.buyGun");
        Assert.Contains("Canvas/NotEnoughGold/Title: \"Insufficient Gold\"", game.Screen());
    }

    [Fact]
    public void SnipersMustBeBoughtBeforeTheyAreEquipped()
    {
        using Launch game = new Launch();
        game.Do("GunStore.getDataForGun Sniper Barrett", "GunStore.buyGun");
        // A sniper that has not been bought must not become the current sniper. "NAN" is what the
        // key holds when nothing is equipped.
        Assert.Equal("NAN", PlayerPrefs.GetString("Sniper_CurrentGunName"));
        Assert.Equal("NotEnoughGold", game.Find<DialogBox>().name);
        game.Do("DialogBox.Yes");
        game.Find<GameController>().UpdateGold(100);
        game.Do("GunStore.buyGun", "DialogBox.Yes", "GunStore.buyGun");
        // After adding 100 gold, buying and then equipping Barrett leaves 20, so it cost 80 gold.
        Assert.Equal((20, "Barrett"), (PlayerPrefs.GetInt("total_gold"), PlayerPrefs.GetString("Sniper_CurrentGunName")));
    }

    [Fact]
    public void StorePageBuysPlayTimeGrenadesAndCashVideo()
    {
        using Launch game = new Launch();
        game.Do("ButtonClickActions.actionOfButton StorePage", "GunStoreUICnotroller.AddGunTime MP5");
        Assert.Contains("Canvas/NotEnoughMoney/Text: \"Not enough cash\"", game.Screen());
        // The reward video adds 500 cash. MP5 time and two grenades then bring it down to 350, so
        // together they cost 150.
        game.Do("GunStoreUICnotroller.RewardVideoClicked");
        Assert.Equal(500, PlayerPrefs.GetInt("total_cash"));
        game.Do("GunStoreUICnotroller.AddGunTime MP5", "GunStoreUICnotroller.AddGunTime Grenade");
        string screen = game.Screen();
        Assert.Contains("Canvas/StorePage/MP5Time: \"REMAINING 05:00\"", screen);
        Assert.Contains("Canvas/StorePage/Grenades: \"Total grenade 2\"", screen);
        Assert.Contains("Canvas/Purchased/Text: \"2 Grenade have been added into your inventory!\"", screen);
        Assert.DoesNotContain("NotEnoughMoney", screen);
        Assert.Equal("350", game.Find<GameController>().cashTxt.text);
        // DisableThis closes the purchase notice, and OpenSkinPanel replaces the store page with
        // the skin page.
        game.Do("GunStoreUICnotroller.DisableThis", "GunStoreUICnotroller.OpenSkinPanel");
        Assert.DoesNotContain("Purchased", game.Screen());
        Assert.Contains("Canvas/SkinPage/Name", game.Screen());
        Assert.DoesNotContain("StorePage", game.Screen());
    }

    [Fact]
    public void GunBoughtThroughBillingStaysLockedUnlessPaid()
    {
        using Launch game = new Launch();
        // The billing answer is unpaid by default, so the label stays "Buy" until answerPaid is
        // set.
        game.Do("ButtonClickActions.actionOfButton StorePage", "GunStoreUICnotroller.BuyGun gun_ak47");
        Assert.Contains("Canvas/StorePage/gun_ak47/Label: \"Buy\"", game.Screen());
        AdsManager.Instance.answerPaid = true;
        game.Do("GunStoreUICnotroller.BuyGun gun_ak47");
        Assert.Contains("Canvas/StorePage/gun_ak47/Label: \"Unlocked\"", game.Screen());
    }

    [Fact]
    public void GunStoreControllerCalls()
    {
        using Launch game = new Launch();
        GunStoreController store = GunStoreController.Instance;
        Launch.Prefs(("GrenadeCount", 2), ("M4_Time", 120f));
        // Starting from 2 grenades, three uses must stop at 0 and not go below it.
        store.ConsumeGrenade();
        Assert.Equal(1, store.GetGrenadeCount());
        store.ConsumeGrenade();
        store.ConsumeGrenade();
        Assert.Equal(0, store.GetGrenadeCount());
        // A gun with no stored time reads 0, and a gun with no skin price, such as Barrett, costs
        // 0.
        Assert.Equal((120f, 0f), (store.GetGunTime("M4"), store.GetGunTime("AK47")));
        Assert.Equal(0, store.GetSkinPrice("Barrett"));
        int before = game.Output.Length;
        game.Do("GunStoreController.GetSkinPrice M4");
        // The command prints the return value to Output, so only the text after the recorded
        // length is compared.
        Assert.Equal("300", game.Output.Substring(before).Trim());
        game.Find<GameController>().UpdateCash(120);
        // The reward video callback adds 500 to the 120 cash, giving 620, and shows the earned
        // message.
        game.Do("GunStoreController.OpenRewardVideoCallBack");
        Assert.Contains("Canvas/EarnedCash/Text: \"500 cash earned\"", game.Screen());
        Assert.Contains("Canvas/Cash: \"620\"", game.Screen());
    }

    [Fact]
    public void SkinsAreBoughtSetToDefaultAndEquipped()
    {
        using Launch game = new Launch();
        game.Do("ButtonClickActions.actionOfButton SkinPage", "GunSkinUI.GunSelectionPressed M4");
        string screen = game.Screen();
        Assert.Contains("Canvas/SkinPage/Name: \"M4 SKIN\"", screen);
        Assert.Contains("Canvas/SkinPage/PriceLabel/Price: \"PRICE: 300\"", screen);
        Assert.Contains("Canvas/SkinPage/Buy: button", screen);
        Assert.DoesNotContain("Canvas/SkinPage/Equip", screen);

        // With no cash the 300 skin is refused. After adding 1000 it costs 300, leaving 700, and
        // M4_Skin becomes "ApplySkin".
        game.Do("GunSkinUI.SkinBuy");
        Assert.Contains("Canvas/NotEnoughMoney", game.Screen());
        game.Find<GameController>().UpdateCash(1000);
        game.Do("GunSkinUI.SkinBuy");
        Assert.Equal((700, "ApplySkin"), (PlayerPrefs.GetInt("total_cash"), PlayerPrefs.GetString("M4_Skin")));
        Assert.Contains("Canvas/Cash: \"700\"", game.Screen());
        Assert.Contains("Canvas/Purchased/Text: \"SKIN Purchases on M4\"", game.Screen());
        Assert.DoesNotContain("Canvas/SkinPage/Buy", game.Screen());

        // SetToDefault stores "SetDefault" and shows the plain gun image with an Equip button.
        // Equiped applies the skin again and shows the skinned image.
        game.Do("GunSkinUI.SetToDefault");
        Assert.Equal("SetDefault", PlayerPrefs.GetString("M4_Skin"));
        Assert.Contains("Canvas/SkinPage/Equip: button", game.Screen());
        Assert.Contains("Canvas/SkinPage/Gun: image M4 ", game.Screen());
        game.Do("GunSkinUI.Equiped");
        Assert.Equal("ApplySkin", PlayerPrefs.GetString("M4_Skin"));
        Assert.Contains("Canvas/Purchased/Text: \"Skin Applied on M4 Successful\"", game.Screen());
        Assert.Contains("Canvas/SkinPage/Gun: image M4_skin", game.Screen());
    }
}
