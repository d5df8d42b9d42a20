/*
 * Static hub for consumable supports. It checks and decrements stock counts in PlayerInfo and
 * forwards run and combat events to the equipped objects in support1 and support2. It also tracks
 * a timed infinite-ammo boost, with the expiry cached in memory and persisted through SecurePrefs.
 * Grenade and Molotov below spend a charge, block shooting briefly and then kill all zombies.
 * FastReload unequips itself at game over when out of stock, and Multicoins carries a coin
 * multiplier.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class DWSupportManager : MonoBehaviour {

	/// <summary>
	/// Cached UTC expiry of the boost. Null means it has not been read yet or was reset, and
	/// InfiniteAmmo reloads it on demand.
	/// </summary>
	static DateTime? infiniteAmmoTimeLimit;

	public static void RunStarted() {
	}

	public static bool HasEnoughSupport(SupportType sType) {
		// Only a positive count is enough; zero or a negative count means none.
		return PlayerInfo.GetSupportAmount(sType) > 0;
	}

	public static void UseSupport(SupportType sType) {
		// Only these four types have counters here and any other type throws. No lower bound or
		// stock check is applied.
		switch(sType) {
			case SupportType.Grenade:
				PlayerInfo.grenadeAmount--;
				break;
			case SupportType.Molotov:
				PlayerInfo.molotovAmount--;
				break;
			case SupportType.Defibrilator:
				PlayerInfo.defibrilatorAmount--;
				break;
			case SupportType.FastReload:
				PlayerInfo.fastReloadAmount--;
				break;
			default:
				throw new ArgumentException("Can not use " + sType + " support");
		}
	}

	public static void GameOver() {
	}

	/// <summary>
	/// Each forwarder below calls the matching method on whichever slots are filled, first slot
	/// first.
	/// </summary>
	public static void Pause() {
		if(PlayerInfo.support1 != null)
			PlayerInfo.support1.Pause();
		if(PlayerInfo.support2 != null)
			PlayerInfo.support2.Pause();
	}

	public static void Continue() {
		if(PlayerInfo.support1 != null)
			PlayerInfo.support1.Continue();
		if(PlayerInfo.support2 != null)
			PlayerInfo.support2.Continue();
	}

	public static void Reset() {
		if(PlayerInfo.support1 != null)
			PlayerInfo.support1.Reset();
		if(PlayerInfo.support2 != null)
			PlayerInfo.support2.Reset();
	}

	public static void RoadEndHit() {
		if(PlayerInfo.support1 != null)
			PlayerInfo.support1.RoadEndHit();
		if(PlayerInfo.support2 != null)
			PlayerInfo.support2.RoadEndHit();
	}

	public static void ZombieCollided(DWEnemy zombie) {
		if(PlayerInfo.support1 != null)
			PlayerInfo.support1.ZombieCollided(zombie);
		if(PlayerInfo.support2 != null)
			PlayerInfo.support2.ZombieCollided(zombie);
	}

	public static void ZombieShoot(ZombieAI zombie = null, Bullet b = null) {
		if(PlayerInfo.support1 != null)
			PlayerInfo.support1.ZombieShoot(zombie, b);
		if(PlayerInfo.support2 != null)
			PlayerInfo.support2.ZombieShoot(zombie, b);
	}

	public static void ZombieKilled(DWEnemy zombie = null, Bullet b = null) {
		if(PlayerInfo.support1 != null)
			PlayerInfo.support1.ZombieKilled(zombie, b);
		if(PlayerInfo.support2 != null)
			PlayerInfo.support2.ZombieKilled(zombie, b);

	}

	public static void Stop() {
		if(PlayerInfo.support1 != null)
			PlayerInfo.support1.Stop();
		if(PlayerInfo.support2 != null)
			PlayerInfo.support2.Stop();
	}

	public static void Unpause() {
		if(PlayerInfo.support1 != null)
			PlayerInfo.support1.Unpause();
		if(PlayerInfo.support2 != null)
			PlayerInfo.support2.Unpause();
	}

	public static bool InfiniteAmmo() {
		// if we're in tutorial - we should not have limited ammo
		if(GSTutorialController.instance.IsTutorialInProgress() && GameController.instance != null)
			return true;

		// first try to retrieve info from equipped clothing
		if(GSClothing.GetClothingParams(DWEquipmentManager.equippedClothing).infiniteAmmo)
			return true;
		
		// if no time limit is set - means user has no boost activated, and doesn't have an expired limit
		if(!infiniteAmmoTimeLimit.HasValue) {
			if(!PlayerPrefs.HasKey("InfAmmBooActTo")) // there's no record of infinite ammo activation- so it is not active
				return false;
			// else we're reloading status from prefs
			// DateTime format in prefs: year#month#day#hour#minute#second
			string limitInPrefs = SecurePrefs.GetString("InfAmmBooActTo");
			string[] datetimeinfo = limitInPrefs.Split('#');
			if(datetimeinfo.Length<6) // corrupt record
				return false;

			DateTime parsedDT;
			try {
				// Any parse error or out-of-range field, such as month 13, counts as inactive;
				// fields past the sixth are ignored.
				parsedDT = new DateTime(int.Parse(datetimeinfo[0]), int.Parse(datetimeinfo[1]), int.Parse(datetimeinfo[2]),
				                        int.Parse(datetimeinfo[3]), int.Parse(datetimeinfo[4]), int.Parse(datetimeinfo[5])
				                        );
			} catch (Exception) { // corrupt record
				return false;
			}

			// Caching skips later prefs reads; an expired value stays cached and keeps returning
			// false until reset or replaced.
			infiniteAmmoTimeLimit = parsedDT;
		}

		return infiniteAmmoTimeLimit.Value>=DateTime.UtcNow;
	}

	public static void resetInfiniteAmmoStatus() {
		// Forces the next InfiniteAmmo call to read the record from prefs again.
		infiniteAmmoTimeLimit = null;
	}

	/**
	 * 	Adds 24 hour ammo, need to be called in safe environment (enough ammo, enough money etc)
	 */
	public static void AddInfiniteAmmoTime() {
		// Applies only while no boost runs (none cached, or the cached one has passed), so a
		// running boost is not extended by a second purchase.
		if(!infiniteAmmoTimeLimit.HasValue || infiniteAmmoTimeLimit.Value < DateTime.UtcNow) { // then it is not active
			// Saved to whole seconds, so a limit reloaded from prefs can end up to a second before
			// the cached one.
			infiniteAmmoTimeLimit = DateTime.UtcNow.AddDays(1);
			// save it to playerprefs
			SecurePrefs.SetString("InfAmmBooActTo",
			                      string.Format("{0}#{1}#{2}#{3}#{4}#{5}",
			              			infiniteAmmoTimeLimit.Value.Year, infiniteAmmoTimeLimit.Value.Month, infiniteAmmoTimeLimit.Value.Day, 
			              			infiniteAmmoTimeLimit.Value.Hour, infiniteAmmoTimeLimit.Value.Minute, infiniteAmmoTimeLimit.Value.Second
			              		)
			                     );
		}
	}

	public static TimeSpan GetInfiniteAmmoRemainingTime() {
		// Reads only the cache, so it reports zero until InfiniteAmmo or AddInfiniteAmmoTime has
		// filled it.
		if(!infiniteAmmoTimeLimit.HasValue || !infiniteAmmoTimeLimit.HasValue) // then it is not active
			return TimeSpan.Zero;
		TimeSpan rt = infiniteAmmoTimeLimit.Value-DateTime.UtcNow;
		return (rt<TimeSpan.Zero) ? TimeSpan.Zero : rt;
	}
	
	public static int coinsMultiplier {
		get {
			// When both slots hold Multicoins, the first slot's multiplier is used; with neither,
			// coins are multiplied by 1.
			if(PlayerInfo.support1 is Multicoins)
				return ((Multicoins)PlayerInfo.support1).multiplier;
			else if(PlayerInfo.support2 is Multicoins)
				return ((Multicoins)PlayerInfo.support2).multiplier;
			else
				return 1;
		}
	}

	public static bool FastReloadActive() {
		return (PlayerInfo.support1 is FastReload) || (PlayerInfo.support2 is FastReload);
	}

	public static int GetDefibrilatorAmount() {
		// Stock counts only with the defibrillator in the first slot, or in the second while that
		// slot is enabled outright or on time. Otherwise zero is returned even when stock exists.
		return ((DWEquipmentManager.firstSupportSlot == SupportType.Defibrilator)
			|| ((DWEquipmentManager.secondSupportSlot == SupportType.Defibrilator) && (DWEquipmentManager.isSecondSupportSlotEnabled() || DWEquipmentManager.isSecondSupportSlotTimeEnabled()))) ? PlayerInfo.defibrilatorAmount : 0;
	}
}

