using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Menu canvas controller: shows one menu panel at a time, and keeps the saved cash, gold, score
/// and XP totals in PlayerPrefs keys "total_cash", "total_gold", "total_score" and "total_xp".
/// </summary>
public class GameController : MonoBehaviour
{
    public GameObject popup;
    public Text cashTxt;
    public GameObject UnlockMission;
    public GameObject[] Menus;
    public GameObject[] Tasks;
    public int currentLvl;
    public int nextTargetXp;

    string currentMenu = "MainMenu";
    string previousMenu;

    // Ready in Awake, since other scripts read the level and target in their Start.
    void Awake()
    {
        currentLvl = PlayerPrefs.GetInt("current_level", 1);
        nextTargetXp = currentLvl * 100;
        ShowCash();
    }

    void ShowCash()
    {
        cashTxt.text = PlayerPrefs.GetInt("total_cash").ToString();
    }

    public void OpenMenu(string name)
    {
        previousMenu = currentMenu;
        ShowMenu(name);
    }

    /// <summary>
    /// Returns to the panel shown before, or to the main menu when there is none.
    /// </summary>
    public void Back()
    {
        ShowMenu(previousMenu ?? "MainMenu");
        previousMenu = null;
    }

    void ShowMenu(string name)
    {
        currentMenu = name;
        foreach (GameObject menu in Menus)
        {
            menu.SetActive(menu.name == name);
        }
    }

    public void OpenTask(string name)
    {
        foreach (GameObject task in Tasks)
        {
            task.SetActive(task.name == name);
        }
    }

    public void UpdateCash(int amount)
    {
        PlayerPrefs.SetInt("total_cash", PlayerPrefs.GetInt("total_cash") + amount);
        ShowCash();
    }

    public void UpdateGold(int amount)
    {
        PlayerPrefs.SetInt("total_gold", PlayerPrefs.GetInt("total_gold") + amount);
        ShowCash();
    }

    public void UpdateScore(int amount)
    {
        PlayerPrefs.SetInt("total_score", PlayerPrefs.GetInt("total_score") + amount);
        ShowCash();
    }

    /// <summary>
    /// Each level needs 100 XP times its number; XP left over counts toward the next one.
    /// </summary>
    public void UpdateXP(int amount)
    {
        int xp = PlayerPrefs.GetInt("total_xp") + amount;
        while (xp >= nextTargetXp)
        {
            xp -= nextTargetXp;
            currentLvl++;
            nextTargetXp = currentLvl * 100;
        }
        PlayerPrefs.SetInt("total_xp", xp);
        PlayerPrefs.SetInt("current_level", currentLvl);
        ShowCash();
    }

    public bool buyFromCash(int price)
    {
        if (PlayerPrefs.GetInt("total_cash") < price)
        {
            return false;
        }
        UpdateCash(-price);
        return true;
    }

    public bool buyFromGold(int price)
    {
        if (PlayerPrefs.GetInt("total_gold") < price)
        {
            return false;
        }
        UpdateGold(-price);
        return true;
    }
}
