/// <summary>
/// Alignment values: the left, right, top or bottom edge, or center.
/// </summary>
public enum FAlign
{
	LEFT,
	RIGHT,
	TOP,
	BOTTOM,
	CENTER
}
