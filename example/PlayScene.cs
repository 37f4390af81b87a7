// Builds in code the play scene that its Unity scene file would hold. As Unity loads a scene, each
// object is made inactive, its fields are set, then it is activated; prefabs are never activated.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BehaviorDesigner.Runtime;
using DungeonArchitect;
using DungeonArchitect.Builders.SimpleCity;
using Opsive.ThirdPersonController;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Build fills every public field below, and the caller reads them back after the player loop has
/// run; other parts of the scene are reached by name or by component lookup.
/// </summary>
public class PlayScene
{
    /// <summary>
    /// The array index is the weapon's PrimaryItemType ID. Index 0 becomes the melee Axe, and each
    /// later index becomes a shootable weapon whose bullets get ID 10 plus the index, so the
    /// Shotgun (2) uses bullet type 12.
    /// </summary>
    public static readonly string[] WeaponNames = { "Axe", "Pistol", "Shotgun", "Assault Rifle", "Sniper Rifle", "Rocket Launcher" };
    /// <summary>Rows of the city grid from z = 0: R road, H house.</summary>
    public static readonly string[] CityMap = { "HRHHHH", "RRRRRH", "HRHHRH", "HRRRRH", "HRHHHH" };

    public GameUI ui;
    public GameObject player;
    public GameController game;
    public GameObject traffic;
    public SimpleCityDungeonModel city;
    public WonPrizeMenu prizeMenu;
    public Wallet wallet;
    public GameObject effects;

