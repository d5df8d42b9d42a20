using System;
using UnityEngine;

/// <summary>
/// Reports whether the network can be reached, and tells the registered handlers once at Init and
/// on every change after it.
/// </summary>
public static class NetworkChecker
{
	private static event Action<bool> connectivityChanged;
	private static bool initialized;
	private static bool lastState;

	public static bool CheckConnectivity()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	public static void RegisterConnectivityChangeHandler(Action<bool> handler)
	{
		connectivityChanged += handler;
	}

	public static void Init()
	{
		if (initialized) return;
		initialized = true;
		lastState = CheckConnectivity();
		if (connectivityChanged != null) connectivityChanged(lastState);
		PersistentAnchor.Get().gameObject.AddComponent<NetworkCheckerUpdater>();
	}

	private class NetworkCheckerUpdater : MonoBehaviour
	{
		void Update()
		{
			bool state = CheckConnectivity();
			if (state == lastState) return;
			lastState = state;
			if (connectivityChanged != null) connectivityChanged(state);
		}
	}
}
