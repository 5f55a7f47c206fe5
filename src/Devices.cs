/// <summary>
/// Device identifiers: specific iOS models, an unknown fallback for each family, and three Android
/// tiers.
/// </summary>
public enum Devices
{
	ios_Unknown,
	iPadUnknown,
	iPhoneUnknown,
	iPodTouchUnknown,
	iPad1Gen,
	iPad2Gen,
	iPad4Gen,
	iPhone,
	iPhone3G,
	iPhone3GS,
	iPhone4,
	iPhone4S,
	iPodTouch1Gen,
	iPodTouch2Gen,
	iPodTouch3Gen,
	iPodTouch4Gen,
	android_high,
	android_mid,
	android_low
}
