/// <summary>
/// Holds a chest's type and reward. The private constructors make it either unidentified with no
/// reward or identified with a given reward, and Identify draws a random reward only once.
/// </summary>
public class GSTreasureChest {
	public GSTreasureChestType type;
	public GSReward reward;
	public bool identified;

	private GSTreasureChest(GSTreasureChestType type) {
		this.type = type;
		this.reward = null;
		this.identified = false;
	}

	private GSTreasureChest(GSTreasureChestType type, GSReward reward) {
		this.type = type;
		this.reward = reward;
		this.identified = true;
	}

	public void Identify() {
		if(identified) {
			return;
		}

		reward = GSTreasureChestManager.GetRandomReward(type);
		identified = true;
	}
}
