using System.Runtime.CompilerServices;

/// <summary>
/// Links an entity to an anchor id within a sprite engine.
/// </summary>
public struct FEntityAnchorSprite
{
	public int anchorId;

	public SpriteEngine engine;
}
