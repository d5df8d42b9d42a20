namespace AssetBundles
{
	/// <summary>
	/// The build's scenes by build index (see the start's scene table).
	/// </summary>
	public static class VUScenes
	{
		public enum Scene
		{
			boot = 0,
			menu = 1,
			game = 2,
			loader = 3,
			dw_arena_level_boss = 4
		}
	}
}
