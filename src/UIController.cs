using System.Collections.Generic;

/// <summary>
/// Keeps the enabled views that show profile data, so one change can refresh them all.
/// </summary>
public static class UIController {
	static readonly List<IUIUpdatable> updatables = new List<IUIUpdatable>();

	public static void RegisterUpdatable(IUIUpdatable updatable) {
		updatables.Add(updatable);
	}

	public static void UnregisterUpdatable(IUIUpdatable updatable) {
		updatables.Remove(updatable);
	}

	/// <summary>
	/// Walks a copy, as a view may register or unregister others while it updates.
	/// </summary>
	public static void UpdateAll() {
		foreach(var updatable in updatables.ToArray())
			updatable.UpdateUI();
	}
}
