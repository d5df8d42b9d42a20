/*
 * Turns frame-to-frame drops in a GSHealth's armor and health into visual and audio feedback.
 * Update compares current values with those remembered from the last frame and calls ArmorDamage
 * or HealthDamage, notifying PlayerControl on each hit. Setup runs once health first reads above
 * zero and picks a force field from the equipped clothing's perks. Armor hits raise that field's
 * _Static value and light, and Update fades both back while armor holds steady.
 */
using System.Collections.Generic;
using UnityEngine;

public class GSRobotDamageEffectsSpawner : MonoBehaviour {
	public float forceFieldStep;
	public float forceFieldExpirationSpeed;
	public float forceFieldMaxValue;
	public float forceLightStep;
	public float forceLightExpirationSpeed;

	public AudioSource armorDamageSound;
	public AudioSource healthDamageSound;

	public GameObject forceField1;
	public GameObject forceField2;
	public GameObject forceField3;

	private GameObject currentForceField;
	private Material forceFieldMaterial;
	private Light forceFieldLight;

	public GameObject[] explosionObjects;

	public GSHealth health;
	private float rememberedHealth;
	private float rememberedArmor;
	private bool isSet;

	// Use this for initialization
	void Start() {
		// Inspector volumes are scaled once by the global effects setting.
		armorDamageSound.volume *= DWSettings.sfx_volume;
		healthDamageSound.volume *= DWSettings.sfx_volume;
	}

	// Update is called once per frame
	void Update() {
		// Without a health source the component switches itself off, so Update stops running.
		if(health == null) {
			GetComponent<GSRobotDamageEffectsSpawner>().enabled = false;
			return;
		}

		// Setup waits until health is above zero, and nothing is tracked before then.
		if(!isSet) {
			if(health.currentHealth > 0) {
				Setup();
			} else {
				return;
			}
		}

		if(health.currentHealth < rememberedHealth) { // damage to sphere
			PlayerControl.instance.TakeHit();
			HealthDamage();
		}

		// The early return on armor damage skips both the fade-out and the bookkeeping below;
		// ArmorDamage updates rememberedArmor itself, and the branch updates rememberedHealth.
		if(health.currentArmor < rememberedArmor) { // damage to armor
			PlayerControl.instance.TakeHit();
			ArmorDamage();
			rememberedHealth = health.currentHealth;
			return;
		} else { // expire
			// Fades _Static by forceFieldExpirationSpeed per second, e.g. speed 1.5 at 0.02 s per
			// frame removes 0.03; on reaching zero the field object is hidden.
			if(forceFieldMaterial.GetFloat("_Static") > 0) {
				float diff = forceFieldExpirationSpeed * Time.deltaTime;
				float value = forceFieldMaterial.GetFloat("_Static");
				value -= diff;
				if(value <= 0) {
					value = 0;
					currentForceField.SetActive(false);
				}
				forceFieldMaterial.SetFloat("_Static", value);
			}
			if(forceFieldLight.intensity > 0) {
				float diff = forceLightExpirationSpeed * Time.deltaTime;
				float value = forceFieldLight.intensity - diff;
				if(value < 0) {
					value = 0;
				}
				forceFieldLight.intensity = value;
			}
		}

		rememberedArmor = health.currentArmor;
		rememberedHealth = health.currentHealth;
	}

	private void Setup() {
		currentForceField = GetForceField(DWEquipmentManager.equippedClothing);
		// Renderer.material gives this renderer its own material instance, so _Static edits affect
		// only this field.
		forceFieldMaterial = currentForceField.GetComponent<MeshRenderer>().material;
		forceFieldLight = currentForceField.GetComponent<Light>();

		Reset();

		currentForceField.SetActive(true);
		forceFieldMaterial.SetFloat("_Static", 0);
		forceFieldLight.intensity = 0;
		isSet = true;
	}

	private void Reset() {
		forceField1.SetActive(false);
		forceField2.SetActive(false);
		forceField3.SetActive(false);

		rememberedArmor = health.currentArmor;
		rememberedHealth = health.currentHealth;
	}

	/// <summary>
	/// HeavyShield wins over MediumShield when both perks are present, and clothing with neither
	/// gets forceField1.
	/// </summary>
	private GameObject GetForceField(ClothingType clothing) {
		List<ClothingPerks> perks = GSClothing.GetPerksList(clothing);

		if(perks.Contains(ClothingPerks.HeavyShield)) {
			return forceField3;
		}
		if(perks.Contains(ClothingPerks.MediumShield)) {
			return forceField2;
		}
		return forceField1;
	}

	/// <summary>
	/// Armor at exactly zero hides the field with no sound. Otherwise _Static rises by
	/// forceFieldStep capped at forceFieldMaxValue, e.g. 0.8 + 0.3 with a max of 1 becomes 1, and
	/// light intensity adds forceLightStep.
	/// </summary>
	private void ArmorDamage() {
		rememberedArmor = health.currentArmor;
		if(rememberedArmor == 0) {
			forceFieldMaterial.SetFloat("_Static", 0);
			currentForceField.SetActive(false);
			return;
		} else {
			currentForceField.SetActive(true);
		}
		float currentValue = forceFieldMaterial.GetFloat("_Static");
		currentValue += forceFieldStep;
		if(currentValue > forceFieldMaxValue) {
			currentValue = forceFieldMaxValue;
		}
		forceFieldMaterial.SetFloat("_Static", currentValue);
		forceFieldLight.intensity += forceLightStep;

		armorDamageSound.Play();
	}

	/// <summary>
	/// Only inactive explosion objects are candidates, so one already showing is never restarted;
	/// when all are active none is shown but the sound still plays.
	/// </summary>
	private void HealthDamage() {
		List<GameObject> availableObjects = new List<GameObject>();

		for(int i = 0; i < explosionObjects.Length; i++) {
			if(!explosionObjects[i].activeSelf) {
				availableObjects.Add(explosionObjects[i]);
			}
		}

		if(availableObjects.Count > 0) {
			GameObject toActivate = availableObjects.PopRandom();
			toActivate.SetActive(true);
		}

		healthDamageSound.Play();
	}
}
