/*
 * Creates one listener under the persistent anchor on every platform except iPhone, and fires
 * EscapeEvent each frame Escape is pressed while TutorialManager.canEscape is true.
 */
using UnityEngine;

public class EscapeListener : MonoBehaviour
{
	public static bool created = false;

	public static event EventExtensions.EventDelegate EscapeEvent;

	public static void Create()
	{
		if (!created && Application.platform != RuntimePlatform.IPhonePlayer)
		{
			GameObject obj = new GameObject("EscapeListener");
			obj.transform.parent = PersistentAnchor.Get();
			obj.AddComponent<EscapeListener>();
			created = true;
		}
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && TutorialManager.canEscape)
			EventExtensions.EventExtensions.Fire(EscapeEvent);
	}
}
