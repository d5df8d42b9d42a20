/*
 * Debug cheat panel. Start grants 10000 diamonds, marks the tutorial completed and deactivates its
 * own GameObject. Once the object is active again, Update maps keys 1 to 3 to debug actions and
 * shows the bloody coins count. Public button methods add currency, ammo and items to PlayerInfo,
 * unlock chapters, or reset progress.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TDustDebugScript : MonoBehaviour {

	int level;
	bool levelsAdded = true, skinsUnlocked = true;

	public Text outputText;

	// Use this for initialization.
	void Start () {
		AddSkulls();
		CompleteTutorial();
		this.gameObject.SetActive(false);
		level = 1;
		LogTexts();
	}

	void Update() {
		if (Input.GetKeyDown(KeyCode.Alpha1)) {
			ButtonDebug1();
		}

		if (Input.GetKeyDown(KeyCode.Alpha2)) {
			ButtonDebug2();
		}

		if (Input.GetKeyDown(KeyCode.Alpha3)) {
			ButtonDebug3();
		}

		// Rewritten every frame, so the display follows the coin amount without any change event.
		outputText.text = "Bloodycoins\t" + PlayerInfo.bloodyCoinsAmount;
	}

	public void ButtonUnlock() {
		UnlockAllMisions();
		UnlockAllSkins();
	}

	public void ButtonDebug1() {
		AddBulletsNormal();
		AddSkulls();
	}

	public void ButtonDebug2() {
		IntervalsTest();
		AddBulletsNormal();
	}

	public void ButtonDebug3() {
		PlayerInfo.Reset();
		AddBulletsNormal();
		// DeleteAll runs last and removes every stored PlayerPrefs key, including the badge levels
		// and clothing flag that ShopNotification keeps.
		PlayerPrefs.DeleteAll();
	}

	public void UnlockAllMisions() {
		foreach (DWChapter chapter in DWChapters.GetAllChapters()) {
			chapter.SetWon();
			chapter.UpdateMissions(100000, 1, 1000, 66666, 960f, true, true); 
		}
	}

	public void AddLevel() {
		PlayerInfo.AddLevels(4);
		levelsAdded = true;
	}

	public void AddExperience() {
		// Scales with level, so at level 7 this adds 350 XP.
		PlayerInfo.AddXP(50 * PlayerInfo.Level);
	}

	public void UnlockAllSkins() {
		PlayerInfo.Save();
	}

	public void AnimateText() {
		AnimAndFXManager.LevelUpWithRewardFX(level++);
	}

	public void AddSkulls() {
		PlayerInfo.AddDiamonds(10000);
	}

	public void AddMoney() {
		PlayerInfo.AddCoins(100000);
	}

	public void AddGranades() {
		// The item and ammo adders change a PlayerInfo field and then call PlayerInfo.Save, while
		// AddSkulls and AddMoney go through PlayerInfo methods instead.
		PlayerInfo.grenadeAmount += 100;
		PlayerInfo.Save();
	}

	public void AddNoreloads() {
		PlayerInfo.fastReloadAmount += 1;
		PlayerInfo.Save();
	}

	public void AddHealthpacks() {
		PlayerInfo.defibrilatorAmount += 10;
		PlayerInfo.Save();
	}

	public void AddBulletsNormal() {
		PlayerInfo.bulletsNormal += 10000;
		PlayerInfo.Save();
	}

	public void AddBulletsPiercing() {
		PlayerInfo.bulletsPiercing += 10000;
		PlayerInfo.Save();
	}

	public void AddBulletsExplo() {
		PlayerInfo.bulletsExplo += 10000;
		PlayerInfo.Save();
	}

	public void AddEnergy() {
		DWEnergyManager.AddEnergy(5, false);
	}

	public void LogTexts() {
		// Cycles a local through BulletType values and has no other effect; Start calls it.
		BulletType bulletType = BulletType.BasicPack;
		bulletType = BulletType.Basic;
		bulletType = BulletType.Explo;
		bulletType = BulletType.Piercing;
		bulletType = BulletType.ExploPack;
		bulletType = BulletType.PiercingPack;
		bulletType = BulletType.Unlimited;
		bulletType = BulletType.Unlimited;
		bulletType = BulletType.BasicPack;
		bulletType = BulletType.Basic;
		bulletType = BulletType.Explo;
		bulletType = BulletType.Piercing;
		bulletType = BulletType.ExploPack;
		bulletType = BulletType.PiercingPack;
	}

	public void RouletteTest() {
		Dictionary<string, float> dict = new Dictionary<string, float>(){ {"kon", .2f}, {"piesel", 0}, {"kotel", 1.35f}, {"ptakel", 0.5f}};
		RandomRoulette<string> roulette = new RandomRoulette<string>(dict);

		for (int i = 0; i < 20; i++) {
		}
	}

	public void AddWeapon() {
		WeaponType wType = WeaponType.PowerEdge;
		PlayerInfo.UpgradeWeapon(wType, 1, false);
		PlayerInfo.Save();
	}

	public void LogTownSpeed() {
	}

	public void CompleteTutorial() {
		TutorialManager.SetCompleted();
	}

	public void IntervalsTest() {
		WeaponStats.IntervalsTest();
	}
}
