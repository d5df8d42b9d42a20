/*
 * Shows or hides a Molotov button. Awake deactivates the object when neither support slot holds
 * Molotovs or when try mode is on, and otherwise writes the current count. While enabled, count
 * changes update the text and turn the renderers on only when the new amount is above zero.
 */
using UnityEngine;

public class MolotovButtonHiding : MonoBehaviour {
	public TextMesh molotovAmountIndicator;
	public Renderer[] allRenderers;

	void Awake() {
		if (DWEquipmentManager.firstSupportSlot != SupportType.Molotov
			&& DWEquipmentManager.secondSupportSlot != SupportType.Molotov
			|| TryModeInfo.tryModeActive) {
			
			gameObject.SetActive(false);
			return;
		}
		
		if (molotovAmountIndicator != null) {
			molotovAmountIndicator.text = PlayerInfo.molotovAmount.ToString();
		}
	}

	void OnEnable() {
		// Subscribed in OnEnable and removed in OnDisable, so a disabled button receives no count
		// events.
		PlayerInfo.onChangeMolotovAmount += HandleOnChangeMolotovAmount;
	}
	
	void OnDisable() {
		PlayerInfo.onChangeMolotovAmount -= HandleOnChangeMolotovAmount;
	}
	
	void HandleOnChangeMolotovAmount (int newAmount) {
		if (DWEquipmentManager.firstSupportSlot != SupportType.Molotov
			&& DWEquipmentManager.secondSupportSlot != SupportType.Molotov
			|| TryModeInfo.tryModeActive) {
			return;
		}
		
		if (molotovAmountIndicator != null) {
			molotovAmountIndicator.text = PlayerInfo.molotovAmount.ToString();
		}
		
		if (newAmount > 0) {
			for(int i = 0; i < allRenderers.Length; i++) {
				if (allRenderers[i] != null) {
					allRenderers[i].enabled = true;
				}
			}
		} else {
			for(int i = 0; i < allRenderers.Length; i++) {
				if (allRenderers[i] != null) {
					allRenderers[i].enabled = false;
				}
			}
		}
	}
}
