using UnityEngine;
using Opsive.ThirdPersonController;

/// <summary>
/// Fires while isFiring is set and, when the gun is active, moves the shared vehicle crosshair to
/// where the barrel points.
/// </summary>
public class VehicleGun : MonoBehaviour {

	public enum GunType
	{
		AssaultRifle,
		Projectile,
	}

	public GameObject weaponRoot;
	public GunType type;
	public Sprite crosshairSprite;
	public float m_HitscanDamageAmount = 7;
	public LayerMask m_HitscanImpactLayers;
	[SerializeField] protected float m_HitscanImpactForce = 5;

	[SerializeField] protected GameObject m_Projectile;
	[SerializeField] protected Transform m_FirePoint;
	[SerializeField] protected Transform projectileRotationPoint;

	[SerializeField] protected GameObject m_MuzzleFlash;           // A muzzle flash object that is spawned when a projectile is fired.
	[SerializeField] [Tooltip("If Muzzle Flash is specified, the location is the position and rotation that the muzzle flash spawns at")] protected Transform m_MuzzleFlashLocation;
	[SerializeField] [Tooltip("Optionally specify any smoke that should appear when the weapon is fired")] protected GameObject m_Smoke;                 // A smoke object that is spawned when a projectile is fired.
	[SerializeField] [Tooltip("If Smoke is specified, the location is the position and rotation that the smoke spawns at")] protected Transform m_SmokeLocation;

	[SerializeField] [Tooltip("Optionally specify a sound that should play when the weapon is fired")] protected AudioClip m_FireSound;
	[SerializeField] [Tooltip("If Fire Sound is specified, play the sound after the specified delay")] protected float m_FireSoundDelay;

	private AudioSource m_AudioSource;

	/// <summary>
	/// Minimum seconds between shots, not shots per second: 2 means one shot every two seconds.
	/// </summary>
	public float fireRate = 2f;
	private float m_LastFireTime;

	public int ammo = 100;

	bool isFiring = false;
	bool isGunActive;
	RectTransform crossHair;

	bool ammoUpgraded;

	// Use this for initialization
	void Start () {
		m_AudioSource = weaponRoot.GetComponent<AudioSource>();
	}

	// Update is called once per frame
	void Update () {
		if (isFiring)
		{
			Fire ();
		}	

		// crossHair is only assigned in SetAmmo, so SetAmmo must run before the gun is enabled.
		if (isGunActive)
		{
			Vector3 fwd = m_FirePoint.transform.position + m_FirePoint.transform.forward;
			Vector3 p = Camera.main.WorldToViewportPoint (fwd);

			crossHair.transform.position = Camera.main.WorldToViewportPoint (fwd);
			Vector3 pos;
			// Converts the viewport x and y from 0..1 to pixels measured from screen centre: on a
			// 1920 wide screen x 0.75 becomes 480.
			pos.x = (Screen.width * p.x) - (Screen.width / 2f);
			pos.y = (Screen.height * p.y) - (Screen.height / 2f);
			pos.z = 0;

			crossHair.transform.localPosition = pos;
		}
	}

	public void SetFireEnabled (bool enabled)
	{
		isFiring = enabled;
	}

	void Fire ()
	{
		
		// Out of ammo: the gun stays silent with no effects.
		if (ammo <= 0)	return;

		if (type == GunType.AssaultRifle)
			FireHitscan ();
		else
			FireProjectile ();

	}

