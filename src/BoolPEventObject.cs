/*
 * Event payload that pairs a PEvent with one bool value.
 */
using UnityEngine;

public class BoolPEventObject : PEventObject
{
	public bool m_bool;

	public BoolPEventObject( PEvent _event, bool _bool ) : base( _event )
	{
		m_bool = _bool;
	}
}
