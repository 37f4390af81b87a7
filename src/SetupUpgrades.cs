/*
 * Applies per-skin upgrades at Awake. It reads the saved skin index, keeps that skin's
 * UpgradeParams and raises max health, shield and root motion speed from that skin's saved upgrade
 * levels.
 */
using UnityEngine;
using Opsive.ThirdPersonController;
using System.Collections.Generic;

public class SetupUpgrades : MonoBehaviour {

	[System.Serializable]
	public class UpgradeParams
	{						
		public float runIncreasePercent;
		public float healthIncreasePercent;
		public float damageIncreasePercent;
		public float driveIncreasePercent;

		public UpgradeParams ()
		{
			runIncreasePercent = 0;
			healthIncreasePercent = 0;
			damageIncreasePercent = 0;
			driveIncreasePercent = 0;
		}

	}

	public List<UpgradeParams> upgradeValues;	

	UpgradeParams upgradeParams;

	void Awake ()
	{
		int skin = PlayerPrefs.GetInt ("skin", 0);
		upgradeParams = upgradeValues [skin];
		// Levels are stored per skin under keys such as skin0speed, and a missing key counts as
		// level 0.
		int speedLevel = PlayerPrefs.GetInt ("skin" + skin + "speed", 0);
		int healthLevel = PlayerPrefs.GetInt ("skin" + skin + "health", 0);
		int armorLevel = PlayerPrefs.GetInt ("skin" + skin + "armor", 0);

		Debug.Log (speedLevel+ " " + healthLevel + " " + armorLevel);
		float maxH =GetComponent<CharacterHealth> ().MaxHealth;

		// Each health level adds 25% of the base, so MaxHealth 100 at level 2 gives 100 + 0.5 *
		// 100 = 150.
		GetComponent<CharacterHealth> ().MaxHealth = maxH + 25f * healthLevel / 100f * (maxH);

		// Shield is set outright rather than added: 25 points per armor level, so level 3 gives
		// 75.
		GetComponent<CharacterHealth> ().MaxShield =  25f * armorLevel/100f *(100f); 



		float speedX=GetComponent<RigidbodyCharacterController> ().RootMotionSpeedMultiplier;
		// Each speed level adds 10%, so a multiplier of 1 at level 2 becomes 1.2.
		GetComponent<RigidbodyCharacterController> ().RootMotionSpeedMultiplier = speedX + 10f * speedLevel / 100f * (speedX);

		Debug.Log ("OK");
	}

	void Start () 
	{
		
	
	}

	void SetPlayerAbilities()
	{
		float maxH =GetComponent<CharacterHealth> ().MaxHealth;
		// Uses the skin's percentage values instead of levels. UpdateUI runs 0.2 s later to send
		// the new maximum.
		GetComponent<CharacterHealth> ().MaxHealth = maxH + upgradeParams.healthIncreasePercent/100 * (maxH);

		Invoke ("UpdateUI", 0.2f);


		float speed=GetComponent<RigidbodyCharacterController> ().RootMotionSpeedMultiplier;
		GetComponent<RigidbodyCharacterController> ().RootMotionSpeedMultiplier = speed + upgradeParams.runIncreasePercent/100 * (speed);
	}

	void UpdateUI ()
	{
		EventHandler.ExecuteEvent<float>(gameObject, "OnHealthAmountChange", GetComponent<CharacterHealth>().MaxHealth);			
	}

	/// <summary>
	/// The drive bonus of the skin chosen when Awake ran.
	/// </summary>
	public float getDriveSpeedPrecentage ()
	{
		return upgradeParams.driveIncreasePercent;
	}

}
