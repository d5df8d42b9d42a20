namespace AssetBundles
{
	/// <summary>
	/// Build indices of the scenes that code compares against.
	/// </summary>
	public static class VUScenes
	{
		public enum Scene
		{
			dw_arena_level_boss = 4
		}
	}
}
