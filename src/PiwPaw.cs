/*
 * Moves one projectile, in a mode chosen by the Init overload used. The five-argument Init sets
 * boss, which selects BigPiwPaw: rise until near the upper height, then descend onto the deploy
 * marker. The three-argument Init flies straight along dir; in the boss arena it re-aims every
 * step at the player position captured at Init. Hits are tested as x/z distance to the player, and
 * a hit damages through GameController and destroys the shot. A big shot also sets
 * boss.canNextShoot again, both on a hit and on landing.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PiwPaw : MonoBehaviour
{
    [SerializeField, Range(0, 100)]
    private float speed;
    [SerializeField]
    private Transform piwpawTransform;

    private float damage;
    private Vector3 dir;
    private Transform player;
    private Vector3 upper;
    private Transform down;
    private bool reachedUpper;
    private BossMutantAi boss;
    private Vector3 playerPosition;
    private bool bossScene;

    private Vector2 checkPosition = new Vector2();
    private Vector2 checkShotPosition = new Vector2();

    private void FixedUpdate()
    {
        if (GameController.instance.gamePaused)
        {
            return;
        }

        if (boss != null)
        {
            BigPiwPaw();
        }
        else
        {
            if (bossScene)
            {
                // Re-aims at the position stored at Init, not the player's live position.
                dir = (playerPosition - transform.position).normalized;
            }

            piwpawTransform.position += dir * speed * Time.deltaTime;

            // Atan2(x, z) gives a yaw measured from +Z, matching the travel direction.
            var angle = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;

            piwpawTransform.SetEulerY(angle);

            checkShotPosition.x = piwpawTransform.position.x; // checks the distance between the piwpaw target and the player position for damage collison
            checkShotPosition.y = piwpawTransform.position.z;
            checkPosition.x = player.position.x;
            checkPosition.y = player.position.z;

            // The Vector2 arguments convert to Vector3 with z = 0, so this is a flat x/z distance
            // within 1 unit.
            if (Vector3.Distance(checkPosition, checkShotPosition) <= 1)
            {
                GameController.instance.DamagePlayer(damage);
                CancelInvoke();
                ZombiMove.OnDamage();
                Destroy(gameObject);
            }
            else
            {
                // On reaching the stored target point without a hit, the shot is removed without
                // damage.
                checkPosition.x = playerPosition.x;
                checkPosition.y = playerPosition.z;
                if (Vector3.Distance(checkPosition, checkShotPosition) <= 1)
                {
                    Destroy(gameObject);
                }
            }
        }
    }

    private void BigPiwPaw()
    {
        if(reachedUpper)
        {
            // Points from the marker to the shot; moving by -vecDir closes in on the marker at
            // speed units per second.
            var vecDir = (transform.position - down.position).normalized * speed;
            var angle = Mathf.Atan2(-vecDir.x, -vecDir.z) * Mathf.Rad2Deg;

            piwpawTransform.SetEulerY(angle);
            transform.position += -vecDir * Time.fixedDeltaTime;

            checkShotPosition.x = piwpawTransform.position.x; // checks the distance between the piwpaw target and the player position for damage collison
            checkShotPosition.y = piwpawTransform.position.z;
            checkPosition.x = player.position.x;
            checkPosition.y = player.position.z;

            // The descent hit radius is 0.1, much tighter than straight shots' 1.
            if (Vector3.Distance(checkPosition, checkShotPosition) <= 0.1f)
            {
                GameController.instance.DamagePlayer(damage);
                CancelInvoke();
                ZombiMove.OnDamage();
                Destroy(gameObject);
                boss.canNextShoot = true;
            }

            // Landing within 0.45 of the marker ends the shot without damage.
            if (Vector3.Distance(transform.position, down.position) <= 0.45f)
            {
                CancelInvoke();
                Destroy(gameObject);
                boss.canNextShoot = true;
            }
        }
        else
        {
            var vecDir = (transform.position - upper - down.position).normalized * speed;
            var angle = Mathf.Atan2(-vecDir.x, -vecDir.z) * Mathf.Rad2Deg;

            piwpawTransform.SetEulerY(angle);
            transform.position += -vecDir * Time.fixedDeltaTime;
            print(Mathf.Abs(transform.position.y - upper.y));
            // The rise ends when the height is within 3 of upper.y: with upper at 50, a shot at
            // 47.5 switches to descent.
            reachedUpper = Mathf.Abs(transform.position.y - upper.y) <= 3;
        }
    }

    public void Init(Vector3 upperPosition, float damage, Transform deploy, Transform player, BossMutantAi boss)
    {
        this.upper = upperPosition;
        this.down = deploy;
        this.player = player;
        this.damage = damage;
        this.boss = boss;
        gameObject.SetActive(true);
    }

    public void Init(Vector3 dir, float damage, Transform player)
    {
        var scene = SceneManager.GetActiveScene();
        // The arena is identified by comparing the active scene's build index.
        this.bossScene = scene.buildIndex == (int)AssetBundles.VUScenes.Scene.dw_arena_level_boss;
        this.dir = dir;
        this.damage = damage;
        this.player = player;
        // A snapshot used as the re-aim and expiry point.
        playerPosition = player.position;
        gameObject.SetActive(true);
    }
}