public class FastReload : DWSupport {
	
	public override void GameOver() {
		// At game over, with stock below one, it clears the slot holding it; the first slot is
		// checked first.
		if(PlayerInfo.support1 == this && 
			PlayerInfo.GetSupportAmount(SupportType.FastReload)<1	) 
		{
			PlayerInfo.support1 = null;
		}//else Do nothing. Sorry
		else if( PlayerInfo.support2 == this && 
		        PlayerInfo.GetSupportAmount(SupportType.FastReload)<1) 
		{
			PlayerInfo.support2 = null;
		}//else Do nothing. Sorry
	}

}

public class Grenade : DWSupport {
	/// <summary>
	/// Static, so one flag serves every Grenade: pausing any instance disables throwing for all.
	/// </summary>
	private static bool grenadeActive = false;
	
	float nextReloadTime;

	public override void RunStart() {
		grenadeActive = true;
	}

	public override void GameOver() {
		grenadeActive = false;
	}

	public override void Pause() {
		grenadeActive = false;
	}
	
	public override void Unpause() {
		grenadeActive = true;
	}

	public override void Continue() {
		base.Continue();
	}

	public override void Reset() {
		grenadeActive = true;
	}
	
	public override void Stop() {
	}

	public override void Use() {
		nextReloadTime = TimeManager.time + 2f;
		// A throw needs a grenade in either slot, an active flag set by RunStart, Reset or
		// Unpause, and stock above zero. The new count is saved at once.
		if(DWEquipmentManager.firstSupportSlot == SupportType.Grenade || DWEquipmentManager.secondSupportSlot == SupportType.Grenade) {
			if(grenadeActive && PlayerInfo.grenadeAmount > 0) {
				PlayerInfo.grenadeAmount--;
				PlayerInfo.Save();

				AnimAndFXManager.instance.Grenade();

				// Shooting is blocked for the same 0.8 seconds DelayedKill waits, so the throw
				// plays out before every zombie is killed.
				GameController.instance.weapon.BlockShooting(0.8f);
				StartCoroutine(DelayedKill());
			}
		}
	}

