/// <summary>
/// Static relay for UI refresh notifications: views subscribe to an event, and game code calls the
/// matching Update method, which invokes every subscriber or does nothing when there are none.
/// Reset drops all subscribers of all six events at once, so listeners must subscribe again after
/// it. Because the events are static, subscribers stay referenced until they are removed or reset.
/// </summary>
public static class DWUIUpdater {

    public static event System.Action updateCoinsEvent;
    public static event System.Action updateSkullsEvent;
    public static event System.Action updateBloodyCoinsEvent;
    public static event System.Action updateBulletsEvent;
    public static event System.Action updateLevelEvent;
    public static event System.Action updateLevelProgressEvent;

    public static void Reset() {
        updateCoinsEvent = null;
        updateSkullsEvent = null;
        updateBloodyCoinsEvent = null;
        updateBulletsEvent = null;
        updateLevelEvent = null;
        updateLevelProgressEvent = null;
    }

    public static void UpdateCoins() {
        if (updateCoinsEvent != null) {
            updateCoinsEvent();
        }
    }

    public static void UpdateSkulls() {
        if (updateSkullsEvent != null) {
            updateSkullsEvent();
        }
    }

    public static void UpdateBloodyCoins() {
        if (updateBloodyCoinsEvent != null) {
            updateBloodyCoinsEvent();
        }
    }

    public static void UpdateBullets() {
        if (updateBulletsEvent != null) {
            updateBulletsEvent();
        }
    }

    public static void UpdateLevel() {
        if (updateLevelEvent != null) {
            updateLevelEvent();
        }
    }

    public static void UpdateLevelProgress() {
        if (updateLevelProgressEvent != null) {
            updateLevelProgressEvent();
        }
    }
}
