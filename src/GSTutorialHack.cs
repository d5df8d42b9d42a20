using UnityEngine;

/// <summary>
/// Shows the boss information once the boss cut-scene camera ends.
/// </summary>
public class GSTutorialHack : MonoBehaviour {
	public static GSTutorialHack instance;

	public GameObject bossInformation;

	void Awake() {
		instance = this;
	}

	public void ShowBossInformation() {
		bossInformation.SetActive(true);
	}
}
