/*
 * Mirrors the weapon's primary and secondary heat into paired fill bars each frame. Rising heat is
 * followed at most uiHeatingSpeed per second, while falling heat is shown at once, and the left
 * bar copies the right. A blocked image and the animator's OVERHEATED bool follow whether each
 * slot can shoot. While a slot is blocked, a countdown estimate is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class GSWeaponHeatUI : MonoBehaviour
{
    public GSWeapon weapon;

    public Image primaryHeatLeft;
    public Image primaryHeatRight;
    public Image primaryBlocked;
    public Text primaryOverheatTimer;
    public Image secondaryHeatLeft;
    public Image secondaryHeatRight;
    public Image secondaryBlocked;
    public Text secondaryOverheatTimer;
    public Animator OverheatAnimatorPrimary;
    public Animator OverheatAnimatorSecondary;
    private string OVERHEAT_CONDITION = "OVERHEATED";

    public float uiHeatingSpeed = 1.5f;

    // Use this for initialization
    void Start() {}

    // Update is called once per frame
    void Update()
    {
        UIUpdate();
    }

    void UIUpdate()
    {
        // E.g. fill 0.2, heat 0.8, speed 1.5 and a 0.1 s frame give 0.35; the bar reaches 0.8
        // after 0.4 s, clamped so it never overshoots.
        if (primaryHeatRight.fillAmount < weapon.primaryHeat) {
            float newFillAmount = primaryHeatRight.fillAmount + Time.deltaTime * uiHeatingSpeed;
            if (newFillAmount > weapon.primaryHeat) {
                newFillAmount = weapon.primaryHeat;
            }

            primaryHeatRight.fillAmount = newFillAmount;
        } else {
            // Heat at or below the bar snaps it down at once.
            primaryHeatRight.fillAmount = weapon.primaryHeat;
        }

        if (secondaryHeatRight.fillAmount < weapon.secondaryHeat) {
            float newFillAmount = secondaryHeatRight.fillAmount + Time.deltaTime * uiHeatingSpeed;
            if (newFillAmount > weapon.secondaryHeat) {
                newFillAmount = weapon.secondaryHeat;
            }

            secondaryHeatRight.fillAmount = newFillAmount;
        } else {
            secondaryHeatRight.fillAmount = weapon.secondaryHeat;
        }

        primaryHeatLeft.fillAmount = primaryHeatRight.fillAmount;
        secondaryHeatLeft.fillAmount = secondaryHeatRight.fillAmount;

        primaryBlocked.gameObject.SetActive(!weapon.primaryCanShoot);
        secondaryBlocked.gameObject.SetActive(!weapon.secondaryCanShoot);

        OverheatAnimatorPrimary.SetBool(OVERHEAT_CONDITION, !weapon.primaryCanShoot);
        OverheatAnimatorSecondary.SetBool(OVERHEAT_CONDITION, !weapon.secondaryCanShoot);

        if (!weapon.primaryCanShoot) {
            // Remaining calming timer, negatives counted as 0, plus the time to shed the current
            // heat: timer 0.5, heat 1 and rate 0.5 give 2.5.
            float time = Mathf.Max(weapon.primaryCalmingTimer, 0f) + weapon.primaryHeat / weapon.primaryCalmingRate;
            primaryOverheatTimer.text = time.ToString("0.0");
        }

        if (!weapon.secondaryCanShoot)
        { 
            float time = Mathf.Max(weapon.secondaryCalmingTimer, 0f) + weapon.secondaryHeat / weapon.secondaryCalmingRate;
            secondaryOverheatTimer.text = time.ToString("0.0");
        }
    }
}