	void FireHitscan()
	{
		// Ensure the weapon can fire.
		if (Time.time - m_LastFireTime < fireRate) {
			return;
		}

		m_LastFireTime = Time.time;

		// Cast a ray, and if anything is hit then spawn an impact effect.
		RaycastHit hit;
		if (Physics.Raycast(m_FirePoint.position, transform.forward, out hit, 10000, m_HitscanImpactLayers.value)) {
			// A health component will determine how bad the bullet damages the other character.
			Health targetHealth;
			if ((targetHealth = hit.transform.GetComponentInParent<Health>()) != null) {
				float healthBefore = targetHealth.CurrentHealth;
				targetHealth.Damage(m_HitscanDamageAmount, hit.point, m_FirePoint.forward * m_HitscanImpactForce, null, hit.transform.gameObject);

				// Counts a kill when this hit takes a living target to zero.
				if (healthBefore > 0 && targetHealth.CurrentHealth <= 0)
				{
					AchievementController.Instance.copCarKillsCounter.Inc ();
				}
			} else if (m_HitscanImpactForce > 0) {
				// Otherwise add a force to the rigidbody if present to simulate a physical impact.
				if (hit.rigidbody != null && !hit.rigidbody.isKinematic) {
					hit.rigidbody.AddForceAtPosition(m_FirePoint.forward * m_HitscanImpactForce, hit.point);
				}
			}
		}

		// Play the firing sound.
		if (m_FireSound != null) {
			m_AudioSource.clip = m_FireSound;
			m_AudioSource.Play();
		}

		// Spawn the muzzle flash.
		if (m_MuzzleFlash) {
			Vector3 randomRoatation = m_MuzzleFlashLocation.eulerAngles;
			// A random roll around the barrel axis makes repeated flashes look different.
			randomRoatation.z = Random.Range(0,360);
			var flash = ObjectPool.Instantiate(m_MuzzleFlash, m_MuzzleFlashLocation.position, Quaternion.Euler(randomRoatation), weaponRoot.transform);
			MuzzleFlash muzzleFlash;
			if ((muzzleFlash = Opsive.ThirdPersonController.Utility.GetComponentForType<MuzzleFlash>(flash)) != null) {
				muzzleFlash.Show();
			}
		}

		// The Weapon can be fired.
		--ammo;
	}

	void FireProjectile ()
	{
		if (Time.time - m_LastFireTime < fireRate) {
			return;
		}
		m_LastFireTime = Time.time;

		var projectile = ObjectPool.Instantiate(m_Projectile, m_FirePoint.position, projectileRotationPoint.rotation).GetComponent<Projectile>();
		projectile.Initialize(transform.forward, Vector3.zero, gameObject);

		// The projectile shouldn't be able to collider or shouldn't be visible to the weapon collider. Turn off the weapon's colliders until
		// the projectile has left the barrel.
		var projectileCollider = projectile.GetComponent<Collider>();
		// Only colliders under this object are ignored; other parts of the vehicle still collide
		// with the projectile.
		var weaponColliders = GetComponentsInChildren<Collider>();
		if (projectileCollider != null)
		{
			for (int i = 0; i < weaponColliders.Length; ++i) {
				LayerManager.IgnoreCollision(projectileCollider, weaponColliders[i]);
			}
		}

		// Spawn the muzzle flash.
		if (m_MuzzleFlash) {
			ObjectPool.Instantiate(m_MuzzleFlash, m_MuzzleFlashLocation.position, m_MuzzleFlashLocation.rotation, weaponRoot.transform);
		}
		// Spawn the smoke.
		if (m_Smoke) {
			ObjectPool.Instantiate(m_Smoke, m_SmokeLocation.position, m_SmokeLocation.rotation);
		}

		// Play the firing sound.
		if (m_FireSound != null && !m_AudioSource.isPlaying) {
			m_AudioSource.clip = m_FireSound;
			m_AudioSource.Play();
		}
		// The weapon can be fired.
		--ammo;
	}


	/// <summary>
	/// Only the first call takes effect; later calls leave ammo and the crosshair as they are.
	/// </summary>
	public void SetAmmo (int value)
	{
		if (!ammoUpgraded) {
			ammoUpgraded = true;

			ammo = value;
			crossHair = GameUI.Instance.vehicleCrosshairImage.GetComponent<RectTransform> ();
			crossHair.transform.localPosition = Vector3.zero;
		}
	}

	public void SetGunEnabled (bool enabled)
	{
		isGunActive = enabled;
	}

}
