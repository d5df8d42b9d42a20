/*
 * Mirrors a GSHealth component every frame, both as a rounded-up number and as health and shield
 * bars whose X scale follows the current-to-maximum ratio.
 */
using UnityEngine.UI;
using UnityEngine;

public class GSHealthUI : MonoBehaviour
{
    public GSHealth health;

    public Transform healthBar;
    public Text healthValue;

    public GameObject shieldArea;
    public Transform shieldBar;

    float healthBarBaseLocalScaleX;
    float shieldBarBaseLocalScaleX;
    
    void Start()
    {
        // The editor scales are kept as full-bar widths. For a base of 1.5 and 30 of 120 health,
        // Update sets the bar to 0.375.
        this.healthBarBaseLocalScaleX = this.healthBar.localScale.x;
        this.shieldBarBaseLocalScaleX = this.shieldBar.localScale.x;
    }
    
    void Update()
    {
        // Skips the frame while maximum health is not positive, which keeps the ratio below from
        // dividing by zero.
        if (this.health.maximumHealth <= 0f)
            return;

        this.healthValue.text = Mathf.CeilToInt(this.health.currentHealth).ToString();
        this.healthBar.localScale = new Vector3(this.healthBarBaseLocalScaleX * (this.health.currentHealth / this.health.maximumHealth), 
            this.healthBar.localScale.y, this.healthBar.localScale.z);

        // Hiding the shield area for a maximum armor of zero or less means the armor ratio is
        // computed only for a positive maximum.
        this.shieldArea.SetActive(this.health.maximumArmor > 0f);
        if (shieldArea.activeSelf)
        {
            
            this.shieldBar.localScale = new Vector3(this.shieldBarBaseLocalScaleX * (this.health.currentArmor / this.health.maximumArmor), this.shieldBar.localScale.y, this.shieldBar.localScale.z);
        }
    }
}
