/*
 * A hazard that ignores all damage, gives a zero-coin reward and has no body anchor. Its only
 * effect is raising the collided event when a collider tagged Player enters its trigger, which
 * Unity delivers only with a trigger collider and a rigidbody on one side.
 */
using UnityEngine;

public class Fireplace : DWEnemy
{
    public override void Init(int tier, Transform player)
    {
    }

    public override void Kill()
    {
    }

    public override DWReward GetReward()
    {
        return new DWReward(RewardType.Coins, 0);
    }

    public override void Damage(float dmg, int weaponType)
    {
    }

    public override void DamagePercent(float dmg, int weaponType)
    {
    }

    public override void DamageFatal(int weaponType, float dmg = 0)
    {
    }

    public override bool IsBehind()
    {
        return false;
    }

    public override Transform GetBodyAnchor()
    {
        return null;
    }

    protected override void Die()
    {
    }

    void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag("Player"))
        {
            FireZombieCollided(this);
        }
    }

    public override void Stun(float duration)
    {
    }
}
