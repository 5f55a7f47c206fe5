/// <summary>
/// Touch event kinds passed to handleTouch, including rolling into and out of bounds.
/// </summary>
public enum TouchEventType
{
	press,
	release,
	releaseOutside,
	rollIn,
	rollOut,
	move
}
