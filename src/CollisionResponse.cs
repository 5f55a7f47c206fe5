/// <summary>
/// How a body reacts to contact; full is zero, the default.
/// </summary>
public enum CollisionResponse
{
	full,
	sensor,
	disabled,
	immovable
}
