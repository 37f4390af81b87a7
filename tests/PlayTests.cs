/*
 * Plays the scene through GameController and its UI, starting each test from Play.Start with
 * chosen saved values. The tests check coins, score, waves, pickups, upgrades, boosters, revives,
 * aiming and vehicle fire by reading scene objects and PlayerPrefs. With no last_bonus saved, a
 * daily reward of 1000 coins is paid at start, and several coin totals below include it.
 */
using System.Linq;
using BehaviorDesigner.Runtime;
using DungeonArchitect;
using Opsive.ThirdPersonController;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests
{
    [Fact]
    public void LevelStartFadesTheMessageAndSwitchesOffTheCityGenerator()
    {
        // double_coins=1 doubles the base multiplier, which shows as "(2x)" beside zero session
        // coins.
        PlayScene scene = Play.Start("double_coins=1");
        Text mission = scene.ui.missionText;
        Assert.Equal("Kill All Enemies", mission.text);
        // The message is fully opaque at 1.2 s and gone by 6.3 s. By then the city generator
        // object and its provider data have been removed.
        Engine.Run(1.1f);
        Assert.Equal(1, mission.color.a, 3);
        Engine.Run(5.1f);
        Assert.Equal(0, mission.color.a, 3);
        Assert.Null(GameObject.Find("DungeonSimpleCity"));
        Assert.Empty(Object.FindObjectsOfType<DungeonSceneProviderData>());
        Assert.Equal("0 (2x)", scene.ui.sessionCoinsText.text);
    }

    [Fact]
    public void FirstStartPaysTheDailyReward()
    {
        PlayScene scene = Play.Start();
        Assert.Equal(1000, PlayerPrefs.GetInt("coins"));
        Assert.True(scene.ui.dailyRewardMenu.activeSelf);
    }

    [Fact]
    public void KillingTheWavePaysRewardsAndBringsTheNextTwoSecondsLater()
    {
        PlayScene scene = Play.Start();
        CharacterHealth[] wave = Play.LiveEnemies();
        // The first wave has two enemies with 10 to 20 max health, 80 to 300 units from the
        // player, and their tree variable holds the player.
        Assert.Equal(2, wave.Length);
        Assert.All(wave, e => Assert.InRange(e.MaxHealth, 10, 20));
        Assert.All(wave, e => Assert.InRange(Vector3.Distance(e.transform.position, scene.player.transform.position), 80, 300));
        Assert.Same(scene.player, wave[0].GetComponent<BehaviorTree>().GetVariable("Doug").GetValue());
        Play.KillWave();
        // Two kills at 50 coins each make 100, and both kill counters and the kills label count
        // two.
        Assert.Equal(100, scene.game.sessionCoins);
        Assert.Equal("2", scene.ui.sessionKillsText.text);
        Assert.Equal(2, PlayerPrefs.GetInt("stickKillsCounter"));
        Assert.Equal(2, PlayerPrefs.GetInt("totalKillsCounter"));
        Assert.Contains(scene.ui.missionText.text, scene.game.endWaveMessages);
        // The next wave arrives between 1.9 s and 2.1 s after the last kill.
        Engine.Run(1.9f);
        Assert.Empty(Play.LiveEnemies());
        Engine.Run(0.2f);
        Assert.Equal(2, Play.LiveEnemies().Length);
    }

    [Fact]
    public void PickupsSpawnByKindAndComeBackAfterTheRespawnTime()
    {
        PlayScene scene = Play.Start();
        Respawner[] pickups = Object.FindObjectsOfType<Respawner>();
        float Distance(Respawner r) => Vector3.Distance(r.transform.position, scene.player.transform.position);
        Respawner[] weapons = pickups.Where(p => p.GetComponent<ItemPickup>()).ToArray();
        // Weapon pickups carry 24 and 16 in their second item and lie within 135 units of the
        // player; every other pickup lies at least 105 away.
        Assert.Equal(new[] { 24, 16 }, weapons.Select(w => w.GetComponent<ItemPickup>().ItemList[1].Amount));
        Assert.All(weapons, w => Assert.True(Distance(w) <= 135));
        Assert.All(pickups.Except(weapons), p => Assert.True(Distance(p) >= 105));
        GameObject taken = weapons[0].gameObject;
        taken.SetActive(false);
        // A pickup that was taken comes back between 29.9 s and 30.1 s later.
        Engine.Run(29.9f);
        Assert.False(taken.activeSelf);
        Engine.Run(0.2f);
        Assert.True(taken.activeSelf);
    }

    [Fact]
    public void ScoreGrowsEachSecondAndWithRewardsWhileAllowed()
    {
        PlayScene scene = Play.Start();
        Engine.Run(1.05f);
        // Start's 0.1 s plus 1.05 s passes one whole second, worth 10 points. A kill adds 250,
        // five times its 50 coins, so the score becomes 260.
        Assert.Equal(10, scene.game.score);
        scene.game.AddKillReward();
        Assert.Equal("260", scene.ui.scoreText.text);
        // With canAddScore false, neither the passing seconds nor a kill reward add anything.
        scene.game.canAddScore = false;
        Engine.Run(1.05f);
        scene.game.AddKillReward();
        Assert.Equal(260, scene.game.score);
    }

    [Fact]
    public void KillingAPeacefulPersonCostsFailValue()
    {
        PlayScene scene = Play.Start();
        Play.KillWave();
        // The penalty of 50 comes off both the session coins and the saved coins: 1000 + 100 − 50
        // = 1050.
        scene.game.DecreaseScore();
        Assert.Equal(50, scene.game.sessionCoins);
        Assert.Equal(1050, PlayerPrefs.GetInt("coins"));
        Assert.Equal("Don't kill  peaceful people! -50 coins", scene.ui.missionText.text);
    }

    [Fact]
    public void WeaponUpgradesRaiseDamageAndAmmo()
    {
        PlayScene scene = Play.Start("weapon=1", "weapon1damage=2", "weapon1ammo=2", "weapon0damage=1");
        Inventory inventory = scene.player.GetComponent<Inventory>();
        // The saved damage levels raise the hitscan damage and the melee damage. The selected
        // pistol replaces the axe within 0.3 s.
        Assert.Equal(15, scene.player.GetComponentInChildren<ShootableWeapon>().m_HitscanDamageAmount);
        Assert.Equal(12.5f, scene.player.GetComponentInChildren<MeleeWeapon>().m_DamageAmount);
        Assert.Equal("Axe", inventory.GetCurrentItem(typeof(PrimaryItemType)).ItemName);
        Engine.Run(0.3f);
        Assert.Equal("Pistol", inventory.GetCurrentItem(typeof(PrimaryItemType)).ItemName);
        Assert.Equal(18, inventory.GetItemCount(scene.game.weaponItems[0].bulletsType));
    }

    [Fact]
    public void SavedVehicleSpawnsWithItsUpgrades()
    {
        PlayScene scene = Play.Start("vehicle=3", "vehicle3speed=2", "vehicle3damage=1", "vehicle3health=1", "vehicle3armor=2", "vehicle3ammo=2", "weapon3ammo=3");
        GameObject vehicle = scene.player.GetComponent<DriveVehicle>().vehicle;
        Assert.Equal("Gun Truck(Clone)", vehicle.name);
        Assert.Equal(scene.game.vehicleSpawnPoint.position, vehicle.transform.position);
        // From the default of 100 in VehicleUpgrades, 150 is a total raise of 50%. That matches
        // one UpgradePower(50) call; two compounding raises of 25% would give 156.25.
        Assert.Equal(150, vehicle.GetComponent<VehicleControl>().power);
        Assert.Equal(150, vehicle.GetComponent<VehicleControl>().damage);
        Assert.Equal(150, vehicle.GetComponent<Health>().CurrentHealth);
        Assert.Equal(150, vehicle.GetComponent<Health>().CurrentShield);
        Assert.Equal(104, vehicle.GetComponent<VehicleGun>().ammo);
    }

    [Fact]
    public void BoostersShieldPullCoinsAndAddSavedValues()
    {
        PlayScene scene = Play.Start();
        GameController game = scene.game;
        game.SetShieldBoosterEnabled(true);
        // The shield booster makes both the player and its vehicle invincible.
        Assert.True(scene.player.GetComponent<CharacterHealth>().Invincible);
        Assert.True(scene.player.GetComponent<DriveVehicle>().vehicle.GetComponent<Health>().Invincible);

        Transform coin = Object.FindObjectsOfType<MagnetItem>().Single().transform;
        Vector3 start = coin.position;
        game.SetMagnetBoosterEnabled(true);
        Engine.Run(0.5f);
        // The magnet pulls the only coin 30 units in 0.5 s, which is 60 units per second.
        Assert.Equal(30, Vector3.Distance(start, coin.position), 2);
        // Entering the car puts the coin back at its start, and switching the magnet off does the
        // same.
        game.SetPlayerInCar(true);
        Engine.Run(0.5f);
        Assert.Equal(start, coin.position);
        game.SetPlayerInCar(false);
        Engine.Run(0.5f);
        game.SetMagnetBoosterEnabled(false);
        Assert.Equal(start, coin.position);

        game.UpdateXBooster();
        Assert.Equal("0 (2x)", scene.ui.sessionCoinsText.text);
        // AddBonus adds to the saved value, so 2 + 2 = 4.
        game.AddBonus("magnet", 2);
        game.AddBonus("magnet", 2);
        game.AddAchievementReward("halo", 3);
        Assert.Equal(4, PlayerPrefs.GetInt("magnet"));
        Assert.Equal(3, PlayerPrefs.GetInt("halo"));
    }

    [Fact]
    public void DeathAndReviveSpendHalosAndFreeTheStickLater()
    {
        PlayScene scene = Play.Start("halo=3");
        CharacterHealth health = scene.player.GetComponent<CharacterHealth>();
        Rigidbody stick = scene.player.GetComponentInChildren<MeleeWeapon>().GetComponent<Rigidbody>();
        Engine.Press(KeyCode.I);
        Engine.Frame();
        Assert.Equal(0, health.CurrentHealth);
        Assert.True(stick.isKinematic);
        Assert.True(scene.game.hasEnoughHalos());
        scene.game.Revive();
        Assert.Equal(100, health.CurrentHealth);
        // The first revive costs one halo (3 to 2). The stick is freed between 2.9 s and 3.1 s
        // after it.
        Assert.Equal(2, PlayerPrefs.GetInt("halo"));
        Engine.Run(2.9f);
        Assert.True(stick.isKinematic);
        Engine.Run(0.2f);
        Assert.False(stick.isKinematic);
        // The second revive takes the saved halos from 2 to 0.
        scene.game.Revive();
        Assert.False(scene.game.hasEnoughHalos());
        Assert.Equal(0, PlayerPrefs.GetInt("halo"));
    }

    [Fact]
    public void LockTargetButtonTogglesAiming()
    {
        PlayScene scene = Play.Start();
        RigidbodyCharacterController controller = scene.player.GetComponent<RigidbodyCharacterController>();
        scene.game.LockTargetButtonEvent();
        Assert.True(controller.Aiming);
        scene.game.LockTargetButtonEvent();
        Assert.False(controller.Aiming);
        scene.game.LockTargetButtonEvent();
        scene.game.DisableLockTarget();
        Assert.False(controller.Aiming);
    }

    [Fact]
    public void VehicleFireDamagesATargetInFrontOfTheGun()
    {
        PlayScene scene = Play.Start("vehicle=3", "vehicle3ammo=1");
        Health health = Play.Target();
        Engine.Frame();
        scene.game.SetVehicleFireEnabled(true);
        Engine.Run(0.2f);
        // The target at (6, 1, 10) takes one 7-point hit within 0.2 s and reaches 0 within 4 more
        // seconds; the kill counts in copCarKillsCounter.
        Assert.Equal(93, health.CurrentHealth);
        Engine.Run(4);
        Assert.Equal(0, health.CurrentHealth);
        Assert.True(PlayerPrefs.GetInt("copCarKillsCounter") >= 1);
    }
}
