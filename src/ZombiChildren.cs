/*
 * A pooled child mutant that chases the player and explodes on reaching them. Init stores the
 * player, clears isDead and refills _hp from hp. Update then steers toward the player on the
 * ground plane while targeting is set, and within attackDistanse it damages the player once and
 * dies. Damage and DamagePercent call Die when _hp reaches zero, while DamageFatal and Stun call
 * it at once. Die plays the particle, reports the death to the mother or the boss and to the
 * spawner's list, and after 0.75 seconds hands the child back to zombiPool.
 */
using UnityEngine;
using System.Collections.Generic;
public class ZombiChildren : DWEnemy
{

    #region events

    private const string ATTACK = "ATTACK";
    private const string MOVE = "RUN";
    [SerializeField]
    private Transform zombiTransform;
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private ZombiContener zombiPool;
    [SerializeField]
    private GameObject shotParticle;
    [SerializeField]
    private Transform piwpawAnchor;
    [SerializeField]
    private Transform playerChild;
    [SerializeField, Range(0f, 100f)]
    private float attackDistanse = 5.2f;
    [SerializeField, Range(0f, 100f)]
    private float damage = 10f;
    [SerializeField, Range(0f, 100f)]
    private float attakRate = 1f;
    [SerializeField, Range(0f, 100f)]
    private float radius = 15f;
    [SerializeField, Range(0f, 100f)]
    private float hp;
    [SerializeField, Range(0f, 100f)]
    private float speed;
    [HideInInspector]
    public GSMutantMovement mother;
    [SerializeField]
    public GameObject particle;
    [HideInInspector]
    public bool targeting = true;
    [SerializeField]
    private AudioClip attackSound;
    private Transform player;
    private float lastAttack;
    private float _hp;
    private Transform bodyAnchor;
    public BossMutantAi boss;
    public bool isBehing;
    private AudioSource audioSource;

    #endregion

    /// <summary>
    /// Runs each time the pool reactivates the object; it undoes any scale change and hides the
    /// death particle that Die switched on.
    /// </summary>
    private void OnEnable()
    {
        transform.localScale = Vector3.one;
        particle.SetActive(false);
        audioSource = GetComponent<AudioSource>();
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
    }

    private void Update()
    {
        if (isDead)
            return;

        // Contact range: the child faces the player, stops the run animation and explodes through
        // Berling in the same frame.
        if (Vector3.Distance(transform.position, player.position) <= this.attackDistanse)
        {
            Vector3 _rotation = player.position - this.zombiTransform.position;
            float _nextRotY = Mathf.Atan2(_rotation.x, _rotation.z) * Mathf.Rad2Deg;
            this.transform.rotation = Quaternion.Lerp(this.transform.rotation, Quaternion.AngleAxis(_nextRotY, Vector3.up), this.speed * Time.deltaTime);
            this.animator.SetFloat(MOVE, 0);
            this.Berling();
            return;
        }
        if (targeting)
        {
            // dir is normalized before y is dropped, so a height difference shortens the
            // horizontal step: for a direction of (0.6, 0.8, 0) the step is only 0.6 of speed.
            Vector3 dir = (player.position - this.zombiTransform.position).normalized;
            dir.y = 0;
            float _nextRotY = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
            this.transform.rotation = Quaternion.Lerp(this.transform.rotation, Quaternion.AngleAxis(_nextRotY, Vector3.up), this.speed * Time.deltaTime);
            this.zombiTransform.position += dir * this.speed * Time.deltaTime;
            this.animator.SetFloat(MOVE, 1);
            return;
        }
    }


    private void Tower()
    {
        float disz = Mathf.Abs(this.zombiTransform.position.z - player.position.z);
        if (disz <= this.attackDistanse)
        {
            float disx = Mathf.Abs(this.zombiTransform.position.x - player.position.x);
            if (disx <= 4f)
            {
                Attack();
            }
        }
    }