    /// <summary>
    /// Root and Prefab make each object inactive, and components and fields are set while nothing
    /// is active. Only at the end are the roots listed in loading switched on, in creation order,
    /// and prefabs never enter that list.
    /// </summary>
    public static PlayScene Build()
    {
        PlayScene scene = new PlayScene();
        // A 15 by 15 grid of points, with x and z stepping by 20 from -140 to 140, gives 225
        // vertices for the baked nav mesh.
        List<Vector3> walkable = new List<Vector3>();
        for (int x = -140; x <= 140; x += 20)
            for (int z = -140; z <= 140; z += 20)
                walkable.Add(new Vector3(x, 0, z));
        NavMesh.baked = new NavMeshTriangulation { vertices = walkable.ToArray() };

        GameObject camera = Root("Main Camera", new Vector3(0, 3, -8));
        // MainCamera is the tag that Camera.main looks for.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();

        // Child copies the parent's transform type, so every label and image under this
        // RectTransform root gets a RectTransform too.
        GameObject ui = Root("UI", default(Vector3), typeof(RectTransform));
        scene.ui = ui.AddComponent<GameUI>();
        scene.ui.missionText = Child("Mission", ui).AddComponent<Text>();
        scene.ui.sessionCoinsText = Child("Session Coins", ui).AddComponent<Text>();
        scene.ui.sessionKillsText = Child("Session Kills", ui).AddComponent<Text>();
        scene.ui.scoreText = Child("Score", ui).AddComponent<Text>();
        scene.ui.vehicleCrosshairImage = Child("Vehicle Crosshair", ui).AddComponent<Image>();
        // Children never enter loading, so this menu stays inactive when the UI root is switched
        // on; Program prints its activeSelf.
        scene.ui.dailyRewardMenu = Child("Daily Reward Menu", ui);
        scene.ui.dailyRewardMenu.SetActive(false);
        Button lockButton = Child("Lock Button", ui).AddComponent<Button>();
        lockButton.image = lockButton.gameObject.AddComponent<Image>();

        AchievementController achievements = Root("Achievements").AddComponent<AchievementController>();
        // Each of the ten public Counter fields gets a Counter saved under its own field name, so
        // totalKillsCounter adds to the PlayerPrefs int "totalKillsCounter".
        foreach (FieldInfo f in typeof(AchievementController).GetFields().Where(f => f.FieldType == typeof(AchievementController.Counter)))
            f.SetValue(achievements, new AchievementController.Counter { prefsName = f.Name });

        scene.player = Root("Player");
        scene.player.AddComponent<SkinnedMeshRenderer>();
        scene.player.AddComponent<CharacterHealth>();
        scene.player.AddComponent<RigidbodyCharacterController>();
        Inventory inventory = scene.player.AddComponent<Inventory>();
        scene.player.AddComponent<AnimatorMonitor>();
        scene.player.AddComponent<DriveVehicle>();
        SetupUpgrades upgrades = scene.player.AddComponent<SetupUpgrades>();
        SetPlayerSkin playerSkin = scene.player.AddComponent<SetPlayerSkin>();
        // This sets three upgrade levels with drive bonuses of 0, 10 and 20 percent, and three
        // skins whose meshes sit on hidden children; Program names the first skin whose mesh
        // object is active.
        upgrades.upgradeValues = new List<SetupUpgrades.UpgradeParams>();
        playerSkin.skins = new List<SetPlayerSkin.Skin>();
        for (int i = 0; i < 3; i++)
        {
            upgrades.upgradeValues.Add(new SetupUpgrades.UpgradeParams { driveIncreasePercent = 10 * i });
            playerSkin.skins.Add(new SetPlayerSkin.Skin { baseMaterial = Named<Material>("Base " + i), mesh = Mesh("Skin " + i, scene.player), material = Named<Material>("Skin " + i) });
        }

        GameController game = Root("GameController").AddComponent<GameController>();
        scene.game = game;
        game.player = scene.player;
        game.playerCenter = Child("Center", scene.player, Vector3.up);
        game.weaponItems = new List<GameController.WeaponItem>();
        // Starting ammo is listed by weapon index. The Axe at index 0 gets no WeaponItem, so
        // game.weaponItems holds five entries, beginning with the Pistol.
        int[] ammo = { 0, 12, 8, 30, 5, 2 };
        for (int i = 0; i < WeaponNames.Length; i++)
        {
            GameObject weapon = Child(WeaponNames[i], scene.player);
            Item item = i == 0 ? (Item)weapon.AddComponent<MeleeWeapon>() : weapon.AddComponent<ShootableWeapon>();
            item.ItemType = new PrimaryItemType { ID = i, name = WeaponNames[i] };
            item.ItemName = WeaponNames[i];
            if (i == 0)
                weapon.AddComponent<Rigidbody>();
            else
                game.weaponItems.Add(new GameController.WeaponItem { weaponType = (PrimaryItemType)item.ItemType, ammo = ammo[i], bulletsType = new ConsumableItemType { ID = 10 + i, name = WeaponNames[i] + " bullets" } });
        }
        // This gives one of item ID 0, the Axe, and equips it. It has to follow the loop, because
        // the Inventory looks for the item to equip among the player's children by ID.
        inventory.PickupItem(0, 1, true, false);

        GameObject enemy = Prefab("Enemy");
        enemy.AddComponent<SkinnedMeshRenderer>();
        enemy.AddComponent<CharacterHealth>();
        enemy.AddComponent<BehaviorTree>();
        enemy.AddComponent<NavMeshAgent>();
        enemy.AddComponent<Collider>().radius = 1;
        enemy.AddComponent<RandomEnemySkin>().skins = new List<RandomEnemySkin.Skin>
        {
            new RandomEnemySkin.Skin { mesh = Mesh("Hoodie", enemy), material = Named<Material>("Grey") },
            new RandomEnemySkin.Skin { mesh = Mesh("Jacket", enemy), material = Named<Material>("Black") },
        };
        // Min and max counts are equal in each wave, 2 in the first and 3 in the second; only the
        // second wave sets a life range, 30 to 40.
        game.waveSettings = new List<GameController.WaveLevelSettings>
        {
            new GameController.WaveLevelSettings { enemyPrefabs = new[] { enemy }, enemyMinCount = 2, enemyMaxCount = 2 },
            new GameController.WaveLevelSettings { enemyPrefabs = new[] { enemy }, enemyMinCount = 3, enemyMaxCount = 3, enemyMinLife = 30, enemyMaxLife = 40 },
        };
        game.respawnTime = 30;
        // weaponItems starts at the Pistol, so these are the Pistol and Shotgun pickups, in the
        // same order as the bullet counts 24 and 16 below.
        game.pickUpWeaponsPrefabs = new[] { Pickup(game.weaponItems[0]), Pickup(game.weaponItems[1]) };
        game.pickUpBulletsCount = new[] { 24, 16 };
        GameObject magnetCoin = Prefab("Coin");
        magnetCoin.layer = LayerMask.NameToLayer("Triggers");
        magnetCoin.AddComponent<Collider>();
        magnetCoin.AddComponent<MagnetItem>();
        game.pickUpItemPrefabs = new[] { magnetCoin, Prefab("Halo") };
        game.lockButton = lockButton;
        game.endWaveMessages = new[] { "Wave cleared!", "Well done!" };
        game.vehicleSpawnPoint = Root("Vehicle Spawn", new Vector3(6, 0, 0)).transform;
        GameObject rocket = Prefab("Rocket");
        rocket.AddComponent<Projectile>();
        rocket.AddComponent<Collider>();
        // Only the Bike gets BikeControl. The Gun Truck gets a hitscan assault rifle and the
        // Rocket Car fires the rocket prefab.
        game.vehiclePrefabs = new[]
        {
            Vehicle(Prefab("Police Car"), false, VehicleStatus.Player), Vehicle(Prefab("Taxi"), false, VehicleStatus.Player), Vehicle(Prefab("Bike"), true, VehicleStatus.Player),
            Gun(Vehicle(Prefab("Gun Truck"), false, VehicleStatus.Player), VehicleGun.GunType.AssaultRifle, null),
            Gun(Vehicle(Prefab("Rocket Car"), false, VehicleStatus.Player), VehicleGun.GunType.Projectile, rocket),
        };

        // Unlike the player vehicle prefabs, the traffic car is made by Root, so it is activated
        // with the scene, placed 20 units along z.
        scene.traffic = Vehicle(Root("Traffic Car"), false, VehicleStatus.AI);
        scene.traffic.transform.position = new Vector3(0, 0, 20);
        RandomVehicleColor color = scene.traffic.AddComponent<RandomVehicleColor>();
        // This collects the MeshRenderer on the Body child that Vehicle added, so it must come
        // after the Vehicle call.
        color.renderers = scene.traffic.GetComponentsInChildren<MeshRenderer>();
        color.materials = new[] { Named<Material>("Red"), Named<Material>("Blue"), Named<Material>("Yellow") };

        scene.city = Root("DungeonSimpleCity").AddComponent<SimpleCityDungeonModel>();
        // The grid is 6 by 5: the first dimension is x, the row length, and the second is z, the
        // row count.
        scene.city.Cells = new SimpleCityCell[CityMap[0].Length, CityMap.Length];
        for (int x = 0; x < CityMap[0].Length; x++)
            for (int z = 0; z < CityMap.Length; z++)
                scene.city.Cells[x, z] = new SimpleCityCell { CellType = CityMap[z][x] == 'R' ? SimpleCityCellType.Road : SimpleCityCellType.House };
        Root("DungeonSimpleCity Items").AddComponent<DungeonSceneProviderData>();

        // The CanvasGroup starts at alpha 0 and not interactable, which is the opposite of what
        // BaseMenu.Show sets.
        scene.prizeMenu = Root("Prize Menu").AddComponent<WonPrizeMenu>();
        CanvasGroup group = scene.prizeMenu.gameObject.AddComponent<CanvasGroup>();
        group.alpha = 0;
        group.interactable = false;
        scene.prizeMenu.prizeValueLabel = Child("Prize Value", scene.prizeMenu.gameObject).AddComponent<Text>();
        scene.prizeMenu.prizeIcon = Child("Prize Icon", scene.prizeMenu.gameObject).AddComponent<Image>();
        // These are seven sprites in this order, each a new Sprite that carries only its name.
        scene.prizeMenu.prizeSprites = new[] { "halo", "multiplier", "magnet", "aidkit", "gear", "shield", "coins" }.Select(Named<Sprite>).ToArray();
        scene.wallet = Root("Wallet").AddComponent<Wallet>();
        // Wallet.UpdateValue writes into the Text on its own object, so the Text has to sit beside
        // it.
        scene.wallet.gameObject.AddComponent<Text>();

        // The effects sit 50 units along z. Program reads them back with GameObject.Find, which
        // matches by name and sees only active objects, so these names need to stay unique.
        scene.effects = Root("Effects", new Vector3(0, 0, 50));
        Child("Rotator", scene.effects).AddComponent<CFX_AutoRotate>().rotation = new Vector3(0, 90, 0);
        GameObject looped = Child("Looped", scene.effects);
        looped.AddComponent<ParticleSystem>();
        looped.AddComponent<CFX_AutoStopLoopedEffect>().effectDuration = 1;
        looped.AddComponent<CFX_Demo_Translate>().speed = 3;
        GameObject burst = Child("Burst", scene.effects);
        burst.AddComponent<CFX_AutodestructWhenNoChildren>();
        Child("Spark", burst).AddComponent<ParticleSystem>();
        Child("Random Dir", scene.effects).AddComponent<CFX_Demo_RandomDir>();
        GameObject orbit = Child("Orbit Camera", scene.effects, new Vector3(0, 0, -10));
        orbit.AddComponent<Camera>();
        orbit.AddComponent<CFX_Demo_RotateCamera>().rotationCenter = scene.effects.transform;
        CFX_InspectorHelp help = Child("Help", scene.effects).AddComponent<CFX_InspectorHelp>();
        help.Locked = true;
        help.Title = "Looped effect";
        GameObject threadFix = Child("Thread Fix", scene.effects);
        threadFix.AddComponent<CFX_ShurikenThreadFix>();
        Child("Smoke", threadFix).AddComponent<ParticleSystem>();

        // Each root is activated in creation order, together with its children. Clearing the
        // static list leaves it empty for the next Build.
        foreach (GameObject root in loading)
            root.SetActive(true);
        loading.Clear();
        return scene;
    }

