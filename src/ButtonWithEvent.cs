using UnityEngine;

/// <summary>
/// A touch button that, when pressed, sends its message to its target: the name of a handler such
/// as a menu pane's private StoryClick.
/// </summary>
public class ButtonWithEvent : TouchInput.Button {
	public GameObject target;
	public string message;

	public override void OnTouchDown() {
		base.OnTouchDown();
		target.SendMessage(message);
	}
}
