using UnityEngine;

/// <summary>
/// An equipped support (GameController.availableSupports). The run's hooks do nothing here; Grenade,
/// Molotov, FastReload and Multicoins override the ones they need.
/// </summary>
public class DWSupport : MonoBehaviour {
	public virtual void RunStart() {
	}

	public virtual void GameOver() {
	}

	public virtual void Pause() {
	}

	public virtual void Unpause() {
	}

	public virtual void Continue() {
	}

	public virtual void Reset() {
	}

	public virtual void Stop() {
	}

	public virtual void Use() {
	}

	/// <summary>
	/// Only supports that can be used override this.
	/// </summary>
	public virtual bool IsAvailable() {
		return false;
	}

	public virtual void RoadEndHit() {
	}

	public virtual void ZombieCollided(DWEnemy zombie) {
	}

	public virtual void ZombieShoot(ZombieAI zombie, Bullet b) {
	}

	public virtual void ZombieKilled(DWEnemy zombie, Bullet b) {
	}
}
