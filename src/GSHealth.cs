/*
 * Tracks player health and armor frame by frame. Armor absorbs damage first, each pool regenerates
 * only after its own delay since the last hit, and a medpack gives an instant heal plus a timed
 * regen. Setup derives the limits from character progress, clothing, powerups and special powers,
 * then Reset fills both pools. SetRunning(true) is needed before Update does anything, including
 * counting down invulnerability, and CheckAlive turns alive false once health reaches 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GSHealth : MonoBehaviour
{	
	/// <summary>
	/// Seconds without health damage before health regen resumes; SetHealthStats also uses it as
	/// the tutorial regen rate.
	/// </summary>
	private const float HEALTH_REGEN_DELAY = 10;
	
	private const float ARMOR_REGEN_DELAY = 5;
	
	private const float MEDPACK_HEALTH_RECOVERY_MULTIPLIER = 0.25f;
	
	private const float MEDPACK_HEALTH_REGEN = 0.05f;
	
	private const float MEDPACK_DURATION = 5;

	private bool isGameRunning;
	
	private bool alive = true;
	
	public float maximumHealth;
	
	public float currentHealth;
	
	public float healthRegen;
	
	public float healthRegenDelay;
	
	public float healthRegenTimer;
	
	public float maximumArmor;
	
	public float currentArmor;
	
	public float armorRegen;
	
	public float armorRegenDelay;
	
	public float armorRegenTimer;
	
	public float medpackHealthRecovery;
	
	public float medpackHealthRegen;
	
	public float medpackDuration;
	
	public float medpackTimer;
	
	private bool invulnerability;
	
	private float invulnerabilityTimer;

	public float damageReductionFlat;
	
	public float damageReductionMultiplier;

    public GameObject medpackEffect;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!isGameRunning)
			return;
		
		if (invulnerabilityTimer > 0)
		{
			invulnerabilityTimer -= Time.deltaTime;
			if (invulnerabilityTimer <= 0)
				invulnerability = false;
		}
		
		Regen();
		
		MedpackRegen();
	}
	
	public void Setup()
	{
		SetHealthStats();
		
		// Reset must come after SetHealthStats, because it copies the new maximums into the
		// current values.
		Reset ();
	}
	
	public void SetHealthStats()
	{
		this.maximumHealth = PlayerInfo.characterProgress.health * PlayerInfo.characterProgress.healthMultiplier;
		
		this.healthRegen = (PlayerInfo.characterProgress.healthRegen + GameController.instance.clothing.stats.healthRegen) * PlayerInfo.characterProgress.healthRegenMultiplier;
		
		this.healthRegenDelay = HEALTH_REGEN_DELAY;
		
		// Clothing armor is added before the progress multiplier is applied: progress armor 50,
		// outfit armor 100 and a multiplier of 1.2 give 180.
		this.maximumArmor = (PlayerInfo.characterProgress.armor + GameController.instance.clothing.stats.armor) * PlayerInfo.characterProgress.armorMultiplier;
		
		this.armorRegen = (PlayerInfo.characterProgress.armorRegen + GameController.instance.clothing.stats.armorRegen) * PlayerInfo.characterProgress.armorMultiplier;
		
		this.armorRegenDelay = ARMOR_REGEN_DELAY;
		
		// Medpack amounts scale with maximum health: with 200 max, 50 is restored at once and then
		// 10 per second for the 5-second duration.
		this.medpackHealthRecovery = this.maximumHealth  * MEDPACK_HEALTH_RECOVERY_MULTIPLIER;
		
		this.medpackHealthRegen = this.maximumHealth * MEDPACK_HEALTH_REGEN;
		
		this.medpackDuration = MEDPACK_DURATION;
		
		this.damageReductionFlat = PlayerInfo.characterProgress.damageReductionFlat;
		
		this.damageReductionMultiplier = PlayerInfo.characterProgress.damageReductionMultiplier * GameController.instance.powerupManager.damageReductionMultiplier * GameController.instance.specialPowers.damageReductionMultiplier;

        // Tutorial values replace the computed ones, and the extra factor makes incoming damage
        // one fifth as strong.
        if (GSTutorialController.instance.IsTutorialInProgress())
        {
            this.maximumHealth = 1000;
            this.currentHealth = 1000;
            this.maximumArmor = 200;
            this.currentArmor = 200;
            this.healthRegen = HEALTH_REGEN_DELAY;
            this.armorRegen = HEALTH_REGEN_DELAY;
            this.damageReductionMultiplier *= 0.2f;
        }
	}
	
	public void Reset()
	{
		this.alive = true;
		
		this.currentHealth = maximumHealth;
		
		this.healthRegenTimer = 0;
		
		this.currentArmor = maximumArmor;
		
		this.armorRegenTimer = 0;
		
		this.medpackTimer = 0;
		
		this.invulnerability = false;
		
		this.invulnerabilityTimer = 0;
	}
	
	private void Regen()
	{
		// Damage sets each timer, and each counts down every frame. Regen applies only while a
		// timer is at or below 0, and the timers keep going negative while no hits arrive.
		if (this.healthRegenTimer <= 0)
		{
			this.currentHealth += this.healthRegen * Time.deltaTime;
			
			if (currentHealth > maximumHealth)
				currentHealth = maximumHealth;
		}	
		
		if (this.armorRegenTimer <= 0)
		{
			this.currentArmor += this.armorRegen * Time.deltaTime;
			
			if (this.currentArmor > this.maximumArmor)
				this.currentArmor = this.maximumArmor;
		}
		
		this.healthRegenTimer -= Time.deltaTime;
		
		this.armorRegenTimer -= Time.deltaTime;
	}
	
	private void MedpackRegen()
	{
		// Medpack regen stacks with normal regen and ignores the hit delays; it stops when
		// medpackTimer runs out.
		if (medpackTimer > 0)
		{
			this.currentHealth += this.medpackHealthRegen * Time.deltaTime;
			
			if (this.currentHealth > this.maximumHealth)
				this.currentHealth = this.maximumHealth;
			
			this.medpackTimer -= Time.deltaTime;
		}
	}
	
	public void Invulnerability(float duration)
	{
		this.invulnerability = true;
		
		this.invulnerabilityTimer = duration;
	}
	
	public bool UseMedpack()
	{
		// A second medpack is refused while the previous one's timer is still running, and the
		// false result tells the caller that nothing was used.
		if (this.medpackTimer > 0)
			return false;
		
		DWSupportManager.UseSupport(SupportType.Defibrilator);
		
		medpackEffect.gameObject.SetActive(true);
		this.medpackTimer = this.medpackDuration;
		
		this.currentHealth += this.medpackHealthRecovery;
		
		if (this.currentHealth >= this.maximumHealth)
			this.currentHealth = this.maximumHealth;
		
		return true;
	}
	
	public void Damage(float damage)
	{
		// In the tutorial, hits are ignored once armor plus health is below 100, so the player
		// cannot die there.
		if (GSTutorialController.instance.IsTutorialInProgress() && (this.currentArmor + this.currentHealth) < 100)
			return;
		
		if (this.invulnerability)
			return;
		
		// The flat reduction applies before the multiplier: 30 damage, flat 5 and multiplier 0.8
		// give 20. A result of 0 or less is dropped.
		damage = (damage - this.damageReductionFlat) * this.damageReductionMultiplier; 
		
		if (damage <= 0)
			return;
		
		// Armor soaks what it can and the rest goes to health: 20 damage against 15 armor removes
		// 15 armor and 5 health.
		float armorDamage = this.currentArmor >= damage ? damage : this.currentArmor;
		
		float healthDamage = this.currentArmor >= damage ? 0 : damage - this.currentArmor;
		
		this.currentArmor -= armorDamage;
		
		// Any hit that gets this far delays armor regen, but the health delay restarts only when
		// health itself lost points.
		this.armorRegenTimer = this.armorRegenDelay;
		
		if (healthDamage > 0)
		{
			this.currentHealth -= healthDamage;
			
			this.healthRegenTimer = this.healthRegenDelay;
		}
		
		CheckAlive();
	}
	
	private void CheckAlive()
	{
		if (this.currentHealth <= 0)
        {
			this.currentHealth = 0;

			this.alive = false;
        }

	}
	
	public bool IsAlive()
	{
		return this.alive;
	}
	
	public void SetRunning(bool b)
	{
		this.isGameRunning = b;
	}
	
	/// <summary>
	/// Scripted run of hits and a medpack over about 49 seconds, meant to be used with the values
	/// set by TestSetup.
	/// </summary>
	public IEnumerator Test()
	{
		yield return new WaitForSeconds(2);
		Damage(30);
		yield return new WaitForSeconds(8);
		Damage(100);
		yield return new WaitForSeconds(15);
		Damage(50);
		yield return new WaitForSeconds(1);
		UseMedpack();
		yield return new WaitForSeconds(15);
		
		for (int i = 0; i < 4; i++) 
		{
			Damage(30);
			
			yield return new WaitForSeconds(2);
		}
	}
	
	public void TestSetup()
	{
		this.isGameRunning = true;
		
		this.maximumHealth = 100;
		
		this.currentHealth = maximumHealth;
		
		this.healthRegen = 1;
		
		this.healthRegenDelay = HEALTH_REGEN_DELAY;
		
		this.healthRegenTimer = 0;
		
		this.maximumArmor = 50;
		
		this.currentArmor = maximumArmor;
		
		this.armorRegen = 5;
		
		this.armorRegenDelay = ARMOR_REGEN_DELAY;
		
		this.armorRegenTimer = 0;
		
		this.medpackHealthRecovery = 25;
		
		this.medpackHealthRegen = 5;
		
		this.medpackDuration = MEDPACK_DURATION;
		
		this.medpackTimer = -1;	
		
		this.damageReductionFlat = 0;
		
		this.damageReductionMultiplier = 1;
	}
}
