using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// The play scene's HUD; the total coins are saved under "coins", the key prizes add to as well.
/// </summary>
public class GameUI : MonoBehaviour
{
    public static GameUI Instance;
    public Text missionText;
    public Text sessionCoinsText;
    public Text sessionKillsText;
    public Text scoreText;
    public Image vehicleCrosshairImage;
    public GameObject dailyRewardMenu;

    void Awake()
    {
        Instance = this;
    }

    public void IncreaseTotalCoins(int value)
    {
        PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins", 0) + value);
    }

    public void DecreaseTotalCoins(int value)
    {
        IncreaseTotalCoins(-value);
    }

    public void UpdateScoreLabel(int score)
    {
        scoreText.text = score.ToString();
    }

    public void SetDailyRewardMenuVisible(bool visible)
    {
        dailyRewardMenu.SetActive(visible);
    }

    public void ShowAd()
    {
        Advertisement.Show();
    }
}
