/*
 * Drives one mutant each frame through a fixed priority chain in UpdateStuff: cut scene or pause,
 * stun, retreat, death or hit reaction, tower, flying, dead player, flocking among neighbours,
 * close-range action, chase, and finally a plain walk along -Z. The first case that applies ends
 * the frame. Neighbours enter nearZombi through the trigger callbacks and feed the Alignment,
 * Cohesion and Separation steps. Attack, SpawnPiwPaw and Born share lastAttack as their cooldown
 * clock. Death and Berling schedule Return, which hands the object to its PoolItem, and Reset
 * prepares it for the next spawn.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.SceneManagement;

public class ZombiMove : MonoBehaviour
{
    #region events

    private const string MOVE = "RUN";
    private const string ATTACK = "ATTACK";
    private const string DEATH = "DEATH";
    private const string RESET = "RESPAWN";
    private const string HIT = "TAKEHIT";
    private const string WEAPON = "WEAPONID";
    private const string BREED = "BREED";
    private const string ISDEATH = "ISDEATH";
    /// <summary>
    /// The field is static and is checked first in UpdateStuff, so setting it freezes every mutant
    /// in its idle animation.
    /// </summary>
    public static bool CUT_SCENE = false;
    public HPBar hpbar;
    public Transform spawnAnchor;
    public PoolItem item;
    public GameObject[] mutantsParts;
    public ZombiContener childrenPool;
    public ParticleSystem hitEffects;
    public Transform spwanTransformChildren;
    public Animator animator;
    public Transform player;
    public Transform playerChild;
    public Transform transformMutant;
    public GameObject particle;
    public GameObject shotParticle;

    public Transform piwpawAnchor;
    public ParticleSystem berlingParticle;
    public GameObject stunEffect;
    [Range(0f, 100f)]
    public float attackDistanse = 5.2f;
    [Range(0f, 100f)]
    public float damage = 10;
    [Range(0f, 100f)]
    public float attakRate = 1f;
    [Range(0f, 100f)]
    public float radius = 15f;
    [Range(0f, 1f)]
    public float scale = 0.5f;
    public bool targeting;
    public bool tower;
    public bool mather;
    public bool flying;
    public bool berling;
    public bool Shoting;
    [Range(0f, 100f)]
    public float speed;
    [Range(0f, 100f)]
    public int childrenLimit;
    [HideInInspector]
    public int childrenCount;
    private Transform zombiTransform;
    /// <summary>
    /// -Vector3.back equals Vector3.forward. Start multiplies it by speed, and neighbours read it
    /// in Alignment.
    /// </summary>
    private Vector3 velocity = -Vector3.back;
    public bool isDeath;
    public bool isAttack;
    public GSDeathShaderAnim shaderAnim;
    private float stunDuration;
    private float stunStart;
    private bool isStun;
    private int weapon;
    private float lastAttack;
    private float lastDir;
    public List<ZombiMove> nearZombi = new List<ZombiMove>();
    public bool isBehing;
    public bool bossScene;
    public float distanseToPlayer;
    private float currentScale;
    public bool takeHit;
    private bool animateMoving;
    private Vector3 zombiSpawnerPosition = Vector3.zero;
    private AudioSource audioSource;
    private float nearZombieCheckTimer;

    #endregion

    public static void OnDamage()
    {
    }

    public Dictionary<Transform, MutantColision> mutantsCollision { get; private set; }

    /// <summary>
    /// Seeds the animateMoving cache from the animator, so the early return in SetMoveAnim matches
    /// the animator's real state after pooling.
    /// </summary>
    private void OnEnable()
    {
        this.animateMoving = animator.GetFloat(MOVE) > 0;
        transform.localScale = new Vector3(scale, scale, scale);
    }

    private void Start()
    {
        mutantsCollision = new Dictionary<Transform, MutantColision>();

        Scene scene = SceneManager.GetActiveScene();
        this.bossScene = scene.buildIndex == (int)AssetBundles.VUScenes.Scene.dw_arena_level_boss;
        this.hpbar = GetComponentInChildren<HPBar>();
        this.zombiTransform = this.transform;
        this.velocity *= speed;
        this.currentScale = scale;
        // mutantsParts[0] is the living body and [1] the broken one, so a non-empty array needs at
        // least two entries.
        if (mutantsParts.Length > 0)
        {
            mutantsParts[1].SetActive(false);
            mutantsParts[0].SetActive(true);
            this.particle.SetActive(false);
        }
        audioSource = GetComponent<AudioSource>();
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
    }

    private void Update()
    {
        // Applies scale again whenever its value changes at runtime.
        if (currentScale != scale)
        {
            transform.localScale = new Vector3(scale, scale, scale);
            currentScale = scale;
        }
        UpdateStuff();
    }
    
    private void UpdateStuff()
    {
        if (CUT_SCENE || GameController.instance.gamePaused)
        {
            this.SetMoveAnim(false);
            return;
        }


        if (this.isStun)
        {
            // The stun is checked against Time.time each frame. The frame in which it runs out
            // still returns, so movement resumes on the next frame. This check comes after the
            // pause check, so isStun is not cleared while the game is paused.
            this.isStun = Time.time - this.stunStart < this.stunDuration;

            return;
        }

        if (this.isBehing)
        {
            this.isAttack = false;
            // Retreating mutants walk along -Z at speed units per second and do not reach the
            // attack code. SpawnPiwPaw also refuses to fire for them.
            this.zombiTransform.position += -Vector3.forward * this.speed * Time.deltaTime;
            this.SetMoveAnim(true);
            return;
        }



        if (this.isDeath || this.takeHit)
        {
            this.SetMoveAnim(false);
            return;
        }
        if (tower)
        {
            this.Tower();
            return;
        }
        if (this.flying)
        {
            this.Flying();
            // -Vector3.forward has zero x and y, so Atan2 returns 0 and the mutant turns toward
            // yaw 0 at a rate of deltaTime.
            float _nextRotY = Mathf.Atan2(-Vector3.forward.x, -Vector3.forward.y) * Mathf.Rad2Deg;
            this.transform.rotation = Quaternion.Lerp(this.transform.rotation, Quaternion.AngleAxis(_nextRotY, Vector3.up), Time.deltaTime);
            Vector3 nextPos = this.zombiTransform.position + -Vector3.forward * this.speed;
            // Lerping by deltaTime covers a deltaTime fraction of a speed-long offset, which gives
            // speed units per second along -Z: with speed 4 and a 0.02 s frame, the step is 0.08
            // units. Inside radius the run animation is switched off, but the movement continues.
            this.zombiTransform.position = Vector3.Lerp(this.zombiTransform.position, nextPos, Time.deltaTime);
            this.SetMoveAnim(true);
            if (Vector3.Distance(player.position, this.zombiTransform.position) <= this.radius)
            {
                this.SetMoveAnim(false);
            }

            return;
        }

        if (PlayerControl.instance.isDeath)
        {
            this.SetMoveAnim(false);
            return;
        }


        // When any neighbour is present, flocking replaces the close-range and chase logic below.
        // In the boss scene it is pure flocking.
        if (this.nearZombi.Count >= 1)
        {
            if (this.bossScene)
            {
                this.ZerglingRush();
                return;
            }
            // Outside the boss scene, a flocking mutant still melees when in range, but on this
            // path it does not shoot, breed or explode.
            if (Vector3.Distance(this.transformMutant.position, player.position) <= this.attackDistanse)
            {
                this.Attack();
                return;
            }
            Vector3 dir = this.ZerglingRushDir();
            // Removes whichever axis of dir would bring the mutant closer to a neighbour. Example:
            // with dir (0.6, 0, -0.8) and a neighbour 2 units straight along -Z, the z-only step
            // ends 1.2 away, under 2, so z is zeroed. The x-only step ends about 2.09 away, so x
            // stays and dir becomes (0.6, 0, 0).
            for (int i = 0; i < this.nearZombi.Count; i++)
            {
                float disToZombi = Vector3.Distance(this.nearZombi[i].zombiTransform.position, this.zombiTransform.position);
                Vector3 zDir = dir;
                zDir.x = 0;
                if (Vector3.Distance(this.zombiTransform.position + zDir, this.nearZombi[i].zombiTransform.position) < disToZombi)
                {
                    dir.z = 0;
                }
                zDir = dir;
                zDir.z = 0;
                if (Vector3.Distance(this.zombiTransform.position + zDir, this.nearZombi[i].zombiTransform.position) < disToZombi)
                {
                    dir.x = 0;
                }
            }
            this.Move(ref dir);

            return;
        }
        // distanseToPlayer is refreshed here, not on the flocking path above.
        this.distanseToPlayer = Vector3.Distance(this.transformMutant.position, player.position);
        if (Vector3.Distance(this.transformMutant.position, player.position) <= this.attackDistanse)
        {
            // At close range a mother only breeds; it neither attacks nor explodes.
            if (this.mather)
            {
                this.Born();
                return;
            }
            Vector3 _rotation = player.position - this.zombiTransform.position;
            float _nextRotY = Mathf.Atan2(_rotation.x, _rotation.z) * Mathf.Rad2Deg;
            this.transform.rotation = Quaternion.Lerp(this.transform.rotation, Quaternion.AngleAxis(_nextRotY, Vector3.up), this.speed * Time.deltaTime);
            this.SetMoveAnim(false);
            // When SpawnPiwPaw fires it stamps lastAttack, so the Attack call that follows fails
            // its cooldown in the same frame. A Shoting mutant in range therefore deals its damage
            // through the shot.
            if (this.Shoting)
            {
                SpawnPiwPaw();
            }
            this.Attack();
            // Berling sets isDeath, so the next frame stops at the death check and the explosion
            // happens once.
            if (this.berling)
            {
                this.Berling();
            }


            return;
        }
        if (targeting)
        {
            Vector3 dir = (player.position - this.zombiTransform.position).normalized;
            dir.y = 0;
            float _nextRotY = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
            this.transform.rotation = Quaternion.Lerp(this.transform.rotation, Quaternion.AngleAxis(_nextRotY, Vector3.up), this.speed * Time.deltaTime);
            this.zombiTransform.position += dir * this.speed * Time.deltaTime;
            this.SetMoveAnim(true);
            return;
        }
        this.ForwardMove();
    }

    /// <summary>
    /// The default walk when not targeting: straight along -Z at speed units per second, turning
    /// toward yaw 0 as in the flying case.
    /// </summary>
    private void ForwardMove()
    {
        float _nextRotY = Mathf.Atan2(-Vector3.forward.x, -Vector3.forward.y) * Mathf.Rad2Deg;
        this.transform.rotation = Quaternion.Lerp(this.transform.rotation, Quaternion.AngleAxis(_nextRotY, Vector3.up), Time.deltaTime);
        this.zombiTransform.position += -Vector3.forward * this.speed * Time.deltaTime;
        this.SetMoveAnim(true);
    }

    /// <summary>
    /// Starts or restarts a stun lasting duration seconds. The coroutine hides stunEffect once
    /// isStun or isDeath is cleared. isStun is cleared only in UpdateStuff, so the effect stays on
    /// during a pause or a cut scene.
    /// </summary>
    public void Stun(float duration)
    {
        this.isStun = true;
        this.stunDuration = duration;
        this.stunStart = Time.time;
        SetMoveAnim(false);
        stunEffect.SetActive(true);
        StartCoroutine(DisableStunEffect(this.stunEffect));
    }

    private IEnumerator DisableStunEffect(GameObject stun)
    {
        while (this.isStun && !this.IsDeath)
        {
            yield return null;
        }
        stun.SetActive(false);
    }

    /// <summary>
    /// Returns the lane centre on the X axis that Move uses: x = 50 in the boss scene, otherwise
    /// the town's GetStrafes value. y and z are always 0.
    /// </summary>
    private Vector3 GetMiddlePoint()
    {
        if (this.bossScene)
            return new Vector3(50, 0, 0);
        return new Vector3(ZombieSpawner.instance.Town.GetStrafes(), 0, 0);
    }

    /// <summary>
    /// Self-destruct: damages the player once, swaps to the broken body and returns the object
    /// after 1 second, without the dissolve that Death plays.
    /// </summary>
    private void Berling()
    {
        GameController.instance.DamagePlayer(this.damage);
        animator.SetTrigger(ATTACK);
        if (mutantsParts.Length > 0)
        {
            mutantsParts[0].SetActive(false);
            mutantsParts[1].SetActive(true);
            this.berlingParticle.gameObject.SetActive(true);
            this.berlingParticle.Play();
        }
        this.isDeath = true;
        this.Invoke("Return", 1f);
    }

    /// <summary>
    /// Fires when the player is within attackDistanse along Z and within 2 units along X, which is
    /// a box rather than a radius. SpawnPiwPaw still applies the cooldown.
    /// </summary>
    private bool Flying()
    {
        float disz = Mathf.Abs(this.zombiTransform.position.z - player.position.z);
        if (disz <= this.attackDistanse)
        {
            float disx = Mathf.Abs(this.zombiTransform.position.x - player.position.x);
            if (disx <= 2f)
            {
                SpawnPiwPaw();
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// A tower does not move: the run animation is turned off, and it fires when the player is
    /// within attackDistanse along Z and within radius along X.
    /// </summary>
    private void Tower()
    {
        float disz = Mathf.Abs(this.zombiTransform.position.z - player.position.z);
        this.SetMoveAnim(false);
        if (disz <= this.attackDistanse)
        {
            float disx = Mathf.Abs(this.zombiTransform.position.x - player.position.x);
            if (disx <= this.radius)
            {
                SpawnPiwPaw();
            }
        }
    }

    /// <summary>
    /// Fires at most once per attakRate seconds. The shot is parented to piwpawAnchor, whose
    /// leftover children Reset destroys. A flying mutant fires straight along -Z; the others aim
    /// from their own position at playerChild.
    /// </summary>
    private void SpawnPiwPaw()
    {
        if (isBehing)
            return;

        if (this.attakRate < Time.time - lastAttack)
        {
            this.animator.SetTrigger(ATTACK);
            GameObject _shot = Instantiate(this.shotParticle);
            _shot.transform.position = this.piwpawAnchor.position;
            _shot.transform.parent = this.piwpawAnchor;
            _shot.transform.localScale = Vector3.one;
            _shot.SetActive(true);
            PiwPaw _piwpaw = _shot.GetComponent<PiwPaw>();
            Vector3 _direction = this.flying ? -Vector3.forward : (playerChild.position - this.zombiTransform.position).normalized;
            if (_piwpaw != null)
            {
                _piwpaw.Init(_direction, this.damage, this.playerChild);
            }
            audioSource.PlayOneShot(hitSound);
            lastAttack = Time.time;
        }
    }

    #region Boids

    private void NearEnemy(DWEnemy dwEnemy)
    {
    }

    /// <summary>
    /// All three terms are multiplied by the same radius, so as long as radius is above zero it
    /// does not change the direction after normalizing. Separation and the negated Cohesion both
    /// point away from the neighbours' centre, so the result leans away from the group, bent by the
    /// neighbours' velocity. A zero sum normalizes to the zero vector.
    /// </summary>
    private Vector3 ZerglingRushDir()
    {
        Vector3 finalVelocity = Vector3.zero;

        Vector3 alignmentVelocity = this.Alignment();
        Vector3 cohesionVelocity = this.Cohesion() * -1f;
        Vector3 separationVelocity = this.Separation();
        finalVelocity += separationVelocity * this.radius + alignmentVelocity * this.radius + cohesionVelocity * this.radius;

        finalVelocity = finalVelocity.normalized;

        return finalVelocity;
    }

    /// <summary>
    /// Uses the same blend as ZerglingRushDir, applied directly through Move. It is only reached in
    /// the boss scene, where Move skips the lane correction.
    /// </summary>
    private void ZerglingRush()
    {
        Vector3 finalVelocity = Vector3.zero;

        Vector3 alignmentVelocity = this.Alignment();
        Vector3 cohesionVelocity = this.Cohesion() * -1f;
        Vector3 separationVelocity = this.Separation();

        finalVelocity += separationVelocity * this.radius + alignmentVelocity * this.radius + cohesionVelocity * this.radius;

        finalVelocity = finalVelocity.normalized;
        this.Move(ref finalVelocity);
    }

    private void Move(ref Vector3 dir)
    {
        // Turns toward dir at a rate of deltaTime, flattens it and scales it by speed, so a
        // normalized dir becomes a per-second velocity. A scaled length of 0.1 or less, as when
        // the neighbour checks zero both axes, shows the idle animation.
        float nextRotY = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
        this.transform.rotation = Quaternion.Lerp(this.transform.rotation, Quaternion.AngleAxis(nextRotY, Vector3.up), Time.deltaTime);
        dir.y = 0;
        dir = dir * speed;

        Vector3 nextPos = this.zombiTransform.position + dir;
        if (Vector3.Distance(nextPos, this.zombiTransform.position) <= 0.1f)
        {
            SetMoveAnim(false);
        }
        else
        {
            SetMoveAnim(true);
        }

        float distance = 0f;
        // Only the X offset from the lane centre is checked. At 3.5 units or more outside the boss
        // scene, the mutant turns and steps toward the centre instead of taking the flocking step.
        distance = Vector3.Distance(new Vector3(ZombiTransform.position.x, 0, 0), this.GetMiddlePoint());
        if (distance >= 3.5f && !this.bossScene)
        {
            // Setting pos.z to 1 and then adding Vector3.back cancel out, so the mutant heads for
            // (middle x, 0, 0) at speed units per second. Example: at x = 55 with the middle at
            // 50, the distance is 5, so this branch runs.
            Vector3 pos = this.GetMiddlePoint();
            pos.z = 1;
            dir = (pos - this.zombiTransform.position + Vector3.back).normalized * speed;
            SetMoveAnim(true);
            float nextY = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
            this.transform.rotation = Quaternion.Lerp(this.transform.rotation, Quaternion.AngleAxis(nextY, Vector3.up), Time.deltaTime);
            // This tests the full per-second dir, not the frame step. If that vector would bring
            // the mutant closer to any neighbour, the mutant holds still this frame.
            for (int i = 0; i < this.nearZombi.Count; i++)
            {
                float disToZombi = Vector3.Distance(this.nearZombi[i].zombiTransform.position, this.zombiTransform.position);
                Vector3 zDir = dir;
                if (Vector3.Distance(this.zombiTransform.position + zDir, this.nearZombi[i].zombiTransform.position) < disToZombi)
                {
                    SetMoveAnim(false);
                    return;
                }
            }
            this.zombiTransform.position += dir * Time.deltaTime;
            SetMoveAnim(true);
            return;
        }
        else
        {
            // Inside the lane the step is scaled by the frame time, giving speed units per second.
            this.zombiTransform.position += dir * Time.deltaTime;

        }
    }

    /// <summary>
    /// Averages the neighbours' velocity. The divisor also counts this mutant, but normalizing
    /// removes the divisor's effect on the direction.
    /// </summary>
    private Vector3 Alignment()
    {
        Vector3 point = new Vector3();
        this.nearZombi.ForEach((ZombiMove zombi) =>
        {
            point += zombi.velocity;
        });
        point = point / (this.nearZombi.Count + 1);


        return point.normalized;
    }

    /// <summary>
    /// Points from this mutant toward the neighbours' mean position. The division needs at least
    /// one neighbour, and both callers run only when nearZombi is non-empty.
    /// </summary>
    private Vector3 Cohesion()
    {
        Vector3 point = Vector3.zero;
        this.nearZombi.ForEach((ZombiMove zombi) =>
        {
            point += zombi.transform.position;
        });

        point = point / this.nearZombi.Count;
        point -= this.transform.position;
        return point.normalized;
    }

    /// <summary>
    /// The negated sum of the offsets to each neighbour equals the neighbour count times the offset
    /// to their mean, reversed. It therefore points the same way as the negated Cohesion.
    /// </summary>
    private Vector3 Separation()
    {
        Vector3 point = Vector3.zero;
        this.nearZombi.ForEach((ZombiMove zombi) =>
        {
            point += (zombi.transform.position - this.transform.position);
        });

        point *= -1;
        return point.normalized;
    }
    #endregion

    private void Born()
    {
        // Here attakRate works as births per second, since the interval is 1 / attakRate. A value
        // of 0.5 gives one attempt every 2 seconds, and 0 gives an infinite interval and no
        // births. The BREED animation plays even at the limit, where only the timer restarts. If
        // the pool yields nothing usable, lastAttack is left unchanged and the attempt repeats
        // next frame.
        if (1f / attakRate < Time.time - lastAttack)
        {
            animator.SetTrigger(BREED);
            if (this.childrenCount >= this.childrenLimit)
            {
                lastAttack = Time.time;
                return;
            }
            this.childrenCount++;
            ZombiChildren children = childrenPool.GetZombi() as ZombiChildren;
            if (children == null)
                return;
            // The child stays parented to spawnAnchor until ReturnZombi moves it back under the
            // pool's parent. Init runs before the child's first Update reads the player.
            children.transform.position = this.spawnAnchor.position;
            children.transform.parent = this.spawnAnchor;
            children.Init(0, this.player);
            ZombieSpawner.ZombiList.Add(children);
            lastAttack = Time.time;
        }

    }

    /// <summary>
    /// Runs once per life, guarded by isDeath. It pins the body to y = 0, plays the death animation
    /// and swaps the parts.
    /// </summary>
    public void Death()
    {
        if (isDeath)
            return;
        if (hpbar)
        {
            this.hpbar.SetHP(0);
        }

        SimpleMove _sp = this.GetComponent<SimpleMove>();
        if (_sp != null)
            _sp.LerpToDefault(2f);

        this.zombiTransform.position = new Vector3(this.zombiTransform.position.x, 0, this.zombiTransform.position.z);
        SetMoveAnim(false);

        animator.SetTrigger(DEATH);
        animator.SetBool(ISDEATH, true);
        this.isDeath = true;
        if (mutantsParts.Length > 0)
        {
            mutantsParts[0].SetActive(false);
            mutantsParts[1].SetActive(true);
            if (this.particle != null)
                this.particle.SetActive(true);
        }
        // The dissolve takes 2 seconds for weapon 1 or 3 and 5 otherwise. Return is delayed by the
        // same time, so the dissolve finishes before the object is pooled.
        float fadeTime = (this.weapon == 1 || this.weapon == 3) ? 2f : 5f;
        if (this.shaderAnim != null)
        {
            this.shaderAnim.dissolveTime = fadeTime;
            this.shaderAnim.Die();
        }

        Invoke("Return", fadeTime);
    }

    /// <summary>
    /// Undoes the death visuals and restarts SimpleMove before the PoolItem takes the object back.
    /// Reset is a separate step.
    /// </summary>
    private void Return()
    {
        if (this.shaderAnim != null)
            this.shaderAnim.ResetAnim();
        if (this.berlingParticle)
            this.berlingParticle.gameObject.SetActive(false);
        SimpleMove _sp = this.GetComponent<SimpleMove>();
        if (_sp != null)
            _sp.Play();
        this.item.Remove();
    }

    /// <summary>
    /// Applies a melee hit straight to the player through GameController, at most once per
    /// attakRate seconds. Unlike in Born, the rate here is a period, not a frequency.
    /// </summary>
    public void Attack()
    {
        if (attakRate < Time.time - lastAttack)
        {
            GameController.instance.DamagePlayer(this.damage);
            animator.SetTrigger(ATTACK);
            audioSource.PlayOneShot(hitSound);
            lastAttack = Time.time;
        }
    }

    /// <summary>
    /// The clip played by both the melee hit and the shot.
    /// </summary>
    public AudioClip hitSound;
    private void SetClip()
    {
        this.hitSound = GSWeapon.GetWeaponHitSound();
    }

    /// <summary>
    /// Sets takeHit, which stops UpdateStuff at the death-or-hit check until HitEnd clears it.
    /// Retreating mutants are checked earlier and keep moving.
    /// </summary>
    public void Hit()
    {
        takeHit = true;
        this.hitEffects.Play();
        animator.SetTrigger(HIT);
    }

    public void Hit(float hp)
    {
        takeHit = true;
        hpbar.SetHP(hp);
        this.hitEffects.Play();
        animator.SetTrigger(HIT);
    }

    public void HitEnd()
    {
        takeHit = false;
        SetMoveAnim(true);
    }

    /// <summary>
    /// The stored weapon selects the dissolve time in Death, and Reset writes it back to the
    /// animator.
    /// </summary>
    public void SetWeaponID(int weaponType)
    {
        this.weapon = weaponType;
        animator.SetInteger(WEAPON, weaponType);
    }

    /// <summary>
    /// Prepares a pooled mutant for reuse. lastAttack is set to now, so the first hit waits a full
    /// attakRate after respawn.
    /// </summary>
    public void Reset()
    {
        takeHit = false;
        this.nearZombi.Clear();
        if (piwpawAnchor != null)
        {
            // Destroy takes effect at the end of the frame, so the child indices stay valid while
            // the loop runs. The loop removes shots still attached to the anchor.
            for (int i = 0; i < piwpawAnchor.GetChildCount(); i++)
            {
                Destroy(piwpawAnchor.GetChild(i).gameObject);
            }
        }
        if (hpbar)
        {
            hpbar.SetHP(1f);
        }
        this.isBehing = false;
        // WEAPON is zeroed before the RESPAWN trigger and set back to the stored weapon
        // afterwards. Both steps are skipped while the animator is not initialized.
        if (animator.isInitialized)
        {
           animator.SetInteger(WEAPON, 0);
        }
        lastAttack = Time.time;
        this.zombiSpawnerPosition = new Vector3(ZombieSpawner.instance.transformZombi.position.x, ZombieSpawner.instance.transformZombi.position.y, ZombieSpawner.instance.transformZombi.position.z);
        if (this.mutantsParts.Length > 0)
        {
            mutantsParts[1].SetActive(false);
            mutantsParts[0].SetActive(true);
            if (this.particle != null)
                this.particle.SetActive(false);
        }
        this.isAttack = false;
        this.isDeath = false;
        this.lastAttack = Time.time;
        if (animator.isInitialized)
        {
            animator.SetTrigger(RESET);
            animator.SetInteger(WEAPON, this.weapon);
        }
    }

    public void SetTrigger(string triggerName)
    {
        if (animator.isInitialized)
        {
            this.animator.SetTrigger(triggerName);
        }
    }

    public float Damage { get { return this.damage; } }
    public PoolItem Item { get { return this.item; } }
    public bool IsDeath { get { return this.isDeath; } }
    public bool IsMother { get { return this.mather; } }
    public bool IsTower { get { return this.tower; } }
    public Transform ZombiTransform { get { return this.zombiTransform; } }
    public Transform PlayerTransform { get { return player; } }
    public Animator Animator { get { return animator; } }
    public int ZombiNearCount { get { return this.nearZombi.Count; } }

    public float Radius { get { return this.radius; } }

    #region Trigger Collider

    
    private void OnDrawGizmos()
    {
    }
    /// <summary>
    /// Writes RUN only when the requested state differs from the cached one, so repeated calls each
    /// frame add no animator writes. The cache must match the animator, which OnEnable ensures.
    /// </summary>
    private void SetMoveAnim(bool enabled)
    {
        if (enabled == this.animateMoving)
            return;
        this.animateMoving = enabled;
        animator.SetFloat(MOVE, this.animateMoving ? 1 : 0);
    }

    /// <summary>
    /// Every collider tagged Mutant must carry a ZombiMove, because the result is used without a
    /// null check. Dead, tower and mother mutants are not added here, so they do not steer the
    /// flock.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Mutant")
        {
            ZombiMove mutant = other.GetComponent<ZombiMove>();
            if (mutant.isDeath || mutant.tower || mutant.mather)
                return;
            if (!mutant.IsDeath)
            {
                this.nearZombi.Add(mutant);
            }
        }
    }
    /// <summary>
    /// A neighbour that dies while still inside the trigger stops counting before it leaves.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Mutant")
        {
            ZombiMove mutant = other.GetComponent<ZombiMove>();
            if (mutant.IsDeath)
            {
                this.nearZombi.Remove(mutant);
            }
        }
    }
    /// <summary>
    /// Removing a mutant that is not in the list leaves the list unchanged.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Mutant")
        {
            ZombiMove mutant = other.GetComponent<ZombiMove>();
            this.nearZombi.Remove(mutant);
        }
    }
    #endregion
}
