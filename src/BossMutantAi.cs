/*
 * Runs a boss enemy whose attack mode comes from serialized flags. UpdateAttack checks them in the
 * order born, queen, chicken, and takes the first one set; with none set it uses a plain timed
 * shot. Init must run before Update does any attacking, because only Init assigns the animator,
 * player, spawner and per-tier stats. All three damage methods subtract from _hp and call Die at
 * zero or below. Die fires the killed event, plays the death animation and sound, cancels the
 * mutant spawner, and schedules ShowSummary, which wins the boss level at most once per player.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BossMutantAi : DWEnemy
{
    #region Variables
    private const string MOVE = "RUN";
    private const string ATTACK = "ATTACK";
    private const string DEATH = "DEATH";
    private const string RESET = "RESPAWN";
    private const string HIT = "TAKEHIT";
    private const string WEAPON = "WEAPONID";
    private const string BREED = "BREED";
    private const string ISDEATH = "ISDEATH";
    [SerializeField]
    private Transform piwpawTransform;
    [SerializeField]
    private GameObject shotParticle;
    [SerializeField]
    private HPBar hpBar;
    [SerializeField]
    private Transform robot;
    [SerializeField]
    private Transform spawnChild;
    [SerializeField]
    private ZombiContener zombiContener;
    [SerializeField]
    private Transform deplyPiwPaw;
    [SerializeField]
    private AudioClip attackSound;
    [SerializeField]
    private AudioClip deathSound;
    [SerializeField]
    private List<ShotDirection> shotPlace;

    /// <summary>
    /// Init overwrites this from HPtiers, so the inspector value only applies before Init.
    /// </summary>
    [SerializeField, Range(0f, 1000f)]
    private float maxHp = 100f;
    [SerializeField, Range(0f, 1000f)]
    private float damage = 10f;
    [SerializeField, Range(0f, 1000f)]
    private float attakRate = 1f;
    [SerializeField, Range(0f, 1000f)]
    private float specialAttakDelay = 4f;
    [SerializeField, Range(0f, 1000f)]
    private float radius = 15f;
    [SerializeField, Range(0, 1000)]
    private int childrenLimit;

    /// <summary>
    /// Only the first true flag among born, queen and chicken takes effect in UpdateAttack.
    /// </summary>
    [SerializeField]
    private bool born;
    [SerializeField]
    private bool fly;
    [SerializeField]
    private bool chicken;
    [SerializeField]
    private bool queen;

    /// <summary>
    /// Each tier array is indexed by min(Length - 1, tier), so tier 5 with three entries uses the
    /// last entry.
    /// </summary>
    [Tooltip("Amounts of HP on different wave tiers.\nSee WaveParams.zombieTier for details.")]
    public float[] HPtiers = { 1 };
    [Tooltip("Boss attack rate on different wave tiers.\nSee WaveParams.zombieTier for details.")]
    public float[] fireRateTiers = { 1 };
    [Tooltip("Boss attack damage on different wave tiers.\nSee WaveParams.zombieTier for details.")]
    public float[] damageTiers = { 1 };
    [Tooltip("Reward for killing this zombie on different wave tiers.\nSee WaveParams.zombieTier for details.")]
    public int[] rewardTiers = { 1 };

    public List<ZombiChildren> zombiChild = new List<ZombiChildren>();
    
    private int reward;

    private float _hp;
    private float lastAttack;
    private float nextSpecialAttack;
    private float attackTimer;
    /// <summary>
    /// Queen mode fires only while this is true. It clears on firing, and PiwPaw sets it back when
    /// the big shot hits or lands.
    /// </summary>
    public bool canNextShoot = true;

    private Transform player;

    private MutantSpawner mutantSpawner;
    private Animator animator;

    private float delayAttack;
    private AudioSource audioSource;
    private bool chickenShouldAttack;
    #endregion

    #region MonoBehaviour Callbacks
    private void Start()
    {
        // Fetches the bar even from an inactive child, then activates it so SetHP is visible.
        hpBar = GetComponentInChildren<HPBar>(true);

        if (!hpBar.gameObject.activeInHierarchy)
        {
            hpBar.gameObject.SetActive(true);
        }

        audioSource = GetComponent<AudioSource>();
        if(audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }

        // Pushes the first born or chicken attack back by 3 s. For example, with delayAttack 1 the
        // first chicken cycle starts more than 4 s after Start.
        lastAttack = Time.time + 3f;

        // Default mode counts up from -3, so its first shot needs 3 s plus delayAttack of
        // accumulated frame time.
        attackTimer = -3;

        audioSource.volume *= DWSettings.sfx_volume;
    }

    private void Update()
    {
        // While dead or paused, attacks and the HP bar both freeze; Time.time still advances for
        // the born and chicken timers.
        if(isDead || GameController.instance.gamePaused)
        {
            return;
        }

        UpdateAttack();

        if (hpBar != null)
        {
            hpBar.SetHP(_hp / maxHp);
        }
        else
        {
            // Re-fetches a missing bar; the bar then updates from the next frame on.
            hpBar = GetComponentInChildren<HPBar>();
        }

        // Requested on every frame at or below half HP, not only once on crossing it.
        if (_hp <= maxHp / 2)
        {
            GSTutorialController.instance.PlayTutorial(GSTutorialController.TutorialStep.ClickSpecialPowerFury, null);
        }
    }
    #endregion

    #region DWEnemy implementation

    public override void Damage(float dmg, int weaponType)
    {
        if (isDead)
        {
            return;
        }

        // weaponType has no effect on the boss.
        _hp -= dmg;

        if (_hp <= 0)
        {
            Die();
        }
    }

    public override void DamageFatal(int weaponType, float dmg = 0)
    {
        if (isDead)
        {
            return;
        }

        // DamagePercent(1.25) removes 1.25 * 0.04 = 5% of maxHp (50 of 1000), then dmg is taken on
        // top. If the first step kills, Die's isDead guard stops a second death.
        DamagePercent(1.25f, weaponType);
        _hp -= dmg;

        if (_hp <= 0)
        {
            Die();
        }
    }

    public override void DamagePercent(float dmg, int weaponType)
    {
        if (isDead)
        {
            return;
        }

        // The fraction is scaled by 0.04 of max HP, not current HP: dmg 1 removes 4% of maxHp.
        dmg = maxHp * dmg * 0.04f;
        _hp -= dmg;

        if (_hp <= 0)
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
        animator = GetComponent<Animator>();

        isDead = false;
        behind = false;
        this.player = player;
        mutantSpawner = FindObjectOfType<MutantSpawner>();

        maxHp = HPtiers[Mathf.Min(HPtiers.Length - 1, tier)];
        _hp = maxHp;
        attakRate = fireRateTiers[Mathf.Min(fireRateTiers.Length - 1, tier)];
        damage = damageTiers[Mathf.Min(damageTiers.Length - 1, tier)];
        reward = rewardTiers[Mathf.Min(rewardTiers.Length - 1, tier)];
        // Seconds between default-mode shots and chicken cycles.
        delayAttack = 1 / attakRate;

        if (fly)
        {
            // Flying bosses get RUN = 3 on the animator.
            animator.SetFloat(MOVE, 3f);
        }

        shotPlace.ForEach(place => place.Init(this));
    }

    public override bool IsBehind()
    {
        return behind;
    }

    public override void Kill()
    {
    }

    protected override void Die()
    {
        if (isDead)
        {
            return;
        }
        // The event fires while isDead is still false.
        FireZombieKilled(this);

        isDead = true;

        // Called by name; the 5 s delay lets the death animation and sound play out.
        Invoke("ShowSummary", 5f);
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
        animator.SetBool(ISDEATH, true);
        animator.SetTrigger(DEATH);
        audioSource.PlayOneShot(deathSound);

        // Uses the spawner found in Init.
        mutantSpawner.Cancel();
        isDead = true;

        // Pausing is disabled once the boss dies.
        GameController.instance.SetCanBePaused(false);
    }
    #endregion

    public void ShowSummary()
    {
        PlayerMovment playerMov = player.gameObject.GetComponent<PlayerMovment>();
        // bossKill on the player guards WinBossLevel so it runs at most once per player object.
        if (playerMov.bossKill)
        {
            return;
        }

        playerMov.bossKill = true;
        GameController.instance.WinBossLevel();
    }

    private void UpdateAttack()
    {
        if(born)
        {
            Born();
        }
        else if (queen)
        {
            if (canNextShoot)
            {
                canNextShoot = false;
                deplyPiwPaw.transform.position = new Vector3(robot.position.x, deplyPiwPaw.transform.position.y, robot.position.x);
                // The rise target sits 50 units above the boss.
                var upper = new Vector3(transform.position.x, transform.position.y + 50, transform.position.z);
                deplyPiwPaw.gameObject.SetActive(true);
                // Puts the deploy marker under the robot's current x/z at its own height; the shot
                // descends onto this point.
                deplyPiwPaw.transform.position = new Vector3(robot.transform.position.x, deplyPiwPaw.transform.position.y, robot.transform.position.z);
                SpawnPiwPaw(upper, deplyPiwPaw);
            }
            else
            {
                // While a queen shot is in flight, the attack animation bool is held off.
                animator.SetBool(ATTACK, false);
            }
        }
        else if(chicken)
        {
            // The first cycle only plays the animation; each later cycle fires before it animates.
            // Together with the reset in SpawnPiwPawChicken, the shot lags one cycle behind its
            // animation.
            if (delayAttack < Time.time - lastAttack)
            {
                if (chickenShouldAttack)
                {
                    SpawnPiwPawChicken();
                }

                animator.SetTrigger(ATTACK);
                lastAttack = Time.time;
                chickenShouldAttack = true;
            }
        }
        else 
        {
            SpawnPiwPaw();
        }
    }

    /// <summary>
    /// Fires one chicken shot; the timer reset here is immediately repeated by the caller.
    /// </summary>
    private void SpawnPiwPawChicken()
    {
        var shot = Instantiate(shotParticle);
        shot.transform.position = piwpawTransform.position;
        // Parented to the muzzle with unit local scale, so the shot's size does not depend on the
        // muzzle's scale.
        shot.transform.parent = piwpawTransform;
        shot.transform.localScale = Vector3.one;
        shot.SetActive(true);

        var piwPaw = shot.GetComponent<PiwPaw>();
        // Aim is the full 3D boss-to-player direction at firing time.
        var direction = (player.position - transform.position).normalized;

        if (piwPaw != null)
        {
            piwPaw.Init(direction, damage, player);
        }

        audioSource.PlayOneShot(attackSound);

        lastAttack = Time.time;
        chickenShouldAttack = false;
    }

    private void SpawnPiwPaw()
    {
        // Only advances on frames Update is not skipping, so pauses do not count.
        attackTimer += Time.deltaTime;

        if (attackTimer >= delayAttack)
        {
            // Resetting to zero drops any overshoot: with delay 0.5, a frame ending at 0.52 loses
            // 0.02 s.
            attackTimer = 0f;

            var shot = Instantiate(shotParticle);
            shot.transform.position = piwpawTransform.position;
            shot.transform.parent = piwpawTransform;
            shot.transform.localScale = Vector3.one;
            shot.SetActive(true);

            var piwPaw = shot.GetComponent<PiwPaw>();
            var direction = (player.position - transform.position).normalized;

            if (piwPaw != null)
            {
                piwPaw.Init(direction, damage, player);
            }

            audioSource.PlayOneShot(attackSound);
            animator.SetBool(ATTACK, true);
        }
    }

    /// <summary>
    /// The robot transform is passed as PiwPaw's player, so the big shot hit-tests against the
    /// robot, and the boss is passed so PiwPaw can re-enable canNextShoot.
    /// </summary>
    private void SpawnPiwPaw(Vector3 upper, Transform deploy)
    {
        var shot = Instantiate(shotParticle);
        shot.transform.position = piwpawTransform.position;
        shot.transform.parent = piwpawTransform;
        shot.transform.localScale = Vector3.one;
        shot.SetActive(true);

        var piwPaw = shot.GetComponent<PiwPaw>();
        var direction = (player.position - transform.position).normalized;

        if (piwPaw != null)
        {
            piwPaw.Init(upper, damage, deplyPiwPaw, robot, this);
        }

        audioSource.PlayOneShot(attackSound);
        animator.SetBool(ATTACK, true);
    }

    private void Born()
    {
        // Each interval plays BREED even when at the limit; the limit branch still restarts the
        // interval.
        if(attakRate < Time.time - lastAttack)
        {
            animator.SetTrigger(BREED);
            if (zombiChild.Count >= childrenLimit)
            {
                lastAttack = Time.time;
                return;
            }

            // A null result, meaning nothing was returned or it was not a ZombiChildren, leaves
            // lastAttack unchanged, so the next frame tries again.
            var child = zombiContener.GetZombi() as ZombiChildren;

            if (child == null)
            {
                return;
            }

            System.Random r = new System.Random();
            // Next(-5, 5) yields -5 to 4, so children land up to 5 units behind or 4 ahead of
            // spawnChild on x and z, at height 0.
            child.transform.position = new Vector3(spawnChild.position.x + r.Next(-5,5),0, spawnChild.position.z + r.Next(-5, 5));
            child.transform.parent = spawnChild;
            child.targeting = true;
            child.Init(0, player);
            // Registered both in the global zombie list and in this boss's own child list, with a
            // back-reference to the boss.
            ZombieSpawner.ZombiList.Add(child);
            zombiChild.Add(child);
            child.boss = this;
            lastAttack = Time.time;
        }
    }

    /// <summary>
    /// Stun has no effect on the boss.
    /// </summary>
    public override void Stun(float duration) { }
}
