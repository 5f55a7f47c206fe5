/// <summary>
/// Falloff kinds with explicit values that are not in declaration order, so integer casts use these
/// numbers.
/// </summary>
public enum FallofType
{
	Linear0 = 0,
	Constant = 100,
	Linear10 = 10,
	Linear50 = 50,
	Linear75 = 75,
	Linear90 = 90,
	Linear20 = 20,
	Linear30 = 30
}