    static readonly List<GameObject> loading = new List<GameObject>();

    /// <summary>A scene object, activated once the whole scene is set up.</summary>
    static GameObject Root(string name, Vector3 position = default(Vector3), params System.Type[] components)
    {
        // The object starts inactive like a prefab; only being listed in loading gets it activated
        // at the end of Build.
        GameObject root = Prefab(name, components);
        root.transform.position = position;
        loading.Add(root);
        return root;
    }

    static GameObject Prefab(string name, params System.Type[] components)
    {
        // The object is deactivated right after it is made, so components added later get no Awake
        // or OnEnable until it is activated.
        GameObject prefab = new GameObject(name, components);
        prefab.SetActive(false);
        return prefab;
    }

    static GameObject Child(string name, GameObject parent, Vector3 position = default(Vector3))
    {
        // The child is created active but under an inactive root, so it becomes active in the
        // hierarchy only with that root. Passing the parent's transform type gives a RectTransform
        // parent a RectTransform child.
        GameObject child = new GameObject(name, parent.transform.GetType());
        child.transform.SetParent(parent.transform);
        // This is set after SetParent, so the position is relative to the parent, for example
        // Vector3.up for the player's Center.
        child.transform.localPosition = position;
        return child;
    }

    static T Named<T>(string name) where T : Object, new()
    {
        // T needs a public parameterless constructor; Named<Material>("Red") gives a Material
        // whose only set field is its name.
        return new T { name = name };
    }

