/*
 * Drives a pooled ordinary mutant. Awake caches its components and the spawner, and Init resets
 * animation and movement and takes tier HP and reward. Damage lowers _Hp and kills only when it
 * falls strictly below zero. Die fires the killed event, leaves the global zombie list, plays the
 * death animation with a random clip and starts the dissolve effect. Three seconds later
 * ReturnToPoll resets the shader and hands the mutant back to MutantSpawner.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MutantAi : DWEnemy
{
    private const string MOVE = "RUN";
    private const string ATTACK = "ATTACK";
    private const string DEATH = "DEATH";
    private const string IS_DEATH = "ISDEATH";
    private const string RESET = "RESPAWN";
    private const string HIT = "TAKEHIT";
    private const string WEAPON = "WEAPONID";
    private const string BREED = "BREED";
    private const string ISDEATH = "ISDEATH";

    private MutantSpawner mutantSpawner;

    [Tooltip("Amounts of HP on different wave tiers.\nSee WaveParams.zombieTier for details.")]
    public float[] HPtiers;
    [Tooltip("Reward for killing this zombie on different wave tiers.\nSee WaveParams.zombieTier for details.")]
    public int[] rewardTiers;
    private int reward;

    [SerializeField]
    public ZombiMove zombiMove;
    public GSMutantMovement mutantMovement;
    [SerializeField]
    private HPBar hpBar;
    public AudioClip deathSound;
    public AudioClip deathSound2;
    public AudioClip deathSound3;

    private float maxHP, _Hp;
    public bool zatoba;

    private AudioSource audioSource;
    private GSDeathShaderAnim shaderAnim;

    private void Update()
    {
        // Copies behind into a public field every frame.
        zatoba = behind;
        hpBar.SetHP(_Hp / maxHP);
    }

    public override void Damage(float dmg, int weaponType)
    {
        if (isDead)
        {
            // Hitting a corpse re-asserts the death animation bool.
            zombiMove.Animator.SetBool(ISDEATH, true);
            return;
        }

        zombiMove.Hit();
        zombiMove.SetWeaponID(weaponType);
        _Hp -= dmg;

        // Strictly below zero: exactly 0 HP leaves the mutant alive, unlike the boss's at-or-below
        // check.
        if (_Hp < 0f)
        {
            Die();
        }
    }

    public override void DamageFatal(int weaponType, float dmg = 0)
    {
        // Kills regardless of HP; a second call returns inside Die.
        Die();
    }

    public override void DamagePercent(float dmg, int weaponType)
    {
        if (isDead)
        {
            zombiMove.Animator.SetBool(ISDEATH, true);
            return;
        }
        // Takes a fraction of current HP: 0.5 at 80 HP removes 40. Any fraction up to 1 leaves _Hp
        // at or above zero, so only values above 1 kill.
        dmg = _Hp * dmg;
        _Hp -= dmg;

        if (_Hp < 0f)
        {
            Die();
        }
    }

    public override Transform GetBodyAnchor()
    {
        return this.transform;
    }

    public override DWReward GetReward()
    {
        return new DWReward(RewardType.Coins, reward);
    }

    public override void Init(int tier, Transform player)
    {        
        if (zombiMove == null)
        {
            zombiMove = GetComponent<ZombiMove>();
        }

        // Respawn trigger first, then stats, then the movement reset, which puts a reused pooled
        // mutant back into its live state.
        zombiMove.SetTrigger(RESET);
        zombiMove.player = player;
        _Hp = maxHP = HPtiers[Mathf.Min(HPtiers.Length - 1, tier)];
        reward = rewardTiers[Mathf.Min(rewardTiers.Length - 1, tier)];

        isDead = false;
        behind = false;

        zombiMove.Reset();

        // The bar shows full until Update recomputes it.
        hpBar.SetHP(1f);
    }

    public override bool IsBehind()
    {
        return behind;
    }

    public override void Kill()
    {
    }

    public void ReturnToPoll()
    {
        if (shaderAnim != null)
        {
            shaderAnim.ResetAnim();
        }
        mutantSpawner.Return(this);
    }

    protected override void Die()
    {
        if (isDead)
        {
            return;
        }
        // Subscribers see the mutant before isDead is set.
        FireZombieKilled(this);

        // Removed from the global list so it is no longer treated as a live zombie.
        ZombieSpawner.ZombiList.Remove(this);
        isDead = true;
        behind = true;
        zombiMove.Animator.SetTrigger(DEATH);
        zombiMove.Animator.SetBool(ISDEATH, true);
        zombiMove.Animator.SetFloat(MOVE, 0f);

        var sounds = new List<AudioClip>();
        if (deathSound != null)
        {
            sounds.Add(deathSound);
        }
        if(deathSound2 != null)
        {
            sounds.Add(deathSound2);
        }
        if (deathSound3 != null)
        {
            sounds.Add(deathSound3);
        }

        if (sounds.Count > 0)
        {
            // Picks uniformly among whichever of the three clips are assigned.
            System.Random r = new System.Random();
            audioSource.PlayOneShot(sounds[r.Next(sounds.Count)]);
        }
        zombiMove.isDeath = true;

        if (shaderAnim != null)
        {
            shaderAnim.dissolveTime = 5;
            shaderAnim.Die();
        }

        // Called by name after 3 s to return the mutant to its pool.
        Invoke("ReturnToPoll", 3);
    }

    private void Awake()
    {
        zombiMove = GetComponent<ZombiMove>();
        mutantMovement = GetComponent<GSMutantMovement>();
        // The spawner must already exist when Awake runs, because ReturnToPoll relies on this
        // reference.
        mutantSpawner = FindObjectOfType<MutantSpawner>();
        hpBar = GetComponentInChildren<HPBar>();
        audioSource = GetComponent<AudioSource>();
        shaderAnim = GetComponentInChildren<GSDeathShaderAnim>(true);

        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
        audioSource.volume *= DWSettings.sfx_volume;
    }

    public ZombiMove ZombiMove
    {
        get
        {
            return zombiMove;
        }
    }

    /// <summary>
    /// Restores HP to the last Init value; isDead is left as it is.
    /// </summary>
    public void Reset()
    {
        _Hp = maxHP;
        zombiMove.Reset();
    }

    public override void Stun(float duration)
    {
        zombiMove.Stun(duration);
    }
}
