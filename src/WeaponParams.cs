/// <summary>
/// One upgrade level of a weapon, in the order GSWeapon's stat table gives them.
/// </summary>
public class WeaponParams {
	public float damage;
	public float fireRate;
	public float heatingRate;
	public float calmingRate;
	public float calmingDelay;
	public float overheatDelay;

	public WeaponParams(float damage, float fireRate, float heatingRate, float calmingRate, float calmingDelay, float overheatDelay) {
		this.damage = damage;
		this.fireRate = fireRate;
		this.heatingRate = heatingRate;
		this.calmingRate = calmingRate;
		this.calmingDelay = calmingDelay;
		this.overheatDelay = overheatDelay;
	}
}
