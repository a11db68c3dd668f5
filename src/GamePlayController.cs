using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Kept across scenes; ends a game and takes the player back to the menu, where GameUp shows the
/// result.
/// </summary>
public class GamePlayController : MonoBehaviour
{
    public static GamePlayController instance = null;
    public static bool isOver;
    // Each prompt shows once a run.
    public static bool isShowRateus = true;
    public static bool isShowRemoveAds = true;

    /// <summary>
    /// The level being played, as UIManager saved it for the current season and series.
    /// </summary>
    public int level
    {
        get { return PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level"); }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Runs once however often it is started, until the result screen clears isOver.
    /// </summary>
    public IEnumerator OnGameOver()
    {
        if (isOver)
        {
            yield break;
        }
        isOver = true;
        PlayerPrefs.SetString("GameStatus", "GameOver");
        yield return new WaitForSeconds(2f);
        SceneManager.LoadScene("Menu");
    }
}
