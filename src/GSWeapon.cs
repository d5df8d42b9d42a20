/*
 * Runs the player's two guns and the grenade and Molotov supports, turning fire requests into
 * damage on enemies once per frame. Callers only set request flags such as TriggerPrimaryFire or
 * TriggerRocket. Update then refills a shared fire-time budget in AllowFire, spends it in
 * CheckForFire and cools heat in CalmingAndTiming, unless fury or a pending punch takes the frame
 * instead. Weapon stats come from the static WEAPONS_STATS table, scaled by character, power-up,
 * clothing and special-power multipliers in SetWeaponsStats. Setup must run before play so that
 * stats, ammo slots and sounds exist, and SetRunning(true) gates all firing.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class GSWeapon : MonoBehaviour
{
	/// <summary>
	/// Range limit for a hit, measured from this object to the target. It is static, so
	/// SetWeaponRange on any instance changes it for every instance.
	/// </summary>
	public static float MAX_DISTANCE = 110f;

	/// <summary>
	/// Heat ceiling. Heat is clamped here on the shot that reaches it, and the weapon stays locked
	/// until heat drains back to 0.
	/// </summary>
	public const float OVERHEAT = 1;
	/// <summary>
	/// Seconds from a grenade request to the damage in RocketShot. The DURATION value is taken off
	/// the shared fire budget, which pauses both guns.
	/// </summary>
	public const float ROCKET_TIMER = 0.5f;
	public const float ROCKET_DURATION = 1.2f;
	/// <summary>
	/// Same pair for the Molotov: a delay before WaveShot, and a debt on the fire budget.
	/// </summary>
	public const float WAVE_TIMER = 1.01f;
	public const float WAVE_DURATION = 2.29f;

	/// <summary>
	/// Per-slot state. The *Rate, *Delay and damage fields are derived in SetWeaponsStats, while
	/// heat, timers and canShoot change from shot to shot.
	/// </summary>
	private WeaponType primaryWeapon;
	private float primaryDamage;
	private float primaryFireRate;
	private float primaryHeatingRate;
	public float primaryCalmingRate;
	private float primaryCalmingDelay;
	private float primaryOverheatDelay;
	/// <summary>
	/// Ranges from 0 to OVERHEAT. It rises by the heating rate per shot and falls by the calming
	/// rate per second once the calming timer has run out.
	/// </summary>
	public float primaryHeat;
	/// <summary>
	/// Seconds left before cooling starts. Each shot resets it to the calming delay, or to the
	/// overheat delay when the shot overheats, plus one shot interval.
	/// </summary>
	public float primaryCalmingTimer;
	/// <summary>
	/// Cleared on overheat and set again only when heat reaches 0 in CalmingAndTiming, or by
	/// ActivateNoOverheat.
	/// </summary>
	public bool primaryCanShoot;
	private BulletType primaryBullets;
	private bool primaryInput;

	private WeaponType secondaryWeapon;
	private float secondaryDamage;
	private float secondaryFireRate;
	private float secondaryHeatingRate;
	public float secondaryCalmingRate;
	private float secondaryCalmingDelay;
	private float secondaryOverheatDelay;
	public float secondaryHeat;
	public float secondaryCalmingTimer;
	public bool secondaryCanShoot;
	private BulletType secondaryBullets;
	private bool secondaryInput;

	private bool rocketInput;
	public GameObject meteor;
	public GameObject wave;
	private bool waveInput;

	/// <summary>
	/// Fire-time budget in seconds, shared by both guns and both supports. Firing is allowed only
	/// while it is positive, and each shot subtracts its interval, so a negative value is a debt
	/// repaid at one frame's delta per frame.
	/// </summary>
	private float timerAllowFire;
	/// <summary>
	/// Positive while a grenade is waiting to land. It is -1 when idle, which is what RocketFire
	/// and WaveFire check with &gt;= 0.
	/// </summary>
	private float timerRocketCountdown;
	private float timerWaveCountdown;

	// BOOL
	private bool isGameRunning;
	/// <summary>
	/// Set by ActivateNoOverheat and cleared by Reset. It zeroes both heating rates and stops
	/// CalmingAndTiming.
	/// </summary>
	private bool noOverheat;
	/// <summary>
	/// Try mode forces level-1 stats and skips all ammo checks and ammo use.
	/// </summary>
	private bool tryMode;
	private bool furyActive;
	/// <summary>
	/// Seconds of fury left. It counts down in FuryFire, and fury ends once it is &lt;= 0.
	/// </summary>
	private float furyDuration;
	/// <summary>
	/// Fury's own shot clock. It starts at minus the activation delay and fires a volley each time
	/// it is &gt;= 0.
	/// </summary>
	private float furyAllowfire;
	private float furyFireRate;
	/// <summary>
	/// Lower bound on the fury volley rate in shots per second. Slower weapons fire faster than
	/// their own rate during fury.
	/// </summary>
	public float furyMinimumFireRate = 4;
	private bool punchActive;
	private float punchTimer;
	private float punchStunDuration;

	/// <summary>
	/// Used as a physics layer mask, that is a bit field (1 &lt;&lt; 12), not as a layer index.
	/// </summary>
	private const int ZOMBIE_LAYER = 4096;
	/// <summary>
	/// Scales splash damage by the hit enemy's distance from the target divided by the explosion
	/// radius, so the curve is read at 0 for the target's own position.
	/// </summary>
	public AnimationCurve exploDamageDistribution;

	/// <summary>
	/// Indexed by the integer value of WeaponType in GetWeaponParams, so entry order must follow
	/// the enum's numbering. The WeaponType stored in each entry is never used for lookup. Each
	/// weapon has three upgrade levels, and only damage differs between them.
	/// </summary>
	public static readonly WeaponUpgradeStats[] WEAPONS_STATS = new WeaponUpgradeStats[] {
		new WeaponUpgradeStats(WeaponType.RadiatorBlaster, new WeaponParams[] {
			new WeaponParams(5f, 6f, 0.06f, 3.0f, 0.2f, 1.5f),
			new WeaponParams(8.5f, 6f, 0.06f, 3.0f, 0.2f, 1.5f),
			new WeaponParams(16f, 6f, 0.06f, 3.0f, 0.2f, 1.5f)
		}),
		new WeaponUpgradeStats(WeaponType.Laser, new WeaponParams[] {
			new WeaponParams(20f, 2.2f, 0.11f, 2.0f, 0.3f, 2.0f),
			new WeaponParams(37f, 2.2f, 0.11f, 2.0f, 0.3f, 2.0f),
			new WeaponParams(68f, 2.2f, 0.11f, 2.0f, 0.3f, 2.0f)
		}),
		new WeaponUpgradeStats(WeaponType.DualLaser, new WeaponParams[] {
			new WeaponParams(15f, 3f, 0.23f, 1.5f, 0.45f, 2.5f),
			new WeaponParams(26f, 3f, 0.23f, 1.5f, 0.45f, 2.5f),
			new WeaponParams(57f, 3f, 0.23f, 1.5f, 0.45f, 2.5f)
		}),
		new WeaponUpgradeStats(WeaponType.MultiRayLaser, new WeaponParams[] {
			new WeaponParams(63f, 0.9f, 0.27f, 1.5f, 0.8f, 2.2f),
			new WeaponParams(111f, 0.9f, 0.27f, 1.5f, 0.8f, 2.2f),
			new WeaponParams(194f, 0.9f, 0.27f, 1.5f, 0.8f, 2.2f)
		}),
		new WeaponUpgradeStats(WeaponType.ShieldBlaster, new WeaponParams[] {
			new WeaponParams(56f, 2f, 0.095f, 2.0f, 1f, 3.5f),
			new WeaponParams(105f, 2f, 0.095f, 2.0f, 1f, 3.5f),
			new WeaponParams(196f, 2f, 0.095f, 2.0f, 1f, 3.5f)
		}),
		new WeaponUpgradeStats(WeaponType.Blaster, new WeaponParams[] {
			new WeaponParams(20.5f, 3.0f, 0.17f, 1.0f, 0.6f, 2.5f),
			new WeaponParams(38f, 3.0f, 0.17f, 1.0f, 0.6f, 2.5f),
			new WeaponParams(67f, 3.0f, 0.17f, 1.0f, 0.6f, 2.5f)
		}),
		new WeaponUpgradeStats(WeaponType.Mosquito, new WeaponParams[] {
			new WeaponParams(78f, 1.5f, 0.29f, 0.6f, 0.7f, 2.5f),
			new WeaponParams(152f, 1.5f, 0.29f, 0.6f, 0.7f, 2.5f),
			new WeaponParams(272f, 1.5f, 0.29f, 0.6f, 0.7f, 2.5f)
		}),
		new WeaponUpgradeStats(WeaponType.Anvil, new WeaponParams[] {
			new WeaponParams(25f, 12f, 0.028f, 2.5f, 0.25f, 2.2f),
			new WeaponParams(41f, 12f, 0.028f, 2.5f, 0.25f, 2.2f),
			new WeaponParams(66f, 12f, 0.028f, 2.5f, 0.25f, 2.2f),
		}),
		new WeaponUpgradeStats(WeaponType.Prawn, new WeaponParams[] {
			new WeaponParams(49f, 3.2f, 0.13f, 1.25f, 0.25f, 1.75f),
			new WeaponParams(75f, 3.2f, 0.13f, 1.25f, 0.25f, 1.75f),
			new WeaponParams(125f, 3.2f, 0.13f, 1.25f, 0.25f, 1.75f)
		}),
		new WeaponUpgradeStats(WeaponType.BladeRing, new WeaponParams[] {
			new WeaponParams(282f, 0.9f, 0.09f, 0.3f, 1.5f, 2.5f),
			new WeaponParams(435f, 0.9f, 0.09f, 0.3f, 1.5f, 2.5f),
			new WeaponParams(616f, 0.9f, 0.09f, 0.3f, 1.5f, 2.5f)
		}),
		new WeaponUpgradeStats(WeaponType.PipeRhino, new WeaponParams[] {
			new WeaponParams(162f, 4f, 0.14f, 3f, 0.2f, 1.8f),
			new WeaponParams(222f, 4f, 0.14f, 3f, 0.2f, 1.8f),
			new WeaponParams(300f, 4f, 0.14f, 3f, 0.2f, 1.8f),
		}),
		new WeaponUpgradeStats(WeaponType.TriLaser, new WeaponParams[] {
			new WeaponParams(67f, 12f, 0.023f, 0.75f, 0.5f, 1.5f),
			new WeaponParams(80f, 12f, 0.023f, 0.75f, 0.5f, 1.5f),
			new WeaponParams(105f, 12f, 0.023f, 0.75f, 0.5f, 1.5f),
		}),
		new WeaponUpgradeStats(WeaponType.Bull, new WeaponParams[] {
			new WeaponParams(183f, 2.2f, 0.085f, 0.6f, 0.35f, 1.25f),
			new WeaponParams(230f, 2.2f, 0.085f, 0.6f, 0.35f, 1.25f),
			new WeaponParams(277f, 2.2f, 0.085f, 0.6f, 0.35f, 1.25f),
		}),
		new WeaponUpgradeStats(WeaponType.HoriPlateGlory, new WeaponParams[] {
			new WeaponParams(120f, 10f, 0.035f, 2f, 0.25f, 1.5f),
			new WeaponParams(145f, 10f, 0.035f, 2f, 0.25f, 1.5f),
			new WeaponParams(175f, 10f, 0.035f, 2f, 0.25f, 1.5f),
		}),
		new WeaponUpgradeStats(WeaponType.Root, new WeaponParams[] {
			new WeaponParams(507f, 0.8f, 0.75f, 3f, 0.2f, 3f),
			new WeaponParams(609f, 0.8f, 0.75f, 3f, 0.2f, 3f),
			new WeaponParams(721f, 0.8f, 0.75f, 3f, 0.2f, 3f),
		}),
		new WeaponUpgradeStats(WeaponType.ShieldEdge, new WeaponParams[] {
			new WeaponParams(141f, 5f, 0.07f, 2f, 0.3f, 2.2f),
			new WeaponParams(168f, 5f, 0.07f, 2f, 0.3f, 2.2f),
			new WeaponParams(203f, 5f, 0.07f, 2f, 0.3f, 2.2f),
		}),
		new WeaponUpgradeStats(WeaponType.PowerEdge, new WeaponParams[] {
			new WeaponParams(375f, 1.5f, 0.38f, 1.4f, 0.5f, 1.5f),
			new WeaponParams(458f, 1.5f, 0.38f, 1.4f, 0.5f, 1.5f),
			new WeaponParams(562f, 1.5f, 0.38f, 1.4f, 0.5f, 1.5f),
		}),
		new WeaponUpgradeStats(WeaponType.PipeNet, new WeaponParams[] {
			new WeaponParams(156f, 16f, 0.02f, 0.75f, 0.3f, 2.5f),
			new WeaponParams(200f, 16f, 0.02f, 0.75f, 0.3f, 2.5f),
			new WeaponParams(250f, 16f, 0.02f, 0.75f, 0.3f, 2.5f),
		}),
		new WeaponUpgradeStats(WeaponType.HeavySnail, new WeaponParams[] {
			new WeaponParams(429f, 2.8f, 0.12f, 1.25f, 0.4f, 2.1f),
			new WeaponParams(555f, 2.8f, 0.12f, 1.25f, 0.4f, 2.1f),
			new WeaponParams(714f, 2.8f, 0.12f, 1.25f, 0.4f, 2.1f),
		}),
		new WeaponUpgradeStats(WeaponType.Hornet, new WeaponParams[] {
			new WeaponParams(1265f, 1.2f, 0.45f, 1.75f, 0.6f, 3),
			new WeaponParams(1492f, 1.2f, 0.45f, 1.75f, 0.6f, 3),
			new WeaponParams(1734f, 1.2f, 0.45f, 1.75f, 0.6f, 3),
		}),
		new WeaponUpgradeStats(WeaponType.Bison, new WeaponParams[] {
			new WeaponParams(195f, 6f, 0.12f, 1.2f, 0.3f, 1.5f),
			new WeaponParams(213f, 6f, 0.12f, 1.2f, 0.3f, 1.5f),
			new WeaponParams(231f, 6f, 0.12f, 1.2f, 0.3f, 1.5f),
		})
	};

	/// <summary>
	/// Raised by WeaponChangeEvent with slot 0 for primary and 1 for secondary.
	/// </summary>
	public delegate void OnWeaponChange(int type, WeaponType weapon);
	public static event OnWeaponChange onWeaponChange;

	// Aiming direction
	public Transform weaponTransform;

	// Sound
	public AudioClip[] weaponShotClips;
	public AudioClip[] weaponHitClips;
	public GSPlaySound weaponPrimaryHitPlayer;
	public GSPlaySound weaponPrimaryShotPlayer;
	public GSPlaySound weaponSecondaryHitPlayer;
	public GSPlaySound weaponSecondaryShotPlayer;
	public GSRobotSoundManager soundManager;
	/// <summary>
	/// Contains the hit clip of the weapon that fired the last shot
	/// </summary>
	private static AudioClip lastShot;

	// effecting spawner of weapons
	public GSShotsEffectsSpawner effectsSpawner;

	// Debug
	private float incrementPrimaryWeaponTimer;
	/// <summary>
	/// Debounce timers for the test weapon cycling. Update counts them down even when the game
	/// isn't running.
	/// </summary>
	private float incrementSecondaryWeaponTimer;

	/// <summary>
	/// Performs things that should only be called when a game is beginning
	/// or the main menu is loading.
	/// </summary>
	public void Setup()
	{
		// Slots are read again here even though Awake read them, so equipment changed since Awake
		// takes effect. SetWeaponsStats must come before Reset, because Reset copies the freshly
		// computed calming delays into the timers.
		primaryWeapon = DWEquipmentManager.firstWeaponSlot;
		secondaryWeapon = DWEquipmentManager.secondWeaponSlot;
		SetWeaponsStats();

		primaryBullets = DWEquipmentManager.bulletSlot;
		// Both slots start on the single equipped bullet type. AutoBuyBullets may later drop
		// either slot back to Basic on its own.
		secondaryBullets = DWEquipmentManager.bulletSlot;
		SetPrimaryWeaponSound(primaryWeapon);
		SetSecondaryWeaponSound(secondaryWeapon);

		Reset();
	}

	/// <summary>
	/// Performs things necessary for loading into a new run.
	/// </summary>
	public void Reset()
	{
		// Recharge the weapons
		primaryHeat = 0;
		secondaryHeat = 0;
		// Cooling waits a full calming delay after a reset.
		primaryCalmingTimer = primaryCalmingDelay;
		secondaryCalmingTimer = secondaryCalmingDelay;
		primaryCanShoot = true;
		secondaryCanShoot = true;
		primaryInput = false;
		secondaryInput = false;
		// One frame of budget, so the first Update can fire straight away; a zero would block that
		// frame.
		timerAllowFire = Time.deltaTime;
		// -1 marks "no support pending". Zero would still block RocketFire and WaveFire, which
		// test >= 0.
		timerRocketCountdown = -1f;
		timerWaveCountdown = -1f;
		noOverheat = false;
		furyActive = false;
		punchActive = false;
	}

	/// <summary>
	/// Recomputes derived stats from the table and every multiplier; callers run it again after any
	/// multiplier, slot or try-mode change. Example with all multipliers at 1: a table damage of 20
	/// stays 20, and a table heating rate becomes 0 when no-overheat is active from either the flag
	/// or clothing. Heat, timers and canShoot are left as they are.
	/// </summary>
	public void SetWeaponsStats()
	{
		float weaponMultiplier = 1f;
		WeaponParams firstWeaponParams = GetWeaponParams(primaryWeapon, tryMode);
		primaryDamage = weaponMultiplier * firstWeaponParams.damage * PlayerInfo.characterProgress.damageMultiplier * GameController.instance.powerupManager.damageMultiplier * GameController.instance.clothing.stats.damageMultiplier * GameController.instance.specialPowers.damageMultiplier;
		primaryFireRate = firstWeaponParams.fireRate * PlayerInfo.characterProgress.fireRateMultiplier * GameController.instance.clothing.stats.firerateMultiplier * GameController.instance.specialPowers.fireRateMultiplier;
		primaryHeatingRate = firstWeaponParams.heatingRate * PlayerInfo.characterProgress.heatingRateMultiplier;
		if (noOverheat || GameController.instance.clothing.stats.nooverheating)
			primaryHeatingRate = 0;
		primaryCalmingRate = firstWeaponParams.calmingRate * PlayerInfo.characterProgress.calmingRateMultiplier;
		primaryCalmingDelay = firstWeaponParams.calmingDelay * PlayerInfo.characterProgress.calmingDelayMultiplier;
		primaryOverheatDelay = firstWeaponParams.overheatDelay * PlayerInfo.characterProgress.overheatDelayMultiplier;

		// With no secondary weapon the secondary stats keep their earlier values. Every reader
		// checks for None first, so these values go unused.
		if (secondaryWeapon == WeaponType.None)
			return;

		WeaponParams secondWeaponParams = GetWeaponParams(secondaryWeapon, tryMode);
		secondaryDamage = weaponMultiplier * secondWeaponParams.damage * PlayerInfo.characterProgress.damageMultiplier * GameController.instance.powerupManager.damageMultiplier * GameController.instance.clothing.stats.damageMultiplier * GameController.instance.specialPowers.damageMultiplier;
		secondaryFireRate = secondWeaponParams.fireRate * PlayerInfo.characterProgress.fireRateMultiplier * GameController.instance.clothing.stats.firerateMultiplier * GameController.instance.specialPowers.fireRateMultiplier;
		secondaryHeatingRate = secondWeaponParams.heatingRate * PlayerInfo.characterProgress.heatingRateMultiplier;
		if (noOverheat || GameController.instance.clothing.stats.nooverheating)
			secondaryHeatingRate = 0;
		secondaryCalmingRate = secondWeaponParams.calmingRate * PlayerInfo.characterProgress.calmingRateMultiplier;
		secondaryCalmingDelay = secondWeaponParams.calmingDelay * PlayerInfo.characterProgress.calmingDelayMultiplier;
		secondaryOverheatDelay = secondWeaponParams.overheatDelay * PlayerInfo.characterProgress.overheatDelayMultiplier;
	}

	public WeaponType GetPrimaryType()
	{
		return primaryWeapon;
	}

	public WeaponType GetSecondaryType()
	{
		return secondaryWeapon;
	}

	public void ActivateNoOverheat()
	{
		noOverheat = true;
		// Stats are recomputed so the heating rates become 0 at once. A weapon locked by
		// overheating is cooled and unlocked here, as CalmingAndTiming stops once noOverheat is set.
		SetWeaponsStats();
		primaryHeat = secondaryHeat = 0;
		primaryCanShoot = secondaryCanShoot = true;
	}

	/// <summary>
	/// Tries to fire the primary weapon at the zombies.
	/// </summary>
	/// <returns>Whether the weapon fired</returns>
	private bool PrimaryFire()
	{
		// Each return false ends the while loop in CheckForFire for this frame. Checks run from
		// cheapest to costliest, and the ammo purchase comes last so coins are spent only when the
		// shot would otherwise fire.
		if (primaryWeapon == WeaponType.None)
			return false;

		// The budget is shared with the secondary weapon, and the primary loop runs first. Once
		// the primary has fired, the budget is <= 0, so the secondary fires in that frame only if
		// the primary was held back for some other reason.
		if (timerAllowFire <= 0)
			return false;

		if (!primaryCanShoot)
			return false;

		// An empty ammo counter triggers a pack purchase from this run's coins. The bullet is
		// consumed only after stock is known to exist.
		if (!HasEnoughBullets(primaryBullets) && !AutoBuyBullets(primaryBullets))
			return false;

		ShootABullet(primaryBullets);

		// The shot interval. At 6 shots per second it is about 0.167 s, so at 60 fps the debt it
		// leaves takes roughly ten frames to repay.
		float taskTime = 1f / primaryFireRate;
		primaryHeat += primaryHeatingRate;

		// Example with a heating rate of 0.06: 16 shots give 0.96, and the 17th gives 1.02, which
		// is clamped to 1 and locks the weapon.
		if (primaryHeat >= OVERHEAT)
		{
			primaryHeat = OVERHEAT;
			soundManager.PlayOverheatSound();
			primaryCanShoot = false;
			// The shot interval is added so cooling can't begin before the next shot would have
			// been due.
			primaryCalmingTimer = primaryOverheatDelay + taskTime;
		}
		else
		{
			primaryCalmingTimer = primaryCalmingDelay + taskTime;
		}
		// Spending the interval from the budget is what limits the fire rate. AllowFire pays the
		// debt back over the following frames.
		timerAllowFire -= taskTime;

		// Damage is dealt only after heat and budget are updated, so an exception thrown here (for
		// example an unmapped bullet type) leaves the shot counted.
		TargetAndDamage(primaryWeapon, primaryDamage, primaryBullets, true);

		PlayerControl.instance.PrimaryShot(primaryWeapon);

		return true;
	}

	/// <summary>
	/// Tries to fire the secondary weapon at the zombies.
	/// </summary>
	/// <returns>Whether the weapon fired</returns>
	private bool SecondaryFire()
	{
		// Same rules as PrimaryFire for the secondary slot, with its own heat and ammo but the
		// shared fire budget.
		if (secondaryWeapon == WeaponType.None)
			return false;

		if (timerAllowFire <= 0)
			return false;

		if (!secondaryCanShoot)
			return false;

		if (!HasEnoughBullets(secondaryBullets) && !AutoBuyBullets(secondaryBullets))
			return false;

		ShootABullet(secondaryBullets);

		float taskTime = 1f / secondaryFireRate;
		secondaryHeat += secondaryHeatingRate;

		if (secondaryHeat >= OVERHEAT)
		{
			secondaryHeat = OVERHEAT;
			soundManager.PlayOverheatSound();
			secondaryCanShoot = false;
			secondaryCalmingTimer = secondaryOverheatDelay + taskTime;
		}
		else
		{
			secondaryCalmingTimer = secondaryCalmingDelay + taskTime;
		}
		// Spends from the same budget as the primary, so the two weapons share one fire cadence.
		timerAllowFire -= taskTime;

		TargetAndDamage(secondaryWeapon, secondaryDamage, secondaryBullets, false);
		PlayerControl.instance.SecondaryShot(secondaryWeapon);
		return true;
	}

	/// <summary>
	/// Tries the fire a rocket which damages the zombies.
	/// </summary>
	private bool RocketFire()
	{
		// One support at a time: a request fails while a grenade or a Molotov is pending. A failed
		// request leaves rocketInput set, so CheckForFire retries it every frame.
		if (timerRocketCountdown >= 0)
			return false;

		if (timerWaveCountdown >= 0)
			return false;

		if (timerAllowFire <= 0)
			return false;

		PlayerControl.instance.Trigger("GRANAT");
		DWSupportManager.UseSupport(SupportType.Grenade);
		// Damage is deferred. CheckForFire counts this down and calls RocketShot when it reaches
		// 0.
		timerRocketCountdown = ROCKET_TIMER;
		// Takes 1.2 s of budget, which blocks both guns and the Molotov until the debt is repaid.
		timerAllowFire -= ROCKET_DURATION;
		GameController.instance.health.Invulnerability(2.2f);
		return true;
	}

	private void RocketShot()
	{
		// Iterates over a copy, so changes to the spawner's list made while damaging can't disturb
		// the loop.
		var targetedZombiesCopy = new List<DWEnemy>(ZombieSpawner.ZombiList);
		foreach (DWEnemy zombie in targetedZombiesCopy)
			if (!zombie.isDead)
				zombie.DamageFatal(GetDeathAnimationId(SupportType.Grenade), 500);
		meteor.gameObject.SetActive(true);
	}

	/// <summary>
	/// Tries to fire a Molotov.
	/// </summary>
	/// <returns>Whether the weapon is fired</returns>
	private bool WaveFire()
	{
		// Mirrors RocketFire, with a longer delay, a larger budget debt and longer
		// invulnerability.
		if (timerRocketCountdown >= 0)
			return false;

		if (timerWaveCountdown >= 0)
			return false;

		if (timerAllowFire <= 0)
			return false;

		PlayerControl.instance.Trigger("MOLOTOV");
		DWSupportManager.UseSupport(SupportType.Molotov);
		timerWaveCountdown = WAVE_TIMER;
		timerAllowFire -= WAVE_DURATION;
		GameController.instance.health.Invulnerability(3.29f);

		return true;
	}

	private void WaveShot()
	{
		var targetedZombiesCopy = new List<DWEnemy>(ZombieSpawner.ZombiList);
		foreach (DWEnemy zombie in targetedZombiesCopy)
		{
			if (!zombie.isDead)
			{
				// Each living enemy takes a quarter of its health through DamagePercent, then a
				// flat 250.
				zombie.DamagePercent(0.25f, GetDeathAnimationId(SupportType.Molotov));
				zombie.Damage(250, GetDeathAnimationId(SupportType.Molotov));
			}
		}
		wave.gameObject.SetActive(true);
	}

	/// <summary>
	/// Refills the budget once per frame. A debt is reduced by the frame's delta, but a positive
	/// balance is replaced by one delta rather than added to. Unused fire time therefore never
	/// builds up, and an enemy-free pause can't be turned into a later burst.
	/// </summary>
	private void AllowFire()
	{
		if (timerAllowFire <= 0)
			timerAllowFire += Time.deltaTime;
		else
			timerAllowFire = Time.deltaTime;
	}

	/// <summary>
	/// Runs once per frame while neither fury nor punch is active. Pending supports resolve first,
	/// then new support requests, then the guns. The grenade is checked before the Molotov, so when
	/// both are requested in one frame the grenade wins and both requests are dropped.
	/// </summary>
	private void CheckForFire()
	{

		// While a support is pending, its own request flag is cleared, so repeated presses during
		// the delay are ignored.
		if (timerRocketCountdown > 0)
		{
			rocketInput = false;
			timerRocketCountdown -= Time.deltaTime;
			if (timerRocketCountdown <= 0)
			{
				RocketShot();
				timerRocketCountdown = -1;
			}
		}
		if (timerWaveCountdown > 0)
		{
			waveInput = false;
			timerWaveCountdown -= Time.deltaTime;
			if (timerWaveCountdown <= 0)
			{
				WaveShot();
				timerWaveCountdown = -1;
			}
		}

		// A failed attempt leaves the flag set, so the request is retried on later frames until
		// the budget and pending supports allow it.
		if (rocketInput)
		{
			if (RocketFire())
			{
				rocketInput = false;
				waveInput = false;
			}
		}
		if (waveInput)
		{
			if (WaveFire())
			{
				rocketInput = false;
				waveInput = false;
			}
		}

		// Shoot as long as the fire timer allows

		int nbShotPrim = 0;
		int nbShotSec = 0;

		// Fires as many shots as the budget allows in this frame. Normally that is one, but a long
		// frame or a fire rate above the frame rate gives several.
		if (primaryInput)
			while (PrimaryFire())
				nbShotPrim++;

		if (secondaryInput)
			while (SecondaryFire())
				nbShotSec++;

		// Gun requests last one frame, so callers must trigger again every frame while fire is
		// held.
		primaryInput = false;
		secondaryInput = false;
	}

	private void CalmingAndTiming()
	{
		// With noOverheat set, heat is neither cooled nor unlocked here. This relies on
		// ActivateNoOverheat having cleared the heat and set the heating rates to 0.
		if (noOverheat)
			return;

		// Cooling starts only after the calming timer runs out. The timer keeps falling below 0
		// afterwards, and that is harmless because each shot resets it.
		if (primaryCalmingTimer <= 0)
		{
			primaryHeat -= primaryCalmingRate * Time.deltaTime;
		}
		// Unlocking waits for heat to reach exactly 0, not just below OVERHEAT. An overheated
		// weapon therefore waits its overheat delay and then 1 / calming rate seconds of draining,
		// for example 1/3 s at a rate of 3.
		if (primaryHeat <= 0)
		{
			primaryHeat = 0;
			primaryCanShoot = true;
		}
		primaryCalmingTimer -= Time.deltaTime;

		if (secondaryCalmingTimer <= 0)
		{
			secondaryHeat -= secondaryCalmingRate * Time.deltaTime;
		}
		if (secondaryHeat <= 0)
		{
			secondaryHeat = 0;
			secondaryCanShoot = true;
		}
		secondaryCalmingTimer -= Time.deltaTime;
	}

	/// <summary>
	/// Reads only the slots; stats, ammo and sounds wait for Setup.
	/// </summary>
	private void Awake()
	{
		primaryWeapon = DWEquipmentManager.firstWeaponSlot;
		secondaryWeapon = DWEquipmentManager.secondWeaponSlot;
	}

	private void Start()
	{
	}

	/// <summary>
	/// Exactly one mode runs per frame, and fury takes precedence over punch. During fury or a
	/// pending punch the fire budget, heat cooling and support countdowns are all frozen, and gun
	/// or support requests are left unprocessed.
	/// </summary>
	private void Update()
	{
		incrementPrimaryWeaponTimer = Mathf.Max(0, incrementPrimaryWeaponTimer - Time.deltaTime);
		incrementSecondaryWeaponTimer = Mathf.Max(0, incrementSecondaryWeaponTimer - Time.deltaTime);
		if (!isGameRunning)
			return;

		if (furyActive)
			FuryFire();
		else if (punchActive)
			Punchfire();
		else
		{
			AllowFire();
			CheckForFire(); // Ask for shot
			CalmingAndTiming(); // Time Task and calm down overheat
		}
	}

	//
	// CURRENT WEAPON CHANGE
	//

	public void WeaponChangeEvent(int slot, WeaponType type)
	{
		if (onWeaponChange != null)
			onWeaponChange(slot, type);
	}
	/// <summary>
	/// Test helper. It cycles the primary through enum values 0 to 20 and wraps to 0, matching the
	/// 21 table entries. The 0.2 s debounce stops a held input from skipping weapons. Sounds are
	/// not reassigned.
	/// </summary>
	public void TestIncrementPrimaryWeapon()
	{
		if (incrementPrimaryWeaponTimer > 0)
			return;

		int idx = (int)primaryWeapon;
		// Values above 19 become -1, so the next line wraps 20 back to 0.
		if (idx > 19)
			idx = -1;
		primaryWeapon = (WeaponType)(idx + 1);

		SetWeaponsStats();
		WeaponChangeEvent(0, primaryWeapon);
		incrementPrimaryWeaponTimer += 0.2f;
	}
	/// <summary>
	/// Same cycling as TestIncrementPrimaryWeapon for slot 1.
	/// </summary>
	public void TestIncrementSecondaryWeapon()
	{

		if (incrementSecondaryWeaponTimer > 0)
			return;

		int idx = (int)secondaryWeapon;
		if (idx > 19)
			idx = -1;
		secondaryWeapon = (WeaponType)(idx + 1);

		SetWeaponsStats();
		WeaponChangeEvent(1, secondaryWeapon);
		incrementSecondaryWeaponTimer += 0.2f;
	}

	//
	// WEAPON OPERATOR
	//

	/**
	 * Requests primary weapon fire on the next update
	 */
	public void TriggerPrimaryFire()
	{
		// Only a flag is set here; shots happen in the next Update, through CheckForFire.
		primaryInput = true;
	}

	/**
	 * Requests secondary weapon fire on the next update
	 */
	public void TriggerSecondaryFire()
	{
		secondaryInput = true;
	}

	/**
	 * Enforces downtime (so the player won't shoot continuously)
	 */
	public void UnTriggerFire()
	{
		// Clears both requests and adds a 0.05 s debt. For example, a one-frame budget of 0.0167
		// becomes -0.033, which holds fire for about two more frames at 60 fps.
		primaryInput = false;
		secondaryInput = false;
		BlockShooting(0.05f);
	}

	public void TriggerRocket()
	{
		rocketInput = true;
	}

	public void TriggerWave()
	{
		waveInput = true;
	}

	public void SetRunning(bool b)
	{
		isGameRunning = b;
	}

	public bool IsRunning()
	{
		return isGameRunning;
	}

	//
	// WEAPON ENCHANCER
	//

	public void BlockShooting(float timeAmount)
	{
		// Subtracts from the shared budget, so the block adds to any debt already owed for earlier
		// shots.
		timerAllowFire -= timeAmount;
	}

	public void UnblockShooting(float timeAmount)
	{
		// When the result is positive, the next AllowFire replaces it with one frame's delta.
		// Adding time therefore shortens a debt but can't store extra shots.
		timerAllowFire += timeAmount;
	}

	public void UnblockShootingNow()
	{
		timerAllowFire = Time.deltaTime;
	}

	/// <summary>
	/// Fury volleys fire both weapons at a single shared rate, decided here from the stats at the
	/// time of the call. Example: fire rates of 6 and 2.2 give min 2.2, which is raised to the
	/// floor of 4, so a volley comes every 0.25 s.
	/// </summary>
	public void ActivateFury(float duration, float delay)
	{
		furyActive = true;
		furyDuration = duration;
		furyAllowfire = -delay; // Negative delay
								// Fire Rate = slowest weapon fire rate, at least furyMinimumFireRate

		if (secondaryWeapon != WeaponType.None)
			furyFireRate = Mathf.Min(primaryFireRate, secondaryFireRate);
		else
			furyFireRate = primaryFireRate;
		furyFireRate = Mathf.Max(furyMinimumFireRate, furyFireRate);
	}

	/// <summary>
	/// Fury skips ammo, heat and the shared budget. It always counts shots as Basic bullets and
	/// keeps its own clock in furyAllowfire.
	/// </summary>
	private void FuryFire()
	{
		furyAllowfire += Time.deltaTime;
		furyDuration -= Time.deltaTime;

		// Catches up with every volley due this frame, so a long frame fires several volleys.
		while (furyAllowfire >= 0.0f)
		{
			furyAllowfire -= 1 / furyFireRate;

			// Both slots take the Basic multiplier of 1 and no bullet splash, whatever ammo is
			// equipped.
			TargetAndDamage(primaryWeapon, primaryDamage, BulletType.Basic, true);
			PlayerControl.instance.Trigger("FURY_SHOT");

			if (secondaryWeapon != WeaponType.None)
				TargetAndDamage(secondaryWeapon, secondaryDamage, BulletType.Basic, false);
		}
		// The duration is checked after this frame's volleys, so the last frame still fires.
		if (furyDuration <= 0)
			furyActive = false;
	}

	/// <summary>
	/// Arms a one-shot stun. While it is pending, Update runs Punchfire instead of normal firing.
	/// </summary>
	public void ActivatePunch(float delay, float stunDuration)
	{
		punchTimer = delay;
		punchActive = true;
		punchStunDuration = stunDuration;
	}

	public void Punchfire()
	{
		punchTimer -= Time.deltaTime;
		if (punchTimer <= 0)
		{
			// Takes a snapshot of the anchor list and stuns every enemy in it once, then returns
			// control to normal firing.
			DWEnemy[] zombies = ZombieSpawner.instance.ZombieBodyAnchor.ToArray();
			foreach (DWEnemy zombie in zombies)
			{
				zombie.Stun(punchStunDuration);
			}
			punchActive = false;
		}
	}

	/// <summary>
	/// Writes the static range, so it affects every GSWeapon instance.
	/// </summary>
	public void SetWeaponRange(float value)
	{
		MAX_DISTANCE = value;
	}

	/// <summary>
	/// Takes effect on stats only at the next SetWeaponsStats call. The ammo checks read the flag
	/// directly.
	/// </summary>
	public void SetTryMode(bool isTryMode)
	{
		tryMode = isTryMode;
	}

	/// <summary>
	/// Puts each weapon's shot and hit clips into the primary players, using shared clip indices
	/// per weapon group. None and unlisted types get null clips.
	/// </summary>
	private void SetPrimaryWeaponSound(WeaponType wType)
	{
		switch (wType)
		{
			case WeaponType.RadiatorBlaster:
			case WeaponType.Anvil:
			case WeaponType.Prawn:
			case WeaponType.HoriPlateGlory:
			case WeaponType.ShieldEdge:
			case WeaponType.Bison:
				weaponPrimaryHitPlayer.soundOnClick = weaponHitClips[5];
				weaponPrimaryShotPlayer.soundOnClick = weaponShotClips[5];
				break;
			case WeaponType.Bull:
				weaponPrimaryHitPlayer.soundOnClick = weaponHitClips[0];
				weaponPrimaryShotPlayer.soundOnClick = weaponShotClips[0];
				break;
			case WeaponType.Laser:
			case WeaponType.DualLaser:
			case WeaponType.Mosquito:
			case WeaponType.BladeRing:
			case WeaponType.Root:
			case WeaponType.Hornet:
				weaponPrimaryHitPlayer.soundOnClick = weaponHitClips[1];
				weaponPrimaryShotPlayer.soundOnClick = weaponShotClips[1];
				break;
			case WeaponType.PipeNet:
				weaponPrimaryHitPlayer.soundOnClick = weaponHitClips[3];
				weaponPrimaryShotPlayer.soundOnClick = weaponShotClips[3];
				break;
			case WeaponType.MultiRayLaser:
			case WeaponType.ShieldBlaster:
			case WeaponType.PipeRhino:
			case WeaponType.TriLaser:
			case WeaponType.PowerEdge:
			case WeaponType.HeavySnail:
				weaponPrimaryHitPlayer.soundOnClick = weaponHitClips[4];
				weaponPrimaryShotPlayer.soundOnClick = weaponShotClips[4];
				break;
			case WeaponType.Blaster:
				weaponPrimaryHitPlayer.soundOnClick = weaponHitClips[6];
				weaponPrimaryShotPlayer.soundOnClick = weaponShotClips[6];
				break;
			case WeaponType.None:
				weaponPrimaryHitPlayer.soundOnClick = null;
				weaponPrimaryShotPlayer.soundOnClick = null;
				break;
			default:
				weaponPrimaryHitPlayer.soundOnClick = null;
				weaponPrimaryShotPlayer.soundOnClick = null;
				break;
		}
	}

	/// <summary>
	/// Same clip mapping as SetPrimaryWeaponSound, applied to the secondary players.
	/// </summary>
	private void SetSecondaryWeaponSound(WeaponType wType)
	{
		switch (wType)
		{
			case WeaponType.RadiatorBlaster:
			case WeaponType.Anvil:
			case WeaponType.Prawn:
			case WeaponType.HoriPlateGlory:
			case WeaponType.ShieldEdge:
			case WeaponType.Bison:
				weaponSecondaryHitPlayer.soundOnClick = weaponHitClips[5];
				weaponSecondaryShotPlayer.soundOnClick = weaponShotClips[5];
				break;
			case WeaponType.Bull:
				weaponSecondaryHitPlayer.soundOnClick = weaponHitClips[0];
				weaponSecondaryShotPlayer.soundOnClick = weaponShotClips[0];
				break;
			case WeaponType.Laser:
			case WeaponType.DualLaser:
			case WeaponType.Mosquito:
			case WeaponType.BladeRing:
			case WeaponType.Root:
			case WeaponType.Hornet:
				weaponSecondaryHitPlayer.soundOnClick = weaponHitClips[1];
				weaponSecondaryShotPlayer.soundOnClick = weaponShotClips[1];
				break;
			case WeaponType.PipeNet:
				weaponSecondaryHitPlayer.soundOnClick = weaponHitClips[3];
				weaponSecondaryShotPlayer.soundOnClick = weaponShotClips[3];
				break;
			case WeaponType.MultiRayLaser:
			case WeaponType.ShieldBlaster:
			case WeaponType.PipeRhino:
			case WeaponType.TriLaser:
			case WeaponType.PowerEdge:
			case WeaponType.HeavySnail:
				weaponSecondaryHitPlayer.soundOnClick = weaponHitClips[4];
				weaponSecondaryShotPlayer.soundOnClick = weaponShotClips[4];
				break;
			case WeaponType.Blaster:
				weaponSecondaryHitPlayer.soundOnClick = weaponHitClips[6];
				weaponSecondaryShotPlayer.soundOnClick = weaponShotClips[6];
				break;
			case WeaponType.None:
				weaponSecondaryHitPlayer.soundOnClick = null;
				weaponSecondaryShotPlayer.soundOnClick = null;
				break;
			default:
				weaponSecondaryHitPlayer.soundOnClick = null;
				weaponSecondaryShotPlayer.soundOnClick = null;
				break;
		}
	}

	/// <summary>
	/// Records the hit clip in the static lastShot, which GetWeaponHitSound returns to any caller.
	/// </summary>
	private void PlayPrimaryShotSound()
	{
		weaponPrimaryShotPlayer.Play();
		lastShot = weaponPrimaryHitPlayer.soundOnClick;
	}

	private void PlaySecondaryShotSound()
	{
		weaponSecondaryShotPlayer.Play();
		lastShot = weaponSecondaryHitPlayer.soundOnClick;
	}

	public static AudioClip GetWeaponHitSound()
	{
		return lastShot;
	}

	/// <summary>
	/// Returns true if player has infinite ammo (Support) or enough ammo of given type
	/// </summary>
	private bool HasEnoughBullets(BulletType bulletType)
	{
		// Try mode always passes. Basic bullets pass while infinite-ammo support is active.
		// Otherwise the player's stored count must be above 0.
		if (tryMode)
			return true;
		if (bulletType == BulletType.Basic || bulletType == BulletType.BasicPack)
		{
			if (DWSupportManager.InfiniteAmmo())
				return true;
		}
		return (PlayerInfo.GetAmmoAmount(bulletType, true) > 0);
	}

	/// <summary>
	/// Returns true if player has infinite ammo (Support) or enough ammo "loaded" in primary bullet type
	/// </summary>
	public bool HasEnoughBullets()
	{
		// Checks only the primary slot's bullet type.
		return HasEnoughBullets(primaryBullets);
	}

	private bool HasEnoughSupport(SupportType supportType)
	{
		return (PlayerInfo.GetSupportAmount(supportType) > 0);
	}

	/// <summary>
	/// Buys a pack of the primary bullet type even when the player still has ammo, as long as the
	/// level and coin checks pass.
	/// </summary>
	public void BuyBulletsWithClick()
	{
		AutoBuyBullets(primaryBullets);
	}

	/// <summary>
	/// Buys one pack with this run's coins and records the purchase in stats, missions, the save
	/// data and the UI. It returns false without spending when the bullet is above the player's
	/// level or coins are short.
	/// </summary>
	private bool AutoBuyBullets(BulletType bulletType)
	{
		// Ammo above the player's level drops every slot using it to Basic and equips Basic. The
		// current shot still fails, and the next attempt uses Basic.
		if (DWShopInfo.bulletRequiredLevel[bulletType] > PlayerInfo.Level)
		{
			if (primaryBullets == bulletType)
				primaryBullets = BulletType.Basic;
			if (secondaryBullets == bulletType)
				secondaryBullets = BulletType.Basic;
			DWEquipmentManager.EquipAmmo(BulletType.Basic);
			return false;
		}

		// Price and pack size both come from shop tables keyed by bullet type.
		int buyCost = DWShopInfo.bulletPriceNormal[bulletType];
		if (GameController.instance.coinsThisRun < buyCost)
			return false;

		GameController.instance.coinsThisRun -= buyCost;
		// A run record holding only the spent coins, added so the purchase counts in the
		// cumulative stats.
		RunData dummyLog = new RunData(0, buyCost, 0, 0, false, false, 0, 0, 0, 0, 0);
		Stats.AddRunResults(dummyLog, 0, 0, 0, 0, 0, 0);
		if (DWChapters.selectedChapter != null)
			DWChapters.selectedChapter.UpdateMissions(buyCost, 0, 0, 0);


		// Adds the pack amount to the counter for Basic, Explo or Piercing. For any other type no
		// counter changes, but the coins are still spent.
		int amountToAdd = DWShopInfo.bulletAmountInPack[bulletType];
		switch (bulletType)
		{
			case BulletType.Basic:
				PlayerInfo.bulletsNormal += amountToAdd;
				break;
			case BulletType.Explo:
				PlayerInfo.bulletsExplo += amountToAdd;
				break;
			case BulletType.Piercing:
				PlayerInfo.bulletsPiercing += amountToAdd;
				break;
			case BulletType.Unlimited:
				break;
		}

		// Saved immediately, so the bought ammo and coin spend persist.
		PlayerInfo.Save();
		DWUIUpdater.UpdateBullets();
		GameController.instance.UpdateCoins();

		return true;
	}

	/// <summary>
	/// Removes the ammo of given type by 1
	/// Doesn't do anything when there's support arm
	/// </summary>
	private void ShootABullet(BulletType bulletType)
	{
		// Called only after HasEnoughBullets or a purchase has passed. Try mode and infinite Basic
		// ammo consume nothing.
		if (tryMode)
			return;
		switch (bulletType)
		{
			case BulletType.Basic:
			case BulletType.BasicPack:
				if (DWSupportManager.InfiniteAmmo())
					return;
				PlayerInfo.bulletsNormal--;
				break;
			case BulletType.Piercing:
			case BulletType.PiercingPack:
				PlayerInfo.bulletsPiercing--;
				break;
			case BulletType.Explo:
			case BulletType.ExploPack:
				PlayerInfo.bulletsExplo--;
				break;
			// Types outside the three bullet families throw, and the exception reaches the firing
			// path.
			default:
				throw new System.ArgumentException("Unsupported bullet type: " + bulletType);
		}
	}

	/// <summary>
	/// Returns number of enemies that given weapon is able to shoot at once
	/// </summary>
	/// <param name="type">Type of weapon to get the info about</param>
	/// <returns>Number of affected enemies</returns>
	public static int GetTargetNumber(WeaponType type)
	{
		// Upper bound on targets per shot. Each one is a separate lookup in TargetAndDamage, and
		// targets out of range still use up a slot.
		switch (type)
		{
			case WeaponType.DualLaser:
			case WeaponType.MultiRayLaser:
				return 2;
			case WeaponType.Mosquito:
				return 3;
			case WeaponType.BladeRing:
				return 4;
			case WeaponType.Root:
				return 12;
			case WeaponType.PowerEdge:
				return 2;
			case WeaponType.Hornet:
				return 7;
			case WeaponType.Bison:
				return 3;
			default:
				return 1;
		}
	}

	/// <summary>
	/// Multiplies weapon damage by bullet type: Piercing adds 50%, Explo adds 20%.
	/// </summary>
	private float GetBulletDamageMultiplier(BulletType bulletType)
	{

		switch (bulletType)
		{
			case BulletType.Basic:
			case BulletType.BasicPack:
				return 1;
			case BulletType.Piercing:
			case BulletType.PiercingPack:
				return 1.5f;
			case BulletType.Explo:
			case BulletType.ExploPack:
				return 1.2f;
			default:
				throw new System.ArgumentException("Unusupported bullet type: " + bulletType);
		}

	}

	/// <summary>
	/// Bullet splash radius. It is added to the weapon's own radius in TargetAndDamage.
	/// </summary>
	private float GetBulletExplosionRadius(BulletType bulletType)
	{
		switch (bulletType)
		{
			case BulletType.Basic:
			case BulletType.Piercing:
			case BulletType.BasicPack:
			case BulletType.PiercingPack:
				return 0;
			case BulletType.Explo:
			case BulletType.ExploPack:
				return 5;
			default:
				throw new System.ArgumentException("Unusupported bullet type: " + bulletType);
		}
	}

	/// <summary>
	/// Weapon splash radius. The two radii add up, so Explo bullets in a Bull give a radius of 10.
	/// </summary>
	public static float GetWeaponExplosionRadius(WeaponType weaponType)
	{
		switch (weaponType)
		{
			case WeaponType.Bull:
			case WeaponType.ShieldEdge:
			case WeaponType.PowerEdge:
			case WeaponType.HeavySnail:
			case WeaponType.Bison:
			case WeaponType.Blaster:
			case WeaponType.Prawn:
				return 5;
			default:
				return 0;
		}
	}

	/// <summary>
	/// Damages given zombies
	/// </summary>
	private void TargetAndDamage(WeaponType weaponType, float damage, BulletType bullet, bool hand)
	{
		// Targeting state is cleared before each shot, so target choice starts afresh.
		ZombieSpawner.instance.ClearTargetedZombieList();

		DWEnemy enemy;
		int enemyNr = GetTargetNumber(weaponType);

		// Example: a damage of 100 with Piercing becomes 150, while Explo becomes 120 and also
		// adds 5 to the splash radius.
		damage *= GetBulletDamageMultiplier(bullet);
		float explosionRadius = GetBulletExplosionRadius(bullet) + GetWeaponExplosionRadius(weaponType);
		int deathAnimationId = GetDeathAnimationId(weaponType);

		List<Transform> enemyTransformList = new List<Transform>();

		// The loop runs once per target slot. Picking distinct enemies depends on
		// GetTargetedZombie, and slots that give null or an enemy out of range deal no damage.
		for (int i = 0; i < enemyNr; i++)
		{
			enemy = ZombieSpawner.instance.GetTargetedZombie(weaponTransform.forward, false);
			if (enemy != null && Vector3.Distance(transform.position, enemy.transform.position) < MAX_DISTANCE)
			{
				if (explosionRadius > 0)
				{
					// With splash, the targeted enemy is damaged only through this overlap, and
					// each collider in the sphere is damaged separately.
					Collider[] hitColliders = Physics.OverlapSphere(enemy.transform.position, explosionRadius, ZOMBIE_LAYER);
					for (int j = 0; j < hitColliders.Length; j++)
					{
						// Splash damage is read from the curve at distance / radius. For example,
						// an enemy 2.5 units from the target with radius 5 takes damage ×
						// curve(0.5).
						DWEnemy enemyHit = hitColliders[j].GetComponent<DWEnemy>();
						if (enemyHit != null)
							enemyHit.Damage(damage * exploDamageDistribution.Evaluate(Vector3.Distance(hitColliders[j].transform.position, enemy.transform.position) / explosionRadius), deathAnimationId);
					}
				}
				else
				{
					enemy.Damage(damage, deathAnimationId);
				}
				// Only enemies that took a hit are passed to the effects and the chest aim.
				enemyTransformList.Add(enemy.transform);
			}
		}

		// Effects and sound play even when no enemy was in range.
		effectsSpawner.TriggerEffect(weaponType, hand, enemyTransformList);

		if (hand)
			PlayPrimaryShotSound();
		else
			PlaySecondaryShotSound();

		// Turn the chest towards the hit targets
		Vector3 aim = Vector3.zero;
		// Sums the world positions of the hit targets. The sum is not made relative to the player,
		// then it is flattened and normalised.
		foreach (Transform t in enemyTransformList)
		{
			if (t != null)
			{
				aim += t.position;
			}
		}
		// A zero sum means no targets, so the chest turns along the weapon's forward.
		if (aim != Vector3.zero)
		{
			aim.y = 0f;
			aim.Normalize();
			PlayerControl.instance.ChestRotate(aim);
		}
		else
		{
			PlayerControl.instance.ChestRotate(weaponTransform.forward);
		}
	}

	/// <summary>
	/// Maps each weapon to one of four death animations. Types not listed, such as None, throw
	/// here, so every weapon that fires needs a case.
	/// </summary>
	private static int GetDeathAnimationId(WeaponType wType)
	{
		switch (wType)
		{
			case WeaponType.RadiatorBlaster:
			case WeaponType.Laser:
			case WeaponType.DualLaser:
			case WeaponType.BladeRing:
			case WeaponType.PipeRhino:
			case WeaponType.TriLaser:
				return 0;
			case WeaponType.MultiRayLaser:
			case WeaponType.ShieldBlaster:
			case WeaponType.Blaster:
			case WeaponType.Mosquito:
			case WeaponType.Anvil:
			case WeaponType.Prawn:
				return 3;
			case WeaponType.ShieldEdge:
			case WeaponType.PowerEdge:
			case WeaponType.PipeNet:
			case WeaponType.HeavySnail:
			case WeaponType.Hornet:
			case WeaponType.Bison:
				return 1;
			case WeaponType.Bull:
			case WeaponType.HoriPlateGlory:
			case WeaponType.Root:
				return 2;
			default:
				throw new System.ArgumentException("There is no animation chosen for given weapon type " + wType);
		}
	}
	/// <summary>
	/// Both supports use animation 3. Any other support type throws.
	/// </summary>
	private static int GetDeathAnimationId(SupportType sType)
	{
		switch (sType)
		{
			case SupportType.Grenade:
			case SupportType.Molotov:
				return 3;
			default:
				throw new System.ArgumentException("There is no animation chosen for given support type " + sType);
		}
	}

	/// <summary>
	/// The level is one-based, from PlayerInfo, and try mode forces level 1. The stored level must
	/// be between 1 and 3, or the array index is out of range.
	/// </summary>
	public static WeaponParams GetWeaponParams(WeaponType weapon, bool tryModeActive = false)
	{
		int level = PlayerInfo.GetWeaponLevel(weapon);
		if (tryModeActive)
			level = 1;
		// The enum value is the table index, as the ordering rule at WEAPONS_STATS requires.
		int i = (int)weapon;
		return WEAPONS_STATS[i].weaponParams[level - 1];
	}

	/// <summary>
	/// Takes the maximum of each field separately over all weapons and levels, so the result need
	/// not match any one weapon. Every field starts at 0.
	/// </summary>
	public static WeaponParams GetMaxParams()
	{
		WeaponParams result = new WeaponParams(0, 0, 0, 0, 0, 0);
		for (int i = 0; i < WEAPONS_STATS.Length; i++)
		{
			for (int j = 0; j < WEAPONS_STATS[i].weaponParams.Length; j++)
			{
				result.damage = Mathf.Max(result.damage, WEAPONS_STATS[i].weaponParams[j].damage);
				result.fireRate = Mathf.Max(result.fireRate, WEAPONS_STATS[i].weaponParams[j].fireRate);
				result.heatingRate = Mathf.Max(result.heatingRate, WEAPONS_STATS[i].weaponParams[j].heatingRate);
				result.calmingRate = Mathf.Max(result.calmingRate, WEAPONS_STATS[i].weaponParams[j].calmingRate);
				result.calmingDelay = Mathf.Max(result.calmingDelay, WEAPONS_STATS[i].weaponParams[j].calmingDelay);
				result.overheatDelay = Mathf.Max(result.overheatDelay, WEAPONS_STATS[i].weaponParams[j].overheatDelay);
			}
		}
		return result;
	}

	/// <summary>
	/// Zero-based level, unlike the other overload. It returns null at or above the level count,
	/// while a negative level still throws.
	/// </summary>
	public static WeaponParams GetWeaponParams(WeaponType weapon, int weaponUpgradeLevel)
	{
		int i = (int)weapon;
		if (WEAPONS_STATS[i].weaponParams.Length <= weaponUpgradeLevel)
			return null;
		return WEAPONS_STATS[i].weaponParams[weaponUpgradeLevel];
	}
}
