/// <summary>
/// Collision category, basic or environment; basic is the zero default.
/// </summary>
public enum ColType
{
	basic,
	environment
}
