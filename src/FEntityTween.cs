using System.Runtime.CompilerServices;

/// <summary>
/// Ties a tween id to the entity property it animates.
/// </summary>
public struct FEntityTween
{
	public int tweenId;

	public TweenProperty property;
}
