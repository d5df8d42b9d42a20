using System;
using UnityEngine;

/// <summary>
/// Shows the scene's popups, its children, one at a time, each picked by its type.
/// </summary>
public class GSPopupsManager : MonoBehaviour
{
	GSPopup[] popups;

	void Awake() {
		popups = GetComponentsInChildren<GSPopup>(true);
	}

	public GameObject GetPopupByType(GSPopup.Type type) {
		foreach (GSPopup popup in popups) {
			if (popup.type == type) {
				return popup.gameObject;
			}
		}
		return null;
	}

	public void ShowPopup(GSPopup.Type type) {
		AnalyticsManager.LogAnalyticsActionScreen(type);
		ShowPopup(GetPopupByType(type));
	}

	public void ShowPopup(GameObject popup) {
		HideAllPopups();
		popup.SetActive(true);
	}

	public void HideAllPopups() {
		foreach (GSPopup popup in popups) {
			popup.gameObject.SetActive(false);
		}
	}

	public bool IsAnyPopupVisible() {
		foreach (GSPopup popup in popups) {
			if (popup.gameObject.activeSelf) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The popup closes before onClose runs, so the callback may open another one.
	/// </summary>
	public void ShowInfoPopup(string title, string message, string buttonText, Action onClose) {
		GSPopupCommon popup = GetPopupByType(GSPopup.Type.Common).GetComponent<GSPopupCommon>();
		popup.Show(title, message, buttonText, () => {
			HideAllPopups();
			if (onClose != null) {
				onClose();
			}
		});
		ShowPopup(popup.gameObject);
	}

	/// <summary>
	/// The YesNo popup carries the two-button view; it hides itself when answered.
	/// </summary>
	public void ShowYesNoPopup(Action<bool> onClose, string title, string question, string yesText, string noText) {
		GameObject popup = GetPopupByType(GSPopup.Type.YesNo);
		HideAllPopups();
		popup.GetComponent<DWYesNoPopupView>().Show(onClose, title, question, yesText, noText);
	}

	/// <summary>
	/// Slots: 0 and 1 the weapons, 2 the ammo, 3 and 4 the supports.
	/// </summary>
	public void ShowPopupEquip(int slot) {
		GSPopupEquip popup = GetPopupByType(GSPopup.Type.Equip).GetComponent<GSPopupEquip>();
		popup.Setup(slot < 2 ? GSPopupEquip.ItemType.Weapon : slot == 2 ? GSPopupEquip.ItemType.Ammo : GSPopupEquip.ItemType.Support, slot == 0 || slot == 3);
		ShowPopup(popup.gameObject);
	}

	/// <summary>
	/// The end of a run, or the pause, with the run's results; the scene's own buttons go on from it.
	/// </summary>
	public void ShowGameOverpopup(int coins, int crystals, int distance, int points, int kills, bool won, bool isPause) {
		GSPopupCommon popup = GetPopupByType(GSPopup.Type.RunFinished).GetComponent<GSPopupCommon>();
		popup.Show(isPause ? "PAUSE" : won ? "WELL DONE" : "GAME OVER",
			string.Format("COINS {0}\nCRYSTALS {1}\nDISTANCE {2}\nPOINTS {3}\nKILLS {4}", coins, crystals, distance, points, kills));
		ShowPopup(popup.gameObject);
	}
}
