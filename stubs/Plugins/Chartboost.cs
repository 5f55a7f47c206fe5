// Stand-in for Prime31's Chartboost Android plug-in: an ad service whose caching always succeeds and whose showing prints a line.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ChartboostAndroid
{
	private static HashSet<string> cachedLocations = new HashSet<string>();

	public static void init(string appId, string appSignature, bool shouldRequestInterstitialsInFirstSession)
	{
	}

	/// <summary>
	/// Caching succeeds at once, inside this call; the real plug-in fetches the ad over the
	/// network, reports later and can fail.
	/// </summary>
	public static void cacheInterstitial(string location)
	{
		cachedLocations.Add(location);
		ChartboostAndroidManager.raiseDidCacheInterstitial(location);
	}

	public static bool hasCachedInterstitial(string location)
	{
		return cachedLocations.Contains(location);
	}

	public static void showInterstitial(string location)
	{
		cachedLocations.Remove(location);
		Debug.Log("Chartboost: interstitial shown at " + location);
	}

	public static void cacheMoreApps()
	{
		ChartboostAndroidManager.raiseDidCacheMoreApps();
	}
}

public static class ChartboostAndroidManager
{
	public static event Action<string> didCacheInterstitialEvent;
	public static event Action didCacheMoreAppsEvent;

	internal static void raiseDidCacheInterstitial(string location)
	{
		if(didCacheInterstitialEvent != null) {
			didCacheInterstitialEvent(location);
		}
	}

	internal static void raiseDidCacheMoreApps()
	{
		if(didCacheMoreAppsEvent != null) {
			didCacheMoreAppsEvent();
		}
	}
}
