/*
 * Drives the menu scene through the Launch helper. Tests seed PlayerPrefs in the before callback,
 * send text commands with Do (a component and method name with arguments, "wait" with seconds, or
 * "quit"), then check the Screen text dump, the Output log, PlayerPrefs and the active scene.
 * Shown checks whether a named object is active, and InCulture runs code under a different number
 * and date format. A second Launch with keepPrefs: true is expected to see what the first one
 * stored, which is how settings, the daily bonus and the unlock notice are tested across restarts.
 */
using System;
using System.Globalization;
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    [Fact]
    public void LaunchShowsTheHighestUnlockedPrimaryLevel()
    {
        using Launch game = new Launch(before: () => Launch.Prefs(("GlasgowPrimary_LevelComp", 4)));
        // Waits one second so the mission card has been filled in before the screen is read.
        game.Do("wait 1");
        string screen = game.Screen();
        Assert.Contains("Canvas/MissionCard/Season: \"Glasgow\"", screen);
        // A LevelComp of 4 is expected to put level 3 on the card, one below the stored value.
        Assert.Contains("Canvas/MissionCard/Level: \"3/10\"", screen);
        Assert.Contains("Canvas/MissionCard/Objective: \"Hunt a bear that attacks the village\"", screen);
        Assert.Contains("Canvas/MissionCard/Time: \"00:03:30\"", screen);
        Assert.Contains("Canvas/MissionCard/Gold: \"10\"", screen);
        Assert.Contains("Canvas/MissionCard/Cash: \"250\"", screen);
        Assert.Contains("Canvas/MissionCard/Gun: \"M4\"", screen);
        Assert.Contains("Canvas/MissionCard/GunImage: image M4", screen);
    }

    [Fact]
    public void ObjectiveTypesOutOneCharacterAtATime()
    {
        using Launch game = new Launch();
        game.Do("wait 0.3");
        string part = game.Find<UIManager>().OBJECTIVE.text;
        // After 0.3 seconds the text must be a non-empty proper prefix of the full objective,
        // which shows the text is revealed in steps and not set all at once.
        Assert.True(part.Length > 0 && part.Length < 20 && "Hunt 2 deer before the time runs out".StartsWith(part), part);
    }

    static void InCulture(string name, Action run)
    {
        // The culture is saved first and restored in finally, so a failing assertion cannot leave
        // later tests running under the wrong culture.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo(name);
        try { run(); } finally { CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void LevelTimeReadsTheSameInEveryCulture()
    {
        XmlDocument level = new XmlDocument();
        level.LoadXml("<Level><time>90.5</time></Level>");
        // German writes decimals with a comma, so reading "90.5" with the current culture would
        // not give 90.5. The assertion holds only if the level time is read the same way in every
        // culture.
        InCulture("de-DE", () => Assert.Equal(90.5f, new GameDataReader.Levels(level.DocumentElement).LevelTime));
    }

    [Fact]
    public void DailyBonusIsCollectedOncePerDay()
    {
        InCulture("en-US", () =>
        {
            using Launch first = new Launch();
            // The trailing newline tells an enabled button apart from "button (disabled)", which
            // begins with the same text.
            Assert.Contains("Canvas/DailyBonus/Day1: button\n", first.Screen());
            Assert.Contains("Canvas/DailyBonus/Day2: button (disabled)", first.Screen());
            first.Do("DailyBonusUiController.RewardCollected_Day1");
            string screen = first.Screen();
            Assert.Contains("Canvas/Cash: \"50\"", screen);
            Assert.Contains("Canvas/DailyBonus/Day1: button (disabled)", screen);
            Assert.Contains("Canvas/DailyBonus/Day1/Collected: image collected", screen);
            // Output also collects sound events, so the coin sound can be checked as text.
            Assert.Contains("[sound] coins", first.Output);
            first.Do("quit");
        });
        // The second launch runs under en-GB, which puts the day before the month, while the first
        // ran under en-US. The bonus stays hidden only if the stored login time reads back as the
        // same day.
        InCulture("en-GB", () =>
        {
            using Launch sameDay = new Launch(keepPrefs: true);
            Assert.DoesNotContain("DailyBonus", sameDay.Screen());
        });
        // Setting the login time 25 hours back simulates the next day, so Day2 should be offered
        // while Day1 stays marked as collected.
        using (Launch nextDay = new Launch(keepPrefs: true, () => Launch.Prefs(("LoginDayTime", DateTime.Now.AddHours(-25).ToString(CultureInfo.InvariantCulture)))))
        {
            Assert.Contains("Canvas/DailyBonus/Day2: button\n", nextDay.Screen());
            Assert.Contains("Canvas/DailyBonus/Day1/Collected: image collected", nextDay.Screen());
        }
    }

    [Fact]
    public void DailyBonusWrapsAfterDaySeven()
    {
        using Launch game = new Launch(before: () => Launch.Prefs(("HasLogin", 0), ("CurrentGiftCollected", 6), ("LoginDayTime", DateTime.Now.AddDays(-2).ToString(CultureInfo.InvariantCulture))));
        // CurrentGiftCollected 6 with a login two days back offers the seventh gift. Collecting it
        // should credit 500 cash and reset the counter to 0, so the cycle starts again at day one.
        game.Do("DailyBonusUiController.RewardCollected_Day7");
        Assert.Equal(500, PlayerPrefs.GetInt("total_cash"));
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentGiftCollected"));
    }

    static bool Shown(string name)
    {
        // activeInHierarchy is false when any parent is inactive, so a panel inside a hidden
        // parent counts as not shown.
        foreach (GameObject g in Engine.Objects) if (g.name == name && g.activeInHierarchy) return true;
        return false;
    }

    [Fact]
    public void MainMenuButtonsOpenTheirPanelsAndGrant()
    {
        using Launch game = new Launch();
        (string button, string panel)[] opens =
        {
            ("StorePage", "StorePage"), ("SkinPage", "SkinPage"), ("MissionSelection", "MissionSelection"),
            ("play_to_levels", "SeasonSelection"), ("game_tasks", "DailyTasks"), ("GunStore", "GunStore"), ("settings", "Settings")
        };
        // Each button must show its panel and hide MainMenu, and back_to_main must bring the main
        // title back before the next pair runs.
        foreach ((string button, string panel) in opens)
        {
            game.Do("ButtonClickActions.actionOfButton " + button);
            Assert.True(Shown(panel), button);
            Assert.False(Shown("MainMenu"), button);
            game.Do("ButtonClickActions.actionOfButton back_to_main");
            Assert.Contains("Canvas/MainMenu/Title", game.Screen());
        }
        // Inside Tasks, achievements and daily_tasks switch between the two tabs, so only one of
        // them is shown at a time.
        game.Do("ButtonClickActions.actionOfButton game_tasks");
        Assert.Contains("Canvas/Tasks/DailyTasks/Title", game.Screen());
        game.Do("ButtonClickActions.actionOfButton achievements");
        Assert.Contains("Canvas/Tasks/GameAch/Title", game.Screen());
        Assert.DoesNotContain("DailyTasks", game.Screen());
        game.Do("ButtonClickActions.actionOfButton daily_tasks");
        Assert.True(Shown("DailyTasks") && !Shown("GameAch"));
        // Back from the GunStore opened inside Tasks is expected to return to Tasks and not to the
        // main menu. A second back then reaches MainMenu.
        game.Do("ButtonClickActions.actionOfButton GunStore", "ButtonClickActions.actionOfButton back");
        Assert.True(Shown("Tasks"));
        game.Do("ButtonClickActions.actionOfButton back");
        Assert.True(Shown("MainMenu"));

        // Each grant button is pressed once: cash gives 50, gold 100 and xp 10. The unknown name
        // "nothing" must change nothing and leave MainMenu shown.
        game.Do("ButtonClickActions.actionOfButton cash", "ButtonClickActions.actionOfButton gold", "ButtonClickActions.actionOfButton xp",
            "ButtonClickActions.actionOfButton energy", "ButtonClickActions.actionOfButton nothing");
        Assert.Equal((50, 100, 10), (PlayerPrefs.GetInt("total_cash"), PlayerPrefs.GetInt("total_gold"), PlayerPrefs.GetInt("total_xp")));
        Assert.True(Shown("MainMenu"));

        game.Do("ButtonClickActions.actionOfButton rateus");
        // Opening the rating page is checked through the "[url]" line in Output.
        Assert.Contains("[url] https://play.google.com/store/apps/details?id=com.hunting.game", game.Output);
        game.Do("ButtonClickActions.actionOfButton leaderboard");
        // Leaderboard loads the scene at build index 3, and the menu Canvas should no longer
        // exist.
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Assert.False(Shown("Canvas"));
    }

    [Fact]
    public void MistypedValuesAreAnsweredAndTheGameGoesOn()
    {
        using Launch game = new Launch();
        // Two commands carry text where a number belongs. Each should produce one "not a value"
        // line, and the cash command after them must still run.
        game.Do("MessageBoxSady.UpdateMessage well done", "wait x", "ButtonClickActions.actionOfButton cash");
        Assert.Contains("not a value: well done\nnot a value: x\n", game.Output);
        Assert.Equal(50, PlayerPrefs.GetInt("total_cash"));
    }

    [Fact]
    public void ClickSoundFollowsTheSoundSetting()
    {
        using Launch game = new Launch();
        game.Do("ButtonClickActions.actionOfButton settings");
        Assert.Contains("[sound] click", game.Output);
        game.Do("ButtonClickActions.setSound false");
        // Recording the output length first means only the output of the next command is searched.
        int before = game.Output.Length;
        game.Do("ButtonClickActions.actionOfButton back");
        Assert.DoesNotContain("[sound] click", game.Output.Substring(before));
    }

    [Fact]
    public void PlayStartsAtOnceUntilALevelIsCompleted()
    {
        // With no completed level stored, Play goes straight to GamePlay and Level_Completed reads
        // "NotSet". Once it is "1", Play stays in Menu and opens MissionSelection.
        using (Launch first = new Launch())
        {
            first.Do("ButtonClickActions.PlayButtonPressed");
            Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
            Assert.Equal("NotSet", PlayerPrefs.GetString("Level_Completed"));
        }
        using (Launch later = new Launch(before: () => Launch.Prefs(("Level_Completed", "1"))))
        {
            later.Do("ButtonClickActions.PlayButtonPressed");
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            Assert.True(Shown("MissionSelection"));
        }
    }

    [Fact]
    public void SoundAndMusicSettingsAreKeptAcrossLaunches()
    {
        using (Launch first = new Launch())
        {
            // Music plays by default on a first launch. Switching it off must stop the source at
            // once, and the second launch must keep both toggles off.
            Assert.True(first.Find<ButtonClickActions>().MusicSource.isPlaying);
            first.Do("ButtonClickActions.setMusic false", "ButtonClickActions.setSound false");
            Assert.False(first.Find<ButtonClickActions>().MusicSource.isPlaying);
            first.Do("quit");
        }
        using (Launch second = new Launch(keepPrefs: true))
        {
            second.Do("ButtonClickActions.actionOfButton settings");
            Assert.Contains("Canvas/Settings/Sounds: toggle off", second.Screen());
            Assert.Contains("Canvas/Settings/Music: toggle off", second.Screen());
            Assert.False(second.Find<ButtonClickActions>().MusicSource.isPlaying);
            second.Do("ButtonClickActions.setMusic true");
            Assert.True(second.Find<ButtonClickActions>().MusicSource.isPlaying);
        }
    }

    [Fact]
    public void WatchVideoPopupAddsCashOnYesAndClosesOnNo()
    {
        using Launch game = new Launch();
        // Yes should add 100 cash and close the popup, and No should close it without paying, so
        // the total stays 100.
        game.Do("ButtonClickActions.actionOfButton PopUpBeforeVideo");
        Assert.Contains("Canvas/WatchVideo/Message: \"Watch Video and get reward of 100 Cash\"", game.Screen());
        game.Do("DialogBox.Yes");
        Assert.Contains("Canvas/Cash: \"100\"", game.Screen());
        Assert.DoesNotContain("WatchVideo", game.Screen());
        game.Do("ButtonClickActions.actionOfButton PopUpBeforeVideo", "DialogBox.No");
        Assert.DoesNotContain("WatchVideo", game.Screen());
        Assert.Equal(100, PlayerPrefs.GetInt("total_cash"));
    }

    [Fact]
    public void MissionBrowsingWrapsWithinUnlockedLevelsAndSwitchesSeries()
    {
        using Launch game = new Launch(before: () => Launch.Prefs(("GlasgowPrimary_LevelComp", 4)));
        UIManager ui = game.Find<UIManager>();
        // Only levels 1 to 3 are open with LevelComp 4. Next from 3 wraps to 1, prev from 1 wraps
        // to 3, and two more prevs go 3 to 2 to 1.
        game.Do("UIManager.nextLevel");
        Assert.Equal("1/10", ui.LEVEL.text);
        game.Do("UIManager.prevLevel");
        Assert.Equal("3/10", ui.LEVEL.text);
        game.Do("UIManager.prevLevel", "UIManager.prevLevel");
        Assert.Equal("1/10", ui.LEVEL.text);
        // Browsing also stores the chosen level, here 1, under GlasgowPrimary_Level.
        Assert.Equal(1, PlayerPrefs.GetInt("GlasgowPrimary_Level"));
        game.Do("UIManager.Draw Daily");
        // Draw Daily switches the series, shows the daily panel in place of the primary one, and
        // turns on the rotation tween only on the third effect's selector.
        Assert.Equal(("Daily", "1/3", "MP5"), (ui.SERIES.text, ui.LEVEL.text, ui.GUN.text));
        Assert.True(ui.DailyUIObj.activeSelf && !ui.PrimaryUIObj.activeSelf);
        Assert.True(ui.AllEffects[2].Selector.GetComponent<TweenRotation>().enabled);
        Assert.False(ui.AllEffects[0].Selector.GetComponent<TweenRotation>().enabled);
    }

    [Fact]
    public void LockedLevelAnswersWithTheLockedPopup()
    {
        using Launch game = new Launch();
        // No prefs are set, so level 5 is locked. PlayGame must answer with the popup and must not
        // leave the Menu scene.
        game.Do("UIManager.DrawUI Glasgow Primary 5");
        Assert.Equal("Locked", game.Find<UIManager>().LEVEL_STATUS.text);
        game.Do("UIManager.PlayGame");
        Assert.Contains("Canvas/PopUp(Clone)/Message: \"Can't go way!\"", game.Screen());
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PlayingAPrimaryLevelSavesItsSettingsAndLoadsTheGame()
    {
        using Launch game = new Launch(before: () => Launch.Prefs(("GlasgowPrimary_LevelComp", 3)));
        // PlayGame is expected to copy the card's rewards, time, target and enemy counts into
        // PlayerPrefs before it loads GamePlay, where an FPSPlayer must then exist.
        game.Do("UIManager.PlayGame");
        Assert.Equal((125 + 25 + 37, 6 + 1), (PlayerPrefs.GetInt("CashReward"), PlayerPrefs.GetInt("GoldReward")));
        Assert.Equal((15, 180f, "Rabbit"), (PlayerPrefs.GetInt("XpReward"), PlayerPrefs.GetFloat("GPTime"), PlayerPrefs.GetString("GPTarget")));
        Assert.Equal((0, 0, 1, 3), (PlayerPrefs.GetInt("GPChiefs"), PlayerPrefs.GetInt("GPCommandors"), PlayerPrefs.GetInt("GPRangers"), PlayerPrefs.GetInt("GPSoldiers")));
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        Assert.NotNull(game.Find<FPSPlayer>());
    }

    [Fact]
    public void SecondaryLevelsLoadTheGameToo()
    {
        using Launch game = new Launch();
        // Secondary levels go through the same PlayGame path, with their own cash reward.
        game.Do("UIManager.Draw Secondary", "UIManager.PlayGame");
        Assert.Equal(375, PlayerPrefs.GetInt("CashReward"));
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EquipOpensTheGunStoreOnTheRecommendedGun()
    {
        using Launch game = new Launch(before: () => Launch.Prefs(("GlasgowPrimary_LevelComp", 6)));
        // EquipAction opens the gun store on the gun recommended for the shown level, with that
        // gun's name, price and image.
        game.Do("UIManager.EquipAction");
        string screen = game.Screen();
        Assert.Contains("Canvas/GunStore/Name: \"Dragunov\"", screen);
        Assert.Contains("Canvas/GunStore/Price: \"2500\"", screen);
        Assert.Contains("Canvas/GunStore/GunImage: image Dragunov", screen);
    }

    [Fact]
    public void SecondaryUnlocksAfterSixPrimaryLevelsWithOneNotice()
    {
        using (Launch locked = new Launch())
        {
            // Secondary stays locked on a fresh start. With LevelComp 7 it opens and shows one
            // notice, and after a restart the button stays open with no notice.
            Assert.False(locked.Find<UIManager>().SecondaryMissionBtn.interactable);
        }
        using (Launch unlocked = new Launch(before: () => Launch.Prefs(("GlasgowPrimary_LevelComp", 7))))
        {
            Assert.True(unlocked.Find<UIManager>().SecondaryMissionBtn.interactable);
            Assert.Contains("Canvas/UnlockMission/Text: \"Secondary missions unlocked!\"", unlocked.Screen());
            unlocked.Do("quit");
        }
        using (Launch again = new Launch(keepPrefs: true))
        {
            Assert.True(again.Find<UIManager>().SecondaryMissionBtn.interactable);
            Assert.DoesNotContain("UnlockMission", again.Screen());
        }
    }

    [Fact]
    public void DailyMissionCountdownCountsTimeAwayAndResetsAtZero()
    {
        using (Launch game = new Launch(before: () => Launch.Prefs(("DailyMission", "Done"),
            ("DailyMissionTime", DateTime.Now.AddHours(-1).ToBinary().ToString()), ("DailyMissionRemainingTime", 7200f))))
        {
            // The countdown starts at 7200 seconds and one hour has passed since DailyMissionTime,
            // leaving 3600. About ten more seconds of waiting brings it near 3590, and the range
            // allows for timing slack.
            game.Do("ButtonClickActions.actionOfButton MissionSelection", "UIManager.Draw Daily", "wait 10");
            float left = game.Find<UIManager>().dailyMissionRemainingTime;
            Assert.InRange(left, 3585f, 3591f);
            Assert.Contains("Canvas/MissionSelection/DailyUI/DailyTime: \"00h:59m:", game.Screen());
        }
        using (Launch ending = new Launch(before: () => Launch.Prefs(("DailyMission", "Done"),
            ("DailyMissionTime", DateTime.Now.ToBinary().ToString()), ("DailyMissionRemainingTime", 3f))))
        {
            // With 3 seconds left, waiting 4 ends the countdown. The mission should go back to
            // "NotDone", the stored remaining time reset to a full day (86400 seconds), and the
            // label show zeros.
            ending.Do("wait 4");
            Assert.Equal("NotDone", GameConstants.getDailyMission());
            Assert.Equal(86400f, PlayerPrefs.GetFloat("DailyMissionRemainingTime"));
            Assert.Equal("00h:00m:00s", ending.Find<UIManager>().DAILY_TIME.text);
        }
    }

    [Fact]
    public void RemoveAdsPurchaseAnswersUnpaidUnlessATestPays()
    {
        using Launch game = new Launch();
        // The first purchase is answered as unpaid, so RemoveAds must not be stored. Setting
        // answerPaid makes the next answer paid.
        game.Do("UIManager.RemeveAds");
        Assert.Contains("[billing] remove_ads not paid", game.Output);
        Assert.False(PlayerPrefs.HasKey("RemoveAds"));
        AdsManager.Instance.answerPaid = true;
        game.Do("UIManager.RemeveAds");
        Assert.Equal("true", PlayerPrefs.GetString("RemoveAds"));
    }

    [Fact]
    public void XpMovesUpALevelEachTimeItReachesTheTarget()
    {
        using Launch game = new Launch();
        GameController gc = game.Find<GameController>();
        // The asserted values fit subtracting each target in turn from a target of 100 at level 1.
        // For 250, taking 100 leaves 150 at level 2 with a target of 200.
        gc.UpdateXP(250);
        Assert.Equal((2, 200, 150), (gc.currentLvl, gc.nextTargetXp, PlayerPrefs.GetInt("total_xp")));
        // Adding 550 gives 700. Taking 200 leaves 500 at level 3 (target 300), and taking 300
        // leaves 200 at level 4 (target 400).
        gc.UpdateXP(550);
        Assert.Equal((4, 400, 200), (gc.currentLvl, gc.nextTargetXp, PlayerPrefs.GetInt("total_xp")));
    }
}
