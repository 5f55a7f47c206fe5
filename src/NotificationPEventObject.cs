/*
 * A message event that can also carry a screenshot flag and a callback for the receiver to call.
 */
using System;

public class NotificationPEventObject : MessagePEventObject
{
	public bool isScreenShottable;
	public Action callback;
	
	public NotificationPEventObject(PEvent _event, string _message, bool _isScreenShottable = false, Action _callback = null)
		:base(_event, _message)
	{
		isScreenShottable = _isScreenShottable;
		callback = _callback;
	}
}
