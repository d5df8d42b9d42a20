using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the powerups picked up during a run. While one runs its multiplier applies: Wealth doubles
/// coins and crystals, Superpower doubles damage, Invulnerability and the shield take all damage
/// away. Timers count only while the game runs.
/// </summary>
public class GSPowerupManager : MonoBehaviour {
	/// <summary>
	/// Seconds a powerup runs, by its upgrade level (0 = never upgraded, up to the 3 shop levels).
	/// </summary>
	static readonly float[] DURATIONS = { 5f, 7f, 10f, 15f };

	public float coinsMultiplier = 1;
	public float crystalsMultiplier = 1;
	public float damageMultiplier = 1;
	public float damageReductionMultiplier = 1;

	readonly Dictionary<PowerupType, float> timers = new Dictionary<PowerupType, float>();
	bool running;

	public static PowerupParams GetPowerupParams(PowerupType type) {
		return GetPowerupParams(type, PlayerInfo.GetPowerupLevel(type));
	}

	public static PowerupParams GetPowerupParams(PowerupType type, int level) {
		return new PowerupParams(DURATIONS[level]);
	}

	public void Setup() {
		foreach (PowerupType type in timers.Keys)
			AnimAndFXManager.StopPWUpFX(type);
		timers.Clear();
		running = false;
		SetMultipliers();
	}

	public void SetRunning(bool running) {
		this.running = running;
	}

	/// <summary>
	/// Picking up a running powerup starts its time again.
	/// </summary>
	public void Activate(PowerupType type) {
		timers[type] = GetPowerupParams(type).duration;
		AnimAndFXManager.StartPWUpFX(type);
		SetMultipliers();
		GameController.instance.RecountGameParameters();
	}

	void Update() {
		if (!running)
			return;
		foreach (PowerupType type in new List<PowerupType>(timers.Keys)) {
			timers[type] -= Time.deltaTime;
			if (timers[type] > 0)
				continue;
			timers.Remove(type);
			AnimAndFXManager.StopPWUpFX(type);
			SetMultipliers();
			GameController.instance.RecountGameParameters();
		}
	}

	void SetMultipliers() {
		coinsMultiplier = crystalsMultiplier = timers.ContainsKey(PowerupType.Wealth) ? 2 : 1;
		damageMultiplier = timers.ContainsKey(PowerupType.Superpower) ? 2 : 1;
		damageReductionMultiplier = timers.ContainsKey(PowerupType.Invulnerability) || timers.ContainsKey(PowerupType.shield) ? 0 : 1;
	}
}
