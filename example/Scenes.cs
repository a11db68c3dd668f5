/*
 * Builds each scene in code as it loads. Open registers the build list with Engine and adds a
 * sceneLoaded handler that calls Menu, GamePlay or Testing by scene name, then loads index 0;
 * Leaderboard has no builder, so it loads with nothing in it. The small helpers Make, Add, Label,
 * Press, Sprites, Clip, Box and Stat create named objects and components under a parent, so each
 * builder reads as a list of assignments to the scripts' public fields. The shared name arrays
 * keep sprite sets and checkboxes index-aligned.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The engine's part: the build settings, and each scene built in code when it loads, its objects
/// wired as the scripts expect before they wake.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The order sets the build index: LoadScene(0) opens Menu, and index 1 is GamePlay.
    /// </summary>
    public static readonly string[] Build = { "Menu", "GamePlay", "Testing", "Leaderboard" };

    /// <summary>Launches the game: the first scene loads, then its first frame runs.</summary>
    public static void Open()
    {
        Engine.Scenes = Build;
        // The handler is registered before the first load so that Menu is built for it too, and it
        // stays in place for every later load.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "Menu") Menu();
            else if (scene.name == "GamePlay") GamePlay();
            else if (scene.name == "Testing") Testing();
        };
        SceneManager.LoadScene(0);
        Engine.Frame();
        Engine.Frame();
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        // Passing false for worldPositionStays keeps the child's local transform as made under the
        // parent, rather than preserving its world position.
        if (parent != null) g.transform.SetParent(parent.transform, false);
        // Objects made inactive stay hidden until some script activates them.
        g.SetActive(active);
        return g;
    }
    static GameObject Make(string name, Vector3 position)
    {
        GameObject g = Make(name);
        // The position is set in world space; these objects have no parent.
        g.transform.position = position;
        return g;
    }
    static T Add<T>(string name, GameObject parent, bool active = true) where T : Component
    {
        // Each component gets its own named child object, so names show up as paths in Look.
        return Make(name, parent, active).AddComponent<T>();
    }
    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }
    static Button Press(string name, GameObject parent, bool active = true)
    {
        Button button = Add<Button>(name, parent, active);
        // The Image sits on the button's own object, where Commands.Look reads its sprite for the
        // button line.
        button.gameObject.AddComponent<Image>();
        return button;
    }
    /// <summary>
    /// Sprites come out in the order of the names, so index i holds the sprite named by name i.
    /// </summary>
    static Sprite[] Sprites(params string[] names) { return names.Select(n => new Sprite(n)).ToArray(); }
    static AudioClip Clip(string name, float length = 0.3f) { return new AudioClip(name, length); }
    static BoxCollider Box(GameObject g, Vector3 center, Vector3 size)
    {
        BoxCollider box = g.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        return box;
    }
    /// <summary>
    /// Omitted values stay zero, as they do for the store's item-id entries in Menu.
    /// </summary>
    static GunStoreController.GunStats Stat(string gun, float time = 0, int cash = 0, int skin = 0)
    {
        return new GunStoreController.GunStats { GunName = gun, TotalBuyTime = time, CashToBuyTime = cash, GunSkinPrice = skin };
    }

    static readonly string[] Rifles = { "MP5", "M4", "AK47", "Shotgun" };
    static readonly string[] Snipers = { "Dragunov", "Barrett" };
    /// <summary>
    /// SkinGuns lists Shotgun first, unlike Rifles. The skin page's checkboxes and both of its
    /// sprite sets are built from it, so their indices match each other but not Rifles.
    /// </summary>
    static readonly string[] SkinGuns = { "Shotgun", "MP5", "M4", "AK47" };

    static void Menu()
    {
        // The tag marks this camera as the scene's main camera.
        Make("Main Camera").AddComponent<Camera>().tag = "MainCamera";
        AudioSource music = Add<AudioSource>("Music", null);
        music.clip = Clip("menu_music", 120);
        music.loop = true;
        AudioClip click = Clip("click");

        GameObject popup = Engine.Prefab("PopUp");
        DialogBox dialog = popup.AddComponent<DialogBox>();
        dialog.TitleText = Label("Title", popup);
        dialog.MessageText = Label("Message", popup);
        dialog.YesText = Label("Label", Press("Yes", popup).gameObject);
        // Only the label of the yes button is kept. No is kept as an object so SetPopUpDetails can
        // hide it when no label for it is given.
        dialog.NoButton = Press("No", popup).gameObject;
        dialog.NoText = Label("Label", dialog.NoButton);
        GameObject loading = Engine.Prefab("Loading");
        loading.AddComponent<Loading>();
        Label("Text", loading, "Loading...");
        GameObject coins = Engine.Prefab("CoinsEffect");
        coins.AddComponent<ParticleSystem>();

        GameObject canvas = Make("Canvas");
        canvas.AddComponent<AudioSource>();
        GameController gc = canvas.AddComponent<GameController>();
        CheckDailyBonuns daily = canvas.AddComponent<CheckDailyBonuns>();
        ButtonClickActions buttons = canvas.AddComponent<ButtonClickActions>();
        UIManager ui = canvas.AddComponent<UIManager>();
        GunStore store = canvas.AddComponent<GunStore>();
        canvas.AddComponent<UIEffects>();
        gc.popup = popup;
        gc.cashTxt = Label("Cash", canvas);

        GameObject card = Make("MissionCard", canvas);
        ui.canvasObj = canvas;
        ui.SEASON = Label("Season", card);
        ui.SERIES = Label("Series", card);
        ui.LEVEL = Label("Level", card);
        ui.OBJECTIVE = Label("Objective", card);
        ui.LEVEL_TIME = Label("Time", card);
        ui.GOLD = Label("Gold", card);
        ui.CASH = Label("Cash", card);
        ui.XP = Label("XP", card);
        ui.GUN = Label("Gun", card);
        ui.LEVEL_STATUS = Label("Status", card);
        ui.STATUS_BAR = Add<Image>("Progress", card);
        ui.GUN_IMG = Add<Image>("GunImage", card);
        ui.EquipButton = Press("Equip", card).gameObject;
        // Six gun sprites, rifles then snipers: MP5 at index 0 through Barrett at index 5.
        ui.GunSprites = Sprites(Rifles.Concat(Snipers).ToArray());
        ui.Locked = new Sprite("locked");
        ui.Unlocked = new Sprite("unlocked");
        ui.click = click;
        ui.LoadingObj = loading;

        string[] menus = { "MainMenu", "StorePage", "SkinPage", "MissionSelection", "SeasonSelection", "Tasks", "GunStore", "Settings" };
        // Only MainMenu starts active. ShowMenu and the dictionary below both match these object
        // names, so each string here is also a name that OpenMenu accepts.
        gc.Menus = menus.Select(m => Make(m, canvas, m == "MainMenu")).ToArray();
        Dictionary<string, GameObject> panel = gc.Menus.ToDictionary(m => m.name);
        // The daily tasks list starts shown and the achievements list hidden; OpenTask switches
        // between them by these names.
        gc.Tasks = new[] { Make("DailyTasks", panel["Tasks"]), Make("GameAch", panel["Tasks"], false) };
        Label("Title", panel["SeasonSelection"], "Glasgow");
        Label("Title", panel["MainMenu"], "Main menu");
        Label("Title", panel["Tasks"], "Tasks");
        Label("Title", gc.Tasks[0], "Daily tasks");
        Label("Title", gc.Tasks[1], "Achievements");

        GameObject missions = panel["MissionSelection"];
        ui.SecondaryMissionBtn = Press("Secondary", missions);
        ui.PrimaryUIObj = Make("PrimaryUI", missions);
        ui.DailyUIObj = Make("DailyUI", missions, false);
        ui.SupportUIObj = Make("SupportUI", missions, false);
        ui.DAILY_TIME = Label("DailyTime", ui.DailyUIObj);
        ui.CONTRACTS = Label("Contracts", ui.SupportUIObj);
        // Each of the four mission kinds gets a selector and a rounder image, and each image
        // carries a disabled TweenRotation.
        ui.AllEffects = new[] { "Primary", "Secondary", "Daily", "Support" }.Select(s => new UIManager.MissionsEffects
        {
            name = s,
            Selector = Effect(s + "Selector", missions),
            Rounder = Effect(s + "Rounder", missions)
        }).ToArray();

        GameObject settings = panel["Settings"];
        buttons.Sounds = Add<Toggle>("Sounds", settings);
        buttons.Musics = Add<Toggle>("Music", settings);
        buttons.MusicSource = music;
        buttons.ClickSound = click;
        buttons.ref_UIManager = ui;

        GameObject shop = panel["GunStore"];
        store.clicksound = click;
        store.CurrentGunName = Label("Name", shop);
        store.CurrentGunPrice = Label("Price", shop);
        store.priceIcon = Add<Image>("PriceIcon", shop);
        store.cashIcon = new Sprite("cash");
        store.goldIcon = new Sprite("gold");
        store.buyBtn = Press("Buy", shop);
        store.buySprite = new Sprite("buy");
        store.equipSprite = new Sprite("equip");
        store.equippedSprite = new Sprite("equipped");
        store.RifleGuns = Press("Rifles", shop);
        store.SniperGuns = Press("Snipers", shop);
        store.RifleContent = Make("RifleList", shop);
        // The sniper list starts hidden, so the rifle list is the one shown first.
        store.SniperContent = Make("SniperList", shop, false);
        store.rangeBar = Add<Image>("Range", shop);
        store.clipBar = Add<Image>("Clip", shop);
        store.accuracyBar = Add<Image>("Accuracy", shop);
        store.damageBar = Add<Image>("Damage", shop);
        store.GunImg = Add<Image>("GunImage", shop);
        store.RifleSprites = Sprites(Rifles);
        store.SniperSprites = Sprites(Snipers);
        store.selected = new Sprite("selected");
        store.unselected = new Sprite("unselected");

        GameObject storePage = panel["StorePage"];
        GunStoreUICnotroller storeUI = storePage.AddComponent<GunStoreUICnotroller>();
        storeUI.ShotGunText = Label("ShotgunTime", storePage);
        storeUI.MP5Text = Label("MP5Time", storePage);
        storeUI.M4Text = Label("M4Time", storePage);
        storeUI.AK47Text = Label("AK47Time", storePage);
        storeUI.GrenadeText = Label("Grenades", storePage);
        storeUI.NextButton = Press("Next", storePage).gameObject;
        storeUI.SkinPanel = panel["SkinPage"];
        // Four gun buttons, each with a label, are named by item ids; the same ids name the last
        // four entries of AllGunsStat.
        storeUI.gunButtons = new[] { "gun_shotgun", "gun_mp5", "gun_m4", "gun_ak47" }.Select(sku =>
        {
            Button gun = Press(sku, storePage);
            Label("Label", gun.gameObject);
            return gun;
        }).ToArray();
        storeUI.buttonsImage = Sprites("unlocked", "buy");
        // The store's notices sit on the canvas, so the skin page shows them too.
        storeUI.NotEnoughMoney = Make("NotEnoughMoney", canvas, false);
        Label("Text", storeUI.NotEnoughMoney, "Not enough cash");
        storeUI.PurchaseTimeUp = Make("Purchased", canvas, false);
        storeUI.ItemName = Label("Text", storeUI.PurchaseTimeUp);
        storeUI.EarnedCash = Make("EarnedCash", canvas, false);
        Label("Text", storeUI.EarnedCash, "500 cash earned");
        storeUI.VideoNotAvaible = Make("VideoNotAvailable", canvas, false);
        Label("Text", storeUI.VideoNotAvaible, "No video available");

        GameObject skins = panel["SkinPage"];
        GunSkinUI skin = skins.AddComponent<GunSkinUI>();
        skin.GunNameText = Label("Name", skins);
        skin.PriceLable = Make("PriceLabel", skins);
        skin.Price = Label("Price", skin.PriceLable);
        skin.GunBg = Add<Image>("Gun", skins);
        // One checkbox image per SkinGuns entry, for example ShotgunCheck at index 0.
        skin.checkBox = SkinGuns.Select(g => Add<Image>(g + "Check", skins)).ToArray();
        skin.BuyButton = Press("Buy", skins).gameObject;
        skin.EquipButton = Press("Equip", skins).gameObject;
        skin.StorePanel = storePage;
        skin.DefaultSprite = Sprites(SkinGuns);
        // Purchased sprites take a suffix, for example "Shotgun_skin", and follow the same order
        // as DefaultSprite.
        skin.PurchaseSprite = Sprites(SkinGuns.Select(g => g + "_skin").ToArray());
        skin.ref_GunStoreUIController = storeUI;

        GameObject bonus = Make("DailyBonus", canvas, false);
        DailyBonusUiController bonusUI = bonus.AddComponent<DailyBonusUiController>();
        bonusUI.RewardImages = new List<Button>();
        // Seven day buttons are made, each holding a hidden Collected mark and an amount label.
        for (int day = 1; day <= 7; day++)
        {
            Button dayButton = Press("Day" + day, bonus);
            Add<Image>("Collected", dayButton.gameObject, false).sprite = new Sprite("collected");
            Label("Amount", dayButton.gameObject);
            bonusUI.RewardImages.Add(dayButton);
        }
        // Amounts line up with the buttons by index: Day1 pays 50 and Day7 pays 500.
        bonusUI.RewardAmount = new List<int> { 50, 100, 150, 200, 250, 300, 500 };
        bonusUI.CoinsEffect = coins;
        bonusUI.CoinSound = Clip("coins");
        // The bonus panel starts hidden, and CheckDailyBonuns holds it as DailyBonus.
        daily.DailyBonus = bonus;

        gc.UnlockMission = Make("UnlockMission", canvas, false);
        Label("Text", gc.UnlockMission, "Secondary missions unlocked!");

        // The result screen sits on the menu canvas. Every part made under it starts hidden,
        // except the XP bar, the labels and the particles inside the hidden panels.
        GameObject result = Make("GameUp", canvas);
        GameUp up = result.AddComponent<GameUp>();
        up.audioSource = result.AddComponent<AudioSource>();
        up.audioSource2 = result.AddComponent<AudioSource>();
        up.LevelTitle = Clip("level_title", 1f);
        up.hitSound = Clip("hit", 0.2f);
        up.TypeWriteSound = Clip("typewrite", 0.1f);
        up.Title = Make("Title", result, false);
        Label("Text", up.Title, "MISSION RESULT");
        up.ScoreObject = Make("Score", result, false);
        up.ScoreTxt = Label("Value", up.ScoreObject);
        up.BonusObject = Make("Bonus", result, false);
        up.BonusRewardCash = Label("Value", up.BonusObject);
        up.RewardPanel = Make("Reward", result, false);
        up.LevelRewardCash = Label("Cash", up.RewardPanel);
        up.LevelRewardGold = Label("Gold", up.RewardPanel);
        up.XPReward = Label("Level", up.RewardPanel);
        up.XPNeededTxt = Label("XP", up.RewardPanel);
        up.LvLTxt = Label("LvL", up.RewardPanel);
        up.xpBar = Add<Image>("XPBar", up.RewardPanel);
        // The XP bar starts empty.
        up.xpBar.fillAmount = 0;
        up.LvLParticles = Add<ParticleSystem>("LevelUp", up.RewardPanel);
        up.ContinueBtn = Press("Continue", result, false).gameObject;
        up.DoubleRewardBtn = Press("DoubleReward", result, false).gameObject;
        up.CollectButtton = Press("Collect", result, false).gameObject;
        up.messageBox = Make("MessageBox", result, false);
        MessageBoxSady box = up.messageBox.AddComponent<MessageBoxSady>();
        box.messageBox = Make("Box", up.messageBox);
        box.messageBoxText = Label("Text", box.messageBox);

        Make("GameDataReader").AddComponent<GameDataReader>();
        GunStoreController guns = Make("GunStoreController").AddComponent<GunStoreController>();
        // The first four stats are named like the guns. For example, Stat("Shotgun", 300, 100,
        // 400) sets a total buy time of 300, cash to buy time of 100 and skin price of 400. The
        // last four are named by item ids and keep every value at zero.
        guns.AllGunsStat = new[]
        {
            Stat("Shotgun", 300, 100, 400), Stat("MP5", 300, 50, 200), Stat("M4", 300, 80, 300), Stat("AK47", 300, 80, 300),
            Stat("gun_shotgun"), Stat("gun_mp5"), Stat("gun_m4"), Stat("gun_ak47")
        };
        guns.GrenadeCount = 2;
        guns.CashToBuyGrenade = 100;
        guns.ref_GunStoreUI = storeUI;
        Make("GamePlayController").AddComponent<GamePlayController>();
        Make("AdsManager").AddComponent<AdsManager>();
    }

    static GameObject Effect(string name, GameObject parent)
    {
        GameObject effect = Make(name, parent);
        effect.AddComponent<Image>();
        // The rotation component is disabled at creation and stays still until something enables
        // it.
        effect.AddComponent<TweenRotation>().enabled = false;
        return effect;
    }

    static void GamePlay()
    {
        // Three spawn points lie along z = -5 at x -10, -20 and -30, turned to yaw 0, 90 and 180
        // degrees by index.
        Transform[] spawns = new[] { -10f, -20f, -30f }.Select((x, i) =>
        {
            GameObject spawn = Make("Spawn" + (i + 1), new Vector3(x, 0, -5));
            spawn.transform.localEulerAngles = new Vector3(0, 90 * i, 0);
            return spawn.transform;
        }).ToArray();
        GameObject player = Make("Player");
        player.tag = "Player";
        // The explosive's blastMask includes layer 11, the player's layer.
        player.layer = 11;
        // A 1 by 2 by 1 box centered 1 unit up spans the player from the ground to height 2.
        Box(player, new Vector3(0, 1, 0), new Vector3(1, 2, 1));
        FPSPlayer fps = player.AddComponent<FPSPlayer>();
        fps.WeaponEffectsComponent = Add<WeaponEffects>("WeaponEffects", player);
        player.AddComponent<PlayerPositionSwitcher>().randomPoints = spawns;
        VisibleBody body = player.AddComponent<VisibleBody>();
        GameObject cam = Make("Main Camera", player);
        cam.tag = "MainCamera";
        // Eye height 1.6 sits inside the player's 2-unit-high box.
        cam.transform.localPosition = new Vector3(0, 1.6f, 0);
        cam.AddComponent<Camera>();
        CameraControl control = cam.AddComponent<CameraControl>();
        control.playerObj = player;

        GameObject weapons = Make("Weapons", cam);
        PlayerWeapons held = weapons.AddComponent<PlayerWeapons>();
        // Seven weapon objects are made, all hidden: the four rifles, the two snipers, then
        // bazooka, in that order.
        held.weaponOrder = Rifles.Concat(Snipers).Concat(new[] { "bazooka" }).Select(w => Make(w, weapons, false)).ToArray();
        // The weapon scripts share one object, and those that take a PlayerWeapons are handed the
        // same one.
        weapons.AddComponent<InputControl>().playerWeapons = held;
        weapons.AddComponent<MainMenu>().playerWeapons = held;
        InGameController inGame = weapons.AddComponent<InGameController>();
        inGame.ref_GunSelectionScript = weapons.AddComponent<GunSelectionScript>();
        inGame.cameraconroller = control;
        inGame.visiblebody = body;

        // The global:: prefix reaches the Animal class, because this class's own Animal method
        // hides that name.
        Animal(global::Animal.Animals.Deer, "Deer", new Vector3(0, 0, 40));
        Animal(global::Animal.Animals.Bear, "Bear", new Vector3(30, 0, 30));
        Animal(global::Animal.Animals.Rhino, "Rhino", new Vector3(-30, 0, 30));
        Animal(global::Animal.Animals.Rabit, "Rabbit", new Vector3(10, 0, 20));

        Make("ObjectPool").AddComponent<AzuObjectPool>();
        GameObject explosive = Make("Explosive", new Vector3(15, 0, -10));
        explosive.AddComponent<MeshRenderer>();
        explosive.AddComponent<MeshCollider>();
        explosive.AddComponent<AudioSource>().clip = Clip("explosion", 1.5f);
        chickendeath blast = explosive.AddComponent<chickendeath>();
        // The mask sets bits 0, 11, 13 and 22. Layer 11 is the player's and 13 the poacher's, so a
        // blast can reach both.
        blast.blastMask = 1 << 0 | 1 << 11 | 1 << 13 | 1 << 22;
        blast.obstructionMask = 1 << 10;
        // On the line x = 15 the crate stands 3.5 units from the explosive on one side, and the
        // poacher 5.25 units away on the other.
        GameObject crate = Make("Crate", new Vector3(15, 0, -6.5f));
        Box(crate, new Vector3(0, 0.5f, 0), Vector3.one);
        crate.AddComponent<Rigidbody>();
        crate.AddComponent<BreakableObject>();
        GameObject poacher = Make("Poacher", new Vector3(15, 0, -15.25f));
        poacher.layer = 13;
        Box(poacher, new Vector3(0, 1, 0), new Vector3(1, 2, 1));
        poacher.AddComponent<CharacterDamage>();

        // The sniper shot aims across the field at the deer's side; the bullet is ignored by rays.
        GameObject shot = Make("SniperShot", new Vector3(-20, 0, 40));
        // A yaw of 90 turns the shot's forward to +x, and the deer stands 20 units along that line
        // at the same z of 40.
        shot.transform.localEulerAngles = new Vector3(0, 90, 0);
        GameObject bullet = Make("Bullet", shot);
        bullet.layer = 2;
        bullet.transform.localPosition = new Vector3(0, 1, 0);
        Box(bullet, Vector3.zero, Vector3.one * 0.2f);
        // Being kinematic, the bullet is not moved by physics forces or gravity.
        bullet.AddComponent<Rigidbody>().isKinematic = true;
        Bullet_Preset_Controller sniper = bullet.AddComponent<Bullet_Preset_Controller>();
        sniper.Cam = Make("BulletCam", bullet);
        // The bullet camera trails 1 unit behind, 0.5 to the right of and 0.3 above the bullet.
        sniper.Cam.transform.localPosition = new Vector3(0.5f, 0.3f, -1);
        sniper.Cam.AddComponent<Camera>();
        sniper.Cam.AddComponent<MotionBlur>().enabled = false;
        sniper.ChildBullet = Make("Shell", bullet);
        sniper.ChildBullet.AddComponent<MeshRenderer>();
        // The explosion starts hidden under the bullet.
        sniper.Explosion = Make("Explosion", bullet, false);
        sniper.Explosion.AddComponent<ParticleSystem>();
        sniper.Extras = new[] { Make("Trail", bullet) };

        // The enemy bullet sits at height 1 on the line z = -5 and faces -x after a -90 yaw, so
        // its path runs through the three spawn points.
        GameObject enemyShot = Make("EnemyBullet", new Vector3(20, 1, -5));
        enemyShot.layer = 2;
        enemyShot.transform.localEulerAngles = new Vector3(0, -90, 0);
        Box(enemyShot, Vector3.zero, Vector3.one * 0.1f);
        enemyShot.AddComponent<Rigidbody>();
        enemyShot.AddComponent<bulletNormal>();
    }

    static void Animal(Animal.Animals kind, string name, Vector3 position)
    {
        GameObject g = Make(name, position);
        g.tag = "Body";
        // Every animal is tagged Body and gets a 1 by 2 by 2 box, longer along z.
        Box(g, new Vector3(0, 1, 0), new Vector3(1, 2, 2));
        g.AddComponent<NavMeshAgent>();
        Animation clips = g.AddComponent<Animation>();
        // Clips are added under their own names, which are the names the Animal fields below refer
        // to.
        foreach (string clip in new[] { "walk", "run", "idle", "attack" }) clips.AddClip(new AnimationClip(clip), clip);
        Animal animal = g.AddComponent<Animal>();
        animal.TypeOfAnimal = kind;
        animal.walkRadius = 15;
        animal.walkAnim = new[] { "walk" };
        animal.runAnim = new[] { "run" };
        animal.idleAnim = new[] { "idle" };
        animal.attackAnim = "attack";
        animal.Skin = Add<SkinnedMeshRenderer>("Skin", g);
        // Each animal gets two materials named from its object name, for example "Deer_brown" and
        // "Deer_spotted".
        animal.Mats = new[] { new Material(name + "_brown"), new Material(name + "_spotted") };
    }

    static void Testing()
    {
        // The Testing scene holds only these two script objects.
        Make("GameController").AddComponent<testing_gameCnotroller>();
        Make("Tester").AddComponent<testing2>();
    }
}
