/// <summary>
/// A weapon's parameters per upgrade level; weaponParams[0] is level 1.
/// </summary>
public class WeaponUpgradeStats {
	public WeaponType weaponType;
	public WeaponParams[] weaponParams;

	public WeaponUpgradeStats(WeaponType weaponType, WeaponParams[] weaponParams) {
		this.weaponType = weaponType;
		this.weaponParams = weaponParams;
	}
}
