/*
 * When the player enters the trigger, the spawn count is recorded, and then the level is either
 * won or, if the selected chapter has a boss chapter, the player's state and progress are cached
 * and scene 3 is loaded with "Boss_Prefab" as the level to load.
 */
using UnityEngine;

public class WinTrigger : MonoBehaviour {
	[SerializeField] bool bossTeleport;
    [SerializeField] GameObject menu, loader;

    public GameController controller;
    
	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player"){
            
            ZombieSpawner.instance.CountSpawned();

			if (DWChapters.selectedChapter.bossChapter != null) {
				// These are static fields, so the values outlive the scene load.
				GameController.Cache_currentArmor = GameController.instance.health.currentArmor;
				GameController.Cache_currentHealth = GameController.instance.health.currentHealth;
				GameController.Cache_Fury = GameController.instance.specialPowers.furyReady;
				GameController.Cache_Punch = GameController.instance.specialPowers.punchReady;
				
				loader.SetActive (true);
				GameController.instance.CacheProgress();
                DWGameLoader.levelToLoad = "Boss_Prefab";
				UnityEngine.SceneManagement.SceneManager.LoadScene(3);

            } else { 
                PlayerControl.instance.cutSceneStart = false;
				controller.WinLevel();
			}
		}
	}
}
