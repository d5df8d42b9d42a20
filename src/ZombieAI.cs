using UnityEngine;

/// <summary>
/// The regular pooled zombie. GSMutantMovement walks and attacks; this keeps its health and reward
/// for the wave's tier, and reports kills and getting behind him.
/// </summary>
[RequireComponent(typeof(PoolItem))]
public class ZombieAI : DWEnemy {
	[Tooltip("Amounts of HP on different wave tiers.\nSee WaveParams.zombieTier for details.")]
	public float[] HPtiers;
	[Tooltip("Reward for killing this zombie on different wave tiers.\nSee WaveParams.zombieTier for details.")]
	public int[] rewardTiers;
	[Tooltip("Walking speed on different wave tiers.\nSee WaveParams.zombieTier for details.")]
	public float[] speedTiers;

	public float damage;
	public float attackDelay;
	public GSMutantMovement mutantMovement;

	float maxHP, hp;
	int reward;
	Transform player;
	ZombieFX fx;

	void Awake() {
		if (mutantMovement == null)
			mutantMovement = GetComponent<GSMutantMovement>();
		fx = GetComponentInChildren<ZombieFX>(true);
	}

	/// <summary>
	/// Tier values are clamped to the last entry of each table.
	/// </summary>
	public override void Init(int tier, Transform player) {
		this.player = player;
		hp = maxHP = HPtiers[Mathf.Min(HPtiers.Length - 1, tier)];
		reward = rewardTiers[Mathf.Min(rewardTiers.Length - 1, tier)];
		mutantMovement.speed = speedTiers[Mathf.Min(speedTiers.Length - 1, tier)];
		isDead = false;
		behind = false;
		mutantMovement.Reset();
	}

	/// <summary>
	/// Once the player is more than 1 unit further along z (the rule GSMutantMovement walks by), the
	/// zombie is behind and no longer a target.
	/// </summary>
	void Update() {
		if (isDead || behind)
			return;
		if (player.position.z - transform.position.z > 1) {
			SetBehind(true);
			ZombieSpawner.ZombieGotBehind(this);
		}
	}

	public override void Damage(float dmg, int weaponType) {
		if (isDead)
			return;
		hp -= dmg;
		mutantMovement.Hit(hp / maxHP, weaponType);
		if (fx != null)
			fx.OnDamage();
		if (hp <= 0)
			Die();
	}

	/// <summary>
	/// dmg is a fraction of the current HP.
	/// </summary>
	public override void DamagePercent(float dmg, int weaponType) {
		Damage(hp * dmg, weaponType);
	}

	public override void DamageFatal(int weaponType, float dmg = 0f) {
		if (isDead)
			return;
		mutantMovement.Hit(0, weaponType);
		Die();
	}

	public override void Stun(float duration) {
		mutantMovement.SetStun(duration);
	}

	public override void Kill() {
		if (!isDead)
			Die();
	}

	/// <summary>
	/// Freezes the zombie where it stands; the spawner clears it away later.
	/// </summary>
	public void Stop() {
		isDead = true;
		mutantMovement.isDead = true;
	}

	public override DWReward GetReward() {
		return new DWReward(RewardType.Coins, reward);
	}

	public override bool IsBehind() {
		return behind;
	}

	public override Transform GetBodyAnchor() {
		return transform;
	}

	/// <summary>
	/// The kill is announced before isDead is set, since GameController pays only for live enemies.
	/// The zombie stays in ZombieSpawner's list (ZombieSpawner.KillAllZombies walks it while killing);
	/// GSMutantMovement takes it out when it returns to the pool after the death animation.
	/// </summary>
	protected override void Die() {
		FireZombieKilled(this);
		isDead = true;
		behind = true;
		mutantMovement.OnDeath();
	}
}
