/// <summary>
/// Font color tiers; Silver is zero, the default value.
/// </summary>
public enum FontColor
{
	Silver,
	Gold,
	Epic
}
