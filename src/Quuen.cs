/*
 * An enemy whose damage methods only lower _hp. Once the lost health exceeds percentToEscape
 * percent of hp, FixedUpdate moves it along +z each step and removes it from ZombieSpawner's list.
 * Init must run first, because it scales the stats by tier and fills _hp and the escape threshold.
 * Attack, called from outside, deals damage at most once per attackRatio seconds.
 */
using UnityEngine;

public class Quuen : DWEnemy {
    [SerializeField] Transform player;
    [Range(0,1000)][SerializeField] float hp;
	[Range(0,1000)][SerializeField] float attackRatio;
	[Range(0,1000)][SerializeField] float damage;
	[Range(0,1000)][SerializeField] float range;
	[Range(0,100)][SerializeField] float speed;
    [Range(0,100)][SerializeField] float percentToEscape;
    float _hp;
    float lastAttack;

    public override void Damage(float dmg, int weaponType) {
		_hp -= dmg;
	}

	/// <summary>
	/// dmg is a fraction of the current health: 0.25 with 200 left removes 50.
	/// </summary>
	public override void DamagePercent(float dmg, int weaponType) {
		dmg = _hp * dmg;
        _hp -= dmg;
	}

	public override void DamageFatal(int weaponType, float dmg = 0) {
        _hp -= dmg;
	}

	public override Transform GetBodyAnchor() {
        return transform;
	}

    float escapeHealthLoss;

	/// <summary>
	/// A tier of 0 counts as 1. hp and attackRatio are multiplied in place, so hp 100 at tier 3
	/// gives 300, and percentToEscape 20 then gives a threshold of 60. Calling Init again
	/// multiplies them again.
	/// </summary>
	public override void Init(int tier, Transform player) {
        this.player = player;
        tier = tier == 0 ? 1 : tier;
        hp *= tier;
        attackRatio *= tier;
        
        _hp = hp;
        lastAttack = Time.time;
        escapeHealthLoss = (percentToEscape/100) * hp;
    }

    public override bool IsBehind() {
		return behind;
	}

    private void Start() {
		
    }

    private void Update() {
		
    }

    private void FixedUpdate() {
		if (CheckEscape ()) {
			float angle = Mathf.Atan2 (Vector3.forward.x, Vector3.forward.y) * Mathf.Rad2Deg;
			transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.AngleAxis (angle, Vector3.up), Time.fixedDeltaTime);

			// Lerping toward a point speed units ahead covers fixedDeltaTime of the gap each step.
			// Remove runs on every step, and after the first it finds nothing and returns false.
			var target = transform.position + Vector3.forward * speed;
			transform.position = Vector3.Lerp (transform.position, target, Time.fixedDeltaTime);
			ZombieSpawner.ZombiList.Remove (this);
		} else {
			CheckDistance();
		}
	}

    bool CheckEscape() {
        // True once _hp falls below hp minus the threshold, for example under 240 out of 300.
        return hp - escapeHealthLoss > _hp;
    }

	void CheckDistance(){
        float distance = Mathf.Abs(transform.position.z - player.position.z);
		if (range >= distance) {
			distance = Mathf.Abs (transform.position.x - player.position.x);
		}
	}

    public void Attack() {
        // The time since the last hit must be longer than attackRatio seconds, which tier also
        // scales.
        if (attackRatio < Time.time - lastAttack) {
            GameController.instance.DamagePlayer(damage);
            lastAttack = Time.time;

            ZombiMove.OnDamage();
        }
    }

    public Transform Player{
        get{ return player; }
    }

	public override void Stun(float duration) {
	}

	/// <summary>
	/// Kept empty like the other bosses'; the queen escapes rather than dies.
	/// </summary>
	public override void Kill() {
	}

	public override DWReward GetReward() {
		return new DWReward(RewardType.Coins, 0);
	}

	protected override void Die() {
		// The isDead guard makes the kill event fire and the list removal happen only once.
		if (isDead)
			return;
		FireZombieKilled(this);
		isDead = true;
		ZombieSpawner.ZombiList.Remove(this);
	}
}