    /// <summary>
    /// Allows one attack per attakRate seconds since lastAttack. SpawnPiwPaw repeats the same check
    /// and stamps lastAttack itself. The ATTACK bool is set false at the end of every call,
    /// including the call that just set it true.
    /// </summary>
    public void Attack()
    {
        if (this.attakRate < Time.time - lastAttack)
        {
            SpawnPiwPaw();
            animator.SetBool(ATTACK, true);
            lastAttack = Time.time;
            ZombiMove.OnDamage();
            audioSource.PlayOneShot(attackSound);
        }
        animator.SetBool(ATTACK, false);
    }

    /// <summary>
    /// Damages the player once and kills this child. Die sets isDead, so Update returns early on
    /// later frames and the explosion is not repeated.
    /// </summary>
    private void Berling()
    {
        GameController.instance.DamagePlayer(this.damage);
        animator.SetBool(ATTACK, true);
        this.Die();
    }

    private void SpawnPiwPaw()
    {
        if (isBehing)
            return;

        // This uses the same cooldown check as Attack. Attack calls this before updating
        // lastAttack, so the shot still passes the check.
        if (this.attakRate < Time.time - lastAttack)
        {
            GameObject _shot = Instantiate(this.shotParticle);
            _shot.transform.position = this.piwpawAnchor.position;
            _shot.transform.parent = this.piwpawAnchor;
            _shot.transform.localScale = Vector3.one;
            _shot.SetActive(true);
            PiwPaw _piwpaw = _shot.GetComponent<PiwPaw>();
            Vector3 _direction = (playerChild.position - this.zombiTransform.position).normalized;
            if (_piwpaw != null)
            {
                _piwpaw.Init(_direction, this.damage, playerChild);
            }
            this.animator.SetBool(ATTACK, true);
            lastAttack = Time.time;
        }
    }

    public override void Damage(float dmg, int weaponType)
    {
        _hp -= dmg;
        if (_hp <= 0)
        {
            Die();
        }
    }

    public override void DamagePercent(float dmg, int weaponType)
    {
        // dmg is a fraction of the current _hp, not a flat amount: with _hp 40 and dmg 0.25, 10 is
        // removed and 30 remains. Any fraction below 1 leaves some _hp, so only a dmg of 1 or more
        // kills here.
        dmg = _hp * dmg;
        _hp -= dmg;
        if (_hp <= 0)
        {
            Die();
        }
    }

    public override void DamageFatal(int weaponType, float dmg = 0f)
    {
        Die();
    }

    public override Transform GetBodyAnchor()
    {
        return this.transform;
    }

    /// <summary>
    /// Each kill is worth one coin.
    /// </summary>
    public override DWReward GetReward()
    {
        return new DWReward(RewardType.Coins, 1);
    }

    /// <summary>
    /// Must run after the child is taken from the pool and before its first Update, which reads
    /// player.position.
    /// </summary>
    public override void Init(int tier, Transform player)
    {
        this.player = player;
        this.isDead = false;
        this.targeting = true;
        this._hp = this.hp;
    }

    public override bool IsBehind()
    {
        return this.behind;
    }

    public override void Kill()
    {
        if (!this.isDead)
            Die();
    }

    /// <summary>
    /// The isDead guard makes sure the counts and lists are adjusted only once. CancelInvoke drops
    /// any pending Return before a new one is scheduled. With no mother, the child removes itself
    /// from boss.zombiChild, so one of the two must be assigned.
    /// </summary>
    protected override void Die()
    {
        if (this.isDead)
            return;
        this.particle.SetActive(true);
        this.particle.gameObject.GetComponent<ParticleSystem>().Play();
        this.CancelInvoke();
        if (mother != null)
        {
            this.mother.ModifyChildrenCount(-1);
        }
        else
        {
            boss.zombiChild.Remove(this);
        }
        ZombieSpawner.ZombiList.Remove(this);
        FireZombieKilled(this);
        this.isDead = true;
        this.Invoke("Return", 0.75f);
    }

    /// <summary>
    /// ReturnZombi also moves the child back under the pool's parent.
    /// </summary>
    private void Return()
    {
        this.zombiPool.ReturnZombi(this);
    }

    public override void Stun(float duration)
    {
        Die();
    }
}
