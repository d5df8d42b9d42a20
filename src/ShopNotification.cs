/*
 * Drives a shop badge for newly unlocked items. Each instance scans the required-level tables of
 * the categories it is flagged for. It shows the badge when some item's level is above the last
 * level seen in that category and at or below the player's level. The last-seen levels and the
 * clothing flag are static, shared by all instances, and stored in PlayerPrefs through Save and
 * Load. Instances marked final record the current level when disabled, which clears the badges on
 * the next UI refresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopNotification : MonoBehaviour, IUIUpdatable {
	
	private const string PLAYER_LAST_LEVEL_KEY_W = "2521cf38c591b441163ddb9f180c9f51.W";
	private const string PLAYER_LAST_LEVEL_KEY_A = "2521cf38c591b441163ddb9f180c9f51.A";
	private const string PLAYER_LAST_LEVEL_KEY_P = "2521cf38c591b441163ddb9f180c9f51.P";
	private const string PLAYER_LAST_LEVEL_KEY_S = "2521cf38c591b441163ddb9f180c9f51.S";
	private const string SHOWN_FOR_CLOTHING_KEY = "f157b1b04ffe6feaa7a31f881a077244";

	public GameObject notification;

	public bool 
		showForWeapon, 
		showForAmmo, 
		showForPowerup, 
		showForSupport,
		showForClothing, 

		isFinal_W,
		isFinal_A,
		isFinal_P,
		isFinal_S,
		isFinal_C;

	/// <summary>
	/// -1 checks every item in the flagged categories. Any other value limits the check to the
	/// entry whose key, cast to int, equals it.
	/// </summary>
	public int itemID = -1;

	static int playerLastLevel_W = 0, 
			playerLastLevel_A = 0, 
			playerLastLevel_P = 0, 
			playerLastLevel_S = 0;

	static bool shownForClothing;

	public void UpdateUI() {
		SetVisibility();
	}

	void SetVisibility() {
		if (showForWeapon) {
			foreach (KeyValuePair<WeaponType, int> elem in DWShopInfo.weaponRequiredLevel) {
				if (itemID != -1 && (int)elem.Key != itemID) {
					continue;
				}

				// With last-seen level 3 and player level 5, an item requiring 4 or 5 lights the
				// badge, while one requiring 3 or 6 does not.
				if (elem.Value > playerLastLevel_W && elem.Value <= PlayerInfo.Level) {
					notification.SetActive(true);
					return;
				}
			}
		}

		if (showForAmmo) {
			foreach (KeyValuePair<BulletType, int> elem in DWShopInfo.bulletRequiredLevel) {
				if (itemID != -1 && (int)elem.Key != itemID) {
					continue;
				}

				if (elem.Value > playerLastLevel_A && elem.Value <= PlayerInfo.Level) {
					notification.SetActive(true);
					return;
				}
			}
		}

		if (showForPowerup) {
			foreach (KeyValuePair<PowerupType, int> elem in DWShopInfo.powerupRequiredLevel) {
				if (itemID != -1 && (int)elem.Key != itemID) {
					continue;
				}

				if (elem.Value > playerLastLevel_P && elem.Value <= PlayerInfo.Level) {
					notification.SetActive(true);
					return;
				}
			}
		}

		if (showForSupport) {
			foreach (KeyValuePair<SupportType, int> elem in DWShopInfo.supportRequiredLevel) {
				if (itemID != -1 && (int)elem.Key != itemID) {
					continue;
				}

				if (elem.Value > playerLastLevel_S && elem.Value <= PlayerInfo.Level) {
					notification.SetActive(true);
					return;
				}
			}
		}

		// Clothing goes by a diamond balance above 500 instead of levels, and stays off once
		// shownForClothing is set.
		if (showForClothing && (PlayerInfo.Diamonds > 500) && !shownForClothing) {
			notification.SetActive(true);
			return;
		}

		notification.SetActive(false);
		return;
	}

	public static void SetShownForClothing() {
		shownForClothing = true;
		Save();
		UIController.UpdateAll();
	}

	public static bool GetShownForClothing() {
		return shownForClothing;
	}

	void SaveLevels() {
		if (isFinal_W) {
			playerLastLevel_W = PlayerInfo.Level;
		}

		if (isFinal_A) {
			playerLastLevel_A = PlayerInfo.Level;
		}

		if (isFinal_P) {
			playerLastLevel_P = PlayerInfo.Level;
		}

		if (isFinal_S) {
			playerLastLevel_S = PlayerInfo.Level;
		}

		if (isFinal_C) {
			shownForClothing = true;
		}

		// Only final instances write PlayerPrefs when disabled.
		if (isFinal_W || isFinal_A || isFinal_S || isFinal_P || isFinal_C) {
			Save();
		}
	}

	public static void Save() {
		PlayerPrefs.SetInt(PLAYER_LAST_LEVEL_KEY_W, playerLastLevel_W);
		PlayerPrefs.SetInt(PLAYER_LAST_LEVEL_KEY_A, playerLastLevel_A);
		PlayerPrefs.SetInt(PLAYER_LAST_LEVEL_KEY_S, playerLastLevel_S);
		PlayerPrefs.SetInt(PLAYER_LAST_LEVEL_KEY_P, playerLastLevel_P);
		PlayerPrefs.SetInt(SHOWN_FOR_CLOTHING_KEY, shownForClothing.ToBit());
		PlayerPrefs.Save();
	}

	public static void Load() {
		playerLastLevel_W = PlayerPrefs.GetInt(PLAYER_LAST_LEVEL_KEY_W, 0);
		playerLastLevel_A = PlayerPrefs.GetInt(PLAYER_LAST_LEVEL_KEY_A, 0);
		playerLastLevel_S = PlayerPrefs.GetInt(PLAYER_LAST_LEVEL_KEY_S, 0);
		playerLastLevel_P = PlayerPrefs.GetInt(PLAYER_LAST_LEVEL_KEY_P, 0);
		// Missing keys read as 0, so on first run every item requiring a level from 1 up to the
		// player's level counts as new.
		shownForClothing = (PlayerPrefs.GetInt(SHOWN_FOR_CLOTHING_KEY, 0) != 0);
	}

	void OnEnable() {
		UIController.RegisterUpdatable(this);
		UpdateUI();
	}

	void OnDisable() {
		UIController.UnregisterUpdatable(this);
		// Levels are stored before UpdateAll, so the other registered badges re-evaluate against
		// the new last-seen levels.
		SaveLevels();
		UIController.UpdateAll();
	}
}
