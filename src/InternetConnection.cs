using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Tells whether the device can reach the network, for the ad requests.
/// </summary>
public static class InternetConnection
{
	// Run as a coroutine; reports true when a network is reachable.
	public static IEnumerator GetInternetConnectionStatus(Action<bool> action)
	{
		action(Application.internetReachability != NetworkReachability.NotReachable);
		yield break;
	}
}
