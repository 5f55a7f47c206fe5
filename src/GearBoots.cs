/// <summary>
/// Boot gear levels: five values numbered zero to four in order.
/// </summary>
public enum GearBoots
{
	eka,
	toka,
	kolmas,
	neljas,
	viides
}
