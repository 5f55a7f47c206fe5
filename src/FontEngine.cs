using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays strings out as glyph sprites in a sprite engine of its own. A string is an anchor sprite
/// with no picture whose children are its glyphs, so tweens on the anchor carry the whole string.
/// The font has A-Z, 0-9 and . , - $ : ! ? + *; small letters show as capitals and any other
/// character leaves a gap. At size 1 a glyph is 51 wide and a line 58 high. Each FontColor has its
/// own band of the glyph sheet.
/// </summary>
public class FontEngine
{
	private const string GLYPHS = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789.,-$:!?+*";
	private const int GLYPH_WIDTH = 51;
	private const int LINE_HEIGHT = 58;
	private const int GLYPHS_PER_ROW = 16;
	private static readonly int ROWS_PER_COLOR = (GLYPHS.Length + GLYPHS_PER_ROW - 1) / GLYPHS_PER_ROW;
	
	public SpriteEngine m_spriteEngine;
	/// <summary>
	/// The text laid out under each anchor id, as a mesh would keep its glyphs' source.
	/// </summary>
	public Dictionary<int, string> m_texts = new Dictionary<int, string>();
	
	private CharacterSprite[] characters = new CharacterSprite[GLYPHS.Length];
	
	public FontEngine(string _fontName, int _capacity)
	{
		m_spriteEngine = new SpriteEngine(_fontName, _capacity);
		
		for(int i = 0; i < GLYPHS.Length; i++)
		{
			characters[i].x = (i % GLYPHS_PER_ROW) * GLYPH_WIDTH;
			characters[i].y = (i / GLYPHS_PER_ROW) * LINE_HEIGHT;
			characters[i].width = GLYPH_WIDTH;
			characters[i].height = LINE_HEIGHT;
			characters[i].xAdvance = GLYPH_WIDTH;
		}
	}
	
	/// <summary>
	/// Returns the anchor's sprite id. _position is where the alignment puts the text: its left,
	/// right or middle, and its top, bottom or middle. Each line is aligned on its own.
	/// </summary>
	public int createString(string _text, Vector3 _position, float _size, FAlign _xAlignment, FAlign _yAlignment, FontColor _fontColor)
	{
		int anchor = m_spriteEngine.addSprite(_position, new T2DSpriteFrame());
		m_spriteEngine.m_sprites[anchor].invisible = true;
		m_texts[anchor] = _text;
		
		string[] lines = _text.ToUpperInvariant().Split('\n');
		float lineHeight = LINE_HEIGHT * _size;
		float lineY = -lineHeight * 0.5f;
		if(_yAlignment == FAlign.CENTER) lineY += lines.Length * lineHeight * 0.5f;
		if(_yAlignment == FAlign.BOTTOM) lineY += lines.Length * lineHeight;
		
		foreach(string line in lines)
		{
			float x = 0;
			if(_xAlignment == FAlign.CENTER) x = -lineWidth(line) * _size * 0.5f;
			if(_xAlignment == FAlign.RIGHT) x = -lineWidth(line) * _size;
			
			foreach(char character in line)
			{
				int index = GLYPHS.IndexOf(character);
				if(index == -1)
				{
					x += GLYPH_WIDTH * _size;
					continue;
				}
				
				CharacterSprite glyph = characters[index];
				T2DSpriteFrame frame = new T2DSpriteFrame(glyph.x, glyph.y + (int)_fontColor * ROWS_PER_COLOR * LINE_HEIGHT, glyph.width, glyph.height);
				Vector3 offset = new Vector3(x + (glyph.offsetX + glyph.width * 0.5f) * _size, lineY - glyph.offsetY * _size, 0);
				
				int sprite = m_spriteEngine.addSprite(offset, frame);
				m_spriteEngine.setSpriteDimensions(sprite, glyph.width * _size, glyph.height * _size);
				m_spriteEngine.setParent(sprite, anchor);
				x += glyph.xAdvance * _size;
			}
			lineY -= lineHeight;
		}
		return anchor;
	}
	
	public void removeStringWithAnchor(int _anchorId)
	{
		m_spriteEngine.removeSprite(_anchorId);
		m_texts.Remove(_anchorId);
	}
	
	private int lineWidth(string _line)
	{
		int width = 0;
		foreach(char character in _line)
		{
			int index = GLYPHS.IndexOf(character);
			width += index == -1 ? GLYPH_WIDTH : characters[index].xAdvance;
		}
		return width;
	}
}
