/*
 * Hit proxy for a parent DWEnemy. Init links the parent and registers this proxy with
 * ZombieSpawner, after which damage, kill, stun, reward and behind queries are passed to the
 * parent. Damage calls are dropped once the parent is dead. Its body anchor is its own transform,
 * so targeting aims at this point while the effects land on the parent.
 */
using UnityEngine;

public class ShotDirection : DWEnemy {
    
    DWEnemy parentDWEnemy;

    public ShotDirection()
    {
    }
    
    public override void Damage(float dmg, int weaponType)
    { 
        // Hits arriving after the parent has died are ignored rather than passed on.
        if (parentDWEnemy.isDead)
            return;
        
        parentDWEnemy.Damage(dmg, weaponType);
    }

    public override void DamageFatal(int weaponType, float dmg = 0)
    {
        if (parentDWEnemy.isDead)
            return;
        
        parentDWEnemy.DamageFatal(weaponType, dmg);
    }

    public override void DamagePercent(float dmg, int weaponType)
    {
        if (parentDWEnemy.isDead)
            return;
        parentDWEnemy.DamagePercent(dmg, weaponType);
    }
    
    public override Transform GetBodyAnchor()
    {
        return transform;
    }
    
    public override DWReward GetReward()
    {
        return parentDWEnemy.GetReward();
    }
    
    public void Init(DWEnemy enemy)
    {
        parentDWEnemy = enemy;
        // The proxy itself, not the parent, is added to the zombie list, so it is what targeting
        // finds.
        ZombieSpawner.AddZombi(this);
    }
    
    /// <summary>
    /// Tier setup does nothing; the proxy is configured only through Init(DWEnemy).
    /// </summary>
    public override void Init(int tier, Transform player)
    {
    }
    
    public override bool IsBehind()
    {
        return parentDWEnemy.IsBehind();
    }
    
    public override void Kill()
    {
        parentDWEnemy.Kill();
    }
    
    public override void Stun(float duration)
    {
        parentDWEnemy.Stun(duration);
    }
    
    protected override void Die()
    {

    }
}
