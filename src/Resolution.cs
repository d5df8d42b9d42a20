/// <summary>
/// Whether a load is under way; the game loader clears it when it starts loading a level.
/// </summary>
public static class Resolution
{
	public static bool load;
}
