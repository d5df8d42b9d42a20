/*
 * Controls a grenade button. Awake deactivates the object unless a support slot holds grenades and
 * try mode is off. While enabled, it listens for grenade count changes, updates the count text,
 * and turns the renderers on only while grenades remain.
 */
using UnityEngine;

public class GrenadeButtonHiding : MonoBehaviour {
	public TextMesh grenadeAmountIndicator;
	public Renderer[] allRenderers;

	void Awake() {
		// && binds tighter than ||, so try mode alone hides the button, whatever the slots hold.
		if (DWEquipmentManager.firstSupportSlot != SupportType.Grenade 
			&& DWEquipmentManager.secondSupportSlot != SupportType.Grenade
			|| TryModeInfo.tryModeActive) {
			
			gameObject.SetActive(false);
			return;
		}

		if (grenadeAmountIndicator != null) {
			grenadeAmountIndicator.text = PlayerInfo.grenadeAmount.ToString();
		}
	}

	void OnEnable() {
		PlayerInfo.onChangeGrenadeAmount += HandleOnChangeGrenadeAmount;
	}

	void OnDisable() {
		PlayerInfo.onChangeGrenadeAmount -= HandleOnChangeGrenadeAmount;
	}

	void HandleOnChangeGrenadeAmount (int newAmount) {
		if (DWEquipmentManager.firstSupportSlot != SupportType.Grenade 
			&& DWEquipmentManager.secondSupportSlot != SupportType.Grenade
			|| TryModeInfo.tryModeActive) {
			return;
		}

		if (grenadeAmountIndicator != null) {
			grenadeAmountIndicator.text = PlayerInfo.grenadeAmount.ToString();
		}

		if (newAmount > 0) {
			for(int i = 0; i < allRenderers.Length; i++) {
				allRenderers[i].enabled = true;
			}
		} else {
			for(int i = 0; i < allRenderers.Length; i++) {
				allRenderers[i].enabled = false;
			}
		}
	}
}
