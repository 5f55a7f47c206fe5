/// <summary>
/// Names one device tier, Low, as the integer 1, and no other.
/// </summary>
public static class DevicePerformanceTier
{
	public const int Low = 1;
}
