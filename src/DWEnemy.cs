/*
 * Defines the contract every enemy implements for init, damage, reward and death, plus two static
 * events that any code can raise for any enemy. The transform property caches the component lookup
 * and returns null once the Unity object is destroyed. Fire methods raise an event only when it
 * has subscribers.
 */
using System;
using UnityEngine;

public abstract class DWEnemy : MonoBehaviour
{
    /// <summary>
    /// Static, so one subscription hears every enemy instance.
    /// </summary>
    public static event Action<DWEnemy> zombieCollided;
    public static event Action<DWEnemy> zombieKilled;

    protected Transform cachedTransform;
    public bool isDead;
    protected bool behind;

    public new Transform transform
    {
        get
        {
            // Unity's overloaded bool is false for a destroyed object, so callers get null instead
            // of a dead reference.
            if (!this)
            {
                return null;
            }

            if (cachedTransform == null)
            {
                cachedTransform = GetComponent<Transform>();
            }

            return cachedTransform;
        }
    }

    public abstract void Init(int tier, Transform player);
    public abstract void Kill();
    public abstract DWReward GetReward();
    public abstract void Damage(float dmg, int weaponType);
    public abstract void DamagePercent(float dmg, int weaponType);
    public abstract void DamageFatal(int weaponType, float dmg = 0f);
    public abstract void Stun(float duration);
    public abstract bool IsBehind();
    public abstract Transform GetBodyAnchor();

    public virtual void SetBehind(bool isBehind)
    {
        behind = isBehind;
    }

    protected abstract void Die();

    public static void FireZombieKilled(DWEnemy enemy)
    {
        if (zombieKilled != null)
        {
            zombieKilled(enemy);
        }
    }

    public static void FireZombieCollided(DWEnemy enemy)
    {
        if (zombieCollided != null)
        {
            zombieCollided(enemy);
        }
    }
}
