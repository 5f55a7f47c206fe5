/*
 * Static lookup tables keyed by iPhoneGeneration give a screen scale factor, a small-screen flag
 * and a performance tier for each listed model. A helper also groups three Devices values as
 * Android. The tables cover different keys: only smallScreenDevice lists iPad4Gen, and
 * performanceTier lists six models. Indexing one of these dictionaries directly with an absent key
 * throws KeyNotFoundException, which TryGetValue avoids.
 */
using UnityEngine;
using System.Collections.Generic;

public static class DeviceInfo
{
	/// <summary>
	/// Older small-screen iPhones and iPods use 0.46875. iPhone4, iPhone4S and iPodTouch4Gen use
	/// 0.9375, exactly twice that. iPads and unknown models use 1.
	/// </summary>
	public static Dictionary<iPhoneGeneration, float> deviceScreenScaleFactor = new Dictionary<iPhoneGeneration, float>()
	{
		{ iPhoneGeneration.Unknown, 1 }, //screenscalefactor
		
		{ iPhoneGeneration.iPadUnknown, 1f },
		{ iPhoneGeneration.iPhoneUnknown, 1f },
		{ iPhoneGeneration.iPodTouchUnknown, 1f },
		{ iPhoneGeneration.iPad1Gen, 1f },
		{ iPhoneGeneration.iPad2Gen, 1f },
		
		{ iPhoneGeneration.iPhone, 0.46875f },
		{ iPhoneGeneration.iPhone3G, 0.46875f },
		{ iPhoneGeneration.iPhone3GS, 0.46875f },
		{ iPhoneGeneration.iPhone4, 0.9375f },
		{ iPhoneGeneration.iPhone4S, 0.9375f },
		
		{ iPhoneGeneration.iPodTouch1Gen, 0.46875f },
		{ iPhoneGeneration.iPodTouch2Gen, 0.46875f },
		{ iPhoneGeneration.iPodTouch3Gen, 0.46875f },
		{ iPhoneGeneration.iPodTouch4Gen, 0.9375f },
	};
	/// <summary>
	/// The values are nullable, but every listed entry is set: Unknown and all iPad entries are
	/// false, and every iPhone and iPod entry is true.
	/// </summary>
	public static Dictionary<iPhoneGeneration, bool?> smallScreenDevice = new Dictionary<iPhoneGeneration, bool?>()
	{
		{ iPhoneGeneration.Unknown, false },
		
		{ iPhoneGeneration.iPadUnknown, false },
		{ iPhoneGeneration.iPhoneUnknown, true },
		{ iPhoneGeneration.iPodTouchUnknown, true },
		{ iPhoneGeneration.iPad1Gen, false },
		{ iPhoneGeneration.iPad2Gen, false },
		
		{ iPhoneGeneration.iPad4Gen, false },
		{ iPhoneGeneration.iPhone, true },
		{ iPhoneGeneration.iPhone3G, true },
		{ iPhoneGeneration.iPhone3GS, true },
		{ iPhoneGeneration.iPhone4, true },
		{ iPhoneGeneration.iPhone4S, true },
		
		{ iPhoneGeneration.iPodTouch1Gen, true },
		{ iPhoneGeneration.iPodTouch2Gen, true },
		{ iPhoneGeneration.iPodTouch3Gen, true },
		{ iPhoneGeneration.iPodTouch4Gen, true },
	};
	/// <summary>
	/// Only the four unknown kinds (mapped to 3) and iPhone4 and iPodTouch4Gen (mapped to 1) appear
	/// here.
	/// </summary>
	public static Dictionary<iPhoneGeneration, int?> performanceTier = new Dictionary<iPhoneGeneration, int?>()
	{
		{ iPhoneGeneration.Unknown, 3 },
		
		{ iPhoneGeneration.iPadUnknown, 3 },
		{ iPhoneGeneration.iPhoneUnknown, 3 },
		{ iPhoneGeneration.iPodTouchUnknown, 3 },
		
		{ iPhoneGeneration.iPhone4, 1 },
		{ iPhoneGeneration.iPodTouch4Gen, 1 },
	};
	
	public static bool isAndroidDevice(Devices _device)
	{
		// Returns true for any of the three Android tiers and false for every other Devices value.
		return _device == Devices.android_high || _device == Devices.android_mid || _device == Devices.android_low;
	}
	
	public static bool isIPad() 
	{
		return false;
	}
}
