/// <summary>
/// Properties a tween can animate, from position and scale to color, alpha and rotations.
/// </summary>
public enum TweenProperty
{
	position,
	additivePosition,
	scale,
	child_rot,
	rgb,
	alpha,
	child_scale,
	local_rot,
	child_and_local_rot,
	child_and_local_scale
}
