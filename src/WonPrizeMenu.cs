/*
 * A menu that grants a random prize each time it is shown. It adds the amount to a saved counter
 * and to a matching session_ counter, shows the value and icon, and remembers the prize so
 * DoublePrize can grant it again. ShowInStore also keeps a Wallet, which DoublePrize refreshes
 * when one is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class WonPrizeMenu : BaseMenu
{
    public Text prizeValueLabel;
    public Image prizeIcon;
    public Sprite[] prizeSprites;

    int currentPrizeValue;
    string currentPrizePrefsName = string.Empty;
    Wallet wallet;

    void Start()
    {
        menuCG = GetComponent<CanvasGroup>();
    }

    public override void Show()
    {
        base.Show();
        GetRandomPrize();
    }

    public void ShowInStore(Wallet _wallet)
    {
        Show();

        wallet = _wallet;
        wallet.UpdateValue();
    }

    void GetRandomPrize()
    {
        // rand is 0..99, so each branch's chance equals its count of values: halo and multiplier
        // 1% each; magnet, aidkit and gear 3% each; shield 2%; then coins 250 at 45%, 500 at 30%,
        // 1000 at 10% and 2500 at 2%.
        int rand = Random.Range(0, 100);

        if(rand ==0)
        AddPrize("halo", 1, prizeSprites[0]);
        else if (rand == 1)
            AddPrize("multiplier", 1, prizeSprites[1]);
        else if (rand >= 2 && rand <= 4)
            AddPrize("magnet", 1, prizeSprites[2]);
        else if (rand >= 5 && rand <= 7)
            AddPrize("aidkit", 1, prizeSprites[3]);
        else if (rand >= 8 && rand <= 10)
            AddPrize("gear", 1, prizeSprites[4]);
        else if (rand >= 11 && rand <= 12)
            AddPrize("shield", 1, prizeSprites[5]);

        else if (rand >= 13 && rand <= 57)
            AddPrize("coins", 250, prizeSprites[6]);
        else if (rand >= 58 && rand <= 87)
            AddPrize("coins", 500, prizeSprites[6]);
        else if (rand >= 88 && rand <= 97)
            AddPrize("coins", 1000, prizeSprites[6]);
        else if (rand >= 98 && rand <= 99)
            AddPrize("coins", 2500, prizeSprites[6]);
    }

    void AddPrize(string playerPrefsName, int value, Sprite prizeSprite)
    {
        /*Normal*/
        PlayerPrefs.SetInt(playerPrefsName, PlayerPrefs.GetInt(playerPrefsName, 0) + value);
        /*Session*/
        PlayerPrefs.SetInt("session_" + playerPrefsName, PlayerPrefs.GetInt("session_" + playerPrefsName, 0) + value);

        prizeValueLabel.text = value.ToString();
        prizeIcon.sprite = prizeSprite;

        currentPrizePrefsName = playerPrefsName;
        currentPrizeValue = value;
    }

    public void DoublePrize()
    {
        prizeValueLabel.text = (currentPrizeValue * 2).ToString();

        // Adds the stored value once more, so the totals hold twice the prize while the label
        // shows the doubled figure. Each further call adds another share.
        PlayerPrefs.SetInt(currentPrizePrefsName, PlayerPrefs.GetInt(currentPrizePrefsName, 0) + currentPrizeValue);
        PlayerPrefs.SetInt("session_" + currentPrizePrefsName, PlayerPrefs.GetInt("session_" + currentPrizePrefsName, 0) + currentPrizeValue);

        if (wallet)
            wallet.UpdateValue();

    }
}
