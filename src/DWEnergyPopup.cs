using System;
using UnityEngine;

/// <summary>
/// The older menu's no-energy popup: the energy left and the time until the next unit.
/// </summary>
public class DWEnergyPopup : MonoBehaviour
{
	public TextMesh energy;
	public TextMesh time;

	public void Show() {
		TimeSpan left = DWEnergyManager.timeUntilRefill;
		energy.text = DWEnergyManager.energy + "/" + DWEnergyManager.maxEnergy;
		time.text = string.Format("{0:00}:{1:00}", left.Minutes, left.Seconds);
		gameObject.SetActive(true);
	}
}
