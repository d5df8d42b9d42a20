/// <summary>
/// What a powerup gives at one level: how long it runs, in seconds.
/// </summary>
public class PowerupParams {
	public float duration;

	public PowerupParams(float duration) {
		this.duration = duration;
	}
}
