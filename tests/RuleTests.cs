/*
 * Checks the game's numeric rules: wave sizes and rewards, kill reward and score, the penalty cap,
 * the coin multiplier, daily reward timing, vehicle gun ammo and fire rate, and the prize draw.
 * Each test drives GameController or the menus after Play.Start and reads fields, UI texts and
 * PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Opsive.ThirdPersonController;
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void WaveSettingsAdvanceEverySecondWaveAndTheRewardStopsGrowingAtTheCap()
    {
        PlayScene scene = Play.Start();
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        // Console output is captured so the ads can be counted by the "[ad shown]" lines that
        // Advertisement.Show logs.
        Console.SetOut(log);
        List<int> sizes = new List<int>(), rewards = new List<int>();
        for (int wave = 0; wave < 12; wave++)
        {
            sizes.Add(Play.LiveEnemies().Length);
            int coins = scene.game.sessionCoins;
            Play.KillWave();
            // Coins per kill for this wave are the session's gain divided by the wave size.
            rewards.Add((scene.game.sessionCoins - coins) / sizes[wave]);
            Engine.Run(2.1f);
        }
        Console.SetOut(console);
        // Waves grow from 2 to 3 enemies at the third wave. The reward rises by 10 per wave from
        // 50 and stops at 150, and 4 ads are shown in 12 waves.
        Assert.Equal(new[] { 2, 2, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3 }, sizes);
        Assert.Equal(new[] { 50, 60, 70, 80, 90, 100, 110, 120, 130, 140, 150, 150 }, rewards);
        Assert.Equal(4, log.ToString().Split("[ad shown]").Length - 1);
    }

    [Fact]
    public void KillRewardGrowsWithWaveAndMultiplierAndScoresFiveTimes()
    {
        PlayScene scene = Play.Start();
        scene.game.UpdateXBooster();
        Play.KillWave();
        Engine.Run(2.1f);
        int score = scene.game.score;
        // With the 2x multiplier, the first wave paid 2 × 50 × 2 = 200. One kill in the second
        // wave pays 60 × 2 = 120, which makes 320 coins and adds 5 × 120 to the score.
        Play.LiveEnemies()[0].Damage(1000, Vector3.zero, Vector3.zero, null, null);
        Assert.Equal("+120 coins", scene.ui.missionText.text);
        Assert.Equal(320, scene.game.sessionCoins);
        Assert.Equal(score + 600, scene.game.score);
    }

    [Fact]
    public void DecreaseScoreTakesOnlyWhatTheSessionHolds()
    {
        PlayScene scene = Play.Start();
        scene.game.sessionCoins = 30;
        // The penalty of 50 is capped at the 30 held, leaving 0 in the session and 1000 − 30 = 970
        // saved.
        scene.game.DecreaseScore();
        Assert.Equal(0, scene.game.sessionCoins);
        Assert.Equal(970, PlayerPrefs.GetInt("coins"));
        Assert.Equal("0", scene.ui.sessionCoinsText.text);
    }

    [Theory]
    [InlineData(0, "(2x) (3x) (4x) (4x)")]
    [InlineData(1, "(4x) (6x) (8x) (8x)")]
    public void XBoosterStepsUpThreeTimesOnTheBase(int doubleCoins, string labels)
    {
        PlayScene scene = Play.Start("double_coins=" + doubleCoins);
        string shown = string.Join(" ", Enumerable.Range(0, 4).Select(i =>
        {
            scene.game.UpdateXBooster();
            // Substring(2) drops the leading "0 ". Each label is a step of 2, 3, 4 and then 4
            // again, times a base of 1 or 2.
            return scene.ui.sessionCoinsText.text.Substring(2);
        }));
        Assert.Equal(labels, shown);
        Assert.Equal(4, PlayerPrefs.GetInt("cur_mult"));
        Assert.Equal(-1, PlayerPrefs.GetInt("next_mult"));
    }

    [Theory]
    [InlineData(23, 0)]
    [InlineData(25, 1000)]
    public void DailyRewardNeedsAFullDay(int hoursAgo, int reward)
    {
        // Only a last_bonus at least a full day old pays 1000 and resets last_bonus to now. A
        // last_bonus 23 hours old pays nothing and leaves it unchanged.
        PlayScene scene = Play.Start("last_bonus=" + Convert.ToString(DateTime.Now.AddHours(-hoursAgo)));
        Assert.Equal(reward, PlayerPrefs.GetInt("coins"));
        Assert.Equal(reward > 0, scene.ui.dailyRewardMenu.activeSelf);
        Assert.Equal(reward > 0, (DateTime.Now - Convert.ToDateTime(PlayerPrefs.GetString("last_bonus"))).TotalHours < 1);
    }

    [Fact]
    public void VehicleGunNeedsAmmoAndWaitsItsFireRate()
    {
        PlayScene scene = Play.Start("vehicle=3");
        VehicleGun gun = scene.player.GetComponent<DriveVehicle>().getVehicleGun();
        Health health = Play.Target();
        scene.game.SetVehicleFireEnabled(true);
        Engine.Run(1);
        // With no ammo level saved, the gun has 0 ammo and does no damage.
        Assert.Equal(100, health.CurrentHealth);
        gun.SetAmmo(3);
        Assert.Equal(0, gun.ammo);
        gun.ammo = 10;
        Engine.Run(1);
        // 10 rounds over one second fire 5 shots of 7 damage each, leaving 65 health and 5 rounds.
        Assert.Equal(100 - 5 * 7, health.CurrentHealth);
        Assert.Equal(5, gun.ammo);
    }

    [Fact]
    public void ProjectileGunFiresRocketsAndTheCrosshairFollowsTheBarrel()
    {
        PlayScene scene = Play.Start("vehicle=4", "vehicle4ammo=1");
        VehicleGun gun = scene.player.GetComponent<DriveVehicle>().getVehicleGun();
        Transform crosshair = scene.ui.vehicleCrosshairImage.transform;
        gun.SetGunEnabled(true);
        scene.game.SetVehicleFireEnabled(true);
        Engine.Run(2);
        GameObject rocket = GameObject.Find("Rocket(Clone)");
        Assert.Equal(1, gun.ammo);
        Assert.True(rocket.transform.position.z > 4);
        // The crosshair's x is the barrel point's viewport x in pixels, measured from the screen
        // centre; a viewport x of 0.5 gives 0.
        Assert.Equal(Screen.width * Camera.main.WorldToViewportPoint(new Vector3(6, 1, 3)).x - Screen.width / 2f, crosshair.localPosition.x, 2);
    }

    [Fact]
    public void EveryPrizeMatchesItsLabelAndSavedValues()
    {
        PlayScene scene = Play.Start("last_bonus=" + Convert.ToString(DateTime.Now));
        Dictionary<string, int> won = new Dictionary<string, int>();
        for (int draw = 0; draw < 300; draw++)
        {
            scene.prizeMenu.Show();
            string prize = scene.prizeMenu.prizeIcon.sprite.name;
            int value = int.Parse(scene.prizeMenu.prizeValueLabel.text);
            Assert.Contains(value, prize == "coins" ? new[] { 250, 500, 1000, 2500 } : new[] { 1 });
            won[prize] = won.GetValueOrDefault(prize) + value;
        }
        Assert.Equal(7, won.Count);
        // A last_bonus of now pays no daily reward, so each saved value and each session_ value
        // equals the total drawn for that prize.
        Assert.All(won, w => Assert.Equal(w.Value, PlayerPrefs.GetInt(w.Key)));
        Assert.All(won, w => Assert.Equal(w.Value, PlayerPrefs.GetInt("session_" + w.Key)));
    }
}