	IEnumerator DelayedKill() {
		yield return new WaitForSeconds(0.8f);
		AnimAndFXManager.instance.GrenadeFX();
		ZombieSpawner.KillAllZombies();
	}

	public override bool IsAvailable()
	{
		return PlayerInfo.grenadeAmount > 0;
	}

}

public class Molotov : DWSupport {
	/// <summary>
	/// Shared by every Molotov instance, like the grenade flag.
	/// </summary>
	private static bool molotovActive = false;
	
	float nextReloadTime;
	
	public override void RunStart() {
		molotovActive = true;
	}
	
	public override void GameOver() {
		molotovActive = false;
	}
	
	public override void Pause() {
		molotovActive = false;
	}
	
	public override void Unpause() {
		molotovActive = true;
	}
	
	public override void Continue() {
		base.Continue();
	}
	
	public override void Reset() {
		molotovActive = true;
	}
	
	public override void Stop() {
	}
	
	public override void Use() {
		nextReloadTime = TimeManager.time + 2f;
		// Same checks, saving and 0.8-second timing as Grenade, using molotov stock; the delayed
		// effect also kills all zombies.
		if(DWEquipmentManager.firstSupportSlot == SupportType.Molotov || DWEquipmentManager.secondSupportSlot == SupportType.Molotov) {
			if(molotovActive && PlayerInfo.molotovAmount > 0) {
				PlayerInfo.molotovAmount--;

				PlayerInfo.Save();
			
				AnimAndFXManager.instance.Molotov();
				 

				GameController.instance.weapon.BlockShooting(0.8f);
				StartCoroutine(MolotovThrow());
			}
		}
	}
		
	IEnumerator MolotovThrow() {
		yield return new WaitForSeconds(0.8f);
		AnimAndFXManager.instance.MolotovFX();
		ZombieSpawner.KillAllZombies();
	}

	public override bool IsAvailable()
	{
		return PlayerInfo.molotovAmount > 0;
	}
}

public class Multicoins : DWSupport {
	/// <summary>
	/// Read by coinsMultiplier; 1 means no bonus.
	/// </summary>
	public int multiplier = 1;
}
