using UnityEngine;

namespace TouchInput {
	/// <summary>
	/// The game's own touch button, held down while a finger is on it. In its own namespace so that
	/// it does not hide UnityEngine.UI.Button from the files that use that one.
	/// </summary>
	public class Button : Touchable {
		public bool pressed;

		/// <summary>
		/// Releases every button, the hidden ones too.
		/// </summary>
		public static void Reset() {
			foreach (Button button in Resources.FindObjectsOfTypeAll(typeof(Button)))
				button.pressed = false;
		}

		public override void OnTouchDown() {
			pressed = true;
		}

		public override void OnTouchUp() {
			pressed = false;
		}
	}
}