    /// <summary>A skin mesh, hidden until a skin script shows it.</summary>
    static SkinnedMeshRenderer Mesh(string name, GameObject parent)
    {
        GameObject mesh = Child(name, parent);
        mesh.SetActive(false);
        return mesh.AddComponent<SkinnedMeshRenderer>();
    }

    static GameObject Pickup(GameController.WeaponItem weapon)
    {
        // The pickup is named after the weapon, for example "Pistol Pickup". It holds one of that
        // weapon and 10 of its bullets type, which is ID 11 for the Pistol.
        GameObject pickup = Prefab(weapon.weaponType.name + " Pickup");
        pickup.AddComponent<ItemPickup>().ItemList = new[]
        {
            new Inventory.ItemAmount { ItemType = weapon.weaponType, Amount = 1 },
            new Inventory.ItemAmount { ItemType = weapon.bulletsType, Amount = 10 },
        };
        return pickup;
    }

    /// <summary>
    /// The vehicle is returned itself so that calls can nest, as in Gun(Vehicle(Prefab(...)), ...).
    /// A bike gets BikeControl, any other vehicle VehicleControl, and each gets a Body child with a
    /// MeshRenderer.
    /// </summary>
    static GameObject Vehicle(GameObject vehicle, bool bike, VehicleStatus status)
    {
        vehicle.AddComponent<Rigidbody>();
        vehicle.AddComponent<CarComponents>();
        vehicle.AddComponent<ExplodeCar>();
        vehicle.AddComponent<AIVehicle>().vehicleStatus = status;
        if (bike)
            vehicle.AddComponent<BikeControl>();
        else
            vehicle.AddComponent<VehicleControl>();
        vehicle.AddComponent<Health>();
        GameObject body = Child("Body", vehicle);
        body.AddComponent<MeshRenderer>();
        body.AddComponent<VehicleOptimizer>();
        return vehicle;
    }

    /// <summary>
    /// The VehicleGun goes on the vehicle itself, with a Gun child one unit up as its weapon root
    /// and a Fire Point two units ahead of that child.
    /// </summary>
    static GameObject Gun(GameObject vehicle, VehicleGun.GunType type, GameObject projectile)
    {
        GameObject root = Child("Gun", vehicle, Vector3.up);
        root.AddComponent<AudioSource>();
        VehicleGun gun = vehicle.AddComponent<VehicleGun>();
        gun.weaponRoot = root;
        gun.type = type;
        // This uses Unity's object truth test, so the Rocket Car gets 2 and the Gun Truck, which
        // is passed null, gets 0.2.
        gun.fireRate = projectile ? 2 : 0.2f;
        gun.m_HitscanImpactLayers = LayerMask.GetMask("Default");
        Transform firePoint = Child("Fire Point", root, new Vector3(0, 0, 2)).transform;
        // Both private fields get the same fire point. If VehicleGun has no field of a given name,
        // GetField returns null and SetValue throws.
        foreach (string field in new[] { "m_FirePoint", "projectileRotationPoint" })
            typeof(VehicleGun).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(gun, firePoint);
        typeof(VehicleGun).GetField("m_Projectile", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(gun, projectile);
        return vehicle;
    }
}
