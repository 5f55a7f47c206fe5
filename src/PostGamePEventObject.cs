/// <summary>
/// An event carrying the last game's value and the weapon name used.
/// </summary>
public class PostGamePEventObject : PEventObject 
{
	public int lastGameValue;
	public string weaponName;
	
	public PostGamePEventObject(PEvent _event, int _value, string _weaponName)
		: base(_event)
	{
		lastGameValue = _value;
		weaponName = _weaponName;
	}
}
