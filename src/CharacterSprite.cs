/// <summary>
/// Character sprite layout: source rectangle, draw offset and horizontal advance, all integers.
/// </summary>
public struct CharacterSprite
{
	public int x;

	public int y;

	public int width;

	public int height;

	public int offsetX;

	public int offsetY;

	public int xAdvance;
}
