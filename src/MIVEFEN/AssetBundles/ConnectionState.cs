using System;
using UnityEngine;

namespace MIVEFEN.AssetBundles
{
	/// <summary>
	/// Flags indicate what's the most logically sound read on the download errors in general.
	/// </summary>
	public class ConnectionState : MonoBehaviour
	{
		/// <summary>
		/// Listed states only; nothing shown here reads them.
		/// </summary>
		public enum State {
			NoFaking,
			FakeNotAvailable,
			FakeAvailable,
			FakeAvailableCarrier
		}
		
		public static NetworkReachability Reachability {
			get { return Application.internetReachability; }
		}
		
		/// <summary>
		/// Ensures the instance is created.
		/// </summary>
		private static void EnsureCreated()
		{
		}

		public static bool IsInternetAvailable()
		{
			// This only reports the device's reachability. It does not prove that a server can be
			// reached.
			return Application.internetReachability != NetworkReachability.NotReachable;
		}
		
		public static bool IsInternetViaCarrier()
		{
			// True only on mobile data, which can be used to warn before large downloads.
			return Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork;
		}
	}
}
