/// <summary>
/// A PEventObject that also carries one integer, given with the event.
/// </summary>
public class IntPEventObject : PEventObject
{
	public int m_int;

	public IntPEventObject( PEvent _event, int _int )
		: base( _event )
	{
		m_int = _int;
	}
}
