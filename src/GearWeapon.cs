/// <summary>
/// Weapon gear levels: five values numbered zero to four in order.
/// </summary>
public enum GearWeapon
{
	eka,
	toka,
	kolmas,
	neljas,
	viides
}
