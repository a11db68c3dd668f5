/*
 * Checks the mission result screen named GameUp. MissionResult seeds PlayerPrefs with a status
 * ("GameUp" or "GameOver"), a score of 1400, a bonus of 700, rewards and XP before the launch. The
 * tests then wait for the count-up and XP fill, press collect, double or continue, and check the
 * totals credited to PlayerPrefs.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class ResultTests
{
    static void MissionResult(string status, int xp = 10)
    {
        // The login time is written with the invariant culture, as in the menu tests, so it reads
        // back the same whatever the machine's culture.
        Launch.Prefs(("HasLogin", 0), ("LoginDayTime", System.DateTime.Now.ToString(CultureInfo.InvariantCulture)), ("GameStatus", status), ("PlayerGameScore", 1400),
            ("LevelBonus", 700), ("CashReward", 125), ("GoldReward", 5), ("XpReward", xp));
    }

    [Fact]
    public void MissionCompleteCountsUpFillsXpAndCollects()
    {
        using Launch game = new Launch(before: () => MissionResult("GameUp"));
        game.Do("wait 2");
        string counting = game.Find<GameUp>().ScoreTxt.text;
        // Two seconds in, the score must be partway between 0 and 1400 and the XP text part
        // filled, which shows both values count up.
        Assert.True(int.Parse(counting) > 0 && int.Parse(counting) < 1400, counting);
        Assert.Equal("4/100", game.Find<GameUp>().XPNeededTxt.text);
        game.Do("wait 8");
        string screen = game.Screen();
        Assert.Contains("Canvas/GameUp/Score/Value: \"1400\"", screen);
        Assert.Contains("Canvas/GameUp/Bonus/Value: \"700\"", screen);
        Assert.Contains("Canvas/GameUp/Reward/Cash: \"125\"", screen);
        Assert.Contains("Canvas/GameUp/Reward/XP: \"10/100\"", screen);
        // An XP of 10 against a target of 100 gives a fill of 0.10.
        Assert.Contains("Canvas/GameUp/Reward/XPBar: image - fill 0.10", screen);
        Assert.Contains("Canvas/GameUp/Collect: button", screen);
        Assert.Contains("Canvas/GameUp/DoubleReward: button", screen);
        Assert.Equal(Vector3.one, game.Find<GameUp>().DoubleRewardBtn.transform.localScale);

        game.Do("GameUp.collectReward");
        Assert.Equal((125, 5, 1400, 10), (PlayerPrefs.GetInt("total_cash"), PlayerPrefs.GetInt("total_gold"), PlayerPrefs.GetInt("total_score"), PlayerPrefs.GetInt("total_xp")));
        // Collecting adds each reward to its total and removes the result keys, so the screen is
        // not shown again.
        Assert.False(PlayerPrefs.HasKey("GameStatus") || PlayerPrefs.HasKey("CashReward"));
        Assert.DoesNotContain("GameUp", game.Screen());
    }

    [Fact]
    public void XpPastTheLevelTargetStillOffersCollect()
    {
        using Launch game = new Launch(before: () => MissionResult("GameUp", 310));
        game.Do("wait 160");
        string screen = game.Screen();
        // With 310 XP against this target, the display stops at the target, and Collect must still
        // appear.
        Assert.Contains("Canvas/GameUp/Reward/XP: \"300/300\"", screen);
        Assert.Contains("Canvas/GameUp/Collect: button", screen);
    }

    [Fact]
    public void DoubleRewardDoublesWhatIsShownAndCredited()
    {
        using Launch game = new Launch(before: () => MissionResult("GameUp"));
        // After doubling, cash 125 becomes 250, gold 5 becomes 10 and score 1400 becomes 2800.
        // Collect then credits the doubled amounts.
        game.Do("wait 10", "GameUp.doublerewardBtn", "wait 5");
        string screen = game.Screen();
        Assert.Contains("Canvas/GameUp/Reward/Cash: \"250\"", screen);
        Assert.Contains("Canvas/GameUp/Reward/Gold: \"10\"", screen);
        Assert.Contains("Canvas/GameUp/Score/Value: \"2800\"", screen);
        Assert.Contains("Canvas/GameUp/MessageBox/Box/Text: \"congrats! reward has been doubled.\"", screen);
        game.Do("GameUp.collectReward");
        Assert.Equal((250, 10, 2800), (PlayerPrefs.GetInt("total_cash"), PlayerPrefs.GetInt("total_gold"), PlayerPrefs.GetInt("total_score")));
    }

    [Fact]
    public void MessageTypesOutACharacterAtATime()
    {
        using Launch game = new Launch(before: () => MissionResult("GameUp"));
        game.Do("GameUp.doubleReward failed", "wait 0.5");
        string part = game.Find<MessageBoxSady>().messageBoxText.text;
        // Half a second in, between 3 and 6 characters of the failure message should be showing.
        // After three more seconds the whole message is there.
        Assert.True(part.Length >= 3 && part.Length <= 6 && "failed! reward can't be doubled.".StartsWith(part), part);
        game.Do("wait 3");
        Assert.Equal("failed! reward can't be doubled.", game.Find<MessageBoxSady>().messageBoxText.text);
    }

    [Fact]
    public void GameOverContinueCreditsTheBonus()
    {
        using Launch game = new Launch(before: () => MissionResult("GameOver"));
        game.Do("wait 5");
        string screen = game.Screen();
        Assert.Contains("Canvas/GameUp/Continue: button", screen);
        Assert.DoesNotContain("Canvas/GameUp/DoubleReward", screen);
        game.Do("GameUp.Continue");
        // A game over offers Continue and no double reward. Continue credits the 700 bonus as cash
        // and the 1400 score.
        Assert.Equal((700, 1400), (PlayerPrefs.GetInt("total_cash"), PlayerPrefs.GetInt("total_score")));
        Assert.DoesNotContain("GameUp", game.Screen());
    }
}
