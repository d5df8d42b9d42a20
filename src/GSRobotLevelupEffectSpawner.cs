/*
 * Plays a level-up effect and sound when PlayerInfo.Level rises above the level recorded on the
 * first Update; LevelUp stores the new level, so each rise fires once.
 */
using UnityEngine;

public class GSRobotLevelupEffectSpawner : MonoBehaviour {
	public GameObject levelUpEffect;
	public GSRobotSoundManager soundManager;

	int currentLevel;
	bool isSet;

	// Update is called once per frame
	void Update() {
		if(!isSet) {
			currentLevel = PlayerInfo.Level;
			isSet = true;
		} else {
			if(PlayerInfo.Level > currentLevel) {
				LevelUp();
			}
		}
	}

	private void LevelUp() {
		currentLevel = PlayerInfo.Level;
		levelUpEffect.SetActive(true);
		soundManager.PlayLevelupSound();
	}
}
