using UnityEngine;

/// <summary>
/// Event payload that pairs a PEvent with a text message, such as an audio cue name.
/// </summary>
public class MessagePEventObject : PEventObject
{
	public string m_message;

	public MessagePEventObject( PEvent _event, string _message ) : base( _event )
	{
		m_message = _message;
	}
}
