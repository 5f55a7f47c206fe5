/*
 * Draws one border sprite along the top edge of the screen. It is positioned and sized in Awake,
 * and the sprite is released in destroy.
 */
using UnityEngine;

public class T2DTopScreenBorder : MonoBehaviour
{
	private SpriteEngine spriteEngine;
	private	int			borderSpriteId3 = -1;
	
	public void Awake()
	{
		spriteEngine = T2D.spriteEngine;

		// Centres the sprite half its frame height below the camera's top, plus 1, so its edge
		// meets the top of the screen.
		borderSpriteId3 = spriteEngine.addSprite(new Vector3(0, Camera.main.orthographicSize - T2DSpriteFrames.getFrame(T2DSpriteFrames.ScreenBorder).height * 0.5f + 1, 0), 
			T2DSpriteFrames.getFrame(T2DSpriteFrames.ScreenBorder));
		spriteEngine.setSpriteOrder(borderSpriteId3, 2, false);
		// Turned 180 degrees so the frame faces down from the top edge.
		spriteEngine.rotateSprite(borderSpriteId3, new Vector3(0, 0, 180));
		// The width uses raw Screen.width plus 200, without the inverse scale factor that
		// T2DBackground applies.
		spriteEngine.setSpriteDimensions(borderSpriteId3, Screen.width + 200, T2DSpriteFrames.getFrame(T2DSpriteFrames.ScreenBorder).height);
	}
	
	public void setColor(Color _color)
	{
		spriteEngine.setSpriteColor(borderSpriteId3, _color, true);
	}
	
	public void destroy()
	{
		StopAllCoroutines();
		
		if(borderSpriteId3 != -1)
		{
			spriteEngine.removeSprite(borderSpriteId3);
			borderSpriteId3 = -1;
		}
		
		Destroy(this);
	}
}
