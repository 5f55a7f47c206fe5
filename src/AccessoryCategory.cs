/// <summary>
/// Kinds of cosmetic accessory; None is zero, the default value.
/// </summary>
public enum AccessoryCategory
{
	None,
	Hat,
	Glasses,
	Moustache
}
