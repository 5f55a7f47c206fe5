/// <summary>
/// Orientation codes with explicit values: Portrait 1, PortraitUpsideDown 2, LandscapeRight 3,
/// LandscapeLeft 4.
/// </summary>
public enum UIInterfaceOrientation
{
	Portrait = 1,
	PortraitUpsideDown,
	LandscapeLeft = 4,
	LandscapeRight = 3
}
