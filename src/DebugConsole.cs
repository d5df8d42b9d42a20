/*
 * Declares static AppendUI and RemoveUI entry points that each take an Action callback.
 */
using UnityEngine;
using System;

public class DebugConsole : MonoBehaviour {
	public static void AppendUI(Action uiMethod) {
	}
	
	public static void RemoveUI(Action uiMethod) {
	}
}
