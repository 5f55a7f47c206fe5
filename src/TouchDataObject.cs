/// <summary>
/// What TouchManager3D hands to a 3D button's handleTouch.
/// </summary>
public class TouchDataObject
{
	public TouchEventType touchEventType;

	public bool startedInside;

	public TouchDataObject(TouchEventType _touchEventType, bool _startedInside)
	{
		touchEventType = _touchEventType;
		startedInside = _startedInside;
	}
}
