/// <summary>
/// Axis used for sorting: x, y or z.
/// </summary>
public enum SortAxis
{
	x,
	y,
	z
}
