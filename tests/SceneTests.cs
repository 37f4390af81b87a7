/*
 * Checks scene setup after Play.Start: the seeded city's tree grid, random enemy skins and traffic
 * colours, the saved player skin and its upgrades, the vehicle optimizer and the won-prize menu.
 * It reads components, materials and PlayerPrefs.
 */
using System;
using System.Linq;
using Opsive.ThirdPersonController;
using UnityEngine;
using Xunit;

public class SceneTests
{
    [Fact]
    public void TreeRulesAllowTreesAwayFromJunctionsWithTheirSideInTheGrid()
    {
        PlayScene scene = Play.Start();
        // The grid comes from the city built with Play.Start's seed 7, so any change to seeding or
        // generation changes the expected rows.
        Assert.Equal(new[] { ".#LL.L", ".B##B.", "R#BB#L", "#B##B.", "R#RR.." }, Program.TreeMap(scene.city));
    }

    [Fact]
    public void RandomEnemySkinShowsOneSkinWithItsMaterial()
    {
        Play.Start();
        foreach (RandomEnemySkin enemy in UnityEngine.Object.FindObjectsOfType<RandomEnemySkin>())
        {
            // Single requires exactly one active skin mesh per enemy, and Assert.Same checks that
            // the renderers hold that skin's material instance.
            RandomEnemySkin.Skin shown = enemy.skins.Single(s => s.mesh.gameObject.activeSelf);
            Assert.Same(shown.material, shown.mesh.material);
            Assert.Same(shown.material, enemy.GetComponent<SkinnedMeshRenderer>().material);
        }
    }

    [Fact]
    public void RandomVehicleColorPaintsAllRenderersAlike()
    {
        PlayScene scene = Play.Start();
        RandomVehicleColor color = scene.traffic.GetComponent<RandomVehicleColor>();
        Assert.Contains(color.renderers[0].material, color.materials);
        // Every renderer shares the first renderer's material, which is one of the listed
        // materials.
        Assert.All(color.renderers, r => Assert.Same(color.renderers[0].material, r.material));
    }

    [Fact]
    public void PlayerSkinShowsTheSavedSkinAndSetSkinDoesNotSave()
    {
        PlayScene scene = Play.Start("skin=2");
        SetPlayerSkin skin = scene.player.GetComponent<SetPlayerSkin>();
        string Shown() => skin.skins.Single(s => s.mesh.gameObject.activeSelf).mesh.name;
        Assert.Equal("Skin 2", Shown());
        Assert.Equal("Base 2", scene.player.GetComponent<SkinnedMeshRenderer>().material.name);
        skin.SetSkin(0);
        Assert.Equal("Skin 0", Shown());
        // SetSkin changes what is shown but leaves the saved skin at 2.
        Assert.Equal(2, PlayerPrefs.GetInt("skin"));
    }

    [Fact]
    public void SetupUpgradesRaiseTheChosenSkinsStatsAndGiveItsDriveBonus()
    {
        PlayScene scene = Play.Start("skin=2", "skin2speed=3", "skin2health=2", "skin2armor=3", "skin0health=4");
        CharacterHealth health = scene.player.GetComponent<CharacterHealth>();
        // Speed level 3 on skin 2 gives a drive bonus of 20 and a root motion multiplier of 1.3.
        // skin0health=4 belongs to another skin.
        Assert.Equal(20, scene.player.GetComponent<SetupUpgrades>().getDriveSpeedPrecentage());
        Assert.Equal(1.3f, scene.player.GetComponent<RigidbodyCharacterController>().RootMotionSpeedMultiplier, 4);
        // Health level 2 gives 150 health, and armor level 3 gives a shield of 75.
        Assert.Equal(150, health.CurrentHealth);
        Assert.Equal(75, health.CurrentShield);
    }

    [Fact]
    public void VehicleOptimizerFreezesUnseenTrafficButNotThePlayersVehicle()
    {
        PlayScene scene = Play.Start();
        GameObject car = scene.traffic, own = scene.player.GetComponent<DriveVehicle>().vehicle;
        Assert.False(car.GetComponent<Rigidbody>().isKinematic);
        // At z −50, after one frame, the traffic car turns kinematic and its control, AI,
        // components and explode scripts are switched off. The player's vehicle keeps running.
        car.transform.position = own.transform.position = new Vector3(0, 0, -50);
        Engine.Frame();
        Assert.True(car.GetComponent<Rigidbody>().isKinematic);
        Assert.False(car.GetComponent<VehicleControl>().enabled || car.GetComponent<AIVehicle>().enabled || car.GetComponent<CarComponents>().enabled || car.GetComponent<ExplodeCar>().enabled);
        Assert.False(own.GetComponent<Rigidbody>().isKinematic);
        Assert.True(own.GetComponent<VehicleControl>().enabled);
        // Back at z 20, the traffic car is restored after one frame.
        car.transform.position = new Vector3(0, 0, 20);
        Engine.Frame();
        Assert.False(car.GetComponent<Rigidbody>().isKinematic);
        Assert.True(car.GetComponent<VehicleControl>().enabled);
    }

    [Fact]
    public void WonPrizeMenuAwardsShowsAndDoublesThePrize()
    {
        // A last_bonus of now keeps the daily reward out of the saved values.
        PlayScene scene = Play.Start("last_bonus=" + Convert.ToString(DateTime.Now));
        WonPrizeMenu menu = scene.prizeMenu;
        menu.ShowInStore(scene.wallet);
        string prize = menu.prizeIcon.sprite.name;
        int value = int.Parse(menu.prizeValueLabel.text);
        Assert.Equal(1, menu.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(value, PlayerPrefs.GetInt(prize));
        Assert.Equal(value, PlayerPrefs.GetInt("session_" + prize));
        Assert.Equal(PlayerPrefs.GetInt("coins").ToString(), scene.wallet.GetComponent<UnityEngine.UI.Text>().text);
        // DoublePrize doubles the label and both saved values.
        menu.DoublePrize();
        Assert.Equal((2 * value).ToString(), menu.prizeValueLabel.text);
        Assert.Equal(2 * value, PlayerPrefs.GetInt(prize));
        Assert.Equal(2 * value, PlayerPrefs.GetInt("session_" + prize));
    }
}
