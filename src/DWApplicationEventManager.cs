using System;
using UnityEngine;

/// <summary>
/// Passes the application's pause and quit on to static listeners. Created on first use under the
/// persistent anchor, so it exists before Global.Init needs it.
/// </summary>
public class DWApplicationEventManager : MonoBehaviour
{
	private static DWApplicationEventManager _instance;

	public event Action<bool> onPause;
	public event Action onQuit;

	public static DWApplicationEventManager instance
	{
		get
		{
			if (!_instance) _instance = PersistentAnchor.Get().gameObject.AddComponent<DWApplicationEventManager>();
			return _instance;
		}
	}

	void OnApplicationPause(bool pause)
	{
		if (onPause != null) onPause(pause);
	}

	void OnApplicationQuit()
	{
		if (onQuit != null) onQuit();
	}
}
