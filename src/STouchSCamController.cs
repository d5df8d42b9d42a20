using System;

/// <summary>
/// Announces the finger id of every released touch, wherever it was lifted (Touchable reports them).
/// </summary>
public static class STouchSCamController {
	public static event Action<int> touchUp;

	public static void FireTouchUp(int fingerId) {
		if (touchUp != null)
			touchUp(fingerId);
	}
}
