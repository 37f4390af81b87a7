/*
 * Runs a wave-based combat session. On start it applies saved upgrade levels from PlayerPrefs to
 * the player's weapons, ammo and chosen vehicle, grants a daily reward, and spawns the first wave
 * of enemies and the respawning pickups at random NavMesh points. Each enemy's OnDeath event calls
 * DecreaseEnemies, which pays coins and score and bumps achievement counters according to how the
 * player was fighting. When the wave's count reaches zero, OnMissionEnd shows a message and spawns
 * the next wave two seconds later. Other scripts use the static Instance to toggle boosters,
 * revive the player, take coins away and report whether the player is driving.
 */
using Opsive.ThirdPersonController;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AI;
using DungeonArchitect;
using BehaviorDesigner.Runtime;
using System;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, not Awake, so it is null until this component's Start has run.
    /// </summary>
    public static GameController Instance;
    public GameObject player;
    public GameObject playerCenter;
    /// <summary>
    /// Wave tiers. CreateWave moves to the next entry every second wave and then stays on the last
    /// one.
    /// </summary>
    public List<WaveLevelSettings> waveSettings;
    /// <summary>
    /// Count of finished waves, used for tier stepping and kill rewards. OnMissionEnd caps it at
    /// maxWaves.
    /// </summary>
    private int currentWave = 0;
    private int currentWaveSettings = 0;
    /// <summary>
    /// Radius around the player used by GetSpawnPoint. Weapon pickups are placed inside it; enemies
    /// and other items are placed outside it.
    /// </summary>
    public float minEnemyDistance = 120;
    public float respawnTime = 300;
    public GameObject[] pickUpWeaponsPrefabs;
    /// <summary>
    /// Parallel to pickUpWeaponsPrefabs: entry i sets the bullet amount on weapon pickup i.
    /// </summary>
    public int[] pickUpBulletsCount;
    public GameObject[] pickUpItemPrefabs;
    public Button lockButton;
    public Color lockEnabledColor = Color.red;
    /// <summary>
    /// Overwritten in Start with the lock button's current image colour.
    /// </summary>
    public Color lockDisabledColor = Color.red;
    public string startMessage = "Kill All Enemies";
    public string[] endWaveMessages;
    public int rewardValue = 50;
    public int failValue = 50;
    private int maxWaves = 10;
    /// <summary>
    /// Enemies still alive in the current wave. CreateWave resets it and counts up once per spawned
    /// enemy.
    /// </summary>
    private int enemiesLeft = 3;
    private Text missionText;
    private Text coinsText;
    /// <summary>
    /// 1 by default, 2 with the saved double_coins flag, and up to 8 through UpdateXBooster.
    /// </summary>
    private int coinsMult = 1;
    [HideInInspector]
    public int kills;
    [HideInInspector]
    public int sessionCoins;
    [HideInInspector]
    public int halosNeeded = 1;
    /// <summary>
    /// Uncapped count of finished waves. An ad is shown after every third one.
    /// </summary>
    private int actualWave;
    private int misteryBoxes;
    private bool magnetEnabled;
    private float magnetRadius = 200f;
    private LayerMask magnetMask;
    [HideInInspector]
    public int score;
    [HideInInspector]
    public bool canAddScore = true;
    /// <summary>
    /// Time.time of the last per-second score award.
    /// </summary>
    private float timer;
    [HideInInspector]
    public bool shieldEnabled;
    [HideInInspector]
    public bool isPlayerInCar;
    public List<WeaponItem> weaponItems;
    public GameObject[] vehiclePrefabs; 
    public Transform vehicleSpawnPoint;
    public PlayerState playerState;
    /// <summary>
    /// Spawn point of the wave's first enemy. The other enemies of the wave are placed around it.
    /// </summary>
    private Vector3 firstPosition;
    /// <summary>
    /// A negative value means the NavMesh bounds have not been measured yet. GetSpawnPoint measures
    /// them once and caches the min and max corners.
    /// </summary>
    private float boundsSize = -Mathf.Infinity;
    private Vector3 minBoundsPoint;
    private Vector3 maxBoundsPoint;
    /// <summary>
    /// True while a delayed stick change is pending. Calls that arrive during that time are
    /// dropped.
    /// </summary>
    private bool isStickDelayed;
    /// <summary>
    /// Number of UpdateXBooster calls so far; it selects the next multiplier step.
    /// </summary>
    private int xUsed;

    /// <summary>
    /// CreateWave spawns exactly enemyMinCount enemies per wave. Each enemy's health is drawn
    /// between enemyMinLife and enemyMaxLife.
    /// </summary>
    [Serializable]
    public class WaveLevelSettings
    {
        public GameObject[] enemyPrefabs;
        public int enemyMinCount = 2;
        public int enemyMaxCount = 2;
        public float enemyMinLife = 10f;
        public float enemyMaxLife = 20f;
        public int rewardBonus = 0;
    }

    /// <summary>
    /// The saved "weapon" index n selects entry n-1. ammo is the base amount before ammo upgrades
    /// are applied.
    /// </summary>
    [Serializable]
    public class WeaponItem
    {
        public PrimaryItemType weaponType;
        public int ammo = 100;
        public ConsumableItemType bulletsType;
    }

    /// <summary>
    /// Chooses which achievement counter DecreaseEnemies increments on a kill.
    /// </summary>
    public enum PlayerState{Walk,DrivePoiceCar,DriveStolenCar}

    void Awake()
    {
        // Damage upgrades are applied in Awake, before any Start method runs.
        InitWeaponDamage();
    }

    // Use this for initialization
    void Start()
    {
        QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
        Instance = this;
        // UI references must be taken before ShowMessage, which tweens missionText.
        missionText = GameUI.Instance.missionText;
        coinsText = GameUI.Instance.sessionCoinsText;
        lockDisabledColor = lockButton.image.color;
        ShowMessage(startMessage, 5f);
        CreateWave();
        CreateItems();
        // Runs after CreateWave and CreateItems, so all spawn points have already been sampled
        // from the NavMesh.
        GameObject.Find("DungeonSimpleCity").SetActive(false);
        foreach (var dun in FindObjectsOfType<DungeonSceneProviderData>())
        {
            Destroy(dun.GetComponent<DungeonSceneProviderData>());
        }
        CheckDailyReward();
        if (PlayerPrefs.GetInt("double_coins", 0) == 1)
        {
            coinsMult = 2;
        }
        // With double_coins set, the text reads e.g. "0 (2x)".
        coinsText.text = sessionCoins + getMultiplierUI();

        magnetMask = LayerMask.GetMask("Triggers");
        timer = Time.time;
        // The weapon and its bullets are added to the inventory only after a 0.3 second wait.
        StartCoroutine(InitAmmunitions(0.3f));
        InitVehicles();
    }

    IEnumerator InitAmmunitions(float delay)
    {
        yield return new WaitForSeconds(delay);
        InitPlayerAmmunition();
    }

    /// <summary>
    /// A saved weapon index of 0 upgrades only melee weapons. Each damage level adds 25% of the
    /// base. Example: base 20 at level 2 gives 20 + 20*25*2/100 = 30. Melee weapons use the
    /// weapon0damage level in the same way.
    /// </summary>
    void InitWeaponDamage()
    {
        int index = PlayerPrefs.GetInt("weapon", 0);
        if (index > 0)
        {

            int weaponDamageIndex = PlayerPrefs.GetInt("weapon" + index + "damage", 0);
            // Only weapons whose ItemType matches the selected weaponItems entry are upgraded.
            foreach (var w in player.GetComponentsInChildren<ShootableWeapon>())
            {

                if (w.ItemType == weaponItems[index - 1].weaponType)
                {

                    w.m_HitscanDamageAmount += w.m_HitscanDamageAmount * 25 * weaponDamageIndex / 100;
                }
            }
        }

        int stickDamageIndex = PlayerPrefs.GetInt("weapon0damage", 0);

        foreach (var w in player.GetComponentsInChildren<MeleeWeapon>())
        {
            w.m_DamageAmount += w.m_DamageAmount * 25 * stickDamageIndex / 100;

        }



    }

    /// <summary>
    /// Gives the selected weapon and its bullets. Each ammo level adds 25% of the base, rounded.
    /// Example: base 100 at level 3 gives 100 + 75 = 175.
    /// </summary>
    void InitPlayerAmmunition()
    {
        int index = PlayerPrefs.GetInt("weapon", 0);
        if (index > 0)
        {
            int weaponDamageIndex = PlayerPrefs.GetInt("weapon" + index + "damage", 0);
            int weaponAmmoIndex = PlayerPrefs.GetInt("weapon" + index + "ammo", 0);
            int ammo = weaponItems[index - 1].ammo + Mathf.RoundToInt(weaponItems[index - 1].ammo * 25f * weaponAmmoIndex / 100f);

            Debug.Log("ammo" + ammo);
            player.GetComponent<Inventory>().PickupItem(weaponItems[index - 1].weaponType.ID, 1, true, false);
            player.GetComponent<Inventory>().PickupItem(weaponItems[index - 1].bulletsType.ID, ammo, true, false);

        }
    }

    /// <summary>
    /// The saved vehicle index indexes vehiclePrefabs directly, so 0 is a real vehicle. Each speed
    /// level adds 25 and each damage level adds 50 to the values passed on. Each health level adds
    /// 50% of base health. The shield is 50% of the upgraded health per armor level.
    /// </summary>
    void InitVehicles()
    {
        int vIndex = PlayerPrefs.GetInt("vehicle", 0);
        GameObject playerVehicle = Instantiate(vehiclePrefabs[vIndex], vehicleSpawnPoint.position, vehicleSpawnPoint.rotation);
        player.GetComponent<DriveVehicle>().vehicle = playerVehicle;
        int speedIndex = PlayerPrefs.GetInt("vehicle" + vIndex + "speed", 0);
        int healthIndex = PlayerPrefs.GetInt("vehicle" + vIndex + "health", 0);
        int armorIndex = PlayerPrefs.GetInt("vehicle" + vIndex + "armor", 0);
        int damageIndex = PlayerPrefs.GetInt("vehicle" + vIndex + "damage", 0);
        int ammoIndex = PlayerPrefs.GetInt("vehicle" + vIndex + "ammo", 0);

        Debug.Log(healthIndex+"sdsd"+armorIndex+" "+vIndex);


        // A vehicle without VehicleControl is treated as a bike and must carry BikeControl.
        if (playerVehicle.GetComponent<VehicleControl>())
        {
            playerVehicle.GetComponent<VehicleControl>().UpgradePower(25 * speedIndex);
            playerVehicle.GetComponent<VehicleControl>().UpgradeDamage(50 * damageIndex);
        }
        else
        {
            playerVehicle.GetComponent<BikeControl>().UpgradePower(25 * speedIndex);
            playerVehicle.GetComponent<BikeControl>().UpgradeDamage(50 * damageIndex);
        }

        // Only vehicles 3 and 4 get gun ammo. The gun gets the upgraded foot-weapon ammo
        // multiplied by the vehicle's own ammo level, so vehicle ammo level 0 gives 0 rounds.
        // Example: base 100 at weapon level 2 gives 150, and vehicle level 2 turns that into 300.
        if (playerVehicle.GetComponent<VehicleGun>())
        {
            if (vIndex == 3)
            {
                int weaponAmmoIndex = PlayerPrefs.GetInt("weapon" + 3 + "ammo", 0);
                // Each ammo level adds 25% of the base, rounded, as for the weapon on foot.
                int ammo = weaponItems[2].ammo + Mathf.RoundToInt(weaponItems[2].ammo * 25f * weaponAmmoIndex / 100f);
                ammo *= ammoIndex;
                playerVehicle.GetComponent<VehicleGun>().SetAmmo(ammo);
            }
            else if (vIndex == 4)
            {
                // Saved weapon 5 maps to weaponItems[4] by the same n-1 rule used for the weapon
                // on foot.
                int weaponAmmoIndex = PlayerPrefs.GetInt("weapon" + 5 + "ammo", 0);
                int ammo = weaponItems[4].ammo + Mathf.RoundToInt(weaponItems[4].ammo * 25f * weaponAmmoIndex / 100f);
                ammo *= ammoIndex;
                playerVehicle.GetComponent<VehicleGun>().SetAmmo(ammo);
            }
        }

        Health health = playerVehicle.GetComponent<Health>();
        // Example: MaxHealth 200 with health level 2 becomes 400. Armor level 1 then gives a
        // shield of 200.
        health.MaxHealth += health.MaxHealth * 50 * healthIndex / 100;
        health.MaxShield = health.MaxHealth * 50 * armorIndex / 100;
        // Both bars start full at their new maxima.
        health.SetHealthAmount(health.MaxHealth);
        health.SetShieldAmount(health.MaxShield);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.I))
        {
            player.GetComponent<CharacterHealth>().InstantDeath();
            SetStickKinematic(true);
        }

        // Every collider on the Triggers layer within magnetRadius must carry a MagnetItem,
        // because it is pulled toward the player. Pulling pauses while the player is in a car.
        if (magnetEnabled && !isPlayerInCar)
        {
            Collider[] hitColliders = Physics.OverlapSphere(player.transform.position, magnetRadius, magnetMask);
            foreach (Collider hit in hitColliders)
            {
                hit.GetComponent<MagnetItem>().Move(player.transform);
            }
        }

        AddScoreEachSecond();
    }

    void CreateWave()
    {
        // The tier advances when currentWave is 2, 4, 6, … Once currentWave is capped at maxWaves,
        // which is even, every later wave advances one more tier until the last entry is reached.
        if (currentWave != 0 && currentWave % 2 == 0 && currentWaveSettings < waveSettings.Count - 1)
        {
            currentWaveSettings++;
        }
        WaveLevelSettings setting = waveSettings[currentWaveSettings];
        enemiesLeft = 0;
        // The first enemy gets a random point away from the player, and the rest gather within
        // about 10 units of it.
        for (int i = 0; i < setting.enemyMinCount; i++)
        {
            Vector3 position = Vector3.zero;

            if (i == 0)
            {
                position = GetSpawnPoint(false);
                firstPosition = position;
            }
            else
            {
                position = getNearPosition(firstPosition, 10f);
            }


            int index = UnityEngine.Random.Range(0, setting.enemyPrefabs.Length);

            GameObject enemy = Instantiate(setting.enemyPrefabs[index]);
            float maxLife = UnityEngine.Random.Range(setting.enemyMinLife, setting.enemyMaxLife);
            enemy.GetComponent<CharacterHealth>().MaxHealth = maxLife;
            enemy.GetComponent<CharacterHealth>().SetHealthAmount(maxLife);
            // The behavior tree variables "Doug" and "Doug Center" receive the player and
            // playerCenter objects.
            enemy.GetComponent<BehaviorTree>().GetVariable("Doug").SetValue(player);
            enemy.GetComponent<BehaviorTree>().GetVariable("Doug Center").SetValue(playerCenter);

            // Height comes from the prefab's own position. Warp then places the agent without
            // pathing.
            position.y = setting.enemyPrefabs[index].transform.position.y;
            enemy.GetComponent<NavMeshAgent>().Warp(position);
            // Every spawned enemy reports its death here, so enemiesLeft reaches zero only after
            // the whole wave is dead.
            Opsive.ThirdPersonController.EventHandler.RegisterEvent(enemy, "OnDeath", DecreaseEnemies);
            enemiesLeft++;
        }
    }

    /// <summary>
    /// Cancels any running tween on the text so a new message replaces the old one. The text then
    /// fades in over 1 second and fades out over 1 second after time seconds.
    /// </summary>
    void ShowMessage(string text, float time)
    {
        if (missionText.gameObject.LeanIsTweening())
        {
            missionText.gameObject.LeanCancel();
        }
        Color color = missionText.color;
        color.a = 0f;
        missionText.color = color;

        missionText.text = text;

        LeanTween.alphaText(missionText.GetComponent<RectTransform>(), 1f, 1);
        LeanTween.alphaText(missionText.GetComponent<RectTransform>(), 0, 1).setDelay(time);
    }

    /// <summary>
    /// Weapon pickups are placed near the player and other items away from the player. Each pickup
    /// gets a Respawner that uses respawnTime.
    /// </summary>
    void CreateItems()
    {
        for (int i = 0; i < pickUpWeaponsPrefabs.Length; i++)
        {
            Vector3 position = GetSpawnPoint(true);
            GameObject item = Instantiate(pickUpWeaponsPrefabs[i]);

            position.y = pickUpWeaponsPrefabs[i].transform.position.y;
            item.transform.position = position;
            item.AddComponent<Respawner>().SetTime(respawnTime);
            foreach (Inventory.ItemAmount amount in item.GetComponent<ItemPickup>().ItemList)
            {
                // Only the first entry with an amount above 1 is treated as bullets and set to
                // pickUpBulletsCount[i].
                if (amount.Amount > 1)
                {
                    amount.Initialize(amount.ItemType, pickUpBulletsCount[i]);
                    break;
                }

            }
        }

        for (int i = 0; i < pickUpItemPrefabs.Length; i++)
        {
            Vector3 position = GetSpawnPoint(false);
            GameObject item = Instantiate(pickUpItemPrefabs[i]);
            position.y = pickUpItemPrefabs[i].transform.position.y;
            item.transform.position = position;
            item.AddComponent<Respawner>().SetTime(respawnTime);

        }
    }

    /// <summary>
    /// Picks a random point on the walkable NavMesh. It measures the axis-aligned bounds of all
    /// NavMesh vertices once, then keeps drawing random x and z inside those bounds until the
    /// distance test passes. The y used for that test is 0. The result is snapped to the nearest
    /// Walkable point within 50 units.
    /// </summary>
    Vector3 GetSpawnPoint(bool nearPlayer)
    {
        Vector3 position;
        if (boundsSize<0)
        {
            // Min starts at +infinity and max at -infinity, so the first vertex sets both corners.
            minBoundsPoint = Vector3.one * Mathf.Infinity;
            maxBoundsPoint = -minBoundsPoint;
            NavMeshTriangulation navMeshData = NavMesh.CalculateTriangulation();
            Vector3[] vertices = navMeshData.vertices;

            foreach (Vector3 i in vertices)
            {
                if (minBoundsPoint.x > i.x) minBoundsPoint = new Vector3(i.x, minBoundsPoint.y, minBoundsPoint.z);
                if (minBoundsPoint.y > i.y) minBoundsPoint = new Vector3(minBoundsPoint.x, i.y, minBoundsPoint.z);
                if (minBoundsPoint.z > i.z) minBoundsPoint = new Vector3(minBoundsPoint.x, minBoundsPoint.y, i.z);

                if (maxBoundsPoint.x < i.x) maxBoundsPoint = new Vector3(i.x, maxBoundsPoint.y, maxBoundsPoint.z);
                if (maxBoundsPoint.y < i.y) maxBoundsPoint = new Vector3(maxBoundsPoint.x, i.y, maxBoundsPoint.z);
                if (maxBoundsPoint.z < i.z) maxBoundsPoint = new Vector3(maxBoundsPoint.x, maxBoundsPoint.y, i.z);
            }

            boundsSize = Vector3.Distance(minBoundsPoint, maxBoundsPoint);
        }
 
            position = new Vector3(UnityEngine.Random.Range(minBoundsPoint.x, maxBoundsPoint.x), 0, UnityEngine.Random.Range(minBoundsPoint.z, maxBoundsPoint.z));

            if (nearPlayer)
            {
                while (Vector3.Distance(player.transform.position, position) > minEnemyDistance)
                {
                    position.x = UnityEngine.Random.Range(minBoundsPoint.x, maxBoundsPoint.x);
                    position.z = UnityEngine.Random.Range(minBoundsPoint.z, maxBoundsPoint.z);
                }
            }
            else
            {
                while (Vector3.Distance(player.transform.position, position) < minEnemyDistance)
                {
                    position.x = UnityEngine.Random.Range(minBoundsPoint.x, maxBoundsPoint.x);
                    position.z = UnityEngine.Random.Range(minBoundsPoint.z, maxBoundsPoint.z);
                }
            }

        NavMeshHit hit;
        NavMesh.SamplePosition(position, out hit, 50, 1 << NavMesh.GetAreaFromName("Walkable"));
        return hit.position;
    }

    /// <summary>
    /// Adds a random offset from a unit sphere and then flattens it to the point's height. The
    /// horizontal shift is therefore at most radius, and smaller when the random direction points
    /// mostly up or down. The result is snapped to Walkable NavMesh within 50 units.
    /// </summary>
    Vector3 getNearPosition(Vector3 point, float radius)
    {
        Vector3 randomPos = point;
        randomPos += UnityEngine.Random.onUnitSphere * radius;
        randomPos.y = point.y;

        NavMeshHit Hit;
        NavMesh.SamplePosition(randomPos, out Hit, 50, 1 << NavMesh.GetAreaFromName("Walkable"));
        return Hit.position;
    }

    public void LockTargetButtonEvent()
    {
        RigidbodyCharacterController controller = player.GetComponent<RigidbodyCharacterController>();
        // Each press flips aiming based on the controller's current Aiming state.
        controller.Aim = !controller.Aiming;
    }

    public void DisableLockTarget()
    {
        RigidbodyCharacterController controller = player.GetComponent<RigidbodyCharacterController>();
        controller.Aim = false;

    }

    /// <summary>
    /// Rewards a kill and counts it toward achievements. The reward uses currentWave before
    /// OnMissionEnd raises it. A wave ends only when the count reaches exactly zero.
    /// </summary>
    public void DecreaseEnemies()
    {
        enemiesLeft--;
        AddKillReward();
        kills++;
        GameUI.Instance.sessionKillsText.text = kills.ToString();
        AchievementController.Instance.strokeKillsCounter.Inc();
        AchievementController.Instance.firstKillsCounter.Inc();
        AchievementController.Instance.totalKillsCounter.Inc();
        AchievementController.Instance.killsAtLevel++;


        if (playerState == PlayerState.Walk)
        {
            string inventoryName = string.Empty;
            Inventory inventory = player.GetComponent<Inventory>();
            // The current weapon's name picks the kill counter. Names that are not listed below
            // count toward no weapon counter.
            if (inventory && inventory.GetCurrentItem(typeof(PrimaryItemType)))
            {
                inventoryName = inventory.GetCurrentItem(typeof(PrimaryItemType)).ItemName;
            }

            if (inventoryName == "Axe")
            {
                AchievementController.Instance.stickKillsCounter.Inc();
            }
            else if (inventoryName == "Pistol")
            {
                AchievementController.Instance.pistolKillsCounter.Inc();
            }
            else if (inventoryName == "Shotgun")
            {
                AchievementController.Instance.shotgunKillsCounter.Inc();
            }
            else if (inventoryName == "Assault Rifle")
            {
                AchievementController.Instance.assaultKillsCounter.Inc();
            }
        }
        else if (playerState == PlayerState.DrivePoiceCar)
        {
            AchievementController.Instance.copCarKillsCounter.Inc();
        }
        else if (playerState == PlayerState.DriveStolenCar)
        {
            AchievementController.Instance.stolenCarKillsCounter.Inc();
        }



        if (enemiesLeft == 0)
        {
            StartCoroutine(OnMissionEnd());
        }
    }

    /// <summary>
    /// currentWave is capped, while actualWave keeps counting so that ads appear after waves 3, 6,
    /// 9, …
    /// </summary>
    private IEnumerator OnMissionEnd()
    {
        ShowMessage(endWaveMessages[UnityEngine.Random.Range(0, endWaveMessages.Length)], 5f);
        currentWave++;
        currentWave = Mathf.Min(currentWave, maxWaves);
        actualWave++;
        if (actualWave % 3 == 0)
        {
            GameUI.Instance.ShowAd();
        }
        yield return new WaitForSeconds(2f);
        CreateWave();
    }

    /// <summary>
    /// Stores the highest scene build index reached under the "progress" key and never lowers it.
    /// </summary>
    void SaveProgress()
    {
        int nextLevel = SceneManager.GetActiveScene().buildIndex;
        if (PlayerPrefs.GetInt("progress", 0) < nextLevel)
            PlayerPrefs.SetInt("progress", nextLevel);
    }


    void OnDestroy()
    {
    }


    public void OnContinueGame()
    {

    }

    public void AddKillReward()
    {
        // Example: rewardValue 50, currentWave 3 and multiplier 2 give (50+30)*2 = 160 coins and
        // 800 score.
        int value = (rewardValue + (10 * currentWave))*coinsMult;
        sessionCoins += value;
        coinsText.text = sessionCoins + getMultiplierUI();
        ShowMessage("+" + value + " coins", 3);
        GameUI.Instance.IncreaseTotalCoins(value);
        AchievementController.Instance.coinsCounter.Inc(value);
        AchievementController.Instance.earnedCoinsAtLevel += value;
        AddScore(5 * value);
    }

    public void AddScore(int value)
    {
        // While canAddScore is false, every score gain is dropped.
        if (canAddScore)
        {
            score += value;
            GameUI.Instance.UpdateScoreLabel(score);
        }
    }

    void AddScoreEachSecond()
    {
        // The timer resets to the current time rather than advancing by one second, so any time
        // past each full second is dropped.
        if ((Time.time - timer) >= 1)
        {
            timer = Time.time;
            AddScore(10);
        }
    }

    string getMultiplierUI()
    {
        if (coinsMult > 1)
        {
            return " (" + coinsMult + "x)";
        }
        else
        {
            return string.Empty;
        }
    }

    public void DecreaseScore()
    {
        // Session coins never go below zero, and the total loses only what the session had.
        // Example: 30 session coins with failValue 50 gives a total loss of 30 and leaves 0. The
        // label is shown without the multiplier suffix.
        sessionCoins -= failValue;
        if (sessionCoins < 0)
        {
            int val = failValue + sessionCoins;
            GameUI.Instance.DecreaseTotalCoins(val);
            sessionCoins = 0;
        }
        else
        {
            GameUI.Instance.DecreaseTotalCoins(failValue);
        }
        coinsText.text = sessionCoins.ToString();
        ShowMessage("Don't kill  peaceful people! -" + failValue + " coins", 3);

    }

    public void SaveScore()
    {
    }

    /// <summary>
    /// The last bonus time is stored as a string. A reward needs at least one whole day to have
    /// passed, so 23 hours gives nothing. The first run ever pays at once.
    /// </summary>
    void CheckDailyReward()
    {
        if (PlayerPrefs.HasKey("last_bonus"))
        {
            string last_time = PlayerPrefs.GetString("last_bonus");
            DateTime old_time = Convert.ToDateTime(last_time);
            DateTime now = DateTime.Now;
            int days = now.Subtract(old_time).Days;
            if (days >= 1)
            {
                AddDailyReward(1000);
                PlayerPrefs.SetString("last_bonus", Convert.ToString(now));
            }
        }
        else
        {
            PlayerPrefs.SetString("last_bonus", Convert.ToString(DateTime.Now));
            AddDailyReward(1000);
        }
    }

    void AddDailyReward(int value)
    {
        GameUI.Instance.IncreaseTotalCoins(value);
        GameUI.Instance.SetDailyRewardMenuVisible(true);
    }

    /// <summary>
    /// Adds value to the int saved under name.
    /// </summary>
    public void AddAchievementReward(string name, int value)
    {
        PlayerPrefs.SetInt(name, PlayerPrefs.GetInt(name, 0) + value);

    }

    public bool hasEnoughHalos()
    {
        return PlayerPrefs.GetInt("halo", 0) >= halosNeeded;
    }
    public void Revive()
    {
        // Spends the current halo cost, then doubles it for the next revive.
        PlayerPrefs.SetInt("halo", PlayerPrefs.GetInt("halo", 0) - halosNeeded);
        halosNeeded *= 2;
        player.GetComponent<AnimatorMonitor>().OnRespawn();
        player.GetComponent<Health>().SetHealthAmount(player.GetComponent<Health>().MaxHealth);
        // The stick's rigidbody is released 3 seconds later.
        SetStickKinematic(false);
    }

    /// <summary>
    /// If a change is already waiting, this call does nothing.
    /// </summary>
    IEnumerator SetStickKinematicDelay(float sec, bool isKinematic)
    {
        if (!isStickDelayed)
        {
            isStickDelayed = true;
            yield return new WaitForSeconds(sec);
            MeleeWeapon stick = player.GetComponentInChildren<MeleeWeapon>();
            if(stick)
            stick.GetComponent<Rigidbody>().isKinematic = isKinematic;
            isStickDelayed = false;
        }
    }

    /// <summary>
    /// Freezing takes effect at once. Releasing waits 3 seconds through SetStickKinematicDelay.
    /// </summary>
    public void SetStickKinematic(bool isKinematic)
    {
        
        
        if (isKinematic)
        {
            MeleeWeapon stick = player.GetComponentInChildren<MeleeWeapon>();
            if (stick)
            {
                stick.GetComponent<Rigidbody>().isKinematic = isKinematic;
            }
        }
        else
        {
            StartCoroutine(SetStickKinematicDelay(3, false));
        }
    }

    public void AddBonus(string prefsName, int value)
    {
        PlayerPrefs.SetInt(prefsName, PlayerPrefs.GetInt(prefsName, 0) + value);
    }

    public void SetShieldBoosterEnabled(bool enabled)
    {
        // Makes the player invincible on foot and turns on the vehicle shield.
        player.GetComponent<CharacterHealth>().Invincible = enabled;
        player.GetComponent<DriveVehicle>().SetShieldEnabled(enabled);
        shieldEnabled = enabled;
    }

    public void SetMagnetBoosterEnabled(bool enabled)
    {
        magnetEnabled = enabled;
        // Turning the magnet off resets every MagnetItem in the scene.
        if (!enabled)
        {
            MagnetItem[] items = FindObjectsOfType<MagnetItem>();
            foreach (MagnetItem item in items)
            {
                item.Reset();
            }
        }
    }

    /// <summary>
    /// Each call raises the multiplier one step to 2x, 3x and then 4x, times 2 with double_coins.
    /// Example: with double_coins, the third call gives 8. A fourth or later call only refreshes
    /// the text. A value of -1 in next_mult and next_mult_cost marks that no further step exists.
    /// </summary>
    public void UpdateXBooster()
    {
        int basic = PlayerPrefs.GetInt("double_coins", 0) == 1 ? 2 : 1;

        int index = ++xUsed;
        if (index == 1)
        {
            coinsMult = basic * 2;
            PlayerPrefs.SetInt("cur_mult", 2);
            PlayerPrefs.SetInt("next_mult", 3);
            PlayerPrefs.SetInt("next_mult_cost", 2);
        }
        else if (index == 2)
        {
            coinsMult = basic * 3;
            PlayerPrefs.SetInt("cur_mult", 3);
            PlayerPrefs.SetInt("next_mult", 4);
            PlayerPrefs.SetInt("next_mult_cost", 3);
        }
        else if (index == 3)
        {
            coinsMult = basic * 4;
            PlayerPrefs.SetInt("cur_mult", 4);
            PlayerPrefs.SetInt("next_mult", -1);
            PlayerPrefs.SetInt("next_mult_cost", -1);
        }
        coinsText.text = sessionCoins + getMultiplierUI();
    }

    public void SetVehicleFireEnabled(bool enabled)
    {
        // Does nothing if the current vehicle has no gun.
        VehicleGun vehicleGun = player.GetComponent<DriveVehicle>().getVehicleGun();
        if (vehicleGun)
        {
            vehicleGun.SetFireEnabled(enabled);
        }
    }

    public void SetPlayerInCar(bool inCar)
    {
        isPlayerInCar = inCar;
        if (inCar)
        {
            // Entering a car while the magnet is on resets all MagnetItems, because Update stops
            // pulling them while the player drives.
            if (magnetEnabled)
            {
                MagnetItem[] items = FindObjectsOfType<MagnetItem>();
                foreach (MagnetItem item in items)
                {
                    item.Reset();
                }
            }
        }
    }
}
