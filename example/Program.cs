// The start: does Unity's part for the play scene. Each key=value argument presets a saved value as the
// game's shop would have saved it; the scene is built, the player loop runs a few seconds, and what a
// player would see is printed.
using System;
using System.Linq;
using DungeonArchitect;
using Opsive.ThirdPersonController;
using UnityEngine;

public static class Program
{
    /// <summary>Saves each key=value: an int when it parses, else a string.</summary>
    public static void Preset(string[] args)
    {
        // Splitting with a limit of 2 keeps everything after the first '=', so "name=a=b" saves
        // "a=b" under "name". Arguments with no '=' are skipped.
        foreach (string[] pair in args.Select(a => a.Split('=', 2)).Where(p => p.Length == 2))
        {
            // For example, "coins=500" saves the int 500, while "skin=red" saves a string.
            if (int.TryParse(pair[1], out int number))
                PlayerPrefs.SetInt(pair[0], number);
            else
                PlayerPrefs.SetString(pair[0], pair[1]);
        }
    }

    public static void Main(string[] args)
    {
        // This runs before Build, so the saved values already exist when the scene's objects are
        // activated.
        Preset(args);
        PlayScene scene = PlayScene.Build();
        GameController game = scene.game;
        Engine.Run(3);

        Console.WriteLine();
        Console.WriteLine($"Mission text: \"{scene.ui.missionText.text}\", alpha {scene.ui.missionText.color.a:F2}");
        Console.WriteLine($"Coins: session {game.sessionCoins} (label \"{scene.ui.sessionCoinsText.text}\"), total {PlayerPrefs.GetInt("coins")}; daily reward menu shown: {scene.ui.dailyRewardMenu.activeSelf}");
        Console.WriteLine($"Score: {game.score}; kills: {game.kills}");
        // Every CharacterHealth except the player's counts as an enemy. FindObjectsOfType skips
        // inactive objects, so the enemy template is not listed.
        foreach (CharacterHealth enemy in UnityEngine.Object.FindObjectsOfType<CharacterHealth>().Where(h => h.gameObject != scene.player))
            Console.WriteLine($"Enemy {enemy.name}: health {enemy.CurrentHealth:F1} of {enemy.MaxHealth:F1}, {Vector3.Distance(enemy.transform.position, scene.player.transform.position):F0} m from the player");
        // Pickups are found through their Respawner. A pickup without an ItemPickup prints no
        // contents, and a Pistol Pickup would print "1 x Pistol, 10 x Pistol bullets".
        foreach (Respawner pickup in UnityEngine.Object.FindObjectsOfType<Respawner>())
        {
            ItemPickup items = pickup.GetComponent<ItemPickup>();
            string contents = items ? " holding " + string.Join(", ", items.ItemList.Select(i => i.Amount + " x " + i.ItemType.name)) : "";
            Console.WriteLine($"Pickup {pickup.name} at {pickup.transform.position}, {Vector3.Distance(pickup.transform.position, scene.player.transform.position):F0} m away{contents}");
        }

        // The player is expected to be driving: with no vehicle set, the following GetComponent
        // call throws.
        GameObject vehicle = scene.player.GetComponent<DriveVehicle>().vehicle;
        VehicleUpgrades drive = vehicle.GetComponent<VehicleUpgrades>();
        Health armor = vehicle.GetComponent<Health>();
        // GetComponentInChildren also checks the vehicle itself, where Gun puts the VehicleGun.
        // For the plain cars it gives null and the ammo part is left out.
        VehicleGun gun = vehicle.GetComponentInChildren<VehicleGun>();
        Console.WriteLine($"Vehicle {vehicle.name} at {vehicle.transform.position}: power {drive.power:F0}, damage {drive.damage:F0}, health {armor.CurrentHealth:F0}, shield {armor.CurrentShield:F0}" + (gun ? $", gun ammo {gun.ammo}" : ""));

        CharacterHealth health = scene.player.GetComponent<CharacterHealth>();
        Inventory inventory = scene.player.GetComponent<Inventory>();
        // With the Axe current, no WeaponItem matches, so item stays null and the weapon line
        // casts to MeleeWeapon instead of reporting bullets.
        Item weapon = inventory.GetCurrentItem(typeof(PrimaryItemType));
        GameController.WeaponItem item = game.weaponItems.FirstOrDefault(w => w.weaponType == weapon.ItemType);
        // First throws when no skin mesh object is active.
        string skin = scene.player.GetComponent<SetPlayerSkin>().skins.First(s => s.mesh.gameObject.activeSelf).mesh.name;
        Console.WriteLine($"Player: health {health.CurrentHealth:F0} of {health.MaxHealth:F0}, shield {health.CurrentShield:F0}, speed x{scene.player.GetComponent<RigidbodyCharacterController>().RootMotionSpeedMultiplier:F2}, drive bonus {scene.player.GetComponent<SetupUpgrades>().getDriveSpeedPrecentage()}%, {skin}");
        Console.WriteLine($"Weapon: {weapon.ItemName}" + (item != null ? $" with {inventory.GetItemCount(item.bulletsType)} bullets, damage {((ShootableWeapon)weapon).m_HitscanDamageAmount:F0}" : $", damage {((MeleeWeapon)weapon).m_DamageAmount:F0}"));
        Console.WriteLine($"Traffic car frozen: {scene.traffic.GetComponent<Rigidbody>().isKinematic}");

        Console.WriteLine("City (trees allowed: L left rule, R right rule, B both; # road, . house):");
        foreach (string row in TreeMap(scene.city))
            Console.WriteLine("  " + row);

        // GameObject.Find gives null when no active Burst exists, which the bool cast turns into
        // false.
        Console.WriteLine($"Effects: rotator yaw {GameObject.Find("Rotator").transform.eulerAngles.y:F0}; random dir {GameObject.Find("Random Dir").transform.eulerAngles}; "
            + $"looped effect playing {GameObject.Find("Looped").GetComponent<ParticleSystem>().isPlaying}, moving {GameObject.Find("Looped").GetComponent<CFX_Demo_Translate>().enabled}; "
            + $"burst alive {(bool)GameObject.Find("Burst")}; orbit camera at {GameObject.Find("Orbit Camera").transform.position}; "
            + $"help locked {GameObject.Find("Help").GetComponent<CFX_InspectorHelp>().Locked}; smoke playing {GameObject.Find("Smoke").GetComponent<ParticleSystem>().isPlaying}");
    }

    /// <summary>The city grid from its top row, asking each rule as the city generator asks them.</summary>
    public static string[] TreeMap(DungeonModel city)
    {
        // Each rule gets its own Random seeded with 0 for every cell, so one rule's draws never
        // shift the other's.
        SelectorRule left = new LeftTreeRule(), right = new RightTreeRule();
        // z runs from the last row down to 0, so the first string is the highest z.
        return Enumerable.Range(0, PlayScene.CityMap.Length).Reverse().Select(z => new string(PlayScene.CityMap[z].Select((cell, x) =>
        {
            PropSocket socket = new PropSocket { gridPosition = new IntVector(x, 0, z) };
            bool l = left.CanSelect(socket, new Matrix4x4(), city, new System.Random(0));
            bool r = right.CanSelect(socket, new Matrix4x4(), city, new System.Random(0));
            // B is chosen when both rules allow a tree, ahead of L or R. When neither rule allows
            // one, the cell itself shows: # for a road, . for a house.
            return l && r ? 'B' : l ? 'L' : r ? 'R' : cell == 'R' ? '#' : '.';
        }).ToArray())).ToArray();
    }
}
