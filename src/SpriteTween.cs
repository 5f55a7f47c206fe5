using System.Runtime.CompilerServices;

/// <summary>
/// Ties a tween id to a sprite property, with an option to remove the sprite after the tween.
/// </summary>
public struct SpriteTween
{
	public int tweenId;

	public TweenProperty property;

	public bool removeSpriteAfterTween;
}
