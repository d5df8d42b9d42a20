/// <summary>
/// Holds a character's combat stats as flat values and multipliers that any code can read but only
/// this class sets. SetCharacterProgress calls Reset, which puts every multiplier back to 1 and
/// every flat regen, armor and reduction value to 0, then derives base health and armor from the
/// level.
/// </summary>
public class GSCharacterProgress
{
    public float health { get; private set; }
    public float healthMultiplier { get; private set; }

    public float healthRegen { get; private set; }
    public float healthRegenMultiplier { get; private set; }

    public float armor { get; private set; }
    public float armorMultiplier { get; private set; }
    
    public float armorRegen { get; private set; }
    public float armorRegenMultiplier { get; private set; }

    public float damageReductionFlat { get; private set; }
    public float damageReductionMultiplier { get; private set; }

    public float damageMultiplier { get; private set; }

    public float fireRateMultiplier { get; private set; }

    public float heatingRateMultiplier { get; private set; }
    public float calmingRateMultiplier { get; private set; }
    public float calmingDelayMultiplier { get; private set; }
    public float overheatDelayMultiplier { get; private set; }

    public float waveDamageMultiplier { get; private set; }
    public float rocketDamageMultiplier { get; private set; }

    public void SetCharacterProgress(int level, bool[] skills)
    {
        // Reset has to run first because it zeroes armor, which the next lines then overwrite.
        Reset();

        // Grows linearly with level, e.g. level 3 gives health 140 and armor 35. Reset never
        // touches health, so health is set only here.
        health = 80 + level * 20;
        armor = 20 + level * 5;
    }

    public void Reset()
    {
        healthMultiplier = 1f;

        healthRegen = 0f;
        healthRegenMultiplier = 1f;

        armor = 0f;
        armorMultiplier = 1f;

        armorRegen = 0f;
        armorRegenMultiplier = 1f;

        damageReductionFlat = 0f;
        damageReductionMultiplier = 1f;

        damageMultiplier = 1f;

        fireRateMultiplier = 1f;

        heatingRateMultiplier = 1f;
        calmingRateMultiplier = 1f;
        calmingDelayMultiplier = 1f;
        overheatDelayMultiplier = 1f;

        waveDamageMultiplier = 1f;
        rocketDamageMultiplier = 1f;
    }
}
