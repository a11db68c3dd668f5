using UnityEngine;

/// <summary>
/// Saved game-wide values.
/// </summary>
public static class GameConstants
{
    /// <summary>
    /// "Done" while the daily mission's countdown runs, "NotDone" until it is set.
    /// </summary>
    public static string getDailyMission()
    {
        return PlayerPrefs.GetString("DailyMission", "NotDone");
    }

    public static void setDailyMission(string value)
    {
        PlayerPrefs.SetString("DailyMission", value);
    }

    public static int getGameContracts()
    {
        return PlayerPrefs.GetInt("GameContracts");
    }
}
