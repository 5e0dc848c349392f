// Stand-in for the Tapdaq ad SDK: a portrait interstitial becomes available soon after a listener is attached; showing one prints and closes it.
using System;
using UnityEngine;

public static class Tapdaq
{
	static Action<string> available;

	/// <summary>Raised with "0" (portrait) one second after a listener is attached.</summary>
	public static event Action<string> hasInterstitialsAvailableForOrientation
	{
		add
		{
			available += value;
			EngineHost.Later(1f, () => available?.Invoke("0"));
		}
		remove { available -= value; }
	}

	public static event Action didCloseInterstitial;

	internal static void Reset() { available = null; didCloseInterstitial = null; }

	public static void ShowInterstitial()
	{
		Debug.Log("Tapdaq: interstitial shown");
		didCloseInterstitial?.Invoke();
	}
}
