using UnityEngine;

/// <summary>
/// A locked 3D button: a release on it only sends ButtonLocked.
/// </summary>
public class T3DDisabledButton : T3DButton
{
	protected override void onButtonRelease()
	{
		Lantalin.dispatchEvent(new PEventObject(PEvent.ButtonLocked));
	}
}
