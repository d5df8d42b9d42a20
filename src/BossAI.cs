/*
 * Boss enemy whose hit points persist between sessions in PlayerPrefs and are shared by every
 * instance through a static field. Init loads the stored value and refills it to BOSS_MAX_HP once
 * it is spent. Damage subtracts and calls Die at zero or below. Stop, which OnDestroy and Reset
 * also call, writes the value back, restores the pose captured in Awake and deactivates the
 * object. Death only plays a one-shot sound, whose volume follows the options through a
 * subscription opened in Awake and closed in OnDestroy.
 */
using UnityEngine;

public sealed class BossAI : DWEnemy
{
    
    // specifically obfuscated
    const string BOSS_PREFS_STRING = "zombie_bhp";
    const int BOSS_MAX_HP = 100000;
    static int _bossCurrentHP;

    /// <summary>
    /// The backing field and PlayerPrefs hold the HP XORed with a constant; this property applies
    /// the same XOR both ways, so code that touches _bossCurrentHP directly works in the stored
    /// form.
    /// </summary>
    private static int bossCurrentHP {
        get {
            return _bossCurrentHP ^ 322416725;
        }
        set {
            _bossCurrentHP = value ^ 322416725;
        }
    }

    public Animator thisAnimator;
    public Transform thisBodyAnchor;
    public DWReward bossReward;
    public AudioClip bossDeath;
    AudioSource bossSource;
    Quaternion startRotation;
    Vector3 startPosition;

    /// <summary>
    /// Returns true for any other BossAI, which matches the constant hash code.
    /// </summary>
    public override bool Equals (object obj)
    {
        // If parameter is null return false.
        if (obj == null)
        {
            return false;
        }
        
        if (obj.GetType() != typeof(BossAI))
        {
            return false;
        }
        
        return true;
    }
    
    /// <summary>
    /// Every instance returns the same constant, which keeps hashing consistent with Equals
    /// treating all BossAI objects as equal.
    /// </summary>
    public override int GetHashCode ()
    {
        unchecked {
            return 45141;
        }
    }

    void Awake()
    {
        startRotation = transform.localRotation;
        startPosition = transform.localPosition;

        bossSource = GetComponent<AudioSource>();
        if (bossSource == null)
        {
            bossSource = gameObject.AddComponent<AudioSource>();
        }

        OnVolumeChange();
        Options.SoundVolumeChanged += OnVolumeChange;
    }

    void OnVolumeChange()
    {
        if (bossSource == null)
            return;

        bossSource.volume = DWSettings.sfx_volume;
        bossSource.mute = !DWSettings.sfx_on;
    }

    void OnDestroy()
    {
        Options.SoundVolumeChanged -= OnVolumeChange;
        Stop();
    }

    public override void Kill()
    {

    }

    public override DWReward GetReward()
    {
        return bossReward;
    }

    /// <summary>
    /// The subtraction is truncated toward zero: 100000 HP hit for 12.7 becomes 99987. HP keeps
    /// falling after death, and Die ignores the repeat calls.
    /// </summary>
    public override void Damage(float dmg, int weaponType)
    {
        bossCurrentHP = (int)(bossCurrentHP - dmg);
        if (bossCurrentHP <= 0)
            Die();
    }

    public override void DamagePercent(float dmg, int weaponType)
    {
    }

    public override void DamageFatal(int weaponType, float dmg = 0f)
    {
    }

    public override bool IsBehind()
    {
        return false;
    }

    public override Transform GetBodyAnchor()
    {
        return thisBodyAnchor;
    }


    protected override void Die()
    {
        // The isDead guard means the death sound plays once until Init clears the flag.
        if (isDead)
        {
            return;
        }
        isDead = true;

        bossSource.PlayOneShot(bossDeath);
    }

    

    public override void Init(int tier, Transform player)
    {
        // Reads the stored form straight into the backing field, so the default passed to GetInt
        // is in that form too. A spent boss, whose decoded HP is at or below zero, gets a fresh
        // BOSS_MAX_HP.
        _bossCurrentHP = PlayerPrefs.GetInt(BOSS_PREFS_STRING, 322320117);
        if (bossCurrentHP <= 0) {
            bossCurrentHP = BOSS_MAX_HP;
        }
        isDead = false;
        gameObject.SetActive(true);
    }
    public void Stop()
    {
        PlayerPrefs.SetInt(BOSS_PREFS_STRING, _bossCurrentHP);
        transform.localPosition = startPosition;
        transform.localRotation = startRotation;
        gameObject.SetActive(false);
    }

    public void Reset()
    {
        Stop();
    }
    public void Pause()
    {
        thisAnimator.enabled = false;
    }

    public void Resume()
    {
        thisAnimator.enabled = true;
    }


    public override void Stun(float duration)
    {
    }

    
}
