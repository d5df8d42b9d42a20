/*
 * Moves, attacks and animates one pooled enemy that advances along negative z, or straight at the
 * player for Homing and Exploding types. Each frame Update stops while paused or dead, marks the
 * mutant as behind once the player passes it, honours stun timers, refreshes the nearby-mutant
 * list about once a second, then attacks by type or moves. Move steers around that list with a
 * single sidestep and turns the model toward its sideways motion. ReturnToPool hands the object
 * back, and Reset clears its state for reuse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GSMutantMovement : MonoBehaviour
{
    /// <summary>
    /// Default walks along negative z, Homing and Exploding head for the player, Mother spawns
    /// children from childrenPool, and Flying skips collisions and never counts as a neighbour.
    /// </summary>
    [Serializable]
    public enum Type
    {
	    Default,
	    Homing,
	    Mother,
        Exploding,
        Flying
    }

    private const string animIdMove = "RUN";
    private const string animIdAttack = "ATTACK";
    private const string animIdDeath = "DEATH";
    private const string animIdReset = "RESPAWN";
    private const string animIdHit = "TAKEHIT";
    private const string animIdWeapon = "WEAPONID";
    private const string animIdBreed = "BREED";
    private const string animIdIsdeath = "ISDEATH";
    public Type type;
    public bool shooting = false;
    public bool disableCollisionsWithOtherMonsters = false;
    public bool disableStunOnHit = false;
    public float speed;
    public float collisionRadius;
    public float attackRadius;
    /// <summary>
    /// Start copies attackDelay and damage from ZombieAI; they are not set in the inspector.
    /// </summary>
    private float attackDelay;
    private float damage;

    private float currentAngle;

    public Transform childrenSpawnAnchor;
    public ZombiContener childrenPool;
    public GameObject objectProjectile;
    public Transform projectileAnchor;
    public ParticleSystem particlesHit;
    public GameObject particlesDeath;
    public GameObject particlesStun;
    public GameObject explodingModelDefault;
    public GameObject explodingModelAnim;
    public ParticleSystem particlesExplode;

    private HPBar healthBar;
    private GSDeathShaderAnim shaderAnim;
    private Animator animator;
    private bool animateMoving;

    /// <summary>
    /// Mutants close enough to matter for collisions; UpdateNearestMutantsList rebuilds the list
    /// about once a second rather than every frame.
    /// </summary>
    private List<GSMutantMovement> nearestMutants;

    private float stunTimer;
    private float hitStunTimer;

    /// <summary>
    /// Set once the player has moved past this mutant. From then on the mutant only moves and never
    /// attacks, and the flag stays set until Reset.
    /// </summary>
    private bool isBehind;

    private float nearestMutantsUpdateTimer;

    private float attackTimer;

    private int childrenCount;
    public int childrenLimit = 10;

    private int weapon;

    [HideInInspector]
    public bool isDead;

    private Vector3 position;

    private Transform player;

    private void OnEnable()
    {
        // Re-reads the animator's RUN value so the cached flag in SetMoveAnim matches the animator
        // when a pooled mutant is enabled again; this depends on Awake having found the animator.
        this.animateMoving = this.animator.GetFloat(animIdMove) > 0;
        UpdateNearestMutantsList();

        this.SetExplosionAnim(false);
        if (animator != null)
        {
            animator.SetTime(UnityEngine.Random.Range(0f, 2f));
        }
    }

    void Awake()
    {
        animator = this.GetComponent<Animator>();
        if (animator == null)
            animator = this.GetComponentInChildren<Animator>(true);

        this.healthBar = this.GetComponentInChildren<HPBar>(true);

        this.shaderAnim = this.GetComponentInChildren<GSDeathShaderAnim>(true);

        this.nearestMutants = new List<GSMutantMovement>();

        AudioSource source = GetComponent<AudioSource>();
        source.volume *= DWSettings.sfx_volume;
    }

    // Use this for initialization
    void Start()
    {
        this.player = PlayerControl.instance.player;

        // ZombieAI may sit on this object or on a child, and its values are copied only once,
        // here.
        ZombieAI zai = this.GetComponent<ZombieAI>();

        if (zai == null)
            zai = this.GetComponentInChildren<ZombieAI>(true);

        this.damage = zai.damage;

        this.attackDelay = zai.attackDelay;

        this.currentAngle = -180;
    }

    // Update is called once per frame
    void Update()
    {
        if (PlayerControl.instance.IsCutsceneRunning() || GameController.instance.gamePaused || PlayerControl.instance.isDeath || this.isDead)
        {
            this.SetMoveAnim(false);
            return;
        }

        Vector3 playerVec = this.player.position - this.transform.position;

        // playerVec.z above 1 means the player is more than one unit further along positive z than
        // this mutant.
        if (playerVec.z > 1)
            this.isBehind = true;

        // Once the player is more than 15 units ahead, the mutant is handed back to the pool.
        if (playerVec.z > 15)
            this.ReturnToPool();

        // Default, Mother and Flying types ignore where the player is and travel along negative z;
        // with speed 4 and a 0.02-second frame, a step is 0.08 units.
        Vector3 directionVec = this.type == Type.Homing || this.type == Type.Exploding ? playerVec.normalized : -Vector3.forward;

        Vector3 moveVec = directionVec * speed * Time.deltaTime;

        if (this.isBehind)
        {
            Move(moveVec);
            return;
        }

        // A full stun stops movement and shows stun particles until it expires; the hit stun below
        // only pauses movement and leaves the animation alone.
        if (this.stunTimer > 0)
        {
            this.SetMoveAnim(false);

            this.particlesStun.SetActive(true);

            this.stunTimer -= Time.deltaTime;

            if (this.stunTimer <= 0)
                this.particlesStun.SetActive(false);

            return;
        }

        if (this.hitStunTimer > 0)
        {
            this.hitStunTimer -= Time.deltaTime;

            return;
        }

        this.nearestMutantsUpdateTimer += Time.deltaTime;
        if (this.nearestMutantsUpdateTimer >= 1f)
        {
            // Subtracting 1 instead of resetting to 0 keeps the leftover fraction, so refreshes
            // stay close to one per second.
            this.nearestMutantsUpdateTimer--;
            UpdateNearestMutantsList();
        }

        this.position = this.transform.position;

        // Reach is attackRadius scaled by the x scale, plus the player's radius: radius 1, scale 2
        // and player radius 0.5 give 2.5.
        float attackDist = this.attackRadius * this.transform.lossyScale.x + PlayerControl.instance.radius;
        bool attack = Vector3.Distance(this.transform.position, this.player.position) <= attackDist;

        bool move = true;


        // When the player is out of range, the else branch preloads attackTimer with attackDelay,
        // so the first attack fires on the first frame in range.
        if (attack)
        {
            switch (this.type)
            {
                case Type.Mother:
                    UpdateChildrenSpawn();
                    move = false;
                    break;
                // move stays true here, but isDead is now set, so from the next frame Update stops
                // at its first check.
                case Type.Exploding:
                    ExplodeAndDamagePlayer();
                    break;
                case Type.Default:
                case Type.Homing:
                case Type.Flying:
                    // Flying mutants keep moving while they shoot, and a Flying mutant that does
                    // not shoot neither attacks nor stops when in range.
                    if (shooting)
                    {
                        UpdateShooting(true);
                        if (type != Type.Flying)
                        {
                            move = false;
                        }
                    }
                    else if (type != Type.Flying)
                    {
                        SetMoveAnim(false);
                        move = false;

                        UpdateMeleeAttack();
                    }
                    break;
            }
        }
        else
            this.attackTimer = this.attackDelay;

        if (move)
        {
            Move(moveVec);
        }
    }

    /// <summary>
    /// A step is cancelled by a player collision, or by a mutant collision that would bring the two
    /// closer. In that case one sidestep is tried through a recursive call with evadeManoeuvre set.
    /// </summary>
    private void Move(Vector3 vec, bool evadeManoeuvre = false)
    {
        bool collision = false;

        this.position = this.transform.position;
        
        this.position += vec;

        // A sidestep is rejected if it would put the mutant more than 3.5 units sideways from
        // GetMiddlePoint.
        if (Mathf.Abs(vec.x) > 0 && evadeManoeuvre)
        {
            if (Mathf.Abs(GetMiddlePoint().x - this.position.x) > 3.5f)
                return;
        }

        //check collisions
        if (this.type != Type.Flying && !disableCollisionsWithOtherMonsters)
        {
            float playerRadius = this.collisionRadius * this.transform.lossyScale.x + PlayerControl.instance.radius;

            if (Vector3.Distance(this.position, this.player.position) <= playerRadius)
                collision = true;

            float thisRadius = this.collisionRadius * this.transform.lossyScale.x;

            for (int i = 0; i < this.nearestMutants.Count; i++)
            {
                float currDist = Vector3.Distance(this.transform.position, this.nearestMutants[i].transform.position);
                float newDist = Vector3.Distance(this.position, this.nearestMutants[i].transform.position);
				float radius = this.nearestMutants[i].collisionRadius * this.nearestMutants[i].transform.lossyScale.x;
				// Because the step must reduce the distance, mutants that already overlap can move
				// apart instead of locking together.
				if (Vector3.Distance(this.position, this.nearestMutants[i].transform.position) <= thisRadius + radius && currDist > newDist)
				{
					collision = true;
					if(!evadeManoeuvre)
					{
						// The sidestep runs at right angles to the step at a quarter of its
						// length: a straight step (0, 0, -v) gives (0.25v, 0, 0). It is flipped if
						// needed so it leads away from the blocking mutant's x.
						Vector3 m_vec = new Vector3(-vec.z*0.25f,0, vec.x);
						if((this.nearestMutants[i].transform.position.x > this.transform.position.x && m_vec.x > 0) || (this.nearestMutants[i].transform.position.x < this.transform.position.x && m_vec.x < 0))
						{
							m_vec.x = -m_vec.x;
						}
						
						Move(m_vec, true);
						return;
					}
					// Inside a sidestep, a further collision simply blocks the move, so the
					// recursion never goes deeper than one level.
					break;
				}
				
            }
        }

        SetMoveAnim(!collision);

        // Target yaw is -180 when standing or moving straight, -160 when moving toward negative x,
        // and -200 toward positive x.
        float angle = -180f;

		//move 
		if (!collision)
		{
			this.transform.position = this.position;
			
			if (vec.x < 0)
				angle = -160;
			else if (vec.x > 0)
				angle = -200;
		}

		float angleSpeed = 80;
		
		// Turns at 80 degrees per second and snaps once within 10 degrees: going from -180 to
		// -160, it turns for about an eighth of a second and then snaps.
		if (Mathf.Abs(angle - this.currentAngle) < 10)
			this.currentAngle = angle;
		else if (this.currentAngle > angle)
			this.currentAngle -= angleSpeed * Time.deltaTime;
		else if (this.currentAngle < angle)
			this.currentAngle += angleSpeed * Time.deltaTime;
		
		this.transform.rotation = Quaternion.AngleAxis(this.currentAngle, Vector3.up);
    }

    /// <summary>
    /// Scans ZombieSpawner.ZombiList, skipping nulls, entries without ZombieAI, itself, Flying
    /// mutants and dead ones. A non-shooting mutant also ignores shooters and Mothers. Entries
    /// within 1.5 times the sum of this radius and the other's x scale are kept.
    /// </summary>
    private void UpdateNearestMutantsList()
    {
        this.nearestMutants.Clear();

        ZombieAI colliderAI = null;
        
        GSMutantMovement colliderM = null;
        
		float thisRadius = this.collisionRadius * this.transform.lossyScale.x;

        for (int i = 0; i < ZombieSpawner.ZombiList.Count; i++)
        {
			if (ZombieSpawner.ZombiList[i] == null)
				continue;

            colliderAI = ZombieSpawner.ZombiList[i].GetComponent<ZombieAI>();
            
            if (colliderAI != null)
			{
				colliderM = colliderAI.mutantMovement;

				bool ignoreCollision = colliderM != null && (colliderM.shooting || colliderM.type == Type.Mother) && !shooting;

				if (colliderM != null && colliderM != this && !ignoreCollision && colliderM.type != Type.Flying && !colliderM.isDead)
				{
					float colliderRadius = colliderM.transform.lossyScale.x;
					if (Vector3.Distance(this.transform.position, colliderM.transform.position) <= (thisRadius + colliderRadius) * 1.5f)
						this.nearestMutants.Add(colliderM);
				}
			}
        }
    }

    /// <summary>
    /// hp drives the health bar, where Reset passes 1 and OnDeath 0. A hit the mutant survives
    /// applies a one-second hit stun unless disableStunOnHit is set, and weaponId is kept for the
    /// death timing in OnDeath.
    /// </summary>
    public void Hit(float hp, int weaponId = -1)
    {
		if (weaponId != -1)
			this.weapon = weaponId;
        healthBar.SetHP(hp);
        this.particlesHit.Play();

        if (!this.disableStunOnHit && hp > 0)
        {
            this.hitStunTimer = 1;
            this.animator.SetTrigger(animIdHit);
        }
    }

    /// <summary>
    /// OnDeath and ExplodeAndDamagePlayer call this through Invoke by name, so renaming it breaks
    /// those delayed calls.
    /// </summary>
    public void ReturnToPool()
    {
        if (this.shaderAnim != null)
        {
            this.shaderAnim.ResetAnim();
        }
        SimpleMove simpleMove = GetComponent<SimpleMove>();
        if (simpleMove != null)
            simpleMove.Play();
        
		PoolItem poolItem  = this.GetComponent<PoolItem>();
     
		if (poolItem != null)
			poolItem.Remove();

        DWEnemy enemy = GetComponent<DWEnemy>();
        if (enemy == null)
        {
            enemy = GetComponentInChildren<DWEnemy>();
        }
        if (ZombieSpawner.ZombiList.Contains(enemy))  ZombieSpawner.ZombiList.Remove(enemy);
    }

    /// <summary>
    /// With attackDelay 1.5, the first hit lands on entering range, and another follows every 1.5
    /// seconds while the player stays in reach.
    /// </summary>
    private void UpdateMeleeAttack()
    {
        if (this.isBehind)
            return;

        this.attackTimer += Time.deltaTime;

        if (this.attackTimer >= this.attackDelay)
        {
            this.attackTimer = 0;

            GameController.instance.DamagePlayer(damage);

            this.animator.SetTrigger(animIdAttack);

        }

    }

    private void UpdateShooting(bool targetPlayer)
    {
        if (this.isBehind)
            return;

        this.attackTimer += Time.deltaTime;

        if (this.attackTimer >= this.attackDelay)
        {
            this.attackTimer = 0;

            this.animator.SetTrigger(animIdAttack);

            // Projectiles are parented to projectileAnchor, which is why Reset destroys that
            // anchor's children.
            GameObject newObj = Instantiate(this.objectProjectile);

            newObj.transform.position = this.projectileAnchor.position;
            newObj.transform.parent = this.projectileAnchor;
            newObj.transform.localScale = Vector3.one;
            newObj.SetActive(true);

            PiwPaw piwpaw = newObj.GetComponent<PiwPaw>();
            // Update always passes true, which aims at where the player is now; false would fire
            // along negative z.
            Vector3 shootingDirection = targetPlayer ? (this.player.position - this.transform.position).normalized : -Vector3.forward;
            if (piwpaw != null)
                piwpaw.Init(shootingDirection, this.damage, this.player);
        }
    }

    private void UpdateChildrenSpawn()
    {
        // childrenCount rises with each spawn attempt, even when the pool gives back no child.
        // ModifyChildrenCount lets other code change the count, and spawning stops at
        // childrenLimit.
        if (this.isBehind || this.childrenCount >= this.childrenLimit)
            return;

        this.attackTimer += Time.deltaTime;

        if (this.attackTimer >= this.attackDelay)
        {
            this.attackTimer = 0;

            this.childrenCount++;

            ZombiChildren newChild = this.childrenPool.GetZombi() as ZombiChildren;
            if (newChild != null)
            {

                newChild.transform.position = this.childrenSpawnAnchor.position;

                newChild.transform.parent = this.childrenSpawnAnchor;

                newChild.Init(0, this.player);
                ZombieSpawner.ZombiList.Add(newChild);

                newChild.mother = this;
            }
		}
    }

    private void ExplodeAndDamagePlayer()
    {
        // Damages the player once, then marks itself dead and goes back to the pool after one
        // second, leaving time for the explosion.
        GameController.instance.DamagePlayer(damage);

        this.animator.SetTrigger(animIdAttack);

        this.SetExplosionAnim(true);

        this.isDead = true;

        this.Invoke("ReturnToPool", 1);
    }

    public void ModifyChildrenCount(int byValue)
    {
        this.childrenCount += byValue;
    }

    /// <summary>
    /// Clears per-life state so a pooled mutant starts fresh: timers, flags, children count,
    /// neighbour list, leftover projectiles, health bar and particles.
    /// </summary>
    public void Reset()
    {
        this.stunTimer = 0;

        this.hitStunTimer = 0;

        this.isBehind = false;

        this.isDead = false;

        this.attackTimer = 0;
        
        this.childrenCount = 0;

        this.animator.SetInteger(animIdWeapon, 0);
        this.animator.SetTrigger(animIdReset);
		

        this.nearestMutants.Clear();

        if (this.projectileAnchor != null)
        {
            for (int i = 0; i < this.projectileAnchor.GetChildCount(); i++)
            {
                Destroy(this.projectileAnchor.GetChild(i).gameObject);
            }
        }

        if (this.healthBar != null)
            this.healthBar.SetHP(1);

        if (this.particlesDeath != null)
            this.particlesDeath.SetActive(false);
        if (this.particlesStun != null)
            this.particlesStun.SetActive(false);
    }

    public void OnDeath()
    {
        if (this.isDead)
            return;

        this.isDead = true;
        
		if (this.healthBar != null)
        	this.healthBar.SetHP(0);

        this.stunTimer = 0;

        this.particlesStun.SetActive(false);



        SimpleMove simpleMove = GetComponent<SimpleMove>();
        if (simpleMove != null)
            simpleMove.LerpToDefault(2f);

        // Sets the height to 0 so the body lies on the ground plane whatever its type.
        this.transform.position = new Vector3(this.transform.position.x, 0, this.transform.position.z);
        
        this.SetMoveAnim(false);

        this.animator.SetTrigger(animIdDeath);
        this.animator.SetBool(animIdIsdeath, true);

        // Weapons 1 and 3 give a 2-second death and any other weapon 5; the same time sets the
        // dissolve length and the delay before ReturnToPool.
        float timer = (weapon == 1 || weapon == 3) ? 2f : 5f;

        if (this.shaderAnim != null)
        {
            this.shaderAnim.dissolveTime = timer;
            this.shaderAnim.Die();
        }

		if (this.particlesDeath != null)
        	this.particlesDeath.SetActive(true);
        this.Invoke("ReturnToPool", timer);
    }

    /// <summary>
    /// Shows the exploding model in place of the normal one when enabled and swaps back when not;
    /// OnEnable calls it with false to restore a pooled mutant.
    /// </summary>
    public void SetExplosionAnim(bool enabled)
    {


        if (this.explodingModelDefault != null)
        {
            this.explodingModelDefault.SetActive(!enabled);
        }

        if (this.explodingModelAnim != null)
        {
            this.explodingModelAnim.SetActive(enabled);
        }

        if (this.particlesExplode != null)
        {
            this.particlesExplode.gameObject.SetActive(enabled);
            this.particlesExplode.Play();
        }
    }

    public void SetStun(float duration)
    {
        this.stunTimer = duration;
    }

    /// <summary>
    /// Skips the animator call when the state has not changed, which relies on animateMoving
    /// mirroring the RUN value.
    /// </summary>
    private void SetMoveAnim(bool enabled)
    {
        if (enabled == this.animateMoving)
            return;

        this.animateMoving = enabled;
        this.animator.SetFloat(animIdMove, this.animateMoving ? 1 : 0);
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(this.transform.position, this.collisionRadius * this.transform.lossyScale.x);

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(this.transform.position, this.attackRadius * this.transform.lossyScale.x);
    }
	
	/// <summary>
	/// Sideways reference point for the 3.5-unit sidestep limit in Move, with its x taken from
	/// Town.GetStrafes().
	/// </summary>
	private Vector3 GetMiddlePoint()
	{
		return new Vector3(ZombieSpawner.instance.Town.GetStrafes(), 0, 0);
	}
}
