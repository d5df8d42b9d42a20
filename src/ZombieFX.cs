/*
 * Plays a damage effect: the particle system unless graphics quality is Low, otherwise the
 * BloodEffect, skipping whichever one is unassigned.
 */
using UnityEngine;

public class ZombieFX : MonoBehaviour {
    public ParticleSystem bloodFX;
    [SerializeField] private BloodEffect blood;

    private const bool DISABLE_BLOOD = false;

	public void OnDamage () {
	    if (DWSettings.graphics != DWSettings.Quality.Low) {
            if (bloodFX != null) {
                bloodFX.Play (true);
            }
        } else {
            if (blood != null)
            {
                blood.Play();
            }
        }
	}

	public void OnDeath () {

	}
}
