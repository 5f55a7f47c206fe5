/*
 * On release, this 3D button always dispatches ButtonRelease, then runs the optional callback set
 * by SetOnButtonPress, then dispatches its stored event unless that event is null or PEvent.None.
 * destroy() drops the callback before destroying the base.
 */
using System;
using UnityEngine;

public class T3DEventActionButton : T3DButton {

	PEventObject pEventObject;
	System.Action OnButtonPress = null;

	public T3DEventActionButton (){
	}

	public void setEvent (PEventObject _pEventObject)
	{
		pEventObject = _pEventObject ;
	}

	public void SetOnButtonPress(Action _callBack)
	{
		OnButtonPress = _callBack ;
	}

	public void SetCoolDown (float _cooldowntime)
	{
		cooldownTime = _cooldowntime ;
	}

	public override void destroy()
	{
		OnButtonPress = null ;
		base.destroy();
	}

	protected override void onButtonRelease ()
	{
		Lantalin.dispatchEvent( new PEventObject(PEvent.ButtonRelease) );
		if (OnButtonPress!=null) {
			OnButtonPress();
		}
		if (pEventObject != null && pEventObject.m_event != PEvent.None)
		{
			Lantalin.dispatchEvent( pEventObject );
		}
	}
}
