using UnityEngine;

/// <summary>
/// 3D button that sends ButtonRelease and then its own event, the same instance it was given.
/// </summary>
public class T3DEventButton : T3DButton
{
	PEventObject pEventObject;

	public void setEvent(PEventObject _pEventObject)
	{
		pEventObject = _pEventObject;
	}

	protected override void onButtonRelease()
	{
		Lantalin.dispatchEvent(new PEventObject(PEvent.ButtonRelease));
		if (pEventObject.m_event != PEvent.None)
		{
			Lantalin.dispatchEvent(pEventObject);
		}
	}
}
